// Stands in for NGUI's Localization: the table Resources/Localization.csv (header "KEY" then one
// column per language), the current language, and OnLocalize sent to the objects when it changes.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] header;
	static Dictionary<string, string[]> rows;
	static string mLanguage;
	static int column = 1;

	/// <summary>The first language of the table until one is set; an unknown one reads the first column.</summary>
	public static string language
	{
		get { Load(); return mLanguage ?? header[1]; }
		set
		{
			if (value == mLanguage) return;
			Load();
			mLanguage = value;
			column = System.Array.IndexOf(header, value);
			if (column < 1) column = 1;
			foreach (var go in Object.FindObjectsOfType<GameObject>())
				go.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The text of the key in the current language; the key itself when the table has none.</summary>
	public static string Get(string key)
	{
		Load();
		return key != null && rows.TryGetValue(key, out var row) && column < row.Length && row[column] != string.Empty ? row[column] : key;
	}

	static void Load()
	{
		if (rows != null) return;
		rows = new Dictionary<string, string[]>();
		foreach (var row in ParseCsv(Resources.Load<TextAsset>("Localization").text))
			if (header == null) header = row;
			else if (row[0] != string.Empty) rows[row[0]] = row;
	}

	/// <summary>Rows of cells; a quoted cell may hold commas, line breaks and doubled quotes.</summary>
	static List<string[]> ParseCsv(string text)
	{
		var result = new List<string[]>();
		var row = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(cell.ToString());
				cell.Clear();
				if (c == '\n') { result.Add(row.ToArray()); row.Clear(); }
			}
			else if (c != '\r') cell.Append(c);
		}
		return result;
	}
}
