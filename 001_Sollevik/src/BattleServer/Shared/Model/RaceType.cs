namespace BattleServer.Shared.Model
{
	/// <summary>
	/// One bit per race, in the order of StatusType's Race*.
	/// </summary>
	[System.Flags]
	public enum RaceType
	{
		None = 0,
		Humanoid = 1 << 0,
		Beast = 1 << 1,
		Plant = 1 << 2,
		Aquatic = 1 << 3,
		Bird = 1 << 4,
		Insect = 1 << 5,
		Undead = 1 << 6,
		Inorganic = 1 << 7,
		Evil = 1 << 8,
		Holy = 1 << 9,
		Dragon = 1 << 10,
		Odin = 1 << 11,
	}
}
