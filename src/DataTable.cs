using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tab-separated table from Resources/Data with a header row; vectors are written x*y*z, lists a|b.
/// </summary>
public class DataTable {
	public List<string[]> rows = new List<string[]> ();

	public DataTable (string name) {
		string[] lines = Resources.Load<TextAsset> ("Data/" + name).text.Split ('\n');
		for (int i = 1; i < lines.Length; i++) {
			string line = lines [i].TrimEnd ('\r');
			if (line.Length > 0)
				rows.Add (line.Split ('\t'));
		}
	}

	/// <summary>
	/// The row whose first column is the id.
	/// </summary>
	public string[] Row (int id) {
		return rows.Find (r => r [0] == id.ToString ());
	}

	public static Vector3 ToVector (string str) {
		string[] v = str.Split ('*');
		return new Vector3 (float.Parse (v [0]), float.Parse (v [1]), float.Parse (v [2]));
	}
}
