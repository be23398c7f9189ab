/*
 * Splits CSV text into a grid indexed [column, row]. Fields are separated by commas and rows by
 * line breaks; a quoted field may hold commas, line breaks and doubled quotes. Cells a short row
 * lacks stay null.
 */
using System.Collections.Generic;
using System.Text;

public class CSVReader
{
	public static string[,] SplitCsvGrid (string csvText)
	{
		List<List<string>> rows = new List<List<string>> ();
		List<string> row = new List<string> ();
		StringBuilder field = new StringBuilder ();
		bool quoted = false;
		for (int i = 0; i < csvText.Length; i++) {
			char c = csvText [i];
			if (quoted) {
				if (c == '"' && i + 1 < csvText.Length && csvText [i + 1] == '"') {
					field.Append ('"');
					i++;
				} else if (c == '"') {
					quoted = false;
				} else {
					field.Append (c);
				}
			} else if (c == '"') {
				quoted = true;
			} else if (c == ',') {
				row.Add (field.ToString ());
				field.Length = 0;
			} else if (c == '\n' || c == '\r') {
				if (c == '\r' && i + 1 < csvText.Length && csvText [i + 1] == '\n') {
					i++;
				}
				row.Add (field.ToString ());
				field.Length = 0;
				rows.Add (row);
				row = new List<string> ();
			} else {
				field.Append (c);
			}
		}
		if (field.Length > 0 || row.Count > 0) {
			row.Add (field.ToString ());
			rows.Add (row);
		}

		int width = 0;
		foreach (List<string> r in rows) {
			width = System.Math.Max (width, r.Count);
		}
		string[,] grid = new string[width, rows.Count];
		for (int y = 0; y < rows.Count; y++) {
			for (int x = 0; x < rows [y].Count; x++) {
				grid [x, y] = rows [y] [x];
			}
		}
		return grid;
	}
}
