using System;

namespace App.Model.Feature
{
	/// <summary>
	/// The damage the guild's members dealt in an area.
	/// </summary>
	[Serializable]
	public class GuildEventDamageLog : ModelBase
	{
		[Serializable]
		public class Damage : ModelBase
		{
			public int cid;
			public string name;
			public int damage;
		}

		public Damage[] damages = new Damage[0];
	}
}
