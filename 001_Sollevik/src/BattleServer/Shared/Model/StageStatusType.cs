/*
 * Stage conditions numbered 76 to 89: terrain kinds first, then element boosts.
 */
namespace BattleServer.Shared.Model
{
    /// <summary>
    /// ステージのオン／オフなどを管理するための定数<br />
    /// 状態を鑑みて仕様を決定する
    /// </summary>
    public enum StageStatusType
    {
        /// <summary>
        /// No member is 0, so default(StageStatusType) has no name.
        /// </summary>
        None = 76,
        Volcano = 77,
        SnowMountain = 78,
        Marsh = 79,
        Miasma = 80,
        Thicket = 81,

        FireUp = 82,
        WaterUp = 83,
        EarthUp = 84,
        WindUp = 85,
        ColdUp = 86,
        ThunderUp = 87,
        LightUp = 88,
        DarkUp = 89,
    }
}
