/*
 * The user's guild: id 0 means none joined, plus leader and sub-leader ids.
 */
using System.Collections.Generic;

namespace App.Model
{
	[System.Serializable]
	public class Guild : ModelBase
	{
		public int id;
		public int leader_cid;
		public List<int> sub_leader_cids = new List<int>();

		public bool IsJoined
		{
			get { return id != 0; }
		}

		/// <summary>
		/// Sub-leaders in sub_leader_cids do not count here.
		/// </summary>
		public bool isLeader(int cid)
		{
			return leader_cid == cid;
		}
	}
}
