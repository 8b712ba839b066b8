/*
 * Serializable salary model that declares no fields of its own.
 */
namespace App.Model.Chest
{
	[System.Serializable]
	public class Salary : ModelBase
	{
	}
}
