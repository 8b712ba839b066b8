/*
 * Sends one request to the ticker helper endpoint and reads no reply body.
 */
using System.Collections;
using System.Collections.Generic;

namespace App.Service
{
	public class TickerService : ServiceBase
	{
		public IEnumerator RequestHelper()
		{
			var url = "/ticker/helper";

			var client = new VoidHttpClient(url);
			yield return client.Execute();
		}
	}
}
