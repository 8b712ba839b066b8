// A battle server is a game's server: this room is its plain in-process stand-in. It keeps the quest's
// characters, resolves skill uses through FinalParameter's damage and heal maths, and sends each
// result straight to the client room (BattleClient.Logic.Room) instead of over a connection.
using System;
using System.Collections.Generic;
using System.Linq;
using App.Model.Master;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Message;
using BattleServer.Shared.Message.SkillModule;
using BattleServer.Shared.Model;
using Room = BattleClient.Logic.Room;

namespace BattleServer.Logic
{
    public class LocalBattleServerRoom
    {
        public QuestProcess questProcess;
        public bool PauseBattleEnabled;
        private readonly Dictionary<int, BattleUserStatus> users = new Dictionary<int, BattleUserStatus>();

        public LocalBattleServerRoom()
        {
            questProcess = new QuestProcess(this);
        }

        /// <summary>
        /// Takes a user into the room; QuestStart makes the party of the room's users.
        /// </summary>
        public void UpdateUserInfo(BattleUserStatus status)
        {
            users[status.uid] = status;
        }

        /// <summary>
        /// Starts the quest on its stage with the room's users among the given ones, then the NPCs.
        /// </summary>
        public void QuestStart(QuestInfo info, Dictionary<int, QuestLobbyUserStatus> lobbyUsers, List<QuestNpcStatus> npcs)
        {
            var party = new List<BattleCharacter>();
            foreach (var status in info.users.Where(a => users.ContainsKey(a.uid)))
            {
                party.Add(new BattleCharacter(new PlayerParameter(users[status.uid]), true));
            }
            foreach (var npc in npcs ?? new List<QuestNpcStatus>())
            {
                var param = new MonsterParameter(MasterCacher<NpcCacher, NpcBase>.Instance().FindFromIDAndLevel(npc.npcId, npc.level), RarityType.none);
                param.UserID = npc.userId;
                param.InitParam();
                party.Add(new BattleCharacter(param, true));
            }
            questProcess.Start(MasterCacher<StageCacher, Stage>.Instance().FindMasterFromID(info.stage_id), party);
        }

        public void PlasmaBirth(int userId, PlasmaType type)
        {
            var character = questProcess.battleManager.Characters.Find(a => a.Model.Param.UserID == userId);
            if (character != null)
            {
                character.Model.BirthPlasma(type);
            }
        }

        public void ChangeAttackTarget(int userId, int targetUserId)
        {
            var characters = questProcess.battleManager.Characters;
            var character = characters.Find(a => a.Model.Param.UserID == userId);
            if (character != null)
            {
                character.Target = characters.Find(a => a.Model.Param.UserID == targetUserId);
            }
        }

        /// <summary>
        /// Sends the clients the characters as they are now; onSent runs once they have them.
        /// </summary>
        public void SendWaveUpdate(Action onSent)
        {
            Room.Instance.ReceiveWaveUpdate(Snapshot());
            if (onSent != null)
            {
                onSent();
            }
        }

        public void SendWaveStart()
        {
            Room.Instance.ReceiveWaveStart(Snapshot());
        }

        /// <summary>
        /// Sends the result with what changed before it: the characters' HP as the server holds them.
        /// </summary>
        public void SendSkillUseResult(int userId, int skillId, SkillModuleErrorType error)
        {
            foreach (var character in questProcess.battleManager.Characters)
            {
                var member = Room.Instance.FindMember(character.Model.Param.UserID);
                if (member != null)
                {
                    member.Model.Param.Hp = character.Model.Param.Hp;
                }
            }
            Room.Instance.ReceiveSkillUseResult(userId, skillId, error);
        }

        public void SendSkillExecute(SkillModuleMessage message)
        {
            Room.Instance.ReceiveSkillExecute(message);
        }

        private List<BattleCharacterModel> Snapshot()
        {
            return questProcess.battleManager.Characters.ConvertAll(a => a.Model.Copy());
        }
    }
}
