using System;

namespace App.Model.Feature
{
	/// <summary>
	/// A gate in an area that opens for a number of the guild's keys.
	/// </summary>
	[Serializable]
	public class GuildEventStage : ModelBase
	{
		public int id;
		public string name;
		[JsonFx.JsonName(Name = "key_num")]
		public int keyNum;
		[JsonFx.JsonName(Name = "key_resource_id")]
		public string keyResourceId;
		public string resource_id;

		/// <summary>
		/// The area is open and the guild holds the keys.
		/// </summary>
		public bool canOpen(GuildEventArea area)
		{
			return area.status != GuildEventArea.AreaStatus.locked && area.keyNum >= keyNum;
		}
	}
}
