/*
 * Rarity levels numbered from none = 0 through normal and rare.
 */
namespace BattleServer.Shared.Model
{
	public enum RarityType
	{
		none = 0,
		normal,
		rare,
	}
}
