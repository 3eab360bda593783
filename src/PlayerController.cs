/*
 * Drives the player's firing, the timed ultimate and the end of a level. Start inits the ultimate,
 * the player's own launcher and each wing with wingPlaneId, so StartLaunch works only after Start
 * has run. StartLaunch and StopLaunch act on the player and all wings together. StartUltimate
 * starts an ultimateTime timer that ends in ForceStopUltimate, which can also be called early.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PlayerController : MonoBehaviour {
	public enum ChangeToCoinType { KillAllEnemy }

	public static PlayerController Instance = null;
	public bool isInvincible = false;
	public bool BossFightModel = false;
	public bool UltimateState = false;
	public float ultimateTime = 5f;//大招持续时间
	public float winWaitTime = 2f;
	public int wingPlaneId = 1;//僚机ID

	public UltimateController ultimate;
	public WingPlane[] wingPlanes;
	private BaseBulletLaunch bulletLaunch;

	void Awake () {
		Instance = this;
	}

	void Start () {
		ultimate.Init ();
		bulletLaunch = GetComponent<BaseBulletLaunch> ();
		bulletLaunch.Init ();
		foreach (WingPlane wing in wingPlanes)
			wing.Init (wingPlaneId);
	}

	public void StartUltimate () {
		UltimateState = true;
		ultimate.StartUltimate ();
		// Stopping by name first means a second StartUltimate restarts the full ultimateTime
		// instead of running two timers.
		StopCoroutine ("IEUltimate");
		StartCoroutine ("IEUltimate");
	}

	IEnumerator IEUltimate () {
		yield return GameData.Instance.Wait (ultimateTime);
		ForceStopUltimate ();
	}

	public void ForceStopUltimate () {
		StopCoroutine ("IEUltimate");
		UltimateState = false;
		ultimate.Reset ();
	}

	public void StartLaunch () {
		bulletLaunch.StartLaunch ();
		foreach (WingPlane wing in wingPlanes)
			wing.StartLaunch ();
	}

	public void StopLaunch () {
		bulletLaunch.StopLaunch ();
		foreach (WingPlane wing in wingPlanes)
			wing.bulletLaunch.StopLaunch ();
	}

	public void WaitToWin () {
		StartCoroutine (IEWaitToWin ());
	}

	IEnumerator IEWaitToWin () {
		yield return GameData.Instance.Wait (winWaitTime);
		// Only the first call wins the level.
		if (!GameData.Instance.IsStartGame)
			yield break;
		GameData.Instance.IsStartGame = false;
		StopLaunch ();
		GamePlayerUIControllor.Instance.ShowLevelHint (LevelHintType.Win);
	}

	/// <summary>
	/// Each normal enemy of the current wave is recycled and a coin spawned where it stood.
	/// </summary>
	public void ChangeToCoin (ChangeToCoinType type) {
		SpawnPool enemyPool = PoolManager.Pools ["EnemyPool"];
		// The loop runs over a copy, so recycling can change the wave list without breaking the
		// loop. Bosses are skipped, and each position is read before its enemy is recycled.
		foreach (BaseEnemy enemy in CreateEnemyManager.Instance.curWaveEnemy.ToArray ()) {
			if (enemy.type != EnemyType.Normal)
				continue;
			Vector3 pos = enemy.transform.position;
			CreateEnemyManager.Instance.RecycleEnemy (enemy);
			enemyPool.Spawn ("Coin").position = pos;
		}
	}
}
