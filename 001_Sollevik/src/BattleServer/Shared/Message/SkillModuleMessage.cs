using System.Collections.Generic;

namespace BattleServer.Shared.Message
{
	/// <summary>
	/// What one cast skill did, as the battle server sends it to the clients.
	/// </summary>
	public class SkillModuleMessage
	{
		public class HpDamage
		{
			public int TargetID;
			public int Value;
			public bool IsCritical;
			public bool IsDodge;
		}

		public class HpHeal
		{
			public int TargetID;
			public int Value;
			public bool IsCritical;
		}

		public int UserID;
		public int SkillId;
		public List<HpDamage> HpDamages = new List<HpDamage>();
		public List<HpHeal> HpHeals = new List<HpHeal>();
	}
}
