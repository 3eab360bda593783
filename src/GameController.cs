using UnityEngine;

public class GameController : MonoBehaviour {
	public static GameController Instance = null;

	void Awake () {
		Instance = this;
	}

	void Start () {
		PlayerSelfSkill.Instance.Init ();
		PlayerMoveController.Instance.IsCanControl = true;
		// With the move guide on, the first drag starts the game (PlayerMoveController.DelayGuide).
		if (PlayerMoveController.Instance.isGuideing)
			UIGuideControllor.Instance.Show (UIGuideType.GamePlayerMoveGuide);
		else
			StartGame ();
	}

	public void StartGame () {
		GameData.Instance.IsStartGame = true;
		CreateEnemyManager.Instance.StartGame ();
		PlayerController.Instance.StartLaunch ();
	}
}
