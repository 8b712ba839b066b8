// Stand-in for Unity (UnityEngine): WWW, an HTTP GET (or POST with a body) sent through System.Net.Http; a coroutine yielding it waits until it is done; an image reply reads as a texture.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data;
		string failure;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public WWW(string url) : this(url, null, null) { }

		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			task = Send(url, postData, headers);
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var pair in headers)
						if (!request.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(pair.Key);
							request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
						}
				using (var response = await client.SendAsync(request).ConfigureAwait(false))
				{
					data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					foreach (var header in response.Headers)
						this.headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public override bool keepWaiting { get { return !task.IsCompleted; } }
		public string error { get { return task.IsCompleted ? failure : null; } }
		/// <summary>The reply's headers, names in capitals as Unity gives them.</summary>
		public Dictionary<string, string> responseHeaders { get { return task.IsCompleted ? headers : new Dictionary<string, string>(); } }
		public string text { get { return task.IsCompleted && data != null ? Encoding.UTF8.GetString(data) : ""; } }

		/// <summary>The reply read as an image; one that is none gives an 8x8 texture, as Unity's does.</summary>
		public Texture2D textureNonReadable
		{
			get
			{
				var texture = new Texture2D(2, 2);
				texture.LoadImage(task.IsCompleted && data != null ? data : new byte[0]);
				return texture;
			}
		}

		public void Dispose() { }
	}
}
