/*
 * A serializable dictionary from strings to floats, named to fix its types.
 */
namespace App.Util
{
	[System.Serializable]
	public class StringSingleDictionary : ScriptableDictionary<string, float>
	{
	}
}
