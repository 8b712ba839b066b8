namespace App.Model.Feature
{
	/// <summary>
	/// One item a draw shows, at its place in the preview's rotation.
	/// </summary>
	[System.Serializable]
	public class GachaContents : ModelBase
	{
		public int index;
	}
}
