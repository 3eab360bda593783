using UnityEngine;
using PathologicalGames;

/// <summary>
/// A pickup that falls while the game runs and goes back to the pool below the play area.
/// </summary>
public class DropProp : MonoBehaviour {
	public float fallSpeed = 2f;
	private float speed;

	void OnEnable () {
		speed = fallSpeed;
	}

	/// <summary>
	/// In the reward stage the layout scrolls its whole length in the stage's time.
	/// </summary>
	public void InitInfoInRewardSpace () {
		speed = RewardSpace.Instance.itemLen / RewardSpace.Instance.rewardTime;
	}

	void Update () {
		if (GameData.Instance.IsPause)
			return;
		transform.Translate (0, -speed * Time.deltaTime, 0);
		if (transform.position.y < -8f)
			PoolManager.Pools ["EnemyPool"].Despawn (transform);
	}
}
