/*
 * Moves the player by dragging. On press it records the pointer's world position. On each held
 * frame it adds the pointer's world-space movement to the player's position and clamps the result
 * to a fixed box. In the ultimate state it eases toward that position with a smoothing factor that
 * another controller sets. During the guide, the first drag hides the guide and then starts the
 * game.
 */
using UnityEngine;
using System.Collections;

public class PlayerMoveController : MonoBehaviour {
	public static PlayerMoveController Instance = null;
	private Vector3 mouseToPlayer = Vector3.zero;
	private Vector3 preMousePos = Vector3.zero;
	private Vector3 curMousePos = Vector3.zero;
	public bool isGuideing = false;

	/// <summary>
	/// Used only in the ultimate state as the Lerp factor smooth * deltaTime. At 200 that factor is
	/// above 1 and Lerp clamps it, so the player snaps to the target. At 30 and 60 fps it is 0.5,
	/// about halfway per frame.
	/// </summary>
	public float smooth = 200;
	void Awake() {
		Instance = this;
	}

	private bool isGuideTime = false;

	private Camera mainCamera;

	//如果玩家按住屏幕不松手，持续移动
	private bool bMove = false;
	
	private Transform selfTransform;

	private int	countTouch = 0;

	private bool isCanControl = false;

	public bool IsCanControl {
		set {
			// Turning control off also clears bMove, so a drag held at that moment does not resume
			// when control comes back.
			isCanControl = value;
			if (!isCanControl)
				bMove = false;
		}
	}

	void Start() {
		selfTransform = transform;
		mainCamera = Camera.main;
	}

	private float moveSpeed = 5f;
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		// With control off, presses are ignored, so a drag cannot start until IsCanControl is set
		// true.
		if(!isCanControl)
			return;

		if (Input.GetMouseButtonUp(0)) {
			bMove = false;
			
			//将屏幕点击的坐标换算成三维世界坐标
			curMousePos = Input.mousePosition;
			// The screen point's z is the distance from the camera. Using minus the camera's z
			// places the converted point on world z = 0 for a camera at negative z that faces +z.
			curMousePos.z = -mainCamera.transform.position.z;
			curMousePos = mainCamera.ScreenToWorldPoint(curMousePos);
			preMousePos = curMousePos;
			
		}else if (Input.GetMouseButtonDown(0)) {

			// Multi-touch presses do not start a drag, and during a drag any frame with more than
			// one touch is skipped.
			if(Input.touchCount > 1)
				return ;

			bMove = true;	
			preMousePos = Input.mousePosition;
			preMousePos.z = -mainCamera.transform.position.z;
			preMousePos = mainCamera.ScreenToWorldPoint(preMousePos);
		}

		if (bMove) {

			if(Input.touchCount > 1)
				return ;
			
			// On touch devices only frames where the first touch moved update the position, so
			// preMousePos stays at the last moved point.
			if (Input.touchSupported) 			{
				if(Input.GetTouch (0).phase != TouchPhase.Moved)
					return ;
			}
			
			curMousePos = Input.mousePosition;
			curMousePos.z = -mainCamera.transform.position.z;
			curMousePos = mainCamera.ScreenToWorldPoint(curMousePos);
			// Example: the player is at x 2.5 and the pointer moves 1 unit right. The target is
			// 3.5, which is clamped to 3.
			Vector3 playerPos = LimitPlayerInView(selfTransform.position + curMousePos - preMousePos);
			if(PlayerController.Instance.UltimateState)
				selfTransform.position = Vector3.Lerp (selfTransform.position, playerPos, smooth * Time.deltaTime);
			else
				selfTransform.position = playerPos ;
			preMousePos = curMousePos;
			// StartCoroutine sets isGuideTime before its first yield, so the guide sequence starts
			// only once per run.
			if(isGuideing == true && isGuideTime == false)
			{
				StartCoroutine ("DelayGuide");
			}
		}
	}

	/// <summary>
	/// Hides the movement guide after 1 s of dragging, then starts the game 0.5 s later.
	/// </summary>
	IEnumerator DelayGuide()
	{
		isGuideTime = true;
		yield return new WaitForSeconds (1f);
		UIGuideControllor.Instance.Hide (UIGuideType.GamePlayerMoveGuide);
		yield return new WaitForSeconds (0.5f);
		GameController.Instance.StartGame ();
	}
	/// <summary>
	/// Limits the player in view.
	/// </summary>
	/// <returns>The player in view.</returns>
	/// <param name="spacePos">Space position.</param>
	private Vector3 LimitPlayerInView(Vector3 spacePos) {
		// The clamp keeps x within -3 to 3 and y within -6 to 3.5. z passes through unchanged.
		Vector3 tmpPos = spacePos;
		if (tmpPos.x > 3.0f) tmpPos.x = 3.0f;
		else if (tmpPos.x < -3.0f) tmpPos.x = -3.0f;
		if (tmpPos.y<-6.0f) tmpPos.y=-6.0f;
		else if (tmpPos.y> 3.5f) tmpPos.y=3.5f;
		return tmpPos;

	}

}
