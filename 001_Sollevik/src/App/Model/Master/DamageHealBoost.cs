using System;

namespace App.Model.Master
{
	/// <summary>
	/// Damage taken turned into healing: pow of the damage, with change the chance.
	/// </summary>
	[Serializable]
	public class DamageHealBoost
	{
		public float pow;
		public float change;
	}
}
