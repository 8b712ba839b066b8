/*
 * Settings for one stage ability, read from JSON with short keys: the stage type, the damage terms
 * Volcano reads, the recovery terms Miasma reads, and the activation rate Volcano checks.
 */
namespace BattleServer.Shared.Model
{
    /// <summary>
    /// Volcano multiplies max HP by damage, so the 0.05 default takes 50 from 1000 max HP; dar_min
    /// and dar_max scale it only when either is non-zero, and rate defaults to 1.
    /// </summary>
    [System.Serializable]
    public class StageAbilityModule
    {
        /// <summary>
        /// ステージについているステータス
        /// </summary>
        [JsonFx.JsonName(Name = "t")]
        public StageStatusType type;

        /// <summary>
        /// ダメージ量(そのまま掛け算)(これが1なら100％。)
        /// </summary>
        [JsonFx.JsonName(Name = "da")]
        public float damage = 0.05f;

        /// <summary>
        /// 最小のダメージ比率(damageに乗算されダメージが決定)
        /// </summary>
        [JsonFx.JsonName(Name = "dar_min")]
        public float damageRateMin;

        /// <summary>
        /// 最大のダメージ比率(damageに乗算されダメージが決定)
        /// </summary>
        [JsonFx.JsonName(Name = "dar_max")]
        public float damageRateMax;

        /// <summary>
        /// 回復量(そのまま掛け算)(これが1なら100％。)
        /// </summary>
        [JsonFx.JsonName(Name = "rr")]
        public float recoverRate = 1f;

        /// <summary>
        /// 回復量の加算値。回復した後にこのパラメータを足します。
        /// </summary>
        [JsonFx.JsonName(Name = "ra")]
        public float recoverAddValue;

        /// <summary>
        /// 回復量の上限。これを超える値にならないよう制限されます。0以下で上限無しとなります。
        /// </summary>
        [JsonFx.JsonName(Name = "r_max")]
        public float recoverMaxLimit;

        /// <summary>
        /// そのパッシブが発動する割合
        /// 0-1で発動可能
        /// </summary>
        [JsonFx.JsonName(Name = "r")]
        public float rate = 1;
    }
}
