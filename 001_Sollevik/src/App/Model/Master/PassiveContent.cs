using System;

namespace App.Model.Master
{
	/// <summary>
	/// What a passive skill adds: flat amounts (add), multipliers (multi), and changes to other skills.
	/// </summary>
	[Serializable]
	public class PassiveContent
	{
		[Serializable]
		public class Boost
		{
			public WaveHealBoost wave_heal;
			public float guts;
			public float thrift;
			public HateBoost hate;
			public PlasmaBoost plasma;
			public DamageHealBoost damage_heal;
			public CastTimeBoost cast_time;
		}

		public Boost add;
		public Boost multi;
		[JsonFx.JsonName(Name = "change_skills")]
		public SkillChangeBoost[] changeSkills;
	}
}
