using System;

namespace App.Model.Master
{
	/// <summary>
	/// A node of a job's skill tree: the skill it teaches and the skill points it costs.
	/// </summary>
	[Serializable]
	public class SkillTree : ModelBase
	{
		/// <summary>
		/// Whether the node can be learned now.
		/// </summary>
		public enum Enable
		{
			can,
			read,
			done,
			lack,
			restrict,
		}

		public int skill_id;
		public int job_id;
		public int node_id;
		public int point;
	}
}
