/*
 * Passive boost to hate: which target it applies to and how much.
 */
using System;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	[Serializable]
	public class HateBoost
	{
		public HateBoostTarget target;
		public float pow;
	}
}
