/*
 * Runs the reward-space sequence. Enter waits half a second, then stops firing and the ultimate
 * and switches the background and particles. It loads the layout for the given id, spawns its
 * items, and counts down a duration derived from the layout's length, skipping paused frames. The
 * background then returns to normal and Exit runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class RewardSpace : MonoBehaviour {
	public static RewardSpace Instance = null;
	public bool isRewardSpace = false;
	public float itemLen = 40;
	public float rewardTime = 7f;

	private int itemId = 0;
	private SpawnPool enemyPool;
	private List<ItemContentStru> contentList = new List<ItemContentStru>();
	void Awake() 
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		enemyPool = PoolManager.Pools ["EnemyPool"];
	}

	public void Enter(int id)
	{
		itemId = id;
		// The coroutine is started by name, so StopCoroutine("IETime") can cancel it.
		StartCoroutine ("IETime");

	}

	IEnumerator IETime()
	{
		yield return new WaitForSeconds (0.5f);
		isRewardSpace = true;
		GamePlayerUIControllor.Instance.HideSkillBoard ();
		BackgroundTypeManager.Instance.SwitchRewardSpace ();
		PlayerParticleController.Instance.PlayRewardSpaceParticle ();
		if(PlayerController.Instance.UltimateState == true)
			PlayerController.Instance.ForceStopUltimate();
		PlayerController.Instance.StopLaunch ();
		PlayerParticleController.Instance.PlayFlyParticle ();
		contentList = EnemyWaveData.Instance.GetContentList (itemId);
		// Length is the last item's y minus the first item's y, so the list must be non-empty and
		// in y order.
		itemLen = contentList[contentList.Count - 1].pos.y - contentList[0].pos.y;
		// The two formulas meet at 7 s when the length is 39. Example: length 0 gives sqrt(100) -
		// 10 + 1 = 1 s, and length 55 gives 6 + 16/8 + 1 = 9 s.
		if (itemLen > 39f) {
			rewardTime = 6f + (itemLen - 39f) / 8f+1;
		} else {
			rewardTime = Mathf.Sqrt (4 * itemLen + 100) - 10 + 1f;
		}
		CreateItemById ();

		float time = rewardTime;
		while (time > 0) {
			// Paused frames do not reduce the time left, so a pause lengthens the reward space in
			// real time.
			while(GameData.Instance.IsPause)
				yield return null;
			
			time -= Time.deltaTime;
			yield return null;
		}
		BackgroundTypeManager.Instance.SwitchNormal ();
		Exit ();
	}

	public void Exit()
	{
		// The reward flag, skill board and firing are restored only in the IsWuJinGameMode mode.
		// The particles are stopped in every mode.
		if(PlayerData.Instance.IsWuJinGameMode())
		{
			isRewardSpace = false;
			GamePlayerUIControllor.Instance.ShowSkillBoard ();
			PlayerController.Instance.StartLaunch ();
		}
		PlayerParticleController.Instance.StopFlyParticle ();
		PlayerParticleController.Instance.StopRewardSpaceParticle ();
	}

	public void CreateItemById()
	{
		for (int i = 0; i < contentList.Count; i ++) {
			Transform newTrans = enemyPool.Spawn (contentList [i].prefabName);
			newTrans.gameObject.SetActive (true);
			newTrans.localPosition = contentList [i].pos;
			newTrans.localRotation = contentList [i].rotate;
			newTrans.localScale = contentList [i].scale;
			ItemOtherInfo.Instance.SetOtherInfoOfTrans (newTrans, contentList[i].otherInfo);
			// Every spawned item needs a DropProp in its hierarchy. The list is cleared afterward,
			// so each Enter loads a fresh layout.
			DropProp itemScript = newTrans.gameObject.GetComponentInChildren<DropProp> ();
			itemScript.InitInfoInRewardSpace ();
		}
		contentList.Clear ();
	}

	/// <summary>
	/// This does the same as CreateItemById but spawns one item per frame, waiting for the end of
	/// each frame.
	/// </summary>
	IEnumerator IECreateItemById()
	{
		for (int i = 0; i < contentList.Count; i ++) {
			Transform newTrans = enemyPool.Spawn (contentList [i].prefabName);
			newTrans.gameObject.SetActive (true);
			newTrans.localPosition = contentList [i].pos;
			newTrans.localRotation = contentList [i].rotate;
			newTrans.localScale = contentList [i].scale;
			ItemOtherInfo.Instance.SetOtherInfoOfTrans (newTrans, contentList[i].otherInfo);
			DropProp itemScript = newTrans.gameObject.GetComponentInChildren<DropProp> ();
			itemScript.InitInfoInRewardSpace ();
			yield return new WaitForEndOfFrame ();
		}
		yield return null;
		contentList.Clear ();
	}

}
