// Stand-in for NGUI: Localization, texts by key from the CSV TextAsset "Localization" in Resources (a header row, then
// a row a key: the key, then its text in the first language); a key without a text is given back as it is.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	private static Dictionary<string, string> texts;

	public static string Get(string key)
	{
		if (texts == null)
			texts = Load();
		string text;
		return key != null && texts.TryGetValue(key, out text) ? text : key;
	}

	private static Dictionary<string, string> Load()
	{
		var table = new Dictionary<string, string>();
		var asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
			return table;
		var rows = asset.text.Replace("\r", "").Split('\n');
		for (int i = 1; i < rows.Length; i++)
		{
			var fields = Fields(rows[i]);
			if (fields.Count > 1)
				table[fields[0]] = fields[1].Replace("\\n", "\n");
		}
		return table;
	}

	// A CSV row's fields; a quoted field may hold commas and doubled quotes.
	private static List<string> Fields(string row)
	{
		var fields = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < row.Length; i++)
		{
			char c = row[i];
			if (quoted && c == '"' && i + 1 < row.Length && row[i + 1] == '"')
				field.Append(row[++i]);
			else if (c == '"')
				quoted = !quoted;
			else if (c == ',' && !quoted)
			{
				fields.Add(field.ToString());
				field.Clear();
			}
			else
				field.Append(c);
		}
		fields.Add(field.ToString());
		return fields;
	}
}
