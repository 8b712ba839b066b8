// Stand-in for HOTween (Holoville.HOTween): To moves a float field or property of the target to a value over the duration, frame by frame, with its ease, then calls OnComplete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only two ease types here; HOTween's EaseType has many more.
	/// </summary>
	public enum EaseType { Linear, EaseInOutCubic }

	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.Linear;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string name, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(name, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public static class HOTween
	{
		class Runner : MonoBehaviour
		{
		}

		static Runner runner;

		/// <summary>
		/// Returns nothing and tweens only values convertible to float, unlike HOTween, whose To
		/// returns a Tweener and also tweens types such as Vector3 and Color.
		/// </summary>
		public static void To(object target, float duration, TweenParms parms)
		{
			if (runner == null)
			{
				var go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			runner.StartCoroutine(Run(target, duration, parms));
		}

		static IEnumerator Run(object target, float duration, TweenParms parms)
		{
			var setters = new List<Action<float>>();
			foreach (var prop in parms.props)
			{
				var field = target.GetType().GetField(prop.Key, BindingFlags.Instance | BindingFlags.Public);
				var property = target.GetType().GetProperty(prop.Key, BindingFlags.Instance | BindingFlags.Public);
				float from = Convert.ToSingle(field != null ? field.GetValue(target) : property.GetValue(target, null));
				float to = Convert.ToSingle(prop.Value);
				setters.Add(t =>
				{
					float value = from + (to - from) * t;
					if (field != null)
						field.SetValue(target, value);
					else
						property.SetValue(target, value, null);
				});
			}
			for (float time = 0f; ; time += Time.deltaTime)
			{
				float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
				if (parms.ease == EaseType.EaseInOutCubic)
					t = t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
				foreach (var set in setters)
					set(t);
				if (time >= duration)
					break;
				yield return null;
			}
			if (parms.onComplete != null)
				parms.onComplete();
		}
	}
}
