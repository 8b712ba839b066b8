using System;
using System.Collections.Generic;
using BattleServer.Shared.Message;

namespace BattleClient.Logic
{
	/// <summary>
	/// The own side of the client's room: the party, the own character and the commands sent to the
	/// battle server.
	/// </summary>
	public static class ClientRoom
	{
		/// <summary>
		/// When set, executed skills go here instead of to Room's handlers.
		/// </summary>
		public static Action<SkillModuleMessage, Action> OnExecuteSkill;

		public static List<BattleCharacter> PartyBattleCharacters
		{
			get { return Room.Instance.PartyMembers; }
		}

		public static BattleCharacter PlayerBattleCharacter
		{
			get { return Room.Instance.FindMember(Room.Instance.Uid); }
		}

		public static void ChangeAttackTarget(BattleCharacter character, BattleCharacter target)
		{
			character.AttackTarget = target;
			var serverRoom = BattleServerConnectionHandler.LocalBattleServer.ServerRoom;
			if (serverRoom != null)
			{
				serverRoom.ChangeAttackTarget(character.Model.Param.UserID, target.Model.Param.UserID);
			}
		}
	}
}
