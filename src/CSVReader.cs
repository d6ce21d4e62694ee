using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Reads a table from Resources (path without extension, e.g. "DataTable/enemyInfo"). The first
/// line holds the keys; each cell becomes an int if it parses as one, else a float, else a string.
/// A cell in double quotes may hold commas, and "" inside it stands for one quote.
/// </summary>
public static class CSVReader
{
	public static List<Dictionary<string, object>> Read(string file)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		TextAsset data = Resources.Load<TextAsset>(file);
		if (data == null)
		{
			Debug.LogError("CSVReader: no table " + file);
			return list;
		}
		string[] lines = data.text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		if (lines.Length < 2) return list;
		List<string> header = SplitLine(lines[0]);
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0) continue;
			List<string> values = SplitLine(lines[i]);
			Dictionary<string, object> entry = new Dictionary<string, object>();
			for (int j = 0; j < header.Count && j < values.Count; j++)
			{
				string value = values[j];
				int n;
				float f;
				if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) entry[header[j]] = n;
				else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) entry[header[j]] = f;
				else entry[header[j]] = value;
			}
			list.Add(entry);
		}
		return list;
	}

	static List<string> SplitLine(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else cell.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { cells.Add(cell.ToString().Trim()); cell.Length = 0; }
			else cell.Append(c);
		}
		cells.Add(cell.ToString().Trim());
		return cells;
	}
}
