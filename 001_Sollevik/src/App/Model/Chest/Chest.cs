/*
 * Serializable chest model that declares no fields of its own.
 */
namespace App.Model.Chest
{
	[System.Serializable]
	public class Chest : ModelBase
	{
	}
}
