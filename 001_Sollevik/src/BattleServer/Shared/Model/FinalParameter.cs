/*
 * Holds a battle unit's effective stats on top of BasicParameter and runs its combat math: hit and
 * dodge rolls, damage, healing, status-effect rolls and passive-skill totals. The constructor
 * stores a clone of the given base parameter in fixedBaseParam, and UpdateParam copies it back
 * into the live stats before abilities modify them, so the base values survive repeated
 * recalculation. The long GetAttackDamage overload does the hit, dodge and critical rolls and
 * hands the stat-based formula to the shorter overload. Both record per-call results (IsDodge,
 * IsCritical, LastCriticalProbability, LastWeakMagfication) on the attacker. Skill lists are
 * resolved lazily from id arrays through the master caches, and the Passive* totals only hold
 * skill values after SetPassiveSkills has run.
 */
using System;
using UnityEngine;
using BattleServer.Shared.Logic;
using BattleServer.Shared.UnityWrap;
using App.Model.Master;
using JsonFx;
using System.Collections.Generic;
using System.Linq;

namespace BattleServer.Shared.Model{
	public class FinalParameter : BasicParameter
	{
		/// <summary>
		/// Serialized id of the attack skill; 0 means there is none, and AttackSkill resolves the
		/// id to a master skill on demand.
		/// </summary>
		public int AttackSkillId;	//攻撃スキルのID。
		/// <summary>
		/// Cached master skill for AttackSkillId; it is cleared by the setter and filled again on
		/// the next read.
		/// </summary>
		[JsonIgnore]
		private App.Model.Master.Skill AttackSkill_;

		[JsonIgnore]
		public App.Model.Master.Skill AttackSkill
		{
			// Returns null for id 0 without touching the cache; otherwise the skill master cache
			// is queried once and the result kept. A failed lookup leaves the cache null, so the
			// next read queries again.
			get {
				if (this.AttackSkillId == 0) {
					return null;
				}
				if (this.AttackSkill_ == null) {
					this.AttackSkill_ = MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(this.AttackSkillId);
				}
				return this.AttackSkill_;
			}
			set {
				// The cache is cleared when the new skill is null or has a different id, so the
				// next read fetches it fresh. A value with the same id keeps the already cached
				// object rather than storing the one passed in.
				if (value == null || value.id != this.AttackSkillId) {
					this.AttackSkill_ = null;
				}
				this.AttackSkillId = (value == null ? 0 : value.id);
			}
		}

		[JsonIgnore]
		private List<App.Model.Master.Skill> SkillList_;

		[JsonIgnore]
		public List<App.Model.Master.Skill> SkillList
		{
			// The list mirrors SkillIds by position, and id 0 slots become null entries. It is
			// built once and reused; assigning SkillIds directly does not clear this cache.
			get {
				if (this.SkillIds == null) {
					return null;
				}
				if (this.SkillList_ == null) {
					this.SkillList_ = this.SkillIds.Select((int skill_id) => skill_id == 0 ? null : MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(skill_id)).ToList();
				}
				return this.SkillList_;
			}
			set {
				// Assigning the same list instance does nothing. Otherwise SkillIds is rebuilt
				// with 0 for null entries, so the ids and the list stay in step; for example
				// [skill id 5, null] gives SkillIds [5, 0].
				if (this.SkillList_ == value) {
					return;
				}
				this.SkillIds = value == null ? null : value.Select((App.Model.Master.Skill skill) => skill == null ? 0 : skill.id).ToArray();
				this.SkillList_ = value;
			}
		}

		[JsonIgnore]
		private List<App.Model.Master.Skill> SpecialSkillList_;

		[JsonIgnore]
		public List<App.Model.Master.Skill> SpecialSkillList
		{
			// Same lazy id-to-skill mapping as SkillList, over SpecialSkillIds with its own cache.
			get {
				if (this.SpecialSkillIds == null) {
					return null;
				}
				if (this.SpecialSkillList_ == null) {
					this.SpecialSkillList_ = this.SpecialSkillIds.Select((int skill_id) => skill_id == 0 ? null : MasterCacher<SkillCacher, App.Model.Master.Skill>.Instance().FindMasterFromID(skill_id)).ToList();
				}
				return this.SpecialSkillList_;
			}
			set {
				if (this.SpecialSkillList_ == value) {
					return;
				}
				this.SpecialSkillIds = value == null ? null : value.Select((App.Model.Master.Skill skill) => skill == null ? 0 : skill.id).ToArray();
				this.SpecialSkillList_ = value;
			}
		}

		/// <summary>
		/// The arrays start empty, not null, so the list getters return empty lists unless null is
		/// assigned explicitly.
		/// </summary>
		public int[] SkillIds = new int[0];				// skill ids
		public int[] SpecialSkillIds = new int[0];		// specail skill ids
		/// <summary>
		/// Unmodified base stats; UpdateParam restores the live stats from this object on every
		/// recalculation.
		/// </summary>
		public BasicParameter fixedBaseParam;							// BasicParameterクラスのcloneにするのを忘れずに。
		public int BaseHate = 10;						// 基礎ヘイト
		public int Hp;									// 現在のHP
		public int Mp;									// 現在のMP
		/// <summary>
		/// Ids of the skills that passed the filter in SetPassiveSkills; serialized, while
		/// PassiveSkills itself is not.
		/// </summary>
		public List<int> PassiveSkillIds = new List<int>();

		/// <summary>
		/// This field and the passive totals below are excluded from JSON; CalcPassiveSkills
		/// rebuilds the totals from PassiveSkills.
		/// </summary>
		[JsonIgnore]
		public List<App.Model.Master.Skill> PassiveSkills = new List<App.Model.Master.Skill>();
		[JsonIgnore]
		public App.Model.Master.WaveHealBoost PassiveWaveHeal = new App.Model.Master.WaveHealBoost();
		[JsonIgnore]
		public App.Model.Master.WaveHealBoost PassiveWaveHealAll = new App.Model.Master.WaveHealBoost();
		[JsonIgnore]
		public float PassiveGuts;
		[JsonIgnore]
		public float PassiveThrift;
		[JsonIgnore]
		public float PassivePlasmaCharge;
		/// <summary>
		/// In these dictionaries the Add maps start at 0 and the Mul maps at 1 for every enum
		/// value, and passive skills are summed into them.
		/// </summary>
		[JsonIgnore]
		public Dictionary<HateBoostTarget, float> PassiveHateAdd = new Dictionary<HateBoostTarget, float>();
		[JsonIgnore]
		public Dictionary<HateBoostTarget, float> PassiveHateMul = new Dictionary<HateBoostTarget, float>();
		[JsonIgnore]
		public Dictionary<PlasmaType, float> PassivePlasmaAdd = new Dictionary<PlasmaType, float>();
		[JsonIgnore]
		public Dictionary<PlasmaType, float> PassivePlasmaMul = new Dictionary<PlasmaType, float>();
		[JsonIgnore]
		public App.Model.Master.DamageHealBoost PassiveDamageHealAdd = new App.Model.Master.DamageHealBoost();
		[JsonIgnore]
		public App.Model.Master.DamageHealBoost PassiveDamageHealMul = new App.Model.Master.DamageHealBoost();

		/// <summary>
		/// A pending element stack; the next damage calculation consumes it and resets it to None,
		/// and a miss or dodge also clears it.
		/// </summary>
		[JsonIgnore]
		public ElementType InstantElement;		// 直前に重ねた属性
		[JsonIgnore]
		public RaceType InstantRace;			// 直前に重ねた種族
		/// <summary>
		/// Indexed by (int)ElementType. UpdateParam zeroes it before abilities add their levels.
		/// </summary>
		[JsonIgnore]
		public int[] BoostElementLevel = new int[9];	// 属性ごとの増やすレベル
		[JsonIgnore]
		public SkillChangeBoosts SkillChangeBoosts = new SkillChangeBoosts();

		public bool IsOnline = true;	// オンラインフラグ - 未初期化の場合は通信に関わるのでtrue、サーバから取得したデータはモンスターのIDが0でもfalseになる


		/// <summary>
		/// Result of the most recent GetAttackDamage or GetHealPoint call on this unit; each call
		/// resets it first.
		/// </summary>
		public bool IsCritical
		{
			get;
			protected set;
		}
		
		public bool IsDodge
		{
			get;
			protected set;
		}

		public float LastCriticalProbability
		{
			get;
			protected set;
		}

		/// <summary>
		/// Product of the resistance, element and race multipliers applied in the last damage
		/// calculation, starting from 1.
		/// </summary>
		public float LastWeakMagfication
		{
			get;
			protected set;
		}

		/// <summary>
		/// クリティカル値から割り出したクリティカル確率を取得
		/// </summary>
		public float criticalProbability
		{
			// Square-root curve on Crit. Example: Crit 100 gives sqrt 10, then 9.6895 × 10 −
			// 6.2547 = 90.64, then /1000 = 0.0906, about 9%. Crit 0 gives a negative value.
			get { return (9.6895f * (float)Math.Pow(Crit, 0.5) - 6.2547f) / 1000f; }
		}

		/// <summary>
		/// ＨＰが満タンかどうか
		/// </summary>
		public bool IsHPFull
		{
			// Exact equality with MaxHp.
			get { return Hp == MaxHp; }
		}

		/// <summary>
		/// 蘇生スキルのカウントを取得
		/// </summary>
		public virtual int ReviveSkillCount
		{
			// Base units report no revive skill; derived classes may override these members.
			get { return 0; }
		}

		/// <summary>
		/// 蘇生スキルを使用したカウントを取得
		/// </summary>
		public virtual int ReviveSkillUseCount
		{
			get { return 0; }
			set
			{
			}
		}

		public virtual bool IsPlayer
		{
			get { return false; }
		}

		public virtual RarityType DropRarity
		{
			get { return RarityType.none; }
		}

		public virtual bool IsMetal
		{
			get { return false; }
		}

		/// <summary>
		/// Stores a clone of baseParam rather than the caller's instance. With null, fixedBaseParam
		/// stays null and UpdateParam leaves the stats as they are.
		/// </summary>
		public FinalParameter(BasicParameter baseParam)
		{
			if (baseParam != null) {
				this.fixedBaseParam = (BasicParameter)baseParam.Clone ();
				this.UpdateByBasicParamater (this.fixedBaseParam);
			}
		}

		/// <summary>
		/// サイズを取得する
		/// </summary>
		/// <returns>size value</returns>
		public virtual int GetSize()
		{
			return 0;
		}

		/// <summary>
		/// スケールを取得する
		/// </summary>
		/// <returns>scale value</returns>
		public virtual float GetScale()
		{
			return 1.0f;
		}

		/// <summary>
		/// パラメータを初期化する
		/// </summary>
		public virtual void InitParam()
		{
			// Recalculates without abilities, then fills HP and MP. The order matters because
			// MaxHp and MaxMp must be restored first.
			UpdateParam(null);
			Hp = MaxHp;
			Mp = MaxMp;

		}

		/// <summary>
		/// Resets the live stats to fixedBaseParam when it is set, zeroes element boosts, then lets
		/// abilities apply their modifiers, so repeated calls start from base each time. It always
		/// returns 0.
		/// </summary>
		public virtual int UpdateParam(Abilities abilities)
		{
			// Without fixedBaseParam the current stats stay as they are.
			if (this.fixedBaseParam != null) {
				this.MaxHp = this.fixedBaseParam.MaxHp;
				this.MaxMp = this.fixedBaseParam.MaxMp;
				this.Atk = this.fixedBaseParam.Atk;
				this.MAtk = this.fixedBaseParam.MAtk;
				this.Def = this.fixedBaseParam.Def;
				this.MDef = this.fixedBaseParam.MDef;
				this.MHeal = this.fixedBaseParam.MHeal;
				this.Speed = this.fixedBaseParam.Speed;
				this.Dodge = this.fixedBaseParam.Dodge;
				this.Accu = this.fixedBaseParam.Accu;
				this.Crit = this.fixedBaseParam.Crit;

				// Values are copied into the existing array, bounded by this array's length, so
				// fixedBaseParam's array must be at least as long.
				for (int i = 0; i < this.StatusResist.Length; i++)
				{
					this.StatusResist[i] =this.fixedBaseParam.StatusResist[i];
				}
			}

			// Element boost levels are cleared on every recalculation, even without
			// fixedBaseParam, so abilities rebuild them from zero.
			for (int i = 0; i < BoostElementLevel.Length; i++) {
				this.BoostElementLevel[i] = 0;
			}

			if (abilities != null)
			{
				abilities.OnUpdateParam(this);
			}

			return 0;
		}


		/// <summary>
		/// 攻撃ダメージ計算をする
		/// </summary>
		/// <returns>The damage.</returns>
		public virtual int GetAttackDamage(
			bool isMagic, 
			SkillModule.ReferencedParameterType sourceParam, 
			int addDamage, 
			float mulDamage, 
			int fixedDamageType, 
			float fixedAddDamage,
			int maxDamage, 
			ElementType element, 
			int elementLevel, 
			RaceType race, 
			int raceLevel, 
			int targetCount, 
			int attackCount, 
			float mulAccuracy, 
			float mulCritical, 
			float rand, 
			bool isIgnoreDefense, 
			bool isIgnoreDodge, 
			int metalAdd,
			Abilities atkAbilities,
			FinalParameter defParam,
			Abilities defAbilities,
			bool isAttackSkill)
		{
			// Both flags are reset first, so a miss leaves IsCritical false. The rolls run in this
			// order: attacker hit, target dodge, base damage, cap, critical, metal override.
			this.IsDodge = false;
			this.IsCritical = false;
			ClientConfig config = SingleMasterCacher<ConfigCacher, ClientConfig>.Instance().Config;

			//命中・回避
			float hit = (config.AccuracyRatioConfig.a * (float)Math.Pow(this.Accu, config.AccuracyRatioConfig.n) + config.AccuracyRatioConfig.b) / 1000.0f;

			// The hit chance is (a × Accu^n + b) / 1000 from the config. A mulAccuracy of 0 means
			// no change rather than a zero hit chance.
			if(mulAccuracy != 0.0f)
			{
				hit *= mulAccuracy;
			}

			// The attacker's abilities adjust the hit chance, so atkAbilities must not be null
			// here. A zero result is only logged with ability names and group ids; the roll still
			// happens.
			hit = atkAbilities.OnCalcHitProbability(hit);
			if (hit == 0.0f) {
				string s = "hit is Zero. Abilities => ";
				atkAbilities.AbilityList.ForEach((a) => {
					s += a.NameStringKey + "[" + a.GroupId + "], ";
				});
				DebugWrap.LogError (s);
			}

			// A miss when the hit chance is below the roll: it is flagged as a dodge, pending
			// element and race stacks are dropped, and 0 is returned.
			if(hit < BattleServer.Shared.Util.Random.Value)
			{
				this.IsDodge = true;
				this.InstantElement = ElementType.None;
				this.InstantRace = RaceType.None;
				return 0;
			}
			
			if(isIgnoreDodge == false)
			{
				// Target dodge uses the same curve shape with DodgeRatioConfig and defParam.Dodge;
				// a chance equal to or above the roll counts as dodged.
				float avoid = (config.DodgeRatioConfig.a * (float)Math.Pow(defParam.Dodge, config.DodgeRatioConfig.n) + config.DodgeRatioConfig.b) / 1000.0f;
				if(avoid >= BattleServer.Shared.Util.Random.Value)
				{
					this.IsDodge = true;
					this.InstantElement = ElementType.None;
					this.InstantRace = RaceType.None;
					return 0;
				}
			}

			// The shorter overload receives everything except the cap, accuracy, critical, metal
			// and ability arguments.
			float damage = this.GetAttackDamage(isMagic, sourceParam, addDamage, mulDamage, fixedDamageType, fixedAddDamage, element, elementLevel, race, raceLevel, targetCount, attackCount, rand, isIgnoreDefense, defParam, isAttackSkill);

			// A maxDamage of 0 or less means no cap. The cap is applied before the critical
			// multiplier, so a critical hit can exceed maxDamage.
			if (maxDamage > 0 && damage > maxDamage)
			{
				damage = maxDamage;
			}

			// クリティカル処理
			this.LastCriticalProbability = this.criticalProbability * mulCritical;
			// The chance is criticalProbability × mulCritical, then adjusted by the attacker's
			// abilities, and stored for callers to read.
			this.LastCriticalProbability = atkAbilities.OnCalcCriticalProbability(this.LastCriticalProbability);

			if(this.LastCriticalProbability > BattleServer.Shared.Util.Random.Value)
			{
				damage *= config.correctValue.crt;
				this.IsCritical = true;
			}

			// Metal targets take 1 + metalAdd from non-critical hits that would deal at least 1;
			// criticals and results below 1 keep their computed value. Example: metalAdd 2 and
			// damage 350 give 3.
			if (defParam.IsMetal && this.IsCritical == false && damage >= 1.0f)
			{
				damage = 1 + metalAdd;
			}
			
			// The cast truncates toward zero.
			return (int)damage;
		}

		/// <summary>
		/// 攻撃ダメージ計算をする
		/// </summary>
		/// <returns>The damage.</returns>
		public virtual int GetAttackDamage(
				bool isMagic, 
				SkillModule.ReferencedParameterType sourceParam, 
				int addDamage, 
				float mulDamage, 
				int fixedDamageType, 
				float fixedAddDamage,
				ElementType element, 
				int elementLevel, 
				RaceType race, 
				int raceLevel, 
				int targetCount,
				int attackCount,
				float rand, 
				bool isIgnoreDefense,
				FinalParameter defParam,
				bool isAttackSkill)
		{
			bool minus = false;		// マイナスフラグ - sourceParamとdefの差がmulDamageによって反転するため（マイナスだと回復、みたいな）

			// Reset to 1 on each call and multiplied by each resistance, element and race
			// correction below.
			this.LastWeakMagfication = 1;
			ClientConfig config = SingleMasterCacher<ConfigCacher, ClientConfig>.Instance().Config;

			float damage = 0;
			// The starting value comes from GetParam; for example Default with isMagic uses MAtk,
			// otherwise Atk.
			damage = GetParam (sourceParam, isMagic);
			
			//断定の場合は防御力を無視
			if(isIgnoreDefense==false)
			{
				// The target's MDef or Def, scaled by the config def factor, is subtracted unless
				// isIgnoreDefense is set.
				if(isMagic)
				{
					damage -= defParam.MDef * config.correctValue.def;
				}
				else
				{
                    damage -= defParam.Def * config.correctValue.def;
				}
			}
			
			//BASIC-GAME-3966：補正についてはダメージが籠もった後に影響が出ます
			//追加ダメージを加える
			damage += addDamage;
			// The clamp comes after addDamage, so a large negative addDamage ends at 0 here. Later
			// multipliers or resistances above 1 can still make the value negative.
			if(damage <= 0)
			{
				damage = 0;
			}
			
			// プレイヤー補正
            if (this.IsPlayer)
            {
                // The scale factor depends on whether the attacker is a player or an enemy.
                damage *= config.correctValue.dmg.player;
            }
            else
            {
                damage *= config.correctValue.dmg.enemy;
            }

			//mAdditionDamegeで計算した数字を反映		
			damage *= mulDamage;

			//固定値タイプごとのダメージ追加
            switch (fixedDamageType)
            {
                // 固定値
                case (int)SkillModule.UpperRateType.Fixed:
                    // Fixed adds fixedAddDamage as it is; the HP and MP types scale it by the
                    // target's value, so 0.1 against MaxHp 5000 adds 500. Other type values add
                    // nothing.
                    damage += fixedAddDamage;
                    break;

                // HP関連
                case (int)SkillModule.UpperRateType.MaximumHP:
                    damage += fixedAddDamage * defParam.MaxHp;
                    break;

                case (int)SkillModule.UpperRateType.CurrentHP:
                    damage += fixedAddDamage * defParam.Hp;
                    break;

                // MP関連
                case (int)SkillModule.UpperRateType.MaximumMP:
                    damage += fixedAddDamage * defParam.MaxMp;
                    break;

                case (int)SkillModule.UpperRateType.CurrentMP:
                    damage += fixedAddDamage * defParam.Mp;
                    break;
            }

			//AWAKE耐性計算
			float Correct = 1;
			if( isMagic )
			{
				// The resistance is subtracted from 1, so a resistance above 1 turns damage
				// negative and later sets the minus flag.
				Correct -= defParam.StatusResist[(int)StatusType.ResMag];
			}
			else
			{
				Correct -= defParam.StatusResist[(int)StatusType.ResPhy];
			}
			
			damage *= Correct;
			this.LastWeakMagfication *= Correct;

			//属性計算追加
			//直前に重ねた属性が有効？
			if(this.InstantElement != ElementType.None) {
				// With a pending element, the same element raises the level by one and a different
				// element restarts it at 1. Either way the attack takes the pending element and
				// the stack is consumed.
				if(element == this.InstantElement)
				{
					elementLevel++;
				}
				else
				{
					elementLevel = 1;
				}
				element = this.InstantElement;
				this.InstantElement = ElementType.None;
			}

			float DefenceElement = 0;

			// None or any element not listed leaves the resistance at 0.
			switch (element)
			{
				case ElementType.Fire:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResFire];
					break;
				case ElementType.Water:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResWater];
					break;
				case ElementType.Earth:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResEarth];
					break;
				case ElementType.Wind:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResWind];
					break;
				case ElementType.Cold:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResCold];
					break;
				case ElementType.Thunder:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResThunder];
					break;
				case ElementType.Light:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResLight];
					break;
				case ElementType.Dark:
					DefenceElement = defParam.StatusResist[(int)StatusType.ResDark];
					break;
			}


			float ElementCorrect = 1 - DefenceElement;

			//属性倍率
			if(element != ElementType.None)
			{
				// The attacker's boost level is added after the resistance is read. Level L uses
				// elements[L−1], capped at the last entry; with 3 entries, level 5 uses index 2. A
				// level of 0 or less gives a negative index and no multiplier.
				elementLevel += this.BoostElementLevel[(int)element];

				int index = elementLevel <= config.correctValue.elements.Length ? elementLevel - 1 : config.correctValue.elements.Length - 1;
				if (index >= 0)
				{
					ElementCorrect *= config.correctValue.elements[index];
				}
			}
		
			damage *= ElementCorrect;
			this.LastWeakMagfication *= ElementCorrect;

			//種族計算追加
			SkillModule AttackSkillModuleByRace = this.GetAttackSkillModuleByRace(defParam.Race);

			//直前に重ねた種族が有効？
			if(this.InstantRace != RaceType.None) {
				// Races are bit flags. An overlap with the pending race raises raceLevel,
				// otherwise it restarts at 1, and the pending bits are OR'd into the attack race.
				if((race & this.InstantRace) != 0)
				{
					raceLevel++;
				}
				else
				{
					raceLevel = 1;
				}
				race |= this.InstantRace;
				this.InstantRace = RaceType.None;
			}

			// The race bonus applies when the target's race bits overlap the attack race or the
			// attack skill has a module for the target's race. The module's RaceLevel is added
			// only when this is not the attack skill itself. Index clamping works as for elements.
			if((defParam.Race & race) != 0 || AttackSkillModuleByRace != null)
			{
				int raceLevelTotal = ((defParam.Race & race) == 0 ? 0 : raceLevel);
				if (!isAttackSkill && AttackSkillModuleByRace != null)
				{
					raceLevelTotal += AttackSkillModuleByRace.RaceLevel;
				}
				if(raceLevelTotal > 0)
				{
					int index = raceLevelTotal <= config.correctValue.races.Length ? raceLevelTotal - 1 : config.correctValue.races.Length - 1;
					if (index >= 0)
					{
						damage *= config.correctValue.races[index];
						this.LastWeakMagfication *= config.correctValue.races[index];
					}
				}
			}
			
			// 状態異常耐性のチェック
			if (this.Race != RaceType.None)
			{
				// Each race value from GetRaceTypes that overlaps this unit's Race is mapped to a
				// status type. Types within StatusResist's bounds multiply damage by 1 −
				// resistance. This step is not recorded in LastWeakMagfication.
				RaceType[] values = this.GetRaceTypes();
				foreach (StatusType t in values
					.Where (r => (r & Race) != RaceType.None)
					.Select(r => GetStatusTypeByRaceType(r))
					.Where(t => t != StatusType.None && (int)t < defParam.StatusResist.Length)
					.ToArray())
				{
					damage *= 1 - defParam.StatusResist [(int)t];
				}
			}

			//反転しているかどうか
			if(damage < 0)
			{
				//回復として処理するフラグを立てる
				minus = true;
				// A negative value is made positive for the remaining multipliers and the sign is
				// restored at the end, so those steps scale the magnitude.
				damage = -damage;
			}

			//全体攻撃ブースト
			if(targetCount > 0 && config.correctValue.whole != null)
			{
				// targetCount N uses whole[N−1], capped at the last entry, so 3 targets with 2
				// entries use index 1. A targetCount of 0 skips the step.
				int index = Mathf.Min(targetCount - 1, config.correctValue.whole.Length -1);
				damage *= config.correctValue.whole[index];
			}

			//マルチ攻撃ブースト
			if(attackCount > 0 && config.correctValue.multi != null)
			{
				// Same indexing for attackCount over the multi table.
				int index = Mathf.Min(attackCount - 1, config.correctValue.multi.Length - 1);
				damage *= config.correctValue.multi[index];
			}

			//ランダム補正を計算
			if (rand > 0)
			{
				// randをダメージ量に比例して振る v1.8.4時点で±を問わない形に修正　- ex. damage=100, rand=0.1 => -10%~10%
				float randDamage = damage * (BattleServer.Shared.Util.Random.Value * rand);
				if (BattleServer.Shared.Util.Random.Value >= 0.5f)
				{
					damage += randDamage;
				}
				else
				{
					damage = Math.Max(0, damage - randDamage);
				}
			}
			
			//評価用のフラグが立っていたら反転してreturn
			if(minus)
			{
				// The sign is restored after truncation.
				return -(int)damage;
			}

			return (int)damage;
		}

		private SkillModule GetAttackSkillModuleByRace(RaceType race)
		{
			SkillModule retVal = null;
			if (this.AttackSkill == null)
			{
				return retVal;
			}
			foreach (var skillmodule in this.AttackSkill.module)
			{
				if (((int)race & skillmodule.Race) == 0)
				{
					continue;
				}
				retVal = skillmodule;
				break;
			}

			return retVal;
		}

		/// <summary>
		/// HP回復量を算出する
		/// </summary>
		/// <returns>The health point.</returns>
		public virtual int GetHealPoint(int add, float mul, int fixedAdd, float mulCritical, float rand, Abilities atkAbilities)
		{
			// Heal is (MHeal + add) × mul × config heal + fixedAdd. Example: MHeal 200, add 50,
			// mul 1.5, heal 1, fixedAdd 10 gives 385. Only IsCritical is reset; IsDodge keeps its
			// previous value.
			this.IsCritical = false;

			float healPoint = (this.MHeal + add) * mul;

			healPoint *= SingleMasterCacher<ConfigCacher, ClientConfig>.Instance().Config.correctValue.heal;

			healPoint += fixedAdd;

			// クリティカル処理
			this.LastCriticalProbability = this.criticalProbability * mulCritical;
			// The critical chance works as in GetAttackDamage, using the attacker's abilities.
			this.LastCriticalProbability = atkAbilities.OnCalcCriticalProbability(this.LastCriticalProbability);
			
			if(this.LastCriticalProbability > BattleServer.Shared.Util.Random.Value)
			{
				healPoint *= SingleMasterCacher<ConfigCacher, ClientConfig>.Instance().Config.correctValue.crt;
				this.IsCritical = true;
			}
			
			//ランダム補正を計算
			if (rand > 0)
			{
				// randをダメージ量に比例して振る v1.8.4時点で±を問わない形に修正　- ex. damage=100, rand=0.1 => -10%~10%
				float randDamage = healPoint * (BattleServer.Shared.Util.Random.Value * rand);
				if (BattleServer.Shared.Util.Random.Value >= 0.5f)
				{
					healPoint += randDamage;
				}
				else
				{
					healPoint = Math.Max(0, healPoint - randDamage);
				}
			}

			return (int)healPoint;
		}

		/// <summary>
		/// SkillModuleで指定されるタイプのパラメータを取得する。第二引数はデフォルトフラグ
		/// </summary>
		/// <param name="type">Skill module parameter type</param>
		/// <param name="isMagic"></param>
		/// <returns></returns>
		public float GetParam(SkillModule.ReferencedParameterType type, bool isMagic = false)
		{
			// Accu, Dodge and Crit are truncated to int before being returned as float. Unlisted
			// types return 0.
			switch(type)
			{
			case SkillModule.ReferencedParameterType.Default:
				return (isMagic ? this.MAtk : this.Atk);

			case SkillModule.ReferencedParameterType.PhyAtk:
				return this.Atk;

			case SkillModule.ReferencedParameterType.MagAtk:
				return this.MAtk;

			case SkillModule.ReferencedParameterType.Heal:
				return this.MHeal;

			case SkillModule.ReferencedParameterType.Accu:
				return (int)this.Accu;

			case SkillModule.ReferencedParameterType.Dodge:
				return (int)this.Dodge;

			case SkillModule.ReferencedParameterType.Crit:
				return (int)this.Crit;

			case SkillModule.ReferencedParameterType.Speed:
				return this.Speed;

			}
			return 0;
		}

		/// <summary>
		/// ステータス変動の確率計算をする
		/// </summary>
		/// <returns>The status probability.</returns>
		public float CalcStatusProbability(SkillModule.ReferencedParameterType type,float a,float b,float n)
		{
			// The rate is (a × m^n + b) / 1000 using the non-magic default. Example: a 10, m 100,
			// n 0.5, b 0 gives 0.1.
			float m = GetParam (type, false);
			
			float rate = (float)(a * Math.Pow(m, n) + b) / 1000.0f;
			
			return rate;
		}

		/// <summary>
		/// 状態遷移の判定
		/// </summary>
		/// <returns>The status.</returns>
		public virtual bool JudgeStatus(StatusType resistType, float hitRate, bool isIgnoreResist, Abilities defAbilities, FinalParameter defParam)
		{
			//無視フラグがたっていなければレジストを元に確率を補正する。
			if(isIgnoreResist == false)
			{
				// The target's resistance is subtracted directly, so hitRate 0.6 with resistance
				// 0.2 becomes 0.4.
				hitRate -= defParam.StatusResist[(int)resistType];
			}
			if (defAbilities != null)
			{
				// Abilities adjust the resist chance 1 − hitRate, and the result is converted back
				// into a hit chance.
				hitRate = 1.0f - defAbilities.OnCalcResistProbability(1.0f - hitRate);
			}

			//補正を含めた確率で乱数を取得し判定
			if(BattleServer.Shared.Util.Random.Value < hitRate)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// パッシブスキルを設定（ボス戦のフォルダ変更、モンスター生成、蘇生時に使用する）
		/// </summary>
		/// <param name="skills"></param>
		public void SetPassiveSkills(List<App.Model.Master.Skill> skills, Dictionary<string, App.Model.Artifact.Artifact> artifacts, int jobId)
		{
			// The list is replaced on each call. Skills are kept only if CanPassiveSkill accepts
			// the artifacts and job, and null skills give an empty list. The totals are
			// recalculated after the list is built, and then the ids are stored.
			PassiveSkills = new List<App.Model.Master.Skill>();

			if (skills != null)
			{
				foreach(var skill in skills)
				{
					if(skill.CanPassiveSkill(artifacts, jobId))
					{
						this.PassiveSkills.Add(skill);
					}
				}
			}

			this.CalcPassiveSkills();
			this.PassiveSkillIds = this.PassiveSkills.ConvertAll((App.Model.Master.Skill a) => a.id);
		}

		/// <summary>
		/// 変化スキルのブースト系を設定
		/// </summary>
		/// <param name="skills"></param>
		public void SetSkillChangeBoosts(List<App.Model.Master.Skill> skills)
		{
			// skills must not be null. Matching entries are appended to SkillChangeBoosts without
			// resetting it first.
			var boosts = skills.Where((a) => a.IsChangeSkill).SelectMany((a) => a.passive_content.changeSkills);

			if (boosts == null)
			{
				return;
			}

			foreach (var boost in boosts)
			{
				this.SkillChangeBoosts.Add(boost);
			}
		}
		

		private void CalcPassiveSkills()
		{
			// Every total is reset first, so a recalculation does not add onto earlier values.
			this.PassiveWaveHeal = new App.Model.Master.WaveHealBoost();
			this.PassiveWaveHealAll = new App.Model.Master.WaveHealBoost();
			this.PassiveGuts = 0;
			this.PassiveThrift = 0;
			this.PassivePlasmaCharge = 0;
			this.PassiveDamageHealAdd = new App.Model.Master.DamageHealBoost();
			this.PassiveDamageHealMul = new App.Model.Master.DamageHealBoost();

			// Every enum key is given a starting value, so the indexed += operations below find
			// their keys.
			foreach (HateBoostTarget value in Enum.GetValues(typeof(HateBoostTarget)))
			{
				this.PassiveHateAdd[value] = 0;
				this.PassiveHateMul[value] = 1;
			}
			foreach (PlasmaType value in Enum.GetValues(typeof(PlasmaType)))
			{
				this.PassivePlasmaAdd[value] = 0;
				this.PassivePlasmaMul[value] = 1;
			}

			if (this.PassiveSkills == null)
			{
				return;
			}

			foreach(App.Model.Master.Skill skill in this.PassiveSkills)
			{
				if (skill.passive_content == null)
				{
					continue;
				}

				// The add and multi sections are both summed, and multi guts and thrift go into
				// the same totals as add.
				if (skill.passive_content.add != null)
				{
					if (skill.passive_content.add.wave_heal != null)
					{
						if (skill.passive_content.add.wave_heal.all)
						{
							this.PassiveWaveHealAll += skill.passive_content.add.wave_heal;
						} else {
							this.PassiveWaveHeal += skill.passive_content.add.wave_heal;
						}
					}

					this.PassiveGuts += skill.passive_content.add.guts;
					this.PassiveThrift += skill.passive_content.add.thrift;
					if (skill.passive_content.add.hate != null)
					{
						this.PassiveHateAdd[skill.passive_content.add.hate.target] += skill.passive_content.add.hate.pow;
					}
					if (skill.passive_content.add.plasma != null)
					{
						this.PassivePlasmaCharge  += skill.passive_content.add.plasma.charge;
						this.PassivePlasmaAdd[skill.passive_content.add.plasma.type] += skill.passive_content.add.plasma.pow;
					}
					if (skill.passive_content.add.damage_heal != null)
					{
						this.PassiveDamageHealAdd.pow += skill.passive_content.add.damage_heal.pow;
						this.PassiveDamageHealAdd.change += skill.passive_content.add.damage_heal.change;
					}
				}

				if (skill.passive_content.multi != null)
				{
					if (skill.passive_content.multi.hate != null)
					{
						// Mul entries start at 1 and add pow, so two skills of 0.2 give 1.4, not
						// 1.44.
						this.PassiveHateMul[skill.passive_content.multi.hate.target] += skill.passive_content.multi.hate.pow;
					}
					this.PassiveGuts += skill.passive_content.multi.guts;
					this.PassiveThrift += skill.passive_content.multi.thrift;
					if (skill.passive_content.multi.plasma != null)
					{
						this.PassivePlasmaMul[skill.passive_content.multi.plasma.type] += skill.passive_content.multi.plasma.pow;
					}
					if (skill.passive_content.multi.damage_heal != null)
					{
						this.PassiveDamageHealMul.pow += skill.passive_content.multi.damage_heal.pow;
						this.PassiveDamageHealMul.change += skill.passive_content.multi.damage_heal.change;
					}
				}
			}

			// The all entry is folded into every other target: add values are summed and the
			// multiplier's excess over 1 is added. Example: all 1.2 and a target at 1.1 give 1.3.
			// The all entry itself is left unchanged.
			foreach (HateBoostTarget targetType in Enum.GetValues(typeof(HateBoostTarget)))
			{
				if (targetType == HateBoostTarget.all)
				{
					continue;
				}

				this.PassiveHateAdd[targetType] += this.PassiveHateAdd[HateBoostTarget.all];
				this.PassiveHateMul[targetType] += this.PassiveHateMul[HateBoostTarget.all] - 1;
			}
		}

		/// <summary>
		/// パッシブスキルによるチャージタイムんお短縮率を取得
		/// </summary>
		/// <param name="skill"></param>
		/// <returns>短縮率(0.9 = 90%に短縮)</returns>
		public float CalcPassiveCastTimeSavingRate(App.Model.Master.Skill skill)
		{
			// Matching boosts multiply together, so 0.9 and 0.8 give 0.72. A pow of 0 is skipped.
			// phy applies only to skills with damage_type 0, mag only to magic skills, and
			// specific only to listed ids. PassiveSkills must not be null.
			float saving = 1;

			foreach (App.Model.Master.Skill passive_skill in this.PassiveSkills)
			{
				if (passive_skill.passive_content == null || passive_skill.passive_content.multi == null)
				{
					continue;
				}
				App.Model.Master.CastTimeBoost cast_time_boost = passive_skill.passive_content.multi.cast_time;
				if (cast_time_boost == null || cast_time_boost.pow == 0)
				{
					continue;
				}
				if (cast_time_boost.target == CastTimeTargetType.phy && skill.damage_type != 0)
				{
					continue;
				}
				if (cast_time_boost.target == CastTimeTargetType.mag && skill.damage_type != App.Model.Master.Skill.SkillDamageType.mag)
				{
					continue;
				}
				if (cast_time_boost.target == CastTimeTargetType.specific && Array.IndexOf(cast_time_boost.skills, skill.id) < 0)
				{
					continue;
				}
				
				saving *= cast_time_boost.pow;
			}

			return saving;
		}
	}

}
