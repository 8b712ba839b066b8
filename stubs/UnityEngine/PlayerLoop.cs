// Stand-in for Unity (UnityEngine): the player loop the host drives — lifecycle messages, coroutines, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Object>> pendingDestroy = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Seconds one frame lasts; Time.deltaTime is this fixed step.</summary>
		public static float frameTime = 1f / 30f;

		/// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, end-of-frame coroutines, then the Destroys due.</summary>
		public static void Step()
		{
			// No FixedUpdate message or physics step runs in this frame, unlike Unity's player
			// loop, which calls FixedUpdate.
			Time.frameCount++;
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			Input.BeginFrame();
			foreach (var b in ActiveBehaviours())
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (var b in ActiveBehaviours())
				if (b.started && b.isActiveAndEnabled)
					Call(b, "Update");
			RunCoroutines(false);
			foreach (var b in ActiveBehaviours())
				if (b.started && b.isActiveAndEnabled)
					Call(b, "LateUpdate");
			RunCoroutines(true);
			FlushDestroy();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !Application.quitRequested; i++)
				Step();
		}

		/// <summary>Destroys every object (the host's reset between runs) and sets the clock back.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Time.time = 0f;
			Time.frameCount = 0;
			Application.quitRequested = false;
		}

		static List<MonoBehaviour> ActiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed)
							list.Add(b);
			return list;
		}

		internal static List<Object> FindActive(Type type)
		{
			var list = new List<Object>();
			foreach (var go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed)
						list.Add(c);
			}
			return list;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1)
						{
							m = candidate;
							break;
						}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls one of Unity's message methods (private or public) if the component has it.</summary>
		public static void Call(Component c, string message, params object[] args)
		{
			var m = FindMethod(c.GetType(), message);
			if (m == null)
				return;
			var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			if (result is IEnumerator routine && c is MonoBehaviour b)
				StartCoroutine(b, routine);
		}

		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.enabled && !b.destroyed)
					Call(b, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (!active)
				foreach (var co in coroutines.ToArray())
					if (co.owner != null && co.owner.gameObject != null && co.owner.transform.IsChildOf(go.transform))
						co.Stop();
			Walk(go, active, true);
		}

		// The object switched itself gets the messages whatever its own flag now says; its children only when active themselves.
		static void Walk(GameObject go, bool active, bool top = false)
		{
			if (!go.activeSelf && !top)
				return;
			foreach (var c in go.components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed)
					continue;
				if (active && !b.awoken)
					Awaken(b);
				else if (b.enabled && b.awoken)
					Call(b, active ? "OnEnable" : "OnDisable");
			}
			foreach (var child in go.transform.children.ToArray())
				Walk(child.gameObject, active);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, object which)
		{
			foreach (var co in coroutines.ToArray())
				if (co.owner == owner && (which == null || co == which || co.routine == which || (which is string && co.methodName == (string)which)))
					co.Stop();
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner != null && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy))
				{
					co.Stop();
					continue;
				}
				if (co.Ready(endOfFrame))
					co.Advance();
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			StartCoroutine(owner, Delayed(owner, methodName, time));
		}

		static IEnumerator Delayed(MonoBehaviour owner, string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(owner, methodName);
		}

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj != null)
				pendingDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		static void FlushDestroy()
		{
			foreach (var p in pendingDestroy.ToArray())
				if (p.Key <= Time.time)
				{
					pendingDestroy.Remove(p);
					DestroyNow(p.Value);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (var child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (var c in go.components.ToArray())
					DestroyComponent(c, wasActive);
				go.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			var b = c as MonoBehaviour;
			if (b != null)
			{
				StopCoroutine(b, null);
				if (active && b.enabled && b.awoken)
					Call(b, "OnDisable");
				if (b.awoken)
					Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>
		/// Only root objects not marked dontDestroy are destroyed. sceneName is ignored and nothing
		/// is loaded, unlike Unity, which builds the named scene's objects.
		/// </summary>
		internal static void LoadScene(string sceneName)
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null && !go.dontDestroy)
					DestroyNow(go);
		}
	}

	public class YieldInstruction
	{
		internal virtual bool KeepWaiting(bool endOfFrame) { return false; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float seconds;
		float until = -1f;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
		// Each yield of the same instance waits anew.
		internal void Restart() { until = -1f; }
		internal override bool KeepWaiting(bool endOfFrame)
		{
			if (until < 0f)
			{
				until = Time.time + seconds;
				return true;
			}
			return endOfFrame || Time.time + 1e-4f < until;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		internal override bool KeepWaiting(bool endOfFrame) { return !endOfFrame; }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingOn;
		int advancedFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		internal override bool KeepWaiting(bool endOfFrame) { return !done || endOfFrame; }

		internal void Stop() { done = true; }

		internal bool Ready(bool endOfFrame)
		{
			if (!endOfFrame && advancedFrame == Time.frameCount)
				return false;
			if (waitingOn is YieldInstruction y)
				return !y.KeepWaiting(endOfFrame);
			if (waitingOn is CustomYieldInstruction c)
				return !endOfFrame && !c.keepWaiting;
			return !endOfFrame;
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested, its first step at once.
		internal void Advance()
		{
			waitingOn = null;
			advancedFrame = Time.frameCount;
			while (!done && stack.Count > 0)
			{
				var top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				waitingOn = current;
				(current as WaitForSeconds)?.Restart();
				if (current is YieldInstruction y && !y.KeepWaiting(false))
					continue;
				return;
			}
			done = true;
		}
	}
}
