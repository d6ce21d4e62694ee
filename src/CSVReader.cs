using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads a table from Resources (path without extension, e.g. "DataTable/enemyInfo"). The first
/// line holds the keys; cells are split on commas and trimmed, and each becomes an int if it parses
/// as one, else a float, else a string.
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
		foreach (string cell in line.Split(',')) cells.Add(cell.Trim());
		return cells;
	}
}
