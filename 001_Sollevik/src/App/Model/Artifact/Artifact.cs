using BattleServer.Shared.Logic;

namespace App.Model.Artifact
{
	/// <summary>
	/// An artifact the user owns: its own id, the master row it is made from, and its growth.
	/// </summary>
	[System.Serializable]
	public class Artifact : ModelBase
	{
		[JsonFx.JsonName(Name = "aid")]
		public int artifactId;
		[JsonFx.JsonName(Name = "mid")]
		public int artifactMasterId;
		public int level;

		/// <summary>
		/// A new artifact of the master row at level 1, as if owned.
		/// </summary>
		public static Artifact CopyArtifact(Master.Artifact master)
		{
			return new Artifact { artifactMasterId = master.id, level = App.Model.Master.Artifact.DEFAULT_LEVEL };
		}

		[JsonFx.JsonIgnore]
		public Master.Artifact Master
		{
			get { return ArtifactCacher.Instance().FindFromID(artifactMasterId); }
		}
	}
}
