/*
 * Reads the EnemyValue table once, on the first use of Instance, and splits a row's cells into
 * lists.
 */
using System.Collections.Generic;

/// <summary>
/// A boss's attack animations (id:lastTime) and the bullet delay that goes with each.
/// </summary>
public class EnemyValueData {
	public struct AnimateStrut {
		public int id;
		public float lastTime;
	}

	private static EnemyValueData _instance = null;
	private DataTable table = new DataTable ("EnemyValue");

	public static EnemyValueData Instance {
		get { return _instance ?? (_instance = new EnemyValueData ()); }
	}

	public List<AnimateStrut> GetAnimateList (int id) {
		List<AnimateStrut> list = new List<AnimateStrut> ();
		foreach (string anim in table.Row (id) [1].Split ('|')) {
			string[] pair = anim.Split (':');
			// A cell such as 1:0.5|2:1.2 gives two entries, id 1 lasting 0.5 and id 2 lasting 1.2.
			// An unknown id finds no row, and the call throws.
			list.Add (new AnimateStrut { id = int.Parse (pair [0]), lastTime = float.Parse (pair [1]) });
		}
		return list;
	}

	public List<float> GetBulletDelay (int id) {
		return new List<string> (table.Row (id) [2].Split ('|')).ConvertAll (float.Parse);
	}
}
