/*
 * Writes every line to the Unity console as "[Sollevik][tag] msg"; Buzz names the calling file and
 * member from the call site, and Request joins its parameters as key=value pairs with "&".
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Sollevik
{
	public static class Logger
	{
		/// <summary>
		/// Marks that an SDK call happened, e.g. "PlatformMock#Init".
		/// </summary>
		public static void Buzz([CallerFilePath] string file = "", [CallerMemberName] string member = "")
		{
			Log("Buzz", Path.GetFileNameWithoutExtension(file) + "#" + member);
		}

		public static void Request(string path, Dictionary<string, object> parameters)
		{
			var pairs = new List<string>();
			if (parameters != null)
			{
				foreach (var pair in parameters)
				{
					pairs.Add(pair.Key + "=" + pair.Value);
				}
			}
			// Null or empty parameters still leave a trailing space after path.
			Log("Request", path + " " + string.Join("&", pairs.ToArray()));
		}

		public static void Log(string tag, string msg)
		{
			UnityEngine.Debug.Log("[Sollevik][" + tag + "] " + msg);
		}
	}
}
