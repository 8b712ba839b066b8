/*
 * Declares the data for one skill module as JsonFx reads it. It holds targeting settings, element
 * and race with their levels, range, an escape flag, and one nested object each for trigger, HP
 * and MP damage, HP and MP heal, hate on the target and on the user, status effects and a custom
 * buff. There is no logic here: the nested classes only carry fields with defaults, and the enums
 * type some of those fields. Every nested module field starts as a fresh instance, so a missing
 * JSON key leaves a default object rather than null.
 */
namespace BattleServer.Shared.Model
{
    /// <summary>
    /// スキルモジュールクラス
    /// </summary>
    [System.Serializable]
    public class SkillModule
    {
        /// <summary>
        /// 参照するパラメータ種類
        /// </summary>
        public enum ReferencedParameterType
        {
            /// <summary>
            /// Default is what DamageModuleBase.Param holds when the JSON omits it;
            /// StatusModule.HitType is the exception and starts at PhyAtk.
            /// </summary>
            Default = 0,
            PhyAtk = 1,
            MagAtk = 2,
            Heal = 3,
            Accu = 4,
            Dodge = 5,
            Crit = 6,
            Speed = 7,
        }

        /// <summary>
        /// Type of TriggerModule.Target; Target = 0 is its value when unset.
        /// </summary>
        public enum TriggerTargetType
        {
            Target = 0,
            Self = 1,
            None = 2,
        }

        /// <summary>
        /// Type of TriggerModule.Type; None = 0 is its value when unset.
        /// </summary>
        public enum TriggerParamType
        {
            None = 0,
            Status = 1,
            Hp = 2,
            HpPercent = 3,
            Mp = 4,
            MpPercent = 5,
        }

        public enum MpType
        {
            Constant = 0,
            MaxPercentage = 1,
            NowPercentage = 2,
        }

        /// <summary>
        /// What a damage module's fixed_add is added as: 0 adds nothing, Fixed adds it as it is,
        /// the others as a share of the defender's HP or MP.
        /// </summary>
        public enum UpperRateType
        {
            None = 0,
            Fixed = 1,
            MaximumHP = 2,
            CurrentHP = 3,
            MaximumMP = 4,
            CurrentMP = 5,
        }

        /// <summary>
        /// Defaults to 4 when target_type is absent, and is kept as a plain int.
        /// </summary>
        [JsonFx.JsonName(Name = "target_type")]
        public int TargetType = 4;

        /// <summary>
        /// ダメージ対象人数
        /// </summary>
        [JsonFx.JsonName(Name = "target_count")]
        public int TargetCount;
        /// <summary>
        /// ダメージ対象人数拡張
        /// trueなら残りの弱体対象全部にダメージ
        /// </summary>
        [JsonFx.JsonName(Name = "target_count_ext")]
        public bool TargetCountExtend;
        /// <summary>
        /// ターゲット決定時に走査する順序を逆順にするかどうか
        /// </summary>
        [JsonFx.JsonName(Name = "reverse_order")]
        public bool ReverseOrder;

        /// <summary>
        /// 属性
        /// </summary>
        [JsonFx.JsonName(Name = "element")]
        public int Element;
        /// <summary>
        /// 属性レベル
        /// </summary>
        [JsonFx.JsonName(Name = "element_level")]
        public int ElementLevel = 1;
        /// <summary>
        /// 種族
        /// </summary>
        [JsonFx.JsonName(Name = "race")]
        public int Race;
        /// <summary>
        /// 種族レベル
        /// </summary>
        [JsonFx.JsonName(Name = "race_level")]
        public int RaceLevel = 1;
        /// <summary>
        /// 射程
        /// </summary>
        [JsonFx.JsonName(Name = "range")]
        public int Range = 1;

        /// <summary>
        /// 逃走するかどうか
        /// </summary>
        [JsonFx.JsonName(Name = "escape")]
        public bool IsEscape;

        /// <summary>
        /// 発動カウント
        /// </summary>
        [JsonFx.JsonName(Name = "trigger")]
        public TriggerModule Trigger = new TriggerModule();
        /// <summary>
        /// HPダメージ
        /// </summary>
        [JsonFx.JsonName(Name = "hp_damage")]
        public HpDamageModule HpDamage = new HpDamageModule();
        /// <summary>
        /// MPダメージ
        /// </summary>
        [JsonFx.JsonName(Name = "mp_damage")]
        public MpDamageModule MpDamage = new MpDamageModule();
        /// <summary>
        /// HP回復
        /// </summary>
        [JsonFx.JsonName(Name = "hp_heal")]
        public HpHealModule HpHeal = new HpHealModule();
        /// <summary>
        /// MP回復
        /// </summary>
        [JsonFx.JsonName(Name = "mp_heal")]
        public MpHealModule MpHeal = new MpHealModule();
        /// <summary>
        /// ヘイト効果
        /// </summary>
        [JsonFx.JsonName(Name = "hate")]
        public HateModule Hate = new HateModule();
        /// <summary>
        /// 自分へのヘイト効果
        /// </summary>
        [JsonFx.JsonName(Name = "hate_self")]
        public HateModule HateSelf = new HateModule();
        /// <summary>
        /// 状態異常効果
        /// </summary>
        [JsonFx.JsonName(Name = "status")]
        public StatusModule Status = new StatusModule();

        /// <summary>
        /// Stays null when monster_level_ids is absent, unlike the module fields above.
        /// </summary>
        [JsonFx.JsonName(Name = "monster_level_ids")]
        public int[] MonsterLevelIds;

        /// <summary>
        /// 効果付与
        /// </summary>
        [JsonFx.JsonName(Name = "custom_buff")]
        public CustomAbility CustomBuff = new CustomAbility();

        /// <summary>
        /// Percent starts at int.MinValue instead of 0, so an omitted percent can be told apart
        /// from an explicit 0; Min and Max default to 0.
        /// </summary>
        [System.Serializable]
        public class TriggerModule
        {
            [JsonFx.JsonName(Name = "target")]
            public TriggerTargetType Target;
            [JsonFx.JsonName(Name = "type")]
            public TriggerParamType Type;
            [JsonFx.JsonName(Name = "status")]
            public StatusType  Status;
            [JsonFx.JsonName(Name = "min")]
            public int Min;
            [JsonFx.JsonName(Name = "max")]
            public int Max;
            [JsonFx.JsonName(Name = "percent")]
            public int Percent = int.MinValue;
        };

        /// <summary>
        /// Shared by HP and MP damage. Mul, Critical, Accuracy and HateMul start at 1.0 and
        /// MaxCount at 1, while Count starts at int.MinValue so an omitted count differs from 0;
        /// the other numbers start at 0 and both ignore flags at false.
        /// </summary>
        [System.Serializable]
        public class DamageModuleBase
        {
            [JsonFx.JsonName(Name = "param")]
            public ReferencedParameterType Param;
            [JsonFx.JsonName(Name = "add")]
            public int Add;
            [JsonFx.JsonName(Name = "mul")]
            public float Mul = 1.0f;
            [JsonFx.JsonName(Name = "fixed_type")]
            public int FixedType;
            [JsonFx.JsonName(Name = "fixed_add")]
            public float FixedAdd;
            [JsonFx.JsonName(Name = "random")]
            public float Random;
            [JsonFx.JsonName(Name = "critical")]
            public float Critical = 1.0f;
            [JsonFx.JsonName(Name = "accuracy")]
            public float Accuracy = 1.0f;
            [JsonFx.JsonName(Name = "ignore_def")]
            public bool IgnoreDefense;
            [JsonFx.JsonName(Name = "ignore_dod")]
            public bool IgnoreDodge;
            [JsonFx.JsonName(Name = "hate_add")]
            public float HateAdd;
            [JsonFx.JsonName(Name = "hate_mul")]
            public float HateMul = 1.0f;
            [JsonFx.JsonName(Name = "drain_hp")]
            public float DrainHpRate;
            [JsonFx.JsonName(Name = "drain_mp")]
            public float DrainMpRate;
            [JsonFx.JsonName(Name = "max")]
            public int Max;
            [JsonFx.JsonName(Name = "metal")]
            public int Metal;
            [JsonFx.JsonName(Name = "count")]
            public int Count = int.MinValue;
            [JsonFx.JsonName(Name = "max_count")]
            public int MaxCount = 1;
        }

        /// <summary>
        /// Adds no fields; the separate type lets hp_damage and mp_damage each bind their own class
        /// while sharing DamageModuleBase.
        /// </summary>
        [System.Serializable]
        public class HpDamageModule : DamageModuleBase
        {
        }

        [System.Serializable]
        public class MpDamageModule : DamageModuleBase
        {
        }

        /// <summary>
        /// Unlike the damage modules, Add starts at int.MinValue and FixedAdd is an int rather than
        /// a float; Mul and Critical start at 1.0.
        /// </summary>
        [System.Serializable]
        public class HpHealModule
        {
            [JsonFx.JsonName(Name = "add")]
            public int Add = int.MinValue;
            [JsonFx.JsonName(Name = "fixed_add")]
            public int FixedAdd;
            [JsonFx.JsonName(Name = "mul")]
            public float Mul = 1.0f;
            [JsonFx.JsonName(Name = "random")]
            public float Random;
            [JsonFx.JsonName(Name = "critical")]
            public float Critical = 1.0f;
            [JsonFx.JsonName(Name = "revive")]
            public bool Revive;
            [JsonFx.JsonName(Name = "max")]
            public int Max;
        }

        /// <summary>
        /// Type starts at int.MinValue, so an omitted type is distinct from 0.
        /// </summary>
        [System.Serializable]
        public class MpHealModule
        {
            [JsonFx.JsonName(Name = "type")]
            public int Type = int.MinValue;
            [JsonFx.JsonName(Name = "value")]
            public float Value;
            [JsonFx.JsonName(Name = "max_value")]
            public float MaxValue;
        }

        /// <summary>
        /// Used for both hate and hate_self; Add starts at int.MinValue so an omitted value differs
        /// from 0, and Mul starts at 1.0.
        /// </summary>
        [System.Serializable]
        public class HateModule
        {
            [JsonFx.JsonName(Name = "add")]
            public int Add = int.MinValue;
            [JsonFx.JsonName(Name = "mul")]
            public float Mul = 1.0f;
        }

        /// <summary>
        /// The hit-rate terms use the short JSON keys b, a and n for HitRateAdd, HitRateMul and
        /// HitRatePow, defaulting to 750, 1.0 and 0.5; Value and RandomNum default to 1, HitType to
        /// PhyAtk, and Types stays null when absent.
        /// </summary>
        [System.Serializable]
        public class StatusModule
        {
            [JsonFx.JsonName(Name = "types")]
            public StatusType[] Types;
            [JsonFx.JsonName(Name = "is_removed")]
            public bool IsRemoved;
            [JsonFx.JsonName(Name = "all_good")]
            public bool allGood;
            [JsonFx.JsonName(Name = "all_bad")]
            public bool allBad;
            [JsonFx.JsonName(Name = "value")]
            public int Value = 1;
            [JsonFx.JsonName(Name = "is_fixed")]
            public bool IsFixedValue;
            [JsonFx.JsonName(Name = "hit_type")]
            public ReferencedParameterType HitType = ReferencedParameterType.PhyAtk;
            [JsonFx.JsonName(Name = "ignore_resist")]
            public bool IsIgnoreResist;
            [JsonFx.JsonName(Name = "is_random")]
            public bool IsRandom = false;
            [JsonFx.JsonName(Name = "random_num")]
            public int RandomNum = 1;
            [JsonFx.JsonName(Name = "b")]
            public float HitRateAdd = 750;
            [JsonFx.JsonName(Name = "a")]
            public float HitRateMul = 1.0f;
            [JsonFx.JsonName(Name = "n")]
            public float HitRatePow = 0.5f;
        }
    }
}
