namespace BattleServer.Shared.Model
{
	/// <summary>
	/// What a hate boost applies to; all folds into each of the others.
	/// </summary>
	public enum HateBoostTarget
	{
		all = 0,
		damage,
		heal,
	}
}
