using UnityEngine;
using PathologicalGames;

/// <summary>
/// Flies along its up and hits the first enemy on its target layers.
/// </summary>
public class Bullet : MonoBehaviour {
	public float damage;
	public float speed = 20f;
	public float radius = 0.2f;
	public int targetLayers = 1 << 23;

	void Update () {
		if (GameData.Instance.IsPause)
			return;
		Vector3 pos = transform.position;
		float step = speed * Time.deltaTime;
		foreach (RaycastHit hit in Physics.CapsuleCastAll (pos, pos, radius, transform.up, step, targetLayers)) {
			BaseEnemy enemy = hit.transform.GetComponent<BaseEnemy> ();
			if (enemy != null) {
				enemy.BeAttack (damage);
				PoolManager.Pools ["BulletPool"].Despawn (transform);
				return;
			}
		}
		transform.Translate (0, step, 0);
		// Out of view.
		if (Mathf.Abs (pos.x) > 6f || Mathf.Abs (pos.y) > 9f)
			PoolManager.Pools ["BulletPool"].Despawn (transform);
	}
}
