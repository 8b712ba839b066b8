using System.Collections;
using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// Starts coroutines from code that is no MonoBehaviour: on the owner when one is given,
	/// otherwise on a runner object that outlives scene changes.
	/// </summary>
	public static class CoroutineWrapper
	{
		private class Runner : MonoBehaviour
		{
		}

		private static Runner runner;

		public static Coroutine BeginCoroutine(IEnumerator routine, MonoBehaviour owner = null)
		{
			if (owner != null)
			{
				return owner.StartCoroutine(routine);
			}
			if (runner == null)
			{
				var go = new GameObject("CoroutineWrapper");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			return runner.StartCoroutine(routine);
		}

		/// <summary>
		/// Stops the coroutines started without an owner.
		/// </summary>
		public static void Clear()
		{
			if (runner != null)
			{
				runner.StopAllCoroutines();
			}
		}
	}
}
