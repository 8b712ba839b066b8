using System.Collections.Generic;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Model;

namespace BattleServer.Logic
{
    /// <summary>
    /// The characters of one battle, party and monsters alike.
    /// </summary>
    public class BattleManager
    {
        public List<BattleCharacter> Characters = new List<BattleCharacter>();
        public readonly LocalBattleServerRoom Room;

        public BattleManager(LocalBattleServerRoom room)
        {
            Room = room;
        }

        public void Add(BattleCharacter character)
        {
            character.Manager = this;
            Characters.Add(character);
        }

        /// <summary>
        /// Adds the monster of a level id (or the given master row) at a stand, under the given id.
        /// </summary>
        public BattleCharacter AddMonster(int levelId, int standIndex, int userId, App.Model.Master.Monster master)
        {
            var param = new MonsterParameter(master ?? MasterCacher<MonsterCacher, App.Model.Master.MonsterBase>.Instance().FindFromLevelId(levelId), RarityType.none);
            param.UserID = userId;
            param.CharacterID = standIndex;
            param.InitParam();
            var monster = new BattleCharacter(param, false);
            Add(monster);
            return monster;
        }
    }
}
