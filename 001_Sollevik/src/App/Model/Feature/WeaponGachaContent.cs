namespace App.Model.Feature
{
	[System.Serializable]
	public class WeaponGachaContent : ModelBase
	{
		public int artifact_id;
		public string passive;
		/// <summary>
		/// The name of the active skill's movie.
		/// </summary>
		public string movie;
	}
}
