using System.Collections;
using System.Collections.Generic;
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

		// An owner-less routine and the routines it yields, run on one stack so that Clear knows the running one.
		private class Routine
		{
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public bool stopped;
		}

		private static Runner runner;
		private static readonly List<Routine> routines = new List<Routine>();
		private static Routine running;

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
			var tracked = new Routine();
			tracked.stack.Push(routine);
			routines.Add(tracked);
			return runner.StartCoroutine(Run(tracked));
		}

		private static IEnumerator Run(Routine routine)
		{
			while (!routine.stopped && routine.stack.Count > 0)
			{
				var outer = running;
				running = routine;
				bool more = routine.stack.Peek().MoveNext();
				running = outer;
				if (!more)
				{
					routine.stack.Pop();
					continue;
				}
				var current = routine.stack.Peek().Current;
				if (current is IEnumerator && !(current is CustomYieldInstruction))
				{
					routine.stack.Push((IEnumerator)current);
					continue;
				}
				yield return current;
			}
			routines.Remove(routine);
		}

		/// <summary>
		/// Stops the coroutines started without an owner, but the one that calls it
		/// (SceneManager clears them from within the scene change it runs).
		/// </summary>
		public static void Clear()
		{
			foreach (var routine in routines)
			{
				if (routine != running)
				{
					routine.stopped = true;
				}
			}
			routines.RemoveAll(a => a.stopped);
		}
	}
}
