/*
 * Shows or hides the skill board and flashes level hints; levelHints is indexed by LevelHintType,
 * so BossIsComming is 0 and Win is 1.
 */
using UnityEngine;
using System.Collections;

public enum LevelHintType { BossIsComming, Win }

public class GamePlayerUIControllor : MonoBehaviour {
	public static GamePlayerUIControllor Instance = null;
	public GameObject skillBoard;
	public GameObject[] levelHints;//按LevelHintType排列
	public float hintTime = 2f;

	void Awake () {
		Instance = this;
	}

	public void HideSkillBoard () {
		skillBoard.SetActive (false);
	}

	public void ShowSkillBoard () {
		skillBoard.SetActive (true);
	}

	public void ShowLevelHint (LevelHintType type) {
		StartCoroutine (IEShowLevelHint (levelHints [(int)type]));
	}

	IEnumerator IEShowLevelHint (GameObject hint) {
		hint.SetActive (true);
		// This is not GameData.Wait, so the hint hides after hintTime even during a pause; a
		// second call while a hint shows lets the first coroutine hide it early.
		yield return new WaitForSeconds (hintTime);
		hint.SetActive (false);
	}
}
