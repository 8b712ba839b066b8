/*
 * Passive boost to plasma of one type: its power and charge.
 */
using System;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	[Serializable]
	public class PlasmaBoost
	{
		public PlasmaType type;
		public float pow;
		public float charge;
	}
}
