namespace App.Model
{
	[System.Serializable]
	public class Item : ModelBase
	{
		public int id;
		public int num;

		/// <summary>
		/// The icon atlas of the name from Resources/Item/Icon.
		/// </summary>
		public UIAtlas GetAtlas(string name)
		{
			return System.Array.Find(UnityEngine.Resources.LoadAll<UIAtlas>("Item/Icon"), a => a.name == name);
		}
	}
}
