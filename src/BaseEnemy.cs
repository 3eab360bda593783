/*
 * Gives an enemy its life cycle. Init refills hp and starts a show coroutine that waits
 * delayShowTime of game time, plays the enter animation and then the stay pose, and starts firing
 * if isAutoAttack is set. BeAttack subtracts damage; at zero or below it spawns the drop prop from
 * EnemyPool and hands the enemy to CreateEnemyManager for recycling. While enabled, the enemy
 * follows pause changes and stops its animation during a pause.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public enum EnemyType { Normal, Boss }

public class BaseEnemy : BaseItem {
	public EnemyType type = EnemyType.Normal;
	public int id;
	public float maxHP = 10;
	public float hp;
	public float delayShowTime;//出场延迟
	public string movePathAnima = "";
	public string stayAnima = "";
	public bool isAutoAttack = false;
	public string dropProp = "";//死亡掉落
	public Transform parentAnchor;//池中回收的节点
	public EnemyAnimManager animManager;
	public bool hasPlayStayAnimate = false;
	public bool isAttackEnterView = false;//是否一出场就开始攻击

	public override void Init () {
		SetValue ();
		StartCoroutine ("IEShow");
	}

	IEnumerator IEShow () {
		yield return GameData.Instance.Wait (delayShowTime);
		if (animManager != null)
			animManager.Enter ();
		PlayStay ();
	}

	public virtual void SetValue () {
		hp = maxHP;
		hasPlayStayAnimate = false;
		isAttackEnterView = false;
		if (animManager != null)
			animManager.Init ();
	}

	public virtual void PlayStay () {
		hasPlayStayAnimate = true;
		if (animManager != null)
			animManager.EnterToIdle ();
		if (isAutoAttack) {
			isAttackEnterView = true;
			StartCoroutine (StartLaunch ());
		}
	}

	public IEnumerator StartLaunch () {
		// Takes the first launcher on this object or its children; with none, the enemy never
		// fires.
		BaseBulletLaunch launch = GetComponentInChildren<BaseBulletLaunch> ();
		if (launch == null)
			yield break;
		launch.Init ();
		launch.StartLaunch ();
	}

	public virtual void PlayAttackAnimate (int actionIndex) {
		if (animManager != null)
			animManager.Attack1 ();
	}

	public void BeAttack (float damage) {
		hp -= damage;
		// Exactly zero counts as dead: with maxHP 10, two hits of 5 reach 0 and the enemy is
		// recycled.
		if (hp > 0)
			return;
		if (!string.IsNullOrEmpty (dropProp))
			PoolManager.Pools ["EnemyPool"].Spawn (dropProp).position = transform.position;
		CreateEnemyManager.Instance.RecycleEnemy (this);
	}

	void OnEnable () {
		GameData.Instance.IsPauseChangeEvent += SetSpeed;
	}

	void OnDisable () {
		GameData.Instance.IsPauseChangeEvent -= SetSpeed;
	}

	void SetSpeed (bool isPause) {
		if (animManager != null)
			animManager.SetSpeed (isPause ? 0 : 1);
	}
}
