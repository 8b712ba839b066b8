using System;

namespace App.Model.Master
{
	/// <summary>
	/// HP and MP healed at each new wave, for the holder or (all) the whole party.
	/// </summary>
	[Serializable]
	public class WaveHealBoost
	{
		public bool all;
		public float hp;
		public float mp;

		public static WaveHealBoost operator +(WaveHealBoost a, WaveHealBoost b)
		{
			return new WaveHealBoost { all = a.all || b.all, hp = a.hp + b.hp, mp = a.mp + b.mp };
		}
	}
}
