/*
 * A serializable dictionary from strings to string-to-string dictionaries, named to fix its types.
 */
namespace App.Util
{
	[System.Serializable]
	public class String_StringStringDictionary_Dictionary : ScriptableDictionary<string, StringStringDictionary>
	{
	}
}
