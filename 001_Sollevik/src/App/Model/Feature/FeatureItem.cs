namespace App.Model.Feature
{
	/// <summary>
	/// An event running now, and the image of its points.
	/// </summary>
	[System.Serializable]
	public class FeatureItem : ModelBase
	{
		public int id;
		public string sub_type;
		[JsonFx.JsonName(Name = "ep_image")]
		public string epImage;
	}
}
