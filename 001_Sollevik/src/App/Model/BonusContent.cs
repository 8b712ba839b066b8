/*
 * A reward entry: what kind it is, which id, and how many.
 */
namespace App.Model
{
	[System.Serializable]
	public class BonusContent : ModelBase
	{
		public BonusContentType type;
		public int id;
		public int quantity;
	}
}
