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
		public Avatar avatar;
		[JsonFx.JsonName(Name = "privacy_data")]
		public PrivacyData privacyData;
		public Users.UserStatus status;
	}
}
