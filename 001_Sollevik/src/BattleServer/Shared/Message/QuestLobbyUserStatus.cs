namespace BattleServer.Shared.Message
{
	/// <summary>
	/// A user's state in the quest lobby.
	/// </summary>
	[System.Serializable]
	public class QuestLobbyUserStatus
	{
	}
}
