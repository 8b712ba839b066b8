namespace BattleServer.Shared.Model
{
	/// <summary>
	/// The skills a cast time boost shortens: all, physical, magical, or the listed ones.
	/// </summary>
	public enum CastTimeTargetType
	{
		all = 0,
		phy,
		mag,
		specific,
	}
}
