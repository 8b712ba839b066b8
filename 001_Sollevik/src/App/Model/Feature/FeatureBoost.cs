namespace App.Model.Feature
{
	/// <summary>
	/// An artifact that gains more in the running event.
	/// </summary>
	[System.Serializable]
	public class FeatureBoost : ModelBase
	{
		[JsonFx.JsonName(Name = "artifact_id")]
		public int artifactId;
	}
}
