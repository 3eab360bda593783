/*
 * Holds run state shared by the scripts, including the pause flag and its change event, and gives
 * Wait, the pause-aware timer they yield on.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameData : MonoBehaviour {
	public static GameData Instance = null;
	public event Action<bool> IsPauseChangeEvent;

	private bool isPause = false;
	public bool IsPause {
		get { return isPause; }
		set {
			// Setting the same value again raises no event, so listeners hear only real changes.
			if (isPause == value)
				return;
			isPause = value;
			if (IsPauseChangeEvent != null)
				IsPauseChangeEvent (isPause);
		}
	}
	public bool IsStartGame = false;

	public int selectedModelId;
	public int selectedModelLevel;
	public int selectedModelType;

	public float curMultiScore = 1;
	public float curMultiCoin = 1;
	public float addDamage = 0;
	public float maxHP = 100;
	public float ViolentTime = 0;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Waits the given game time; time spent paused does not count.
	/// </summary>
	public IEnumerator Wait (float time) {
		float cal = 0;
		// Time grows only in unpaused frames: a 0.2 s wait takes about ten running frames of 0.02
		// s, however long a pause in between lasts.
		while (cal < time) {
			while (IsPause)
				yield return null;
			cal += Time.deltaTime;
			yield return null;
		}
	}
}
