namespace App.Controller.Quest
{
	/// <summary>
	/// A player's place in the quest lobby.
	/// </summary>
	public class QuestLobbyPlayerController : ControllerBase
	{
	}
}
