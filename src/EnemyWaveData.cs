/*
 * Reads two tables on the first use of Instance. EnemyWave has one row per wave id, giving its
 * boss flag, reward-stage flag, delay and optional drop prop. WaveContent has many rows sharing a
 * wave id, each placing one prefab with its position, rotation and scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyWaveData {
	private static EnemyWaveData _instance = null;
	private DataTable waves = new DataTable ("EnemyWave");
	private DataTable contents = new DataTable ("WaveContent");

	public static EnemyWaveData Instance {
		get { return _instance ?? (_instance = new EnemyWaveData ()); }
	}

	/// <summary>
	/// A new list on each call, in the table's order.
	/// </summary>
	public List<ItemContentStru> GetContentList (int id) {
		List<ItemContentStru> list = new List<ItemContentStru> ();
		foreach (string[] r in contents.rows) {
			// Ids compare as text, so a row written 07 doesn't match id 7.
			if (r [0] != id.ToString ())
				continue;
			list.Add (new ItemContentStru {
				prefabName = r [1],
				pos = DataTable.ToVector (r [2]),
				rotate = Quaternion.Euler (DataTable.ToVector (r [3])),
				scale = DataTable.ToVector (r [4]),
				otherInfo = r.Length > 5 ? r [5] : string.Empty
			});
		}
		return list;
	}

	public bool GetIsBoss (int id) {
		return bool.Parse (waves.Row (id) [1]);
	}

	public bool GetIsRewardSpace (int id) {
		return bool.Parse (waves.Row (id) [2]);
	}

	public float GetDelay (int id) {
		return float.Parse (waves.Row (id) [3]);
	}

	public string GetDropProp (int id) {
		string[] row = waves.Row (id);
		// A row without the fifth column gives an empty string.
		return row.Length > 4 ? row [4] : string.Empty;
	}
}
