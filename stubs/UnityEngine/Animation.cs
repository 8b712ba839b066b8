// Stand-in for Unity (UnityEngine): AudioSource/AudioClip/AudioListener, legacy Animation and Animator — clocks kept, nothing played.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only clocks are kept: clips and states count as playing from Time.time against their
	/// lengths, and nothing is heard, blended or sampled as it is in Unity.
	/// </summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float startTime = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		/// <summary>True from Play until the clip's length has run (for ever when looping).</summary>
		public bool isPlaying { get { return startTime >= 0f && clip != null && (loop || Time.time - startTime < clip.length); } }
		public float time { get { return isPlaying ? Time.time - startTime : 0f; } }

		public void Play() { if (clip != null) startTime = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { startTime = -1f; }
		/// <summary>
		/// Pause forgets the position like Stop, so time reads 0 afterwards, where Unity keeps the
		/// paused position.
		/// </summary>
		public void Pause() { startTime = -1f; }
		/// <summary>
		/// Plays nothing, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public class AnimationState
	{
		float setTime, setAt = -1f;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		/// <summary>Runs on with the clock while enabled.</summary>
		public float time
		{
			get { return enabled && setAt >= 0f ? setTime + (Time.time - setAt) * speed : setTime; }
			set { setTime = value; setAt = Time.time; }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		internal bool Running
		{
			get { return enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || (speed >= 0f ? time < length : time > 0f)); }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;

		public void AddClip(AnimationClip newClip, string newName)
		{
			states.Add(new AnimationState { clip = newClip, name = newName, wrapMode = newClip.wrapMode != WrapMode.Default ? newClip.wrapMode : wrapMode });
			if (clip == null)
				clip = newClip;
		}
		public int GetClipCount() { return states.Count; }
		public AnimationState this[string name]
		{
			get
			{
				foreach (var s in states)
					if (s.name == name)
						return s;
				return null;
			}
		}
		public bool isPlaying { get { foreach (var s in states) if (s.Running) return true; return false; } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.Running; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// Every state is stopped whatever the mode, where Unity's StopSameLayer stops only the
		/// states on the same layer.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			var state = this[animation];
			if (state == null)
				return false;
			Stop();
			state.enabled = true;
			state.time = state.speed < 0f ? state.length : 0f;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fade length is ignored and the switch happens at once, where Unity blends over it.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { foreach (var s in states) Stop(s); }
		public void Stop(string name) { var s = this[name]; if (s != null) Stop(s); }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0f; }
		/// <summary>
		/// Does nothing, unlike Unity, which applies the current states to the object.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public struct AnimatorStateInfo
	{
		internal float stateLength, stateTime;
		internal bool looping;
		public int nameHash { get; internal set; }
		public int fullPathHash { get { return nameHash; } }
		public int shortNameHash { get; internal set; }
		public float length { get { return stateLength; } }
		public bool loop { get { return looping; } }
		public float normalizedTime { get { return stateLength > 0f ? stateTime / stateLength : 0f; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == nameHash || Animator.StringToHash(name) == shortNameHash; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class Animator : Behaviour
	{
		readonly List<string> layers = new List<string> { "Base Layer" };
		readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<int, AnimatorStateInfo> current = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		float animatorSpeed = 1f, stamp;

		/// <summary>The states' clocks run at this rate from now on.</summary>
		public float speed { get { return animatorSpeed; } set { Advance(); animatorSpeed = value; } }

		void Advance()
		{
			foreach (var layer in new List<int>(current.Keys))
			{
				var info = current[layer];
				info.stateTime += (Time.time - stamp) * animatorSpeed;
				current[layer] = info;
			}
			stamp = Time.time;
		}
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public int layerCount { get { return layers.Count; } }
		public string GetLayerName(int layerIndex) { return layers[layerIndex]; }

		/// <summary>The host's side (no controller assets here): a state of a layer, its clip length and looping.</summary>
		public void AddState(string layerName, string stateName, float length, bool loop)
		{
			if (!layers.Contains(layerName))
				layers.Add(layerName);
			var hash = StringToHash(layerName + "." + stateName);
			states[hash] = new AnimatorStateInfo { nameHash = hash, shortNameHash = StringToHash(stateName), stateLength = length, looping = loop };
			if (!current.ContainsKey(layers.IndexOf(layerName)))
				Play(hash, layers.IndexOf(layerName), 0f);
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (var c in name)
					h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void Play(string stateName) { Play(StringToHash(layers[0] + "." + stateName), 0, 0f); }
		public void Play(string stateName, int layer) { Play(StringToHash(layers[layer] + "." + stateName), layer, 0f); }
		/// <summary>
		/// An unknown hash gives an empty state of zero length here, where Unity warns and keeps
		/// the current state; layer -1 means layer 0, not Unity's search for the first layer that
		/// holds the state.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Advance();
			AnimatorStateInfo info;
			if (!states.TryGetValue(stateNameHash, out info))
				info = new AnimatorStateInfo { nameHash = stateNameHash, shortNameHash = stateNameHash };
			info.stateTime = normalizedTime * info.stateLength;
			current[layer < 0 ? 0 : layer] = info;
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			AnimatorStateInfo info;
			current.TryGetValue(layerIndex, out info);
			return info;
		}

		object Get(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) ? v : null; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public int GetInteger(string name) { var v = Get(name); return v is int i ? i : 0; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { var v = Get(name); return v is float f ? f : 0f; }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public bool GetBool(string name) { var v = Get(name); return v is bool b && b; }
		/// <summary>
		/// A trigger stays set until ResetTrigger, because no transition ever consumes it here.
		/// </summary>
		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
		public void ResetTrigger(string name) { parameters.Remove(StringToHash(name)); }
	}
}
