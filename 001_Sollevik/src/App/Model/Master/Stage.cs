using System;

namespace App.Model.Master
{
	/// <summary>
	/// A quest stage: the monsters (by level id) of each of its waves.
	/// </summary>
	[Serializable]
	public class Stage : ModelBase
	{
		public int id;
		public string name;
		public int[][] waves = new int[0][];
	}
}
