using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Quest
{
	/// <summary>
	/// The battle camera's locators by name. A locator is an object whose pose the camera takes while
	/// its Animation's clip runs; a one-shot clip ends and the next queued locator follows, a looping
	/// one gives way to the next queued at once.
	/// </summary>
	public class CameraLocators : MonoBehaviour
	{
		public Camera target;

		private readonly Dictionary<string, GameObject> locators = new Dictionary<string, GameObject>();
		private readonly Queue<KeyValuePair<string, bool>> queue = new Queue<KeyValuePair<string, bool>>();
		private GameObject current;
		private bool looping;
		private float endTime;
		private Action onEnd;

		public string CurrentName
		{
			get { return current == null ? null : current.name; }
		}

		public bool Has(string name)
		{
			return locators.ContainsKey(name);
		}

		public void Add(string name, GameObject prefab)
		{
			var locator = Instantiate(prefab, transform);
			locator.name = name;
			locators[name] = locator;
		}

		/// <summary>
		/// Puts the camera on the locator, playing its clip from the start when restart is set or it is
		/// a new one; onEnd runs when a one-shot clip ends. With an origin the locator stands on it.
		/// </summary>
		public void ChangeLocator(string name, bool restart, Action onEnd, Transform origin = null)
		{
			GameObject locator;
			if (!locators.TryGetValue(name, out locator))
			{
				Debug.LogError("camera locator not found: " + name);
				return;
			}
			if (origin != null)
			{
				locator.transform.position = origin.position;
				locator.transform.rotation = origin.rotation;
			}
			queue.Clear();
			this.onEnd = onEnd;
			if (locator == current && !restart)
			{
				return;
			}
			current = locator;
			var animation = locator.GetComponent<UnityEngine.Animation>();
			var clip = animation == null ? null : animation.clip;
			looping = clip == null || clip.wrapMode == WrapMode.Loop;
			endTime = Time.time + (clip == null ? 0 : clip.length);
			if (clip != null)
			{
				animation.Play(clip.name);
			}
			Follow();
		}

		public void Queue(string name, bool restart)
		{
			if (current == null || looping)
			{
				ChangeLocator(name, restart, null);
				return;
			}
			queue.Enqueue(new KeyValuePair<string, bool>(name, restart));
		}

		private void LateUpdate()
		{
			if (current == null)
			{
				return;
			}
			Follow();
			if (looping || Time.time < endTime)
			{
				return;
			}
			var ended = onEnd;
			onEnd = null;
			looping = true;
			if (ended != null)
			{
				ended();
			}
			if (queue.Count > 0)
			{
				var next = queue.Dequeue();
				ChangeLocator(next.Key, next.Value, null);
			}
		}

		private void Follow()
		{
			target.transform.position = current.transform.position;
			target.transform.rotation = current.transform.rotation;
		}
	}
}
