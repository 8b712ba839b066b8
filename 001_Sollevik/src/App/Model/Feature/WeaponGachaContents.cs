namespace App.Model.Feature
{
	/// <summary>
	/// A weapon in its form before and after evolution; either may be missing.
	/// </summary>
	[System.Serializable]
	public class WeaponGachaContents : GachaContents
	{
		public WeaponGachaContent before;
		public WeaponGachaContent after;

		public int GetTempArtifactId()
		{
			return (before ?? after).artifact_id;
		}
	}
}
