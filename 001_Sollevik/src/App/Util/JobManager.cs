using System.Collections.Generic;
using App.Model.Master;
using BattleServer.Shared.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace App.Util
{
	public static class JobManager
	{
		/// <summary>
		/// Shows one label per job under parent, with the job's name: the labels of pool first, then
		/// copies of template added to it. Labels left over are hidden.
		/// </summary>
		public static void SetJobs(List<Text> pool, GameObject parent, Text template, int[] jobIds)
		{
			for (int i = pool.Count; i < jobIds.Length; i++)
			{
				var label = Object.Instantiate(template);
				label.transform.SetParent(parent.transform, false);
				pool.Add(label);
			}
			for (int i = 0; i < pool.Count; i++)
			{
				pool[i].gameObject.SetActive(i < jobIds.Length);
				if (i < jobIds.Length)
				{
					pool[i].text = MasterCacher<JobCacher, Job>.Instance().FindFromID(jobIds[i]).name;
				}
			}
		}
	}
}
