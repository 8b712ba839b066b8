/*
 * A job's master row: its id, name, level cap, hate and combat role.
 */
using System;

namespace App.Model.Master
{
	[Serializable]
	public class Job : ModelBase
	{
		public enum Role
		{
			PHY = 0,
			MAG,
			TANK,
			HEALER,
			SPECIAL,
		}

		public int id;
		public string name;
		public int level_max;
		public int hate;
		public Role role;
	}
}
