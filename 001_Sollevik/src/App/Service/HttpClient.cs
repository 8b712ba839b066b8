using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BattleServer.Shared.UnityWrap;
using BriveRel;
using JsonFx;
using UnityEngine;

namespace App.Service
{
	/// <summary>
	/// Requests to the game server: the entry in use of the label-to-URL table plus the path, a GET
	/// without form fields and a POST with them.
	/// </summary>
	public static class HttpClient
	{
		private static TimeSpan serverOffset = TimeSpan.Zero;
		private static readonly Dictionary<string, string> cache = new Dictionary<string, string>();

		/// <summary>
		/// The server's clock as its last reply gave it, run on by the local clock.
		/// </summary>
		public static DateTime ServerTimeNow
		{
			get { return DateTime.Now + serverOffset; }
		}

		/// <summary>
		/// Sends the request and hands its reply text (null on failure) to onReply. A GET reply is kept
		/// and given again while useCache is set, until a POST changes what the server holds.
		/// </summary>
		internal static IEnumerator Send(string path, Dictionary<string, string> post, bool useCache, Action<string> onReply)
		{
			string cached;
			if (post == null && useCache && cache.TryGetValue(path, out cached))
			{
				onReply(cached);
				yield break;
			}
			var core = MainSystemCore.Instance;
			var url = core.httpURL[core.usedNumber] + path;
			byte[] body = null;
			if (post != null)
			{
				cache.Clear();
				var fields = new List<string>();
				foreach (var pair in post)
				{
					fields.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty));
				}
				body = Encoding.UTF8.GetBytes(string.Join("&", fields.ToArray()));
			}
			var www = new WWW(url, body, new Dictionary<string, string>());
			yield return www;

			string date;
			DateTime serverTime;
			if (www.responseHeaders.TryGetValue("DATE", out date)
				&& DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out serverTime))
			{
				serverOffset = serverTime.ToLocalTime() - DateTime.Now;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				DebugWrap.LogError("[Api Error] " + path + " : " + www.error);
				onReply(null);
				yield break;
			}
			if (post == null)
			{
				cache[path] = www.text;
			}
			onReply(www.text);
		}
	}

	public class HttpClient<T>
	{
		private readonly string url;
		private T result;

		public HttpClient(string url)
		{
			this.url = url;
		}

		public IEnumerator Execute(Dictionary<string, string> post = null, bool useCache = true, bool showIndicator = true, Action<string> onError = null, bool retry = true)
		{
			return HttpClient.Send(url, post, useCache, text =>
			{
				if (text == null && onError != null)
				{
					onError(url);
				}
				Parse(text);
			});
		}

		public IEnumerator ExecuteForUpdateApi()
		{
			return HttpClient.Send(url, null, false, Parse);
		}

		/// <summary>
		/// The reply read into T; an empty T when the request or the reading failed.
		/// </summary>
		public T GetResult()
		{
			return result;
		}

		private void Parse(string text)
		{
			if (text != null)
			{
				try
				{
					result = JsonReader.Deserialize<T>(text);
				}
				catch (JsonDeserializationException ex)
				{
					DebugWrap.LogError("[Api Error] " + url + " : " + ex.Message);
				}
			}
			if (result == null)
			{
				result = (T)Activator.CreateInstance(typeof(T), true);
			}
		}
	}
}
