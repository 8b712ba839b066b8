/*
 * Flat integer stats from master data; BattleParams.Add sums them, and JobLevel and Monster each
 * hold one.
 */
using System;

namespace App.Model.Master
{
	[Serializable]
	public class BasicStatus
	{
		public int hp;
		public int mp;
		public int attack_physical;
		public int attack_magic;
		public int defance_physical;
		public int defance_magic;
		public int heal_magic;
		public int speed;
		public int dodge;
		public int critical;
		public int accuracy;
	}
}
