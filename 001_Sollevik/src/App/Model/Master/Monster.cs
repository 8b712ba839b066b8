using System;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	/// <summary>
	/// A monster at one level: its stats, resistances, skills and look.
	/// </summary>
	[Serializable]
	public class Monster : ModelBase
	{
		public int id;
		public string name;
		public int level;
		public int level_id;
		public int job_id;
		public RaceType race;
		public int is_metal;
		public int size;
		public float scale = 1;
		public int[] skill_ids = new int[0];
		[JsonFx.JsonName(Name = "bs")]
		public BasicStatus basicStatus;
		[JsonFx.JsonName(Name = "re")]
		public Resistance resistance;
	}
}
