namespace BattleServer.Shared.Model
{
	/// <summary>
	/// Numbered as StatusType's Res* and StageStatusType's *Up run, from Fire = 1.
	/// </summary>
	public enum ElementType
	{
		None = 0,
		Fire,
		Water,
		Earth,
		Wind,
		Cold,
		Thunder,
		Light,
		Dark,
	}
}
