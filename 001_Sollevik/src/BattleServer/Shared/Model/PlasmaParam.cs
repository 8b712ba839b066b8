namespace BattleServer.Shared.Model
{
	/// <summary>
	/// A plasma born on a character: its type and its place among the plasmas the character holds.
	/// </summary>
	public class PlasmaParam
	{
		public PlasmaType Type;
		public int Index;
	}
}
