// Stands in for the NGUI toolkit: Localization, the key -> text table read from a CSV
// ("KEY,<language>,<language>..." header, one key a row, quoted fields may hold commas, "" and line breaks;
// the two characters \n in a field stand for a line break).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages = new string[0];
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string mLanguage = string.Empty;
	static int mLanguageIndex = 0;

	// ----

	public static string language
	{
		set
		{
			mLanguage = value;
			// This stub only picks the CSV column, falling back to the first language when the
			// name is not in the header; unlike NGUI, nothing is saved to player preferences and
			// no OnLocalize message is sent to the UI.
			SelectLanguage();
		}
	}

	public static void LoadCSV(TextAsset asset)
	{
		List<string[]> rows = ReadCSV(asset.text);
		if (rows.Count == 0 || rows[0].Length < 2) return;

		string[] header = rows[0];
		mLanguages = new string[header.Length - 1];
		for (int i = 1; i < header.Length; ++i) mLanguages[i - 1] = header[i].Trim();

		mDictionary.Clear();
		for (int r = 1; r < rows.Count; ++r)
		{
			string[] row = rows[r];
			if (row.Length < 2 || string.IsNullOrEmpty(row[0])) continue;
			string[] vals = new string[mLanguages.Length];
			for (int i = 0; i < vals.Length; ++i) vals[i] = (i + 1 < row.Length) ? row[i + 1].Replace("\\n", "\n") : string.Empty;
			mDictionary[row[0]] = vals;
		}
		SelectLanguage();
	}

	public static string Get(string key)
	{
		string[] vals;
		if (key == null || !mDictionary.TryGetValue(key, out vals)) return key;
		return (mLanguageIndex < vals.Length) ? vals[mLanguageIndex] : null;
	}

	// ----

	static void SelectLanguage()
	{
		mLanguageIndex = System.Array.IndexOf(mLanguages, mLanguage);
		if (mLanguageIndex < 0) mLanguageIndex = 0;
	}

	static List<string[]> ReadCSV(string text)
	{
		var rows = new List<string[]>();
		var fields = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		bool any = false;
		int i = 0;
		if (text.Length > 0 && text[0] == '\uFEFF') i = 1;
		for (; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { fields.Add(field.ToString()); field.Length = 0; any = true; }
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				if (any || field.Length > 0) { fields.Add(field.ToString()); rows.Add(fields.ToArray()); }
				fields.Clear(); field.Length = 0; any = false;
			}
			else field.Append(c);
		}
		if (any || field.Length > 0) { fields.Add(field.ToString()); rows.Add(fields.ToArray()); }
		return rows;
	}
}
