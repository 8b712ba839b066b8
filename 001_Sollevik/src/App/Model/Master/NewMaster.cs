/*
 * Defines master-data shapes, mainly level-based stat growth. GrowthParam maps a level onto a
 * min-to-max curve shaped by an exponent. GrowthBasicStatus applies that curve to each basic stat
 * to build a BasicStatus, and GrowthResistance applies it to each keyed resistance to build a
 * Resistance. GrowthParams groups the two. Area resolves its World lazily and picks its display
 * label.
 */
using System;
using System.Collections.Generic;
using App.Model.Artifact;
using App.Util;
using BattleServer.Shared.Logic;
using JsonFx;
using UnityEngine;

namespace App.Model.Master
{
	/// <summary>
	/// Plain container of skill dictionaries keyed by string, jobs, slot lists and skills; it has
	/// no logic of its own.
	/// </summary>
	public class AllSkillMaster
	{
		public Dictionary<string, Skill> setable;
		public Dictionary<string, Skill> tree;
		public Dictionary<string, Skill> inventory;
		public Dictionary<string, Skill> master_skills;
		public List<JobModel> jobs;

		public List<List<string>> slots;

		public string current_index;

		public List<Skill> skills;
	}

	[System.Serializable]
	public class Area : ModelBase
	{
		public int id;
		public int world_id;
		public string name;
		public int number;
		public string resource_id;
		public int recommend_power;
		public string start_date;
		public string end_date;
		[JsonFx.JsonName(Name = "bg_img")]
		public string bgImg;
		public string area_text;

		/// <summary>
		/// Cache for the world lookup, excluded from serialization.
		/// </summary>
		[NonSerialized]
		private World _world;

		public World world
		{
			get
			{
				// If the lookup returns null, nothing is cached and it runs again on the next
				// access.
				if (_world == null)
				{
					_world = MasterCacher<WorldCacher, World>.Instance().FindFromID(this.world_id);
				}

				return _world;
			}
		}

		public string AreaNumberText
		{
			// An explicit area_text wins; otherwise the localized area-number format is filled in
			// with number.
			get { return String.IsNullOrEmpty(area_text) ? string.Format(Localization.Get("SelectStageDialog_AreaNo"), number) : area_text; }
		}
	}

	[Serializable]
	public class GrowthParam
	{
		public float min;
		public float max;

		public float Diff {
			get
			{
				return max - min;
			}
		}

		/// <summary>
		/// Fits y = a * level^exponent + b through the points (minLevel, min) and (maxLevel, max).
		/// For example, with min 10, max 100, levels 1 to 10 and exponent 1, a = 90 / 9 = 10 and b
		/// = 0, so level 5 gives 50. Levels outside the range extrapolate along the same curve.
		/// </summary>
		public float CalcParam(int level, int minLevel, int maxLevel, float exponent) 
		{
			// Equal level bounds would make the denominator zero, so that case is handled first.
			if(minLevel == maxLevel)
			{
				//同じ場合はminを返す
				return min;
			}
			double a = this.Diff / (Math.Pow(maxLevel,exponent) - Math.Pow(minLevel, exponent));
			double b = this.min - a * Math.Pow(minLevel, exponent);
			// Rounding to 10 decimal places trims tiny floating-point error before the float cast.
			return (float)(Math.Round(a * Math.Pow(level, exponent) + b, 10, MidpointRounding.AwayFromZero));
		}
	}

	[Serializable]
	public class GrowthBasicStatus
	{
		[JsonFx.JsonName(Name = "h")]
		public GrowthParam hp;
		[JsonFx.JsonName(Name = "m")]
		public GrowthParam mp;
		[JsonFx.JsonName(Name = "ap")]
		public GrowthParam attackPhysical;
		[JsonFx.JsonName(Name = "am")]
		public GrowthParam attackMagic;
		[JsonFx.JsonName(Name = "dp")]
		public GrowthParam defancePhysical;
		[JsonFx.JsonName(Name = "dm")]
		public GrowthParam defanceMagic;
		[JsonFx.JsonName(Name = "hm")]
		public GrowthParam healMagic;
		[JsonFx.JsonName(Name = "s")]
		public GrowthParam speed;
		[JsonFx.JsonName(Name = "d")]
		public GrowthParam dodge;
		[JsonFx.JsonName(Name = "c")]
		public GrowthParam critical;
		[JsonFx.JsonName(Name = "ac")]
		public GrowthParam accuracy;

		public Dictionary<string, GrowthParam> GetGrowthParamDictionary()
		{
			Dictionary<string, GrowthParam> dic = new Dictionary<string, GrowthParam>();

			// A stat is listed only when its max is non-zero, so a stat with max 0 is left out
			// even if its min is not zero.
			if (this.hp.max != 0f) dic.Add("HP", this.hp);
			if (this.mp.max != 0f) dic.Add("MP", this.mp);
			if (this.attackPhysical.max != 0f) dic.Add("StatusTypeAtkPhyUp", this.attackPhysical);
			if (this.attackMagic.max != 0f) dic.Add("StatusTypeAtkMagUp", this.attackMagic);
			if (this.defancePhysical.max != 0f) dic.Add("StatusTypeDefPhyUp", this.defancePhysical);
			if (this.defanceMagic.max != 0f) dic.Add("StatusTypeDefMagUp", this.defanceMagic);
			if (this.healMagic.max != 0f) dic.Add("StatusTypeHealUp", this.healMagic);
			if (this.speed.max != 0f) dic.Add("StatusTypeSpdUp", this.speed);
			if (this.dodge.max != 0f) dic.Add("StatusTypeDodgeUp", this.dodge);
			if (this.critical.max != 0f) dic.Add("StatusTypeCritUp", this.critical);
			if (this.accuracy.max != 0f) dic.Add("StatusTypeAccuUp", this.accuracy);

			return dic;
		}

		public BasicStatus CalcParams(int level, int minLevel, int maxLevel, float exponent)
		{
			// A null member gives 0, and the int cast truncates toward zero, so 49.9 becomes 49.
			return new BasicStatus
			{
				hp = this.hp == null ? 0 : (int)this.hp.CalcParam(level, minLevel, maxLevel, exponent),
				mp = this.mp == null ? 0 : (int)this.mp.CalcParam(level, minLevel, maxLevel, exponent),
				attack_physical = this.attackPhysical == null ? 0 : (int)this.attackPhysical.CalcParam(level, minLevel, maxLevel, exponent),
				attack_magic = this.attackMagic == null ? 0 : (int)this.attackMagic.CalcParam(level, minLevel, maxLevel, exponent),
				defance_physical = this.defancePhysical == null ? 0 : (int)this.defancePhysical.CalcParam(level, minLevel, maxLevel, exponent),
				defance_magic = this.defanceMagic == null ? 0 : (int)this.defanceMagic.CalcParam(level, minLevel, maxLevel, exponent),
				heal_magic = this.healMagic == null ? 0 : (int)this.healMagic.CalcParam(level, minLevel, maxLevel, exponent),
				speed = this.speed == null ? 0 : (int)this.speed.CalcParam(level, minLevel, maxLevel, exponent),
				dodge = this.dodge == null ? 0 : (int)this.dodge.CalcParam(level, minLevel, maxLevel, exponent),
				critical = this.critical == null ? 0 : (int)this.critical.CalcParam(level, minLevel, maxLevel, exponent),
				accuracy = this.accuracy == null ? 0 : (int)this.accuracy.CalcParam(level, minLevel, maxLevel, exponent)
			};
		}

		public BasicStatus CalcParams(int level, int maxLevel, float exponent)
		{
			// Treats level 1 as the curve's lower level bound.
			return this.CalcParams(level, 1, maxLevel, exponent);
		}
	}

	[Serializable]
	public class GrowthResistance : ScriptableDictionary<string, GrowthParam>
	{
		public Resistance CalcParams(int level, int maxLevel, float exponent)
		{
			return this.CalcParams(level, 1, maxLevel, exponent);
		}

		public Resistance CalcParams(int level, int minLevel, int maxLevel, float exponent)
		{
			Resistance resistance = new Resistance();

			// Only the Resistance's own alias keys are tried. Aliases missing from this dictionary
			// keep the new Resistance's values, and dictionary keys not in the alias list are
			// ignored.
			string[] fields = resistance.GetFieldAliasList();
			foreach (string key in fields)
			{
				GrowthParam growthParam;
				if (!this.TryGetValue(key, out growthParam)) continue;
				// Unlike the basic stats, the value is stored as a float without truncation.
				float param = growthParam.CalcParam(level, minLevel, maxLevel, exponent);
				resistance.SetValueWithAlias(key, param);
			}

			return resistance;
		}
	}

	[Serializable]
	public class GrowthParams
	{
		[JsonFx.JsonName(Name = "bs")]
		public GrowthBasicStatus basicStatus;
		[JsonFx.JsonName(Name = "re")]
		public GrowthResistance resistance;
	}
}
