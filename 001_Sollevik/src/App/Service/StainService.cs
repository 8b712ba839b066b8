/*
 * Sends a dye request for artifacts and keeps the item list the server returns. Each DyingParam
 * names an artifact id and its colour entries. The whole list is serialised to JSON and posted as
 * one field, alongside a flag that chooses whether orbs or items pay for it.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model;
using BattleServer.Shared.UnityWrap;
using JsonFx;

namespace App.Service
{
	public class StainService : ServiceBase
	{
		public class ColorParam : ModelBase
		{
			public int idx;
			public int id;
			public int qty;
		}
		public class DyingParam : ModelBase
		{
			public string aid;
			public ColorParam[] color;
		}

		public class ResponseItemList : ModelBase
		{
			public List<Item> items;
		}
		public ResponseItemList responseItemList;

		[UrlPath("/artifact/dying")]
		public IEnumerator RequestArtifactdying(List<DyingParam> dyingParams, bool useOrb = false)
		{
			var url = "/artifact/dying";
			var postData = new Dictionary<string, string>();
			postData.Add("type", useOrb ? "orb" : "item");
			postData.Add("dyings", JsonWriter.Serialize(dyingParams));

			var client = new HttpClient<ResponseItemList>(url);
			// Cleared before the request, so a caller polling the field sees null until this
			// call's reply arrives rather than the previous one.
			responseItemList = null;

			// The second argument is the cache flag used by other calls; false keeps an earlier
			// item list from being reused.
			yield return client.Execute(postData, false);
			responseItemList = client.GetResult();
		}
	}
}
