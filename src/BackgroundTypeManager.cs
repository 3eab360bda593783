/*
 * Holds the scene's background objects and swaps the normal and reward-stage backgrounds by
 * switching which one is active; Awake publishes the instance.
 */
using UnityEngine;

public class BackgroundTypeManager : MonoBehaviour {
	public static BackgroundTypeManager Instance = null;
	public Move move;
	public GameObject BlackGO;//全屏变暗
	public GameObject normalBackground;
	public GameObject rewardSpaceBackground;

	void Awake () {
		Instance = this;
	}

	public void SwitchRewardSpace () {
		normalBackground.SetActive (false);
		rewardSpaceBackground.SetActive (true);
	}

	public void SwitchNormal () {
		rewardSpaceBackground.SetActive (false);
		normalBackground.SetActive (true);
	}
}
