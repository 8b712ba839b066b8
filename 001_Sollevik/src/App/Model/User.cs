using System;
using BattleServer.Shared.Logic;

namespace App.Model
{
	[System.Serializable]
	public class User : ModelBase
	{
		public int uid;
		public int cid;
		public int job_id;
		public int orb;
		public int ap_max;
		/// <summary>
		/// The AP at ap_date; it comes back by one every apRecoverySeconds up to ap_max.
		/// </summary>
		public int ap;
		public DateTime ap_date;
		public Avatar avatar;
		[JsonFx.JsonName(Name = "privacy_data")]
		public PrivacyData privacyData;
		public Users.UserStatus status;

		public int GetCurrentAp(DateTime now)
		{
			if (ap >= ap_max)
			{
				return ap;
			}
			int seconds = SingleMasterCacher<ConfigCacher, Master.ClientConfig>.Instance().Config.apRecoverySeconds;
			int recovered = (int)((now - ap_date).TotalSeconds / seconds);
			return Math.Min(ap_max, ap + Math.Max(0, recovered));
		}
	}
}
