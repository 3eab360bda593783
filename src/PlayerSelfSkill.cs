/*
 * Turns the selected model's type and level into passive skill flags and applies the numeric ones
 * to GameData. Init must run first: it clears every flag, enables the flags that match the model,
 * and then calls SetData. Each model type from 1 to 5 has two skills. The first unlocks at level 2
 * and the second at level 10.
 */
using UnityEngine;


public class PlayerSelfSkill : MonoBehaviour {
	public enum SkillType
	{
		ChangeCoinProp = 1,
		AddScore = 2,
		AttackAuto = 3,
		AddCoin = 4,
		RecoverHP = 5,
		AddForverHP = 6,
		FreeReborn = 7,
		AddDamage = 8,
		RageEnter = 9,
		AddRageTime = 10
	}
	public static PlayerSelfSkill Instance = null;

	/// <summary>
	/// These are the level thresholds for the first skill and the second skill of a type.
	/// </summary>
	private int halfLevel = 2;
	private int fullLevel = 10;

	public float changeScorePropTime = 0f;//变换分数种子持续时间,使用就增加延长时间

	public bool changeCoinProp = false;
	public bool addScore = false;

	public bool attackAuto = false;
	public bool addCoin = false;

	public bool recoverHP = false;
	public bool addForverHP = false;

	public bool freeReborn = false;
	/// <summary>
	/// Reset does not clear this count.
	/// </summary>
	public int freeRebornCount = 0;
	public bool addDamage = false;

	public bool rageEnter = false;
	public bool addRageTime = false;

	void Awake() {
		Instance = this;
	}

	public void Init()
	{
		Reset ();

		int modelId = GameData.Instance.selectedModelId;
		int modelLevel = GameData.Instance.selectedModelLevel;
		int modelType = GameData.Instance.selectedModelType;

		// Example: type 3 at level 10 enables recoverHP and addForverHP. At level 5 only recoverHP
		// is enabled. A type outside 1 to 5 enables nothing.
		if (modelType == 1 && modelLevel >= halfLevel)
			changeCoinProp = true;

		if (modelType == 1 && modelLevel >= fullLevel)
			addScore = true;

		if (modelType == 2 && modelLevel >= halfLevel)
			attackAuto = true;
		
		if (modelType == 2 && modelLevel >= fullLevel)
			addCoin = true;

		if (modelType == 3 && modelLevel >= halfLevel)
			recoverHP = true;
		
		if (modelType == 3 && modelLevel >= fullLevel)
			addForverHP = true;

		if (modelType == 4 && modelLevel >= halfLevel)
			freeReborn = true;
		
		if (modelType == 4 && modelLevel >= fullLevel)
			addDamage = true;

		if (modelType == 5 && modelLevel >= halfLevel)
			rageEnter = true;
		
		if (modelType == 5 && modelLevel >= fullLevel)
			addRageTime = true;

		SetData ();
	}

	/// <summary>
	/// Score, coin and rage time are added to GameData and max HP is multiplied, so each call
	/// stacks on the current values. Damage is assigned, so it is set to 0.2 each time.
	/// </summary>
	private void SetData()
	{
		if (addScore)
			GameData.Instance.curMultiScore += 0.5f;
		
		if (addCoin)
			GameData.Instance.curMultiCoin += 0.5f;

		if (addDamage)
			GameData.Instance.addDamage = 0.2f;
		
		// Example: a max HP of 100 becomes 130.
		if (addForverHP)
			GameData.Instance.maxHP *= 1.3f;
		
		if (addRageTime)
			GameData.Instance.ViolentTime += 3f;
	}

	private void Reset()
	{
		changeCoinProp = false;
		addScore = false;

		attackAuto = false;
		addCoin = false;

		recoverHP = false;
		addForverHP = false;

		freeReborn = false;
		addDamage = false;

		rageEnter = false;
		addRageTime = false;
	}
}
