namespace App.Model
{
	/// <summary>
	/// Base of the data models read from the server and the masters.
	/// </summary>
	[System.Serializable]
	public class ModelBase
	{
	}
}
