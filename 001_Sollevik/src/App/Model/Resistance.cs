/*
 * Holds one set of float resistances (status ailments, elements, physical and magic power,
 * stat-down effects and races), each tied to a short JSON key through JsonNameAttribute. A
 * reflection catalogue built from those keys lets callers read and write fields by key, and
 * GetValueByType reaches the same fields from a StatusType through Const.StatusTypeToAlias. The
 * percent properties scale each raw value by 100 and round it to two decimals. GetLabel uses them
 * to pick one display label. The weakness and strength queries sort element and status types by
 * the sign of their value, and the + and * operators merge a second instance field by field into
 * the first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using JsonFx;
using BattleServer.Shared.Model;

namespace App.Model
{
	// 耐性値
	[Serializable]
	public class Resistance : ModelBase
	{
		/// <summary>死亡</summary>
		[JsonName(Name = "rd")]
		public float resistance_death;
		/// <summary>石化</summary>
		[JsonName(Name = "rt")]
		public float resistance_stone;
		/// <summary>睡眠</summary>
		[JsonName(Name = "rs")]
		public float resistance_sleep;
		/// <summary>毒</summary>
		[JsonName(Name = "ro")]
		public float resistance_poison;
		/// <summary>混乱</summary>
		[JsonName(Name = "rc")]
		public float resistance_confusion;
		/// <summary>麻痺</summary>
		[JsonName(Name = "ry")]
		public float resistance_paralyses;
		/// <summary>暗闇</summary>
		[JsonName(Name = "rb")]
		public float resistance_blind;
		/// <summary>封印</summary>
		[JsonName(Name = "rl")]
		public float resistance_seal;
		///<summary>スタン</summary>
		[JsonName(Name = "rn")]
		public float resistance_stun;
		/// <summary>薬</summary>
		[JsonName(Name = "rz")]
		public float resistance_delusion;
		
		/// <summary>炎属性耐性</summary>
		[JsonName(Name = "fr")]
		public float resistance_elem_fire;
		/// <summary>水属性耐性</summary>
		[JsonName(Name = "wr")]
		public float resistance_elem_water;
		/// <summary>地属性耐性</summary>
		[JsonName(Name = "er")]
		public float resistance_elem_earth;
		/// <summary>风属性耐性</summary>
		[JsonName(Name = "nr")]
		public float resistance_elem_wind;
		/// <summary>冷属性耐性</summary>
		[JsonName(Name = "cr")]
		public float resistance_elem_cold;
		/// <summary>雷属性耐性</summary>
		[JsonName(Name = "tr")]
		public float resistance_elem_thunder;
		/// <summary>光属性耐性</summary>
		[JsonName(Name = "lr")]
		public float resistance_elem_light;
		/// <summary>闇属性耐性</summary>
		[JsonName(Name = "dr")]
		public float resistance_elem_dark;
		
		/// <summary>物理威力耐性</summary>
		[JsonName(Name = "rp")]
		public float resistance_phy;
		/// <summary>魔法威力耐性</summary>
		[JsonName(Name = "rm")]
		public float resistance_mag;

		// 下降耐性
		/// <summary>物理攻击下降耐性</summary>
		[JsonName(Name = "apd")]
		public float resistance_phy_atk_down;
		/// <summary>物理防御下降耐性</summary>
		[JsonName(Name = "dpd")]
		public float resistance_phy_def_down;
		/// <summary>魔法攻击下降耐性</summary>
		[JsonName(Name = "amd")]
		public float resistance_mag_atk_down;
		/// <summary>魔法防御下降耐性</summary>
		[JsonName(Name = "dmd")]
		public float resistance_mag_def_down;
		/// <summary>治疗效果下降耐性</summary>
		[JsonName(Name = "hmd")]
		public float resistance_heal_down;
		/// <summary>速度下降耐性</summary>
		[JsonName(Name = "ad")]
		public float resistance_agi_down;
		/// <summary>回避下降耐性</summary>
		[JsonName(Name = "dd")]
		public float resistance_dod_down;
		/// <summary>命中下降耐性</summary>
		[JsonName(Name = "acd")]
		public float resistance_accu_down;
		/// <summary>暴击率下降耐性</summary>
		[JsonName(Name = "cd")]
		public float resistance_crit_down;

		/// <summary>人形耐性</summary>
		[JsonName(Name = "rrh")]
		public float resistance_race_humanoid;
		/// <summary>獣耐性</summary>
		[JsonName(Name = "rrb")]
		public float resistance_race_beast;
		/// <summary>植物耐性</summary>
		[JsonName(Name = "rrp")]
		public float resistance_race_plant;
		/// <summary>水生耐性</summary>
		[JsonName(Name = "rra")]
		public float resistance_race_aquatic;
		/// <summary>鳥耐性</summary>
		[JsonName(Name = "rrbi")]
		public float resistance_race_bird;
		/// <summary>虫耐性</summary>
		[JsonName(Name = "rri")]
		public float resistance_race_insect;
		/// <summary>アンデッド耐性</summary>
		[JsonName(Name = "rru")]
		public float resistance_race_undead;
		/// <summary>非生物</summary>
		[JsonName(Name = "rrig")]
		public float resistance_race_inorganic;
		/// <summary>悪魔</summary>
		[JsonName(Name = "rre")]
		public float resistance_race_evil;
		/// <summary>天使</summary>
		[JsonName(Name = "rrho")]
		public float resistance_race_holy;
		/// <summary>ドラゴン</summary>
		[JsonName(Name = "rrd")]
		public float resistance_race_dragon;
		/// <summary>オーディンの軍勢</summary>
		[JsonName(Name = "rro")]
		public float resistance_race_odin;

		/// <summary>キーとフィールドのカタログ</summary>
		private Dictionary<string, FieldInfo> __aliasNameDic;
		
		// constructor
		public Resistance()
		{
		}
		
		/// <summary>
		/// The eight elemental resistance types. IsElement and GetWeaknessElemType both scan this
		/// array, and its order sets the order of GetWeaknessElemType's result.
		/// </summary>
		private static StatusType[] elemResistanceTypes = new StatusType[] {
				StatusType.ResFire, StatusType.ResWater, StatusType.ResEarth, StatusType.ResWind, StatusType.ResCold, StatusType.ResThunder, StatusType.ResLight, StatusType.ResDark,
			};
		
		// フィールドのキーのカタログを取得する
		private Dictionary<string, FieldInfo> aliasNameDic
		{
			// The catalogue is built lazily once per instance on first use, then reused by
			// GetFieldAliasList, SetValueWithAlias and GetValueByType.
			get 
			{
				if (__aliasNameDic != null) {
					return __aliasNameDic;
				}
				
				// Keys are the short JSON names such as "rd" or "fr", and values are the matching
				// FieldInfo. A repeated JSON name would make Add throw ArgumentException, so every
				// key must stay unique.
				__aliasNameDic = new Dictionary<string, FieldInfo>();
				// Reflection runs on the Resistance type itself, not on this.GetType(), so the
				// catalogue holds the same set of fields even when the instance is a derived type.
				Type t = typeof(Resistance);
				
				// get fields
				var fields = t.GetFields();
	
				// GetFields() with no flags returns public fields only. The private catalogue
				// field and the private static array are therefore never visited.
				foreach (FieldInfo f in fields)
				{
					// Public fields without JsonNameAttribute get a null attribute and are left
					// out, so only keyed fields can be reached by alias.
					JsonNameAttribute attr = (JsonNameAttribute)Attribute.GetCustomAttribute(f, typeof(JsonNameAttribute));
					if (attr != null)
					{
						__aliasNameDic.Add(attr.Name, f);
					}
				}
				
				return __aliasNameDic;
			}
		}

		// キーのリストを返却
		public string[] GetFieldAliasList()
		{
			// The keys are copied into a fresh array on each call, so changing the returned array
			// leaves the catalogue untouched. The order follows the dictionary's enumeration, not
			// the field declaration order.
			string[] aliasList = new string[this.aliasNameDic.Keys.Count];
			this.aliasNameDic.Keys.CopyTo(aliasList, 0);
			
			return aliasList;
		}
		
		// キーを指定して耐性フィールドの値を設定する
		public void SetValueWithAlias(string alias, float value)
		{
			// The dictionary indexer throws KeyNotFoundException for an unknown alias, so the call
			// fails there before the null test is reached.
			FieldInfo info = this.aliasNameDic[alias];
			
			if (info != null)
			{
				// The float is boxed and written through reflection; for example,
				// SetValueWithAlias("fr", 0.3f) sets resistance_elem_fire to 0.3.
				info.SetValue(this, value);
			}
		}
		
		// 耐性タイプから値を取得
		/// <summary>耐性タイプから各パラメータを取得</summary>
		public float GetValueByType(StatusType type)
		{
			// A type with no entry in Const.StatusTypeToAlias reads as 0. Callers such as
			// GetStrongType rely on that so unrelated enum members drop out of the result.
			if(Const.StatusTypeToAlias.ContainsKey(type)==false)
				return 0f;
			string alias = Const.StatusTypeToAlias[type];
			var fieldInfo = this.aliasNameDic[alias];
			// Every catalogued field is a float, so unboxing the reflected value to float
			// succeeds.
			return (float)fieldInfo.GetValue(this);
		}

		/// <summary>
		/// Builds a localization key from the enum name minus its first three characters, returning
		/// an empty string for types without an alias.
		/// </summary>
		public static string GetLocalizationKey(StatusType type)
		{
			if(Const.StatusTypeToAlias.ContainsKey(type)==false)
				return string.Empty;
			// Example: StatusType.ResFire has the name "ResFire", which becomes "Fire", so the key
			// is "ResistanceShortFire".
			return "ResistanceShort"+type.ToString().Substring(3);
		}
		/// <summary>属性値かどうか</summary>
		public static bool IsElement(StatusType type)
		{
			// A linear scan over the eight element types in the array above.
			foreach(var k in elemResistanceTypes)
			{
				if(k==type) return true;
			}
			return false;
		}

		/// <summary>死亡値(パーセント表記)</summary>
		public double resistanceDeathPercent
		{
			get {
				// The raw value is a fraction, so multiplying by 100 gives a percent, which
				// Math.Round cuts to two decimals. For example, 0.25 gives 25, and 0.00004 gives
				// 0.004, which rounds to 0. Every percent property below follows the same pattern.
				return Math.Round(this.resistance_death * 100, 2);
			}
		}
		/// <summary>石化値(パーセント表記)</summary>
		public double resistancePetrificationPercent
		{
			get {
				return Math.Round(this.resistance_stone * 100, 2);
			}
		}
		/// <summary>睡眠値(パーセント表記)</summary>
		public double resistanceSleepPercent
		{
			get {
				return Math.Round(this.resistance_sleep * 100, 2);
			}
		}
		/// <summary>毒値(パーセント表記)</summary>
		public double resistancePoisonPercent
		{
			get {
				return Math.Round(this.resistance_poison * 100, 2);
			}
		}
		/// <summary>混乱値(パーセント表記)</summary>
		public double resistanceConfusePercent
		{
			get {
				return Math.Round(this.resistance_confusion * 100, 2);
			}
		}
		/// <summary>麻痺値(パーセント表記)</summary>
		public double resistanceParalysesPercent
		{
			get {
				return Math.Round(this.resistance_paralyses * 100, 2);
			}
		}
		/// <summary>暗闇値(パーセント表記)</summary>
		public double resistanceBlindPercent
		{
			get {
				return Math.Round(this.resistance_blind * 100, 2);
			}
		}
		/// <summary>封印値(パーセント表記)</summary>
		public double resistanceSealPercent
		{
			get {
				return Math.Round(this.resistance_seal * 100, 2);
			}
		}
		/// <summary>スタン値(パーセント表記)</summary>
		public double resistanceStunPercent
		{
			get {
				return Math.Round(this.resistance_stun * 100, 2);
			}
		}
		/// <summary>薬値(パーセント表記)</summary>
		public double resistanceDelusionPercent
		{
			get {
				return Math.Round(this.resistance_delusion * 100, 2);
			}
		}
		/// <summary>炎属性耐性(パーセント表記)</summary>
		public double resistanceElemFirePercent
		{
			get {
				return Math.Round(this.resistance_elem_fire * 100, 2);
			}
		}
		/// <summary>水属性耐性(パーセント表記)</summary>
		public double resistanceElemWaterPercent
		{
			get {
				return Math.Round(this.resistance_elem_water * 100, 2);
			}
		}
		/// <summary>地属性耐性(パーセント表記)</summary>
		public double resistanceElemEarthPercent
		{
			get {
				return Math.Round(this.resistance_elem_earth * 100, 2);
			}
		}
		/// <summary>风属性耐性(パーセント表記)</summary>
		public double resistanceElemWindPercent
		{
			get {
				return Math.Round(this.resistance_elem_wind * 100, 2);
			}
		}
		/// <summary>冷属性耐性(パーセント表記)</summary>
		public double resistanceElemColdPercent
		{
			get {
				return Math.Round(this.resistance_elem_cold * 100, 2);
			}
		}
		/// <summary>雷属性耐性(パーセント表記)</summary>
		public double resistanceElemThunderPercent
		{
			get {
				return Math.Round(this.resistance_elem_thunder * 100, 2);
			}
		}
		/// <summary>光属性耐性(パーセント表記)</summary>
		public double resistanceElemLightPercent
		{
			get {
				return Math.Round(this.resistance_elem_light * 100, 2);
			}
		}
		/// <summary>闇属性耐性(パーセント表記)</summary>
		public double resistanceElemDarkPercent
		{
			get {
				return Math.Round(this.resistance_elem_dark * 100, 2);
			}
		}
		/// <summary>物理攻击(パーセント表記)</summary>
		public double resistanceAttackPercent
		{
			get {
				// resistanceAttackPercent reads resistance_phy, the physical power resistance, and
				// resistanceMagicPercent below reads resistance_mag.
				return Math.Round(this.resistance_phy * 100, 2);
			}
		}
		/// <summary>魔法攻击(パーセント表記)</summary>
		public double resistanceMagicPercent
		{
			get {
				return Math.Round(this.resistance_mag * 100, 2);
			}
		}
		/// <summary>物理攻击下降(パーセント表記)</summary>
		public double resistancePhyAtkDownPercent
		{
			get {
				return Math.Round(this.resistance_phy_atk_down * 100, 2);
			}
		}
		/// <summary>物理防御下降(パーセント表記)</summary>
		public double resistancePhyDefDownPercent
		{
			get {
				return Math.Round(this.resistance_phy_def_down * 100, 2);
			}
		}
		/// <summary>魔法攻击下降(パーセント表記)</summary>
		public double resistanceMagAtkDownPercent
		{
			get {
				return Math.Round(this.resistance_mag_atk_down * 100, 2);
			}
		}
		/// <summary>魔法防御下降(パーセント表記)</summary>
		public double resistanceMagDefDownPercent
		{
			get {
				return Math.Round(this.resistance_mag_def_down * 100, 2);
			}
		}
		/// <summary>治疗效果下降(パーセント表記)</summary>
		public double resistanceHealDownPercent
		{
			get {
				return Math.Round(this.resistance_heal_down * 100, 2);
			}
		}
		/// <summary>速度下降(パーセント表記)</summary>
		public double resistanceAgiDownPercent
		{
			get {
				return Math.Round(this.resistance_agi_down * 100, 2);
			}
		}
		/// <summary>回避下降(パーセント表記)</summary>
		public double resistanceDodgeDownPercent
		{
			get {
				return Math.Round(this.resistance_dod_down * 100, 2);
			}
		}
		/// <summary>命中下降(パーセント表記)</summary>
		public double resistanceAccuracyDownPercent
		{
			get {
				return Math.Round(this.resistance_accu_down * 100, 2);
			}
		}
		/// <summary>暴击率下降(パーセント表記)</summary>
		public double resistanceCriticalDownPercent
		{
			get {
				return Math.Round(this.resistance_crit_down * 100, 2);
			}
		}
		/// <summary>人形耐性(パーセント表記)</summary>
		public double resistanceRaceHumanoidPercent
		{
			get {
				return Math.Round(this.resistance_race_humanoid * 100, 2);
			}
		}
		/// <summary>獣耐性(パーセント表記)</summary>
		public double resistanceRaceBeastPercent
		{
			get {
				return Math.Round(this.resistance_race_beast * 100, 2);
			}
		}
		/// <summary>植物耐性(パーセント表記)</summary>
		public double resistanceRacePlantPercent
		{
			get {
				return Math.Round(this.resistance_race_plant * 100, 2);
			}
		}
		/// <summary>水生耐性(パーセント表記)</summary>
		public double resistanceRaceAquaticPercent
		{
			get {
				return Math.Round(this.resistance_race_aquatic * 100, 2);
			}
		}
		/// <summary>鳥耐性(パーセント表記)</summary>
		public double resistanceRaceBirdPercent
		{
			get {
				return Math.Round(this.resistance_race_bird * 100, 2);
			}
		}
		/// <summary>虫耐性(パーセント表記)</summary>
		public double resistanceRaceInsectPercent
		{
			get {
				return Math.Round(this.resistance_race_insect * 100, 2);
			}
		}
		/// <summary>アンデッド耐性(パーセント表記)</summary>
		public double resistanceRaceUndeadPercent
		{
			get {
				return Math.Round(this.resistance_race_undead * 100, 2);
			}
		}
		/// <summary>非生物(パーセント表記)</summary>
		public double resistanceRaceInorganicPercent
		{
			get {
				return Math.Round(this.resistance_race_inorganic * 100, 2);
			}
		}
		/// <summary>悪魔(パーセント表記)</summary>
		public double resistanceRaceEvilPercent
		{
			get {
				return Math.Round(this.resistance_race_evil * 100, 2);
			}
		}
		/// <summary>天使(パーセント表記)</summary>
		public double resistanceRaceHolyPercent
		{
			get {
				return Math.Round(this.resistance_race_holy * 100, 2);
			}
		}
		/// <summary>ドラゴン(パーセント表記)</summary>
		public double resistanceRaceDragonPercent
		{
			get {
				return Math.Round(this.resistance_race_dragon * 100, 2);
			}
		}
		/// <summary>オーディンの軍勢(パーセント表記)</summary>
		public double resistanceRaceOdinPercent
		{
			get {
				return Math.Round(this.resistance_race_odin * 100, 2);
			}
		}

		/// <summary>
		/// Wraps a translation key and a percent value into a SkillLabelInfo. The double is turned
		/// into text with ToString(), which uses the current culture's number format.
		/// </summary>
		private SkillLabelInfo CreateLabel(string format, string key, double value)
		{
			return new SkillLabelInfo(format, key, value.ToString());
		}

		/// <summary>
		/// Returns a label for at most one resistance: the first one, in the fixed order below,
		/// whose rounded percent is above zero.
		/// </summary>
		public SkillLabelInfo GetLabel(string format)
		{
			// Stays null when no percent is positive, so callers get null for an instance that is
			// all zero or negative.
			SkillLabelInfo info = null;

			// 死亡
			if (this.resistanceDeathPercent > 0) {
				// The checks form one else-if chain, so an earlier match hides every later one.
				// For example, with stone 0.1 and fire 0.3, the result is the stone label with
				// value 10, and fire is never shown. Negative values and values that round to 0
				// never match.
				info = CreateLabel(format, "StatusTypeResDeath", this.resistanceDeathPercent);
			}
			// 石化
			else if (this.resistancePetrificationPercent > 0) {
				info = CreateLabel(format, "StatusTypeResStone", this.resistancePetrificationPercent);
			}
			// 睡眠
			else if (this.resistanceSleepPercent > 0) {
				info = CreateLabel(format, "StatusTypeResSleep", this.resistanceSleepPercent);
			}
			// 毒
			else if (this.resistancePoisonPercent > 0) {
				info = CreateLabel(format, "StatusTypeResPoison", this.resistancePoisonPercent);
			}
			// コンフューズ
			else if (this.resistanceConfusePercent > 0) {
				info = CreateLabel(format, "StatusTypeResConfusion", this.resistanceConfusePercent);
			}
			// 麻痺
			else if (this.resistanceParalysesPercent > 0) {
				info = CreateLabel(format, "StatusTypeResParalyze", this.resistanceParalysesPercent);
			}
			// 暗闇
			else if (this.resistanceBlindPercent > 0) {
				info = CreateLabel(format, "StatusTypeResDarkness", this.resistanceBlindPercent);
			}
			// 封印
			else if (this.resistanceSealPercent > 0) {
				info = CreateLabel(format, "StatusTypeResSeal", this.resistanceSealPercent);
			}
			// スタン
			else if (this.resistanceStunPercent > 0) {
				info = CreateLabel(format, "StatusTypeResStun", this.resistanceStunPercent);
			}
			// 目まい
			else if (this.resistanceDelusionPercent > 0) {
				info = CreateLabel(format, "StatusTypeResDissiness", this.resistanceDelusionPercent);
			}
			// 火属性の耐性
			else if (this.resistanceElemFirePercent > 0) {
				info = CreateLabel(format, "StatusTypeResFire", this.resistanceElemFirePercent);
			}
			// 水属性の耐性
			else if (this.resistanceElemWaterPercent > 0) {
				info = CreateLabel(format, "StatusTypeResWater", this.resistanceElemWaterPercent);
			}
			// 土属性の耐性
			else if (this.resistanceElemEarthPercent > 0) {
				info = CreateLabel(format, "StatusTypeResEarth", this.resistanceElemEarthPercent);
			}
			// 风属性の耐性
			else if (this.resistanceElemWindPercent > 0) {
				info = CreateLabel(format, "StatusTypeResWind", this.resistanceElemWindPercent);
			}
			// 冷属性の耐性
			else if (this.resistanceElemColdPercent > 0) {
				info = CreateLabel(format, "StatusTypeResCold", this.resistanceElemColdPercent);
			}
			// 雷属性の耐性
			else if (this.resistanceElemThunderPercent > 0) {
				info = CreateLabel(format, "StatusTypeResThunder", this.resistanceElemThunderPercent);
			}
			// 光属性の耐性
			else if (this.resistanceElemLightPercent > 0) {
				info = CreateLabel(format, "StatusTypeResLight", this.resistanceElemLightPercent);
			}
			// 闇属性の耐性
			else if (this.resistanceElemDarkPercent > 0) {
				info = CreateLabel(format, "StatusTypeResDark", this.resistanceElemDarkPercent);
			}
			// 物理攻撃の耐性
			else if (this.resistanceAttackPercent > 0) {
				info = CreateLabel(format, "StatusTypeResPhy", this.resistanceAttackPercent);
			}
			// 魔法攻撃の耐性
			else if (this.resistanceMagicPercent > 0) {
				info = CreateLabel(format, "StatusTypeResMag", this.resistanceMagicPercent);
			}
			// 物理攻撃下降耐性
			else if (this.resistancePhyAtkDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResPhyAtkDown", this.resistancePhyAtkDownPercent);
			}
			// 物理防御下降耐性
			else if (this.resistancePhyDefDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResPhyDefDown", this.resistancePhyDefDownPercent);
			}
			// 魔法攻撃下降耐性
			else if (this.resistanceMagAtkDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResMagAtkDown", this.resistanceMagAtkDownPercent);
			}
			// 魔法防御下降耐性
			else if (this.resistanceMagDefDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResMagDefDown", this.resistanceMagDefDownPercent);
			}
			// 治癒効果下降耐性
			else if (this.resistanceHealDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResHealDown", this.resistanceHealDownPercent);
			}
			// 速度下降耐性
			else if (this.resistanceAgiDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResAgiDown", this.resistanceAgiDownPercent);
			}
			// 回避下降耐性
			else if (this.resistanceDodgeDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResDodgeDown", this.resistanceDodgeDownPercent);
			}
			// 命中下降耐性
			else if (this.resistanceAccuracyDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResAccuracyDown", this.resistanceAccuracyDownPercent);
			}
			// 暴击率下降耐性
			else if (this.resistanceCriticalDownPercent > 0) {
				info = CreateLabel(format, "StatusTypeResCriticalDown", this.resistanceCriticalDownPercent);
			}
			// 人形耐性
			else if (this.resistanceRaceHumanoidPercent > 0) {
				// The race checks use keys with a "StatusTypeRace" prefix, without the "Res" part
				// that the earlier keys carry.
				info = CreateLabel(format, "StatusTypeRaceHumanoid", this.resistanceRaceHumanoidPercent);
			}
			// 獣耐性
			else if (this.resistanceRaceBeastPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceBeast", this.resistanceRaceBeastPercent);
			}
			// 植物耐性
			else if (this.resistanceRacePlantPercent > 0) {
				info = CreateLabel(format, "StatusTypeRacePlant", this.resistanceRacePlantPercent);
			}
			// 水生耐性
			else if (this.resistanceRaceAquaticPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceAquatic", this.resistanceRaceAquaticPercent);
			}
			// 鳥耐性
			else if (this.resistanceRaceBirdPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceBird", this.resistanceRaceBirdPercent);
			}
			// 虫耐性
			else if (this.resistanceRaceInsectPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceInsect", this.resistanceRaceInsectPercent);
			}
			// アンデッド耐性
			else if (this.resistanceRaceUndeadPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceUndead", this.resistanceRaceUndeadPercent);
			}
			// 非生物耐性
			else if (this.resistanceRaceInorganicPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceInorganic", this.resistanceRaceInorganicPercent);
			}
			// 悪魔耐性
			else if (this.resistanceRaceEvilPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceEvil", this.resistanceRaceEvilPercent);
			}
			// 天使耐性
			else if (this.resistanceRaceHolyPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceHoly", this.resistanceRaceHolyPercent);
			}
			// ドラゴン耐性
			else if (this.resistanceRaceDragonPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceDragon", this.resistanceRaceDragonPercent);
			}
			// オーディンの軍勢耐性
			else if (this.resistanceRaceOdinPercent > 0) {
				info = CreateLabel(format, "StatusTypeRaceOdin", this.resistanceRaceOdinPercent);
			}

			// Returns either the single label chosen above or null.
			return info;
		}
		// 弱点属性取得
		public StatusType[] GetWeaknessElemType()
		{
			// Collects the element types whose value is strictly negative. For example, fire at
			// -0.2 and water at 0 give only ResFire.
			List<StatusType> list = new List<StatusType>();
			foreach(var k in elemResistanceTypes)
			{
				// A zero or positive value is not a weakness, so it is skipped.
				if(0<=GetValueByType(k))
					continue;
				list.Add(k);
			}
			return list.ToArray();
		}
		// 強点属性取得
		public StatusType[] GetStrongType()
		{
			// Scans every StatusType, not just the elements, and keeps those with a strictly
			// positive value. Types without an alias read as 0 and are excluded.
			List<StatusType> list = new List<StatusType>();
			// Enum.GetValues returns the members sorted by their underlying value, and that order
			// carries into the result.
			foreach(var k in Enum.GetValues(typeof(StatusType)))
			{
				if(GetValueByType((StatusType)k) <= 0)
				continue;
				list.Add((StatusType)k);
			}
			return list.ToArray();
		}

		// to string
		public override string ToString()
		{
			// Formats the status, element, power and stat-down values under their JSON keys. The
			// race resistances are not part of this string.
			return string.Format("rd={0}, rt={1}, rs={2}, ro={3}, rc={4}, ry={5}, rb={6}, rl={7}, rn={8}, rz={9}, " +
				"fr={10}, wr={11}, er={12}, nr={13}, cr={14}, tr={15}, lr={16}, dr={17}, " +
				"rp={18}, rm={19}, " +
				"apd={20}, dpd={21}, amd={22}, dmd={23}, hmd={24}, ad={25}, dd={26}, acd={27}, cd={28}",
				this.resistance_death, this.resistance_stone, this.resistance_sleep, this.resistance_poison, this.resistance_confusion, 
				this.resistance_paralyses, this.resistance_blind, this.resistance_seal, this.resistance_stun, this.resistance_delusion, 
				this.resistance_elem_fire, this.resistance_elem_water, this.resistance_elem_earth, this.resistance_elem_wind, this.resistance_elem_cold,
				this.resistance_elem_thunder, this.resistance_elem_light, this.resistance_elem_dark, 
				this.resistance_phy, this.resistance_mag, 
				this.resistance_phy_atk_down, this.resistance_phy_def_down , this.resistance_mag_atk_down, this.resistance_mag_def_down,
				this.resistance_heal_down, this.resistance_agi_down, this.resistance_dod_down, this.resistance_accu_down, this.resistance_crit_down);
		}

		#region operator
		/// <summary>
		/// Adds each of re2's fields into re1 and returns re1 itself, with no new object. An
		/// expression such as a + b therefore also changes a. A null re2 leaves re1 unchanged.
		/// </summary>
		public static Resistance operator + (Resistance re1, Resistance re2)
		{
			if (re2 == null) {
				return re1;
			}
			// Example: a fire resistance of 0.2 plus 0.3 leaves re1.resistance_elem_fire at 0.5.
			re1.resistance_death			+= re2.resistance_death;
			re1.resistance_stone			+= re2.resistance_stone;
			re1.resistance_sleep			+= re2.resistance_sleep;
			re1.resistance_poison			+= re2.resistance_poison;
			re1.resistance_confusion		+= re2.resistance_confusion;
			re1.resistance_paralyses		+= re2.resistance_paralyses;
			re1.resistance_blind			+= re2.resistance_blind;
			re1.resistance_seal				+= re2.resistance_seal;
			re1.resistance_stun				+= re2.resistance_stun;
			re1.resistance_delusion			+= re2.resistance_delusion;
			re1.resistance_elem_fire		+= re2.resistance_elem_fire;
			re1.resistance_elem_water		+= re2.resistance_elem_water;
			re1.resistance_elem_earth		+= re2.resistance_elem_earth;
			re1.resistance_elem_wind		+= re2.resistance_elem_wind;
			re1.resistance_elem_cold		+= re2.resistance_elem_cold;
			re1.resistance_elem_thunder		+= re2.resistance_elem_thunder;
			re1.resistance_elem_light		+= re2.resistance_elem_light;
			re1.resistance_elem_dark		+= re2.resistance_elem_dark;
			re1.resistance_phy				+= re2.resistance_phy;
			re1.resistance_mag				+= re2.resistance_mag;
			re1.resistance_phy_atk_down		+= re2.resistance_phy_atk_down;
			re1.resistance_phy_def_down		+= re2.resistance_phy_def_down;
			re1.resistance_mag_atk_down		+= re2.resistance_mag_atk_down;
			re1.resistance_mag_def_down		+= re2.resistance_mag_def_down;
			re1.resistance_heal_down		+= re2.resistance_heal_down;
			re1.resistance_agi_down			+= re2.resistance_agi_down;
			re1.resistance_dod_down			+= re2.resistance_dod_down;
			re1.resistance_accu_down		+= re2.resistance_accu_down;
			re1.resistance_crit_down		+= re2.resistance_crit_down;
			re1.resistance_race_humanoid += re2.resistance_race_humanoid;
			re1.resistance_race_beast += re2.resistance_race_beast;
			re1.resistance_race_plant += re2.resistance_race_plant;
			re1.resistance_race_aquatic += re2.resistance_race_aquatic;
			re1.resistance_race_bird += re2.resistance_race_bird;
			re1.resistance_race_insect += re2.resistance_race_insect;
			re1.resistance_race_undead += re2.resistance_race_undead;
			re1.resistance_race_inorganic += re2.resistance_race_inorganic;
			re1.resistance_race_evil += re2.resistance_race_evil;
			re1.resistance_race_holy += re2.resistance_race_holy;
			re1.resistance_race_dragon += re2.resistance_race_dragon;
			re1.resistance_race_odin += re2.resistance_race_odin;
			return re1;
		}

		/// <summary>
		/// Multiplies each of re1's fields by the matching field of re2, in place, and returns re1.
		/// A null re2 returns re1 unchanged, while a re2 field of 0 sets that re1 field to 0.
		/// </summary>
		public static Resistance operator * (Resistance re1, Resistance re2)
		{
			if (re2 == null) {
				return re1;
			}
			// Example: a death resistance of 0.5 times 0.4 leaves re1.resistance_death at 0.2.
			re1.resistance_death			*= re2.resistance_death;
			re1.resistance_stone			*= re2.resistance_stone;
			re1.resistance_sleep			*= re2.resistance_sleep;
			re1.resistance_poison			*= re2.resistance_poison;
			re1.resistance_confusion		*= re2.resistance_confusion;
			re1.resistance_paralyses		*= re2.resistance_paralyses;
			re1.resistance_blind			*= re2.resistance_blind;
			re1.resistance_seal				*= re2.resistance_seal;
			re1.resistance_stun				*= re2.resistance_stun;
			re1.resistance_delusion			*= re2.resistance_delusion;
			re1.resistance_elem_fire		*= re2.resistance_elem_fire;
			re1.resistance_elem_water		*= re2.resistance_elem_water;
			re1.resistance_elem_earth		*= re2.resistance_elem_earth;
			re1.resistance_elem_wind		*= re2.resistance_elem_wind;
			re1.resistance_elem_cold		*= re2.resistance_elem_cold;
			re1.resistance_elem_thunder		*= re2.resistance_elem_thunder;
			re1.resistance_elem_light		*= re2.resistance_elem_light;
			re1.resistance_elem_dark		*= re2.resistance_elem_dark;
			re1.resistance_phy				*= re2.resistance_phy;
			re1.resistance_mag				*= re2.resistance_mag;
			re1.resistance_phy_atk_down		*= re2.resistance_phy_atk_down;
			re1.resistance_phy_def_down		*= re2.resistance_phy_def_down;
			re1.resistance_mag_atk_down		*= re2.resistance_mag_atk_down;
			re1.resistance_mag_def_down		*= re2.resistance_mag_def_down;
			re1.resistance_heal_down		*= re2.resistance_heal_down;
			re1.resistance_agi_down			*= re2.resistance_agi_down;
			re1.resistance_dod_down			*= re2.resistance_dod_down;
			re1.resistance_accu_down		*= re2.resistance_accu_down;
			re1.resistance_crit_down		*= re2.resistance_crit_down;
			re1.resistance_race_humanoid	*= re2.resistance_race_humanoid;
			re1.resistance_race_beast		*= re2.resistance_race_beast;
			re1.resistance_race_plant		*= re2.resistance_race_plant;
			re1.resistance_race_aquatic		*= re2.resistance_race_aquatic;
			re1.resistance_race_bird		*= re2.resistance_race_bird;
			re1.resistance_race_insect		*= re2.resistance_race_insect;
			re1.resistance_race_undead		*= re2.resistance_race_undead;
			re1.resistance_race_inorganic	*= re2.resistance_race_inorganic;
			re1.resistance_race_evil		*= re2.resistance_race_evil;
			re1.resistance_race_holy		*= re2.resistance_race_holy;
			re1.resistance_race_dragon		*= re2.resistance_race_dragon;
			re1.resistance_race_odin		*= re2.resistance_race_odin;
			return re1;
		}
		#endregion
	}
}
