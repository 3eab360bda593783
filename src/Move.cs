using UnityEngine;

/// <summary>
/// Scrolls its object down while the game is not paused.
/// </summary>
public class Move : MonoBehaviour {
	public float speed = 1f;

	void Update () {
		if (GameData.Instance.IsPause)
			return;
		transform.Translate (0, -speed * Time.deltaTime, 0);
	}
}
