namespace BattleServer.Shared.Model
{
	/// <summary>
	/// Numbered as Artifact.GenderString.
	/// </summary>
	public enum AvatarSex
	{
		Male = 1,
		Female = 2,
	}
}
