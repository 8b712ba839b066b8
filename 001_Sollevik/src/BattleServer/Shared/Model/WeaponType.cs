namespace BattleServer.Shared.Model
{
	/// <summary>
	/// The weapon kinds, numbered as the first twelve of Artifact.Type.
	/// </summary>
	public enum WeaponType
	{
		onehand_sword = 0,
		knife,
		magic_knife,
		mace,
		whip,
		twohand_sword,
		lance,
		knuckle,
		rod,
		instrument,
		lute,
		harp,
	}
}
