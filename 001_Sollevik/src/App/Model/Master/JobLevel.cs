using System;

namespace App.Model.Master
{
	/// <summary>
	/// One level of a job: the exp that reaches it and the stats it gives.
	/// </summary>
	[Serializable]
	public class JobLevel : ModelBase
	{
		public int job_id;
		[JsonFx.JsonName(Name = "level")]
		public int jobLevel;
		public int exp;
		[JsonFx.JsonName(Name = "bs")]
		public BasicStatus basicStatus;
	}
}
