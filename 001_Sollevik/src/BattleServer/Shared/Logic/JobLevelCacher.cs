using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class JobLevelCacher : ArrayMasterCacher<JobLevelCacher, JobLevel>
	{
		public JobLevel FindFromJobIdAndLevel(int jobId, int level)
		{
			return rows.Find(a => a.job_id == jobId && a.jobLevel == level);
		}

		/// <summary>
		/// The highest level of the job whose exp threshold the given exp has reached.
		/// </summary>
		public JobLevel FindFromJobIdAndExp(int jobId, int exp)
		{
			JobLevel found = null;
			foreach (JobLevel row in rows)
			{
				if (row.job_id == jobId && row.exp <= exp && (found == null || row.jobLevel > found.jobLevel))
				{
					found = row;
				}
			}
			return found;
		}
	}
}
