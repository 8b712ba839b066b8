namespace App.Model.Update
{
	/// <summary>
	/// One master-data path of /update/list.
	/// </summary>
	[System.Serializable]
	public class UpdateStatus : ModelBase
	{
	}
}
