/*
 * Serializable friend profile model that declares no fields of its own.
 */
namespace App.Model.Friend
{
	[System.Serializable]
	public class Profile : ModelBase
	{
	}
}
