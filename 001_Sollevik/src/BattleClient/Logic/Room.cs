using System;
using System.Collections.Generic;
using BattleServer.Shared.Message;
using BattleServer.Shared.Message.SkillModule;

namespace BattleClient.Logic
{
	/// <summary>
	/// The client's side of a battle room: the characters as the battle server sent them, and the
	/// events its messages raise.
	/// </summary>
	public class Room : SySingleton<Room>
	{
		public int Uid { get; private set; }
		public bool CanRecieveMessage;
		public List<BattleCharacter> AllBattleMembers = new List<BattleCharacter>();
		public List<BattleCharacter> PartyMembers = new List<BattleCharacter>();

		public event Action OnWaveStart;
		public event Action<BattleCharacter, BattleSkill, SkillModuleErrorType> OnSkillUseResult;
		public event Action<SkillModuleMessage, Action> OnExecuteSkill;

		private int executing;

		/// <summary>
		/// True while an executed skill is still being played.
		/// </summary>
		public bool IsExecutingSkill
		{
			get { return executing > 0; }
		}

		/// <summary>
		/// Empties the room for a new quest; the handlers of the last one go with it.
		/// </summary>
		public void Clear()
		{
			Uid = 0;
			CanRecieveMessage = false;
			AllBattleMembers.Clear();
			PartyMembers.Clear();
			OnWaveStart = null;
			OnSkillUseResult = null;
			OnExecuteSkill = null;
			executing = 0;
		}

		public void SetUid(int uid)
		{
			Uid = uid;
		}

		public BattleCharacter FindMember(int userId)
		{
			return AllBattleMembers.Find(a => a.Model.Param.UserID == userId);
		}

		/// <summary>
		/// Takes the characters as the server has them: known ones get the new state and keep their
		/// skills, new ones join, the others leave.
		/// </summary>
		public void ReceiveWaveUpdate(List<BattleServer.Logic.BattleCharacterModel> models)
		{
			if (!CanRecieveMessage)
			{
				return;
			}
			var members = models.ConvertAll(model =>
			{
				var member = FindMember(model.Param.UserID) ?? new BattleCharacter(model);
				member.Model = model;
				return member;
			});
			AllBattleMembers.Clear();
			AllBattleMembers.AddRange(members);
			PartyMembers.Clear();
			PartyMembers.AddRange(members.FindAll(a => a.Model.IsParty));
		}

		public void ReceiveWaveStart(List<BattleServer.Logic.BattleCharacterModel> models)
		{
			ReceiveWaveUpdate(models);
			if (CanRecieveMessage && OnWaveStart != null)
			{
				OnWaveStart();
			}
		}

		public void ReceiveSkillUseResult(int userId, int skillId, SkillModuleErrorType error)
		{
			var member = FindMember(userId);
			if (!CanRecieveMessage || member == null || OnSkillUseResult == null)
			{
				return;
			}
			OnSkillUseResult(member, member.GetSkill(skillId), error);
		}

		/// <summary>
		/// Hands an executed skill to the one who plays it: ClientRoom's hook when set, else this
		/// room's handlers. It counts as executing until they call back.
		/// </summary>
		public void ReceiveSkillExecute(SkillModuleMessage message)
		{
			if (!CanRecieveMessage)
			{
				return;
			}
			executing++;
			Action done = () => executing--;
			if (ClientRoom.OnExecuteSkill != null)
			{
				ClientRoom.OnExecuteSkill(message, done);
			}
			else if (OnExecuteSkill != null)
			{
				OnExecuteSkill(message, done);
			}
			else
			{
				done();
			}
		}
	}
}
