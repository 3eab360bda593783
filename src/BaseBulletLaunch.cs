/*
 * Init looks up the bullet pool and must run before StartLaunch, whose coroutine spawns from it.
 * StartLaunch stops any running loop first, so calling it twice still fires at one rate.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// Fires one bullet (BulletPool prefab "Bullet" + id) every coolTime along its own up.
/// </summary>
public class BaseBulletLaunch : MonoBehaviour {
	public int id = 1;
	public float bulletDamage = 1;
	public float coolTime = 0.2f;
	private SpawnPool bulletPool;

	public void Init () {
		bulletPool = PoolManager.Pools ["BulletPool"];
	}

	public void StartLaunch () {
		StopCoroutine ("IELaunch");
		StartCoroutine ("IELaunch");
	}

	public void StopLaunch () {
		StopCoroutine ("IELaunch");
	}

	IEnumerator IELaunch () {
		while (true) {
			// The first bullet comes one cool time after the start, and paused time doesn't count.
			// Damage is set on every spawn because a reused bullet keeps its last value.
			yield return GameData.Instance.Wait (coolTime);
			Transform bullet = bulletPool.Spawn ("Bullet" + id);
			bullet.position = transform.position;
			bullet.rotation = transform.rotation;
			bullet.GetComponent<Bullet> ().damage = bulletDamage;
		}
	}
}
