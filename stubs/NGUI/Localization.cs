// Stand-in for NGUI: Localization, texts by key from the "Localization" CSV in Resources (KEY, then one column a
// language; the first is used), read on first use as NGUI does; a key without a text is given back as it is.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

	public static string Get(string key)
	{
		if (texts.Count == 0)
			Load();
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	static void Load()
	{
		var asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
			return;
		var lines = asset.text.Replace("\r\n", "\n").Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			var fields = Fields(lines[i]);
			if (fields.Count > 1)
				texts[fields[0]] = fields[1].Replace("\\n", "\n");
		}
	}

	// One CSV line: commas part the fields, quotes keep commas in and "" stands for a quote.
	static List<string> Fields(string line)
	{
		var fields = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
				field.Append(line[++i]);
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
