using System.Collections.Generic;

namespace App.Model.Users
{
	/// <summary>
	/// A user as the battle sees it: avatar, current job, jobs and equipment.
	/// </summary>
	[System.Serializable]
	public class UserStatus : ModelBase
	{
		public int uid;
		public int cid;
		public string nickname;
		public int job_id;
		public Avatar avatar;
		public Item[] items;
		public int soul_id;
		public int soul_lv;
		public int reviveSkillCount;
		public Dictionary<string, Artifact.Artifact> artifacts = new Dictionary<string, Artifact.Artifact>();
		public Dictionary<string, Artifact.Artifact> dress = new Dictionary<string, Artifact.Artifact>();
		public List<JobModel> jobs = new List<JobModel>();

		[JsonFx.JsonIgnore]
		public JobModel CurrentJob
		{
			get { return jobs.Find(a => a.job_id == job_id); }
		}
	}
}
