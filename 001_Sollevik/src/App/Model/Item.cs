namespace App.Model
{
	[System.Serializable]
	public class Item : ModelBase
	{
		public int id;
		public int num;
	}
}
