using System.Collections;
using System.Collections.Generic;

namespace App.Service
{
	/// <summary>
	/// A request whose reply is not read.
	/// </summary>
	public class VoidHttpClient
	{
		private readonly string url;

		public VoidHttpClient(string url)
		{
			this.url = url;
		}

		public IEnumerator Execute(Dictionary<string, string> post = null)
		{
			return HttpClient.Send(url, post, false, text => { });
		}
	}
}
