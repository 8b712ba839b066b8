/*
 * A serializable dictionary from strings to strings, named to fix its types.
 */
namespace App.Util
{
	[System.Serializable]
	public class StringStringDictionary : ScriptableDictionary<string, string>
	{
	}
}
