namespace Sy.Util
{
	public static class SySkill
	{
		/// <summary>
		/// Whether the player has seen the node of the job's skill tree since it last changed.
		/// </summary>
		public static void SetIsRead(int jobId, int nodeId, bool isRead)
		{
			SyPlayerPrefs.SetBool(string.Format("SkillRead_{0}_{1}", jobId, nodeId), isRead);
		}
	}
}
