using System.Collections;
using UnityEngine;

namespace Sollevik.App.Util
{
	public static class CoroutineWrapper
	{
		public static Coroutine BeginCoroutine(IEnumerator routine, MonoBehaviour owner)
		{
			return owner.StartCoroutine(routine);
		}
	}
}
