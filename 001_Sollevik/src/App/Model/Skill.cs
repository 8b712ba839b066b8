namespace App.Model
{
	/// <summary>
	/// A skill in a job's slots; the master row has the rest.
	/// </summary>
	[System.Serializable]
	public class Skill : ModelBase
	{
		public int id;
	}
}
