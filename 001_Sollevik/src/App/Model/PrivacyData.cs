namespace App.Model
{
	/// <summary>
	/// The parts of the user only the user sees.
	/// </summary>
	[System.Serializable]
	public class PrivacyData : ModelBase
	{
		public int slot_num;
		public int total_payment;
		public int pay_orb;
		public int guild_coin;

		/// <summary>
		/// Set on this side when a reload brings more command slots than before.
		/// </summary>
		[JsonFx.JsonIgnore]
		public bool addCommandSlot;
	}
}
