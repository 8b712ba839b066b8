namespace BattleServer.Shared.Message
{
	/// <summary>
	/// The quest a battle room starts: its users and its stage.
	/// </summary>
	[System.Serializable]
	public class QuestInfo
	{
		public BattleUserStatus[] users;
		public int stage_id;
	}
}
