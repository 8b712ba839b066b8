/*
 * Keeps three AudioSources, each on its own GameObject made on first use and kept across scene
 * loads; the three SE calls share one source and use PlayOneShot, so their sounds overlap.
 */
using UnityEngine;

namespace Sy.Util
{
	/// <summary>
	/// Plays the game's sounds by name from Resources/audio: one BGM and one voice at a time, and
	/// sound effects over them.
	/// </summary>
	public static class SyAudio
	{
		private static AudioSource bgm;
		private static AudioSource voice;
		private static AudioSource se;

		/// <summary>
		/// Takes the field by ref so the source made here is stored back into it and reused by
		/// later calls.
		/// </summary>
		private static AudioSource Port(ref AudioSource source, string name)
		{
			if (source == null)
			{
				var go = new GameObject(name);
				Object.DontDestroyOnLoad(go);
				source = go.AddComponent<AudioSource>();
			}
			return source;
		}

		/// <summary>
		/// Setting the clip and calling Play restarts that source with the new clip, so a new BGM
		/// or voice cuts off the one before.
		/// </summary>
		private static void Play(AudioSource source, string path, bool loop)
		{
			source.clip = Resources.Load<AudioClip>(path);
			source.loop = loop;
			source.Play();
		}

		public static void PlaySE(string name)
		{
			Port(ref se, "SyAudioSE").PlayOneShot(Resources.Load<AudioClip>("audio/se/" + name));
		}

		public static void PlaySystemSE(string name)
		{
			Port(ref se, "SyAudioSE").PlayOneShot(Resources.Load<AudioClip>("InBuild/Audio/SystemSE/" + name));
		}

		public static void PlayBossAppear(string name)
		{
			Port(ref se, "SyAudioSE").PlayOneShot(Resources.Load<AudioClip>("audio/boss/" + name));
		}

		public static void PlayBGM(string name, bool loop)
		{
			Play(Port(ref bgm, "SyAudioBGM"), "audio/bgm/" + name, loop);
		}

		public static void StopBGM()
		{
			Port(ref bgm, "SyAudioBGM").Stop();
		}

		public static void PlayCV(string name)
		{
			Play(Port(ref voice, "SyAudioCV"), "audio/voice/" + name, false);
		}

		public static void StopCV()
		{
			Port(ref voice, "SyAudioCV").Stop();
		}
	}
}
