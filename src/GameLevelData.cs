/*
 * Reads the GameLevel table on first use; a level's wave ids come from column 1, split on | and
 * kept as strings.
 */
using System.Collections.Generic;

public class GameLevelData {
	private static GameLevelData _instance = null;
	private DataTable table = new DataTable ("GameLevel");

	public static GameLevelData Instance {
		get { return _instance ?? (_instance = new GameLevelData ()); }
	}

	public List<string> GetWaveIDList (int level) {
		return new List<string> (table.Row (level) [1].Split ('|'));
	}
}
