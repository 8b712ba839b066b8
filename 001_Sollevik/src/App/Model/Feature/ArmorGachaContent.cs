namespace App.Model.Feature
{
	/// <summary>
	/// An armour set: its pieces, the jobs it suits and the stats it gives.
	/// </summary>
	[System.Serializable]
	public class ArmorGachaContent : ModelBase
	{
		[System.Serializable]
		public class Status
		{
			/// <summary>
			/// The stat's localize key.
			/// </summary>
			public string l;
			public int v;
		}

		public string text;
		public string name;
		public string passive;
		public string passive_detail;
		public int level_max;
		public int[] job_ids;
		public int[] artifact_ids;
		public Status[] status;
	}
}
