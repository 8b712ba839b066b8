/*
 * Claims tutorial rewards for a set of progress ids and keeps the returned QuestReward in rewards.
 */
using System.Collections;
using System.Collections.Generic;
using BattleServer.Shared.Message;
using UnityEngine;

namespace App.Service
{
	public class TutorialService : ServiceBase
	{
		class ResponseQuestReward
		{
			public QuestReward rewards;
		}

		public QuestReward rewards;

		public IEnumerator RequestReward(int[] progressIds)
		{
			var url = "/tutorial/reward";

			var postData = new Dictionary<string,string>();
			// The ids are joined with commas into one field, so {3, 5, 8} becomes "3,5,8"; an
			// empty array sends an empty string.
			postData.Add("progress_id", string.Join(",", System.Array.ConvertAll<int,string>(progressIds, a => a.ToString())));

			var client = new HttpClient<ResponseQuestReward>(url);

			yield return client.Execute(postData, true, true, null, false);

			var response = client.GetResult();
			rewards = response.rewards;
		}
	}
}
