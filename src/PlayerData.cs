/*
 * Keeps the menu choices, game mode and selected level, in one lazily made instance. SetGameMode
 * takes the exact enum name, such as WuJin; any other name throws.
 */
using System;

public class PlayerData {
	public enum GameMode { Level, WuJin }

	private static PlayerData _instance = null;
	public GameMode gameMode = GameMode.Level;
	public int selectedLevel = 1;//菜单选中的关卡

	public static PlayerData Instance {
		get { return _instance ?? (_instance = new PlayerData ()); }
	}

	public void SetGameMode (string mode) {
		gameMode = (GameMode)Enum.Parse (typeof(GameMode), mode);
	}

	public bool IsWuJinGameMode () {
		return gameMode == GameMode.WuJin;
	}

	public int GetSelectedLevel () {
		return selectedLevel;
	}
}
