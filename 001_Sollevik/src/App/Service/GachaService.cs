using System.Collections;
using System.Collections.Generic;
using App.Model.Feature;

namespace App.Service
{
	/// <summary>
	/// Keeps the draws of the last list call.
	/// </summary>
	public class GachaService : ServiceBase
	{
		class ResponseList
		{
			public Gacha[] gachas;
		}

		public Gacha[] gachas = new Gacha[0];

		/// <summary>
		/// Asks for the draws of the type, 0 for all. A failed call leaves the list empty.
		/// </summary>
		public IEnumerator RequestList(int type)
		{
			var url = "/gacha/list";

			var client = new HttpClient<ResponseList>(url);

			var data = new Dictionary<string, string>();
			data.Add("type", type.ToString());
			yield return client.Execute(data);

			gachas = client.GetResult().gachas ?? new Gacha[0];
		}
	}
}
