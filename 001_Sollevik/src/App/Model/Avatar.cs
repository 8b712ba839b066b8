namespace App.Model
{
	[System.Serializable]
	public class Avatar : ModelBase
	{
		public int gender;
		public int eye;
		public int hair;
		public int mouth;
		public string voice;

		/// <summary>
		/// The JSON form /user/changeavatar sends.
		/// </summary>
		public override string ToString()
		{
			return JsonFx.JsonWriter.Serialize(this);
		}
	}
}
