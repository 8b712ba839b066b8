using System.Collections;
using System.Collections.Generic;
using App.Model.Feature;

namespace App.Service
{
	/// <summary>
	/// The events running now and the artifacts they boost.
	/// </summary>
	public class FeatureService : ServiceBase
	{
		class ResponseList
		{
			public FeatureItem[] features;
			public FeatureBoost[] boosts;
		}

		public FeatureItem[] featureList;

		public FeatureBoost[] boosts;

		public IEnumerator RequestList()
		{
			var url = "/feature/list";

			var client = new HttpClient<ResponseList>(url);

			yield return client.Execute(null, false);

			var response = client.GetResult();
			featureList = response.features;
			boosts = response.boosts;
		}

		class ResponseEntryStatus
		{
			public Model.Friend.Profile[] users;
		}

		/// <summary>
		/// The guild event's area in play, and its damage log and entries as last asked for.
		/// </summary>
		public GuildEventArea guildEventArea;

		public GuildEventDamageLog guildEventDamageLog;

		public Model.Friend.Profile[] guildEventEntryStatus;

		/// <summary>
		/// The damage the members of the guild of leaderCid dealt in the area.
		/// </summary>
		public IEnumerator RequestGuildEventDamageLog(int leaderCid, int areaId)
		{
			var url = "/guildevent/damagelog";

			var client = new HttpClient<GuildEventDamageLog>(url);
			yield return client.Execute(GuildEventData(leaderCid, areaId));

			guildEventDamageLog = client.GetResult();
		}

		/// <summary>
		/// The members of the guild of leaderCid who entered the area.
		/// </summary>
		public IEnumerator RequestGuildEventEntryStatus(int leaderCid, int areaId)
		{
			var url = "/guildevent/entrystatus";

			var client = new HttpClient<ResponseEntryStatus>(url);
			yield return client.Execute(GuildEventData(leaderCid, areaId));

			guildEventEntryStatus = client.GetResult().users ?? new Model.Friend.Profile[0];
		}

		private static Dictionary<string, string> GuildEventData(int leaderCid, int areaId)
		{
			var data = new Dictionary<string, string>();
			data.Add("leader_cid", leaderCid.ToString());
			data.Add("area_id", areaId.ToString());
			return data;
		}
	}
}
