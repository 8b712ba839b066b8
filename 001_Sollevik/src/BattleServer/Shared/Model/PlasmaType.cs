/*
 * The two plasma types a PlasmaParam holds: give = 0 and receive = 1.
 */
namespace BattleServer.Shared.Model
{
	public enum PlasmaType
	{
		give = 0,
		receive,
	}
}
