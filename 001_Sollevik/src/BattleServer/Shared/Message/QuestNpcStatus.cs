namespace BattleServer.Shared.Message
{
	/// <summary>
	/// An NPC joining the party: its id in the battle and its master row (id and level).
	/// </summary>
	[System.Serializable]
	public class QuestNpcStatus
	{
		public int userId;
		public int npcId;
		public int level;
	}
}
