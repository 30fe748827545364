// Stand-in for NGUI's Localization: texts by key from Resources/Localization.txt (CSV: KEY,English,Russian).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
	static Dictionary<string, string[]> table;
	static string[] languages;

	public static string language = "English";

	/// <summary>The text of the key in the current language; the key itself when missing.</summary>
	public static string Get(string key)
	{
		if (table == null) Load();
		string[] row;
		int column = Array.IndexOf(languages, language);
		if (column > 0 && table.TryGetValue(key, out row) && column < row.Length && row[column].Length > 0)
			return row[column];
		return key;
	}

	static void Load()
	{
		table = new Dictionary<string, string[]>();
		// Reads the file from disk next to the program, where NGUI loads its Localization text
		// asset through Resources.
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt"));
		languages = Split(lines[0]);
		for (int i = 1; i < lines.Length; i++)
		{
			string[] row = Split(lines[i]);
			if (row.Length > 1) table[row[0]] = row;
		}
	}

	static string[] Split(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
			else if (c == '"') quoted = !quoted;
			else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
			else cell.Append(c);
		}
		cells.Add(cell.ToString());
		return cells.ToArray();
	}
}
