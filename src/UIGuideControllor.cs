/*
 * Shows or hides a guide object by type; guides is indexed by UIGuideType, so GamePlayerMoveGuide
 * is element 0.
 */
using UnityEngine;

public enum UIGuideType { GamePlayerMoveGuide }

public class UIGuideControllor : MonoBehaviour {
	public static UIGuideControllor Instance = null;
	public GameObject[] guides;//按UIGuideType排列

	void Awake () {
		Instance = this;
	}

	public void Show (UIGuideType type) {
		guides [(int)type].SetActive (true);
	}

	public void Hide (UIGuideType type) {
		guides [(int)type].SetActive (false);
	}
}
