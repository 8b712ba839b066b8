using System;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	/// <summary>
	/// A passive's change to the listed skills: element and race (with levels), a replaced element,
	/// extra modules, a damage factor and damage type.
	/// </summary>
	[Serializable]
	public class SkillChangeBoost
	{
		[JsonFx.JsonName(Name = "skill_ids")]
		public int[] skillIds;
		public int element;
		[JsonFx.JsonName(Name = "element_level")]
		public int elementLevel;
		[JsonFx.JsonName(Name = "replace_element")]
		public int replaceElement;
		public int race;
		[JsonFx.JsonName(Name = "race_level")]
		public int raceLevel;
		[JsonFx.JsonName(Name = "add_module")]
		public SkillModule[] addModule;
		public float damage = 1.0f;
		[JsonFx.JsonName(Name = "damage_type")]
		public Skill.SkillDamageType damageType;
	}
}
