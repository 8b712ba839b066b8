/*
 * Passive boost to cast time: a power, a target kind, skill ids.
 */
using System;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	[Serializable]
	public class CastTimeBoost
	{
		public float pow;
		public CastTimeTargetType target;
		public int[] skills;
	}
}
