namespace BattleServer.Shared.Message
{
	/// <summary>
	/// What a quest or the tutorial gives.
	/// </summary>
	public class QuestReward
	{
	}
}
