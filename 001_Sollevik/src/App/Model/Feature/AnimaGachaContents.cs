namespace App.Model.Feature
{
	/// <summary>
	/// An anima, which has one form only.
	/// </summary>
	[System.Serializable]
	public class AnimaGachaContents : GachaContents
	{
		public AnimaGachaContent before;
	}
}
