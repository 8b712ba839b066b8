// Stand-in for NGUI: Localization, texts by key; a key without a text is given back as it is.
using System.Collections.Generic;

public static class Localization
{
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

	public static string Get(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
