/*
 * An empty serializable model; it adds nothing to ModelBase.
 */
namespace App.Model
{
	[System.Serializable]
	public class SnsPost : ModelBase
	{
	}
}
