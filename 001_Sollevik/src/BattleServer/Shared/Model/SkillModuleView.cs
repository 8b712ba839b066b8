// ReSharper disable RedundantDefaultFieldInitializer

using BattleServer.Shared.Logic;

namespace BattleServer.Shared.Model
{
    /// <summary>
    /// スキルモジュール表示クラス
    /// </summary>
    [System.Serializable]
    public class SkillModuleView
    {
        /// <summary>
        /// Named positions for a move step; MoveModule.Position is declared as a plain int, not as
        /// this type.
        /// </summary>
        public enum MovePosition
        {
            /// <summary>攻撃</summary>
            Assault = 0,
            /// <summary>正面</summary>
            Front = 1,
            /// <summary>同場所</summary>
            OnSite = 2,
        }

        /// <summary>
        /// Type of EffectModule.Position; Aim = 0 is what an omitted position yields.
        /// </summary>
        public enum EffectPosition
        {
            Aim = 0,
            Self = 1,
            World = 2,
            AllTarget = 3,
            AllEnemy = 4,
            AllAlly = 5,
            AllCharacter = 6,
        }

        /// <summary>
        /// 待機モジュール
        /// </summary>
        [System.Serializable]
        public class WaitModule
        {
            /// <summary>
            /// モーションID
            /// </summary>
            [JsonFx.JsonName(Name = "motion")]
            public int Motion;
            /// <summary>
            /// エフェクト名
            /// </summary>
            [JsonFx.JsonName(Name = "effect")]
            public string Effect;
        }
        /// <summary>
        /// 移動モジュール
        /// </summary>
        [System.Serializable]
        public class MoveModule
        {
            /// <summary>
            /// 移動位置
            /// </summary>
            [JsonFx.JsonName(Name = "position")]
            public int Position;
            /// <summary>
            /// 移動距離
            /// </summary>
            [JsonFx.JsonName(Name = "distance")]
            public float Distance = 5f;
        }
        /// <summary>
        /// アクションモジュール
        /// </summary>
        [System.Serializable]
        public class ActionModule
        {
            /// <summary>
            /// アクションモーション
            /// </summary>
            [JsonFx.JsonName(Name = "motion")]
            public int Motion = 200;
            /// <summary>
            /// ループ開始時間
            /// </summary>
            [JsonFx.JsonName(Name = "loop_start")]
            public float LoopStart = 0.4f;
            /// <summary>
            /// ループ終了時間
            /// </summary>
            [JsonFx.JsonName(Name = "loop_end")]
            public float LoopEnd = 0.6f;
            /// <summary>
            /// ループ回数
            /// </summary>
            [JsonFx.JsonName(Name = "loop")]
            public int LoopCount = 0;
            /// <summary>
            /// アクション終了時にアニメーションを強制終了して特定モーションに切り替えたい時のモーションID
            /// </summary>
            [JsonFx.JsonName(Name = "extra_motion")]
            public string ExtraMotion;
        }
        /// <summary>
        /// Base for the timed sub-modules below, giving each a time key that defaults to 0;
        /// HpDamageModule also adds eff_idx, which defaults to -1.
        /// </summary>
        public class DelayModule
        {
            /// <summary>
            /// 遅延時間
            /// </summary>
            [JsonFx.JsonName(Name = "time")]
            public float Time = 0;
        }
        /// <summary>
        /// HPダメージモジュール
        /// </summary>
        [System.Serializable]
        public class HpDamageModule : DelayModule
        {
            /// <summary>
            /// 対象への参照をeffectの何番めに入れるかのインデックス名
            /// </summary>
            [JsonFx.JsonName(Name = "eff_idx")]
            public int EffectIndex = -1;
        }
        /// <summary>
        /// HP回復モジュール
        /// </summary>
        [System.Serializable]
        public class HpHealModule : DelayModule
        {
        }
        /// <summary>
        /// MPダメージモジュール
        /// MPはHPと違い、キャラクター表示への反映が行われないので、
        /// 弱体エフェクトのようなモジュール実行会数を増やす必要性は無い
        /// </summary>
        [System.Serializable]
        public class MpDamageModule : DelayModule
        {
        }
        /// <summary>
        /// MP回復モジュール
        /// </summary>
        [System.Serializable]
        public class MpHealModule : DelayModule
        {
        }
        /// <summary>
        /// 状態異常モジュール
        /// </summary>
        [System.Serializable]
        public class StatusModule : DelayModule
        {
        }

        /// <summary>
        /// 演出表示モジュール
        /// </summary>
        [System.Serializable]
        public class EffectModule : DelayModule
        {
            /// <summary>
            /// エフェクト名
            /// </summary>
            [JsonFx.JsonName(Name = "prefab")]
            public string Prefab;
            /// <summary>
            /// 対象ポジション
            /// </summary>
            [JsonFx.JsonName(Name = "position")]
            public EffectPosition Position;
        }

        /// <summary>
        /// サウンド再生モジュール
        /// </summary>
        [System.Serializable]
        public class AudioModule : DelayModule
        {
            /// <summary>
            /// se clip name
            /// </summary>
            [JsonFx.JsonName(Name = "clip")]
            public string Clip;
        }

		/// <summary>
        /// ヒットエフェクト演出の用途モジュール
        /// </summary>
        [System.Serializable]
        public class HitEffect
        {
            /// <summary>
            /// ヒットエフェクトのタイミングイベント
            /// </summary>
			[JsonFx.JsonName(Name = "ev_time")]
            public float EventTime;
            /// <summary>
            /// エフェクト名
            /// </summary>
			[JsonFx.JsonName(Name = "eff_name")]
            public string EffectName;
            /// <summary>
            /// エフェクト再生時間
            /// </summary>
			[JsonFx.JsonName(Name = "eff_time")]
            public float EffectTime;
            /// <summary>
            /// SE名
            /// </summary>
			[JsonFx.JsonName(Name = "se_name")]
            public string SeName;
            /// <summary>
            /// SE再生時間
            /// </summary>
			[JsonFx.JsonName(Name = "se_time")]
            public float SeTime;
        }

        /// <summary>
        /// Wait starts as a default instance, so it is present even when the key is missing; its
        /// motion is 0 and its effect name null.
        /// </summary>
        [JsonFx.JsonName(Name = "wait")]
        public WaitModule Wait = new WaitModule();
        /// <summary>
        /// The default Move has distance 5 and position 0, which equals MovePosition.Assault by
        /// number.
        /// </summary>
        [JsonFx.JsonName(Name = "move")]
        public MoveModule Move = new MoveModule();
        /// <summary>
        /// The default Action uses motion 200, a loop window from 0.4 to 0.6 and zero loops, with
        /// no extra motion.
        /// </summary>
        [JsonFx.JsonName(Name = "action")]
        public ActionModule Action = new ActionModule();
        /// <summary>
        /// The timed module arrays from hp_damage to audio have no initializer and stay null when
        /// their keys are absent, so a skill may carry any mix of them, each entry with its own
        /// time.
        /// </summary>
        [JsonFx.JsonName(Name = "hp_damage")]
        public HpDamageModule[] HpDamage;
        [JsonFx.JsonName(Name = "mp_damage")]
        public MpDamageModule[] MpDamage;
        [JsonFx.JsonName(Name = "hp_heal")]
        public HpHealModule[] HpHeal;
        [JsonFx.JsonName(Name = "mp_heal")]
        public MpHealModule[] MpHeal;
        [JsonFx.JsonName(Name = "status")]
        public StatusModule[] Status;
        /// <summary>
        /// Effect entries name a prefab and an EffectPosition; an omitted position gives Aim.
        /// </summary>
        [JsonFx.JsonName(Name = "effect")]
        public EffectModule[] Effect;
        /// <summary>
        /// Audio entries name a sound clip and share the same time field as the other timed
        /// modules.
        /// </summary>
        [JsonFx.JsonName(Name = "audio")]
        public AudioModule[] Audio;

		/// <summary>
		/// Each hit effect pairs an event time with an effect and a sound, each with its own name
		/// and time; the array is null when absent.
		/// </summary>
		[JsonFx.JsonName(Name = "hit_effect")]
        public HitEffect[] HitEffects;

        /// <summary>
        /// Critical camera names; this array, the balloon key and sp_cam all stay null when absent.
        /// </summary>
        [JsonFx.JsonName(Name = "crit_cam")]
        public string[] CriticalCameras;
        [JsonFx.JsonName(Name = "balloon")]
        public string BalloonTextKey;
        /// <summary>
        /// Special camera names, kept apart from the critical ones.
        /// </summary>
        [JsonFx.JsonName(Name = "sp_cam")]
        public string[] SpecialCameras;
    }
}
