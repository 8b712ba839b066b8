/*
 * Numbers ailments, then buffs, counters, resistances, race bonuses and element bonuses in one
 * implicit sequence that starts with Death at 1.
 */
namespace BattleServer.Shared.Model 
{
    /// <summary>
    /// ステータス状態タイプ<br />
    /// spara_status.cs と被っている項目があるため
    /// 列挙型の名前を変更すると ToString の結果が、UnityUIで表示される文字列と異なり
    /// 扱いに困る。そういった類似、重複が見られる。仕様を変更するときこそ気を付ける。
    /// </summary>
    public enum StatusType {
        None = 0,
        /// <summary>
        /// Each later member counts up by one from here: Fate is 2, ResDeath 34, RaceHumanoid 55,
        /// BoostElemFire 67 and Custom 75.
        /// </summary>
        Death = 1,
        Fate,
        Stone,
        Petrification,
        Sleep,
        Venom,
        Confusion,
        Virus,
        Poison,
        Paralysis,
        Blind,
        Seal,
        Stun,
        Delusion,
        Spoil,
        Cheer,
        Regeneration,
        Cover,
        Sanctuary,
        AtkPhyUp,
        AtkMagUp,
        DefPhyUp,
        DefMagUp,
        HealUp,
        SpdUp,
        AccuUp,
        DodgeUp,
        CritUp,
        CastTimeUp,
        Thrift,
        PhyCounter,
        MagCounter,
        FullCounter,
        ResDeath,
        ResStone,
        ResSleep,
        ResPoison,
        ResConfusion,
        ResVirus,
        ResParalysis,
        ResBlind,
        ResSeal,
        ResStun,
        ResDelusion,
        ResFire,
        ResWater,
        ResEarth,
        ResWind,
        ResCold,
        ResThunder,
        ResLight,
        ResDark,
        ResPhy,
        ResMag,
        RaceHumanoid,
        RaceBeast,
        RacePlant,
        RaceAquatic,
        RaceBird,
        RaceInsect,
        RaceUndead,
        RaceInorganic,
        RaceEvil,
        RaceHoly,
        RaceDragon,
        RaceOdin,
        BoostElemFire,
        BoostElemWater,
        BoostElemEarth,
        BoostElemWind,
        BoostElemCold,
        BoostElemThunder,
        BoostElemLight,
        BoostElemDark,
        Custom,
        /// <summary>
        /// COUNT is 76, one past Custom, so it equals the number of members from None through
        /// Custom; inserting a member before it shifts COUNT and every later value, and
        /// StageStatusType.None also starts at 76, so the integer ranges of the two enums don't
        /// overlap.
        /// </summary>
        COUNT
    }
}
