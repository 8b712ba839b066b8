/*
 * Static lookup tables the model layer shares.
 */
using System.Collections.Generic;
using BattleServer.Shared.Model;

namespace App.Model
{
	/// <summary>
	/// readonly fixes only the reference, so entries can still change at run time; a StatusType not
	/// listed has no alias, and the indexer throws KeyNotFoundException for it while TryGetValue
	/// returns false.
	/// </summary>
	public static class Const
	{
		/// <summary>
		/// The Resistance alias (JsonName) of each resistance status.
		/// </summary>
		public static readonly Dictionary<StatusType, string> StatusTypeToAlias = new Dictionary<StatusType, string>
		{
			{ StatusType.ResDeath, "rd" },
			{ StatusType.ResStone, "rt" },
			{ StatusType.ResSleep, "rs" },
			{ StatusType.ResPoison, "ro" },
			{ StatusType.ResConfusion, "rc" },
			{ StatusType.ResParalysis, "ry" },
			{ StatusType.ResBlind, "rb" },
			{ StatusType.ResSeal, "rl" },
			{ StatusType.ResStun, "rn" },
			{ StatusType.ResDelusion, "rz" },
			{ StatusType.ResFire, "fr" },
			{ StatusType.ResWater, "wr" },
			{ StatusType.ResEarth, "er" },
			{ StatusType.ResWind, "nr" },
			{ StatusType.ResCold, "cr" },
			{ StatusType.ResThunder, "tr" },
			{ StatusType.ResLight, "lr" },
			{ StatusType.ResDark, "dr" },
			{ StatusType.ResPhy, "rp" },
			{ StatusType.ResMag, "rm" },
		};
	}
}
