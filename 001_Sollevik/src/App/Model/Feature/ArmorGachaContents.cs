namespace App.Model.Feature
{
	/// <summary>
	/// An armour set in its form before and after evolution; a form without text is missing.
	/// </summary>
	[System.Serializable]
	public class ArmorGachaContents : GachaContents
	{
		public ArmorGachaContent before;
		public ArmorGachaContent after;

		public int GetTempArtifactId()
		{
			return (string.IsNullOrEmpty(before.text) ? after : before).artifact_ids[0];
		}
	}
}
