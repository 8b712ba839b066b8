using System;
using System.Collections;
using App.Util;
using UnityEngine;

namespace Sy.Util
{
	/// <summary>
	/// Loads resources from Resources by path, a frame after the request, and hands the caller a
	/// handle to take the objects from.
	/// </summary>
	public static class SyResources
	{
		public class Handle
		{
			private readonly string path;

			public Handle(string path)
			{
				this.path = path;
			}

			public T GetObject<T>() where T : UnityEngine.Object
			{
				return Resources.Load<T>(path);
			}

			public T GetObject<T>(string name, bool flag) where T : UnityEngine.Object
			{
				return Resources.Load<T>(BattleServer.Shared.Util.Util.PathCombine(path, name));
			}
		}

		private static int loading;

		public static bool IsLoading
		{
			get { return loading > 0; }
		}

		public static IEnumerator Load(string path, bool flag, Action<Handle> onLoaded)
		{
			loading++;
			yield return null;
			loading--;
			if (onLoaded != null)
			{
				onLoaded(new Handle(path));
			}
		}

		public static void LoadRequest(string path, Action<Handle> onLoaded)
		{
			CoroutineWrapper.BeginCoroutine(Load(path, false, onLoaded));
		}

		public static IEnumerator WaitForLoadEnd()
		{
			while (IsLoading)
			{
				yield return null;
			}
		}
	}
}
