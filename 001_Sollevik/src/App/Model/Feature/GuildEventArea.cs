using System;
using App.Service;

namespace App.Model.Feature
{
	/// <summary>
	/// One area of the guild event map: where it lies, how far the guild got, its boss, its key
	/// gates and what it rewards.
	/// </summary>
	[Serializable]
	public class GuildEventArea : ModelBase
	{
		public enum AreaStatus
		{
			locked,
			open,
		}

		public int id;
		public string name;
		[JsonFx.JsonName(Name = "icon_img")]
		public string iconImg;
		public float pos_x;
		public float pos_y;
		public AreaStatus status;
		public bool boss;
		[JsonFx.JsonName(Name = "boss_id")]
		public int bossId;
		[JsonFx.JsonName(Name = "is_clear")]
		public bool isClear;
		[JsonFx.JsonName(Name = "is_new")]
		public bool isNew;
		[JsonFx.JsonName(Name = "challenge_num")]
		public int challengeNum;
		public int level;
		public int point;
		public int contribution;
		/// <summary>
		/// The keys the guild holds to open this area's gates.
		/// </summary>
		[JsonFx.JsonName(Name = "key_num")]
		public int keyNum;
		[JsonFx.JsonName(Name = "close_date")]
		public DateTime closeDate;
		[JsonFx.JsonName(Name = "boss_close_date")]
		public DateTime bossCloseDate;
		[JsonFx.JsonName(Name = "first_rewards")]
		public BonusContent[] firstRewards;
		[JsonFx.JsonName(Name = "boss_rewards")]
		public BonusContent[] bossRewards;
		[JsonFx.JsonName(Name = "boss_bonus_rewards")]
		public BonusContent[] bossBonusRewards;
		public GuildEventStage[] stages;

		/// <summary>
		/// The minutes until the area closes, 0 once it has.
		/// </summary>
		public double RemainMinutes
		{
			get { return Math.Max(0.0, (closeDate - HttpClient.ServerTimeNow).TotalMinutes); }
		}
	}
}
