/*
 * Serializable AI condition class with no fields of its own.
 */
namespace BattleServer.Shared.Ai
{
	[System.Serializable]
	public class ResistCondition
	{
	}
}
