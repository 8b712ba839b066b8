/*
 * Wraps the treasure box endpoints as coroutines. Listing boxes fills chestList and salaryList,
 * unlocking posts an id, and shortening or receiving stores the granted rewards in chestReceive.
 * Shorten and receive share that one reply field, so each call overwrites what the other left.
 */
using System.Collections;
using System.Collections.Generic;

namespace App.Service
{
	public class TreasureboxService : ServiceBase
	{
		class ResponseChestList
		{
			public Model.Chest.Chest[] chest;
			public Model.Chest.Salary[] salary;
		}

		public  Model.Chest.Chest[] chestList;
		public  Model.Chest.Salary[] salaryList;

		

		class ResponseChestUnlock
		{
			public bool result;
		}

		public ResponseChestReceive chestReceive;


		/// <summary>
		/// The type string and reward contents returned when a box is shortened or received.
		/// </summary>
		public class ResponseChestReceive
		{
			public string type;
			public Model.BonusContent[] result;
		}

		public IEnumerator RequestTreasureboxList()
		{
			var url = "/treasurebox/list";

			var client = new HttpClient<ResponseChestList>(url);

			yield return client.Execute();

			var response = client.GetResult();
			// Both arrays are replaced wholesale on every fetch.
			chestList = response.chest;
			salaryList = response.salary;
		}

		public IEnumerator RequestTreasureboxUnlock(int id)
		{
			var url = "/treasurebox/unlock";

			var client = new HttpClient<ResponseChestUnlock>(url);

			var data  = new Dictionary<string, string>();
			data.Add("id", id.ToString());
			yield return client.Execute(data);
		}

		public IEnumerator RequestTreasureboxShorten(int id)
		{
			var url = "/treasurebox/shorten";

			var client = new HttpClient<ResponseChestReceive>(url);

			var data  = new Dictionary<string, string>();
			data.Add("id", id.ToString());
			yield return client.Execute(data);
			chestReceive = client.GetResult();
		}

		public IEnumerator RequestTreasureboxReceive(string type, int id)
		{
			var url = "/treasurebox/receive";

			var client = new HttpClient<ResponseChestReceive>(url);

			var data  = new Dictionary<string, string>();
			// Receive sends a type alongside the id, whereas shorten and unlock send only the id.
			data.Add("type", type);
			data.Add("id", id.ToString());
			yield return client.Execute(data);
			chestReceive = client.GetResult();
		}
	}
}
