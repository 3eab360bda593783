/*
 * Drives the player's ultimate beam. While it is active, dragging rotates the beam's up axis
 * toward the drag direction. Each physics step, enemies in a capsule swept along that axis take
 * damage. Starting and ending the ultimate also change the smoothing that PlayerMoveController
 * uses. Subscribing to the pause event freezes the beam's particles and animator while the game is
 * paused.
 */
using UnityEngine;
using PathologicalGames;

public class UltimateController : MonoBehaviour {
	public ParticleSystem particle;
	public Animator anim;

	public float damageRatio = 0.3f;
	public float smoothSpeed = 20;
	//如果玩家按住屏幕不松手，持续移动
	private bool bMove = false;
	private Vector3 curMousePos;
	private Vector3 preMousePos;

	private bool flag = false;

	/// <summary>
	/// Init and Reset do the same work: they point the beam straight up, stop the damage loop,
	/// restore instant player movement and hide the object.
	/// </summary>
	public void Init()
	{
		transform.up = Vector3.up;
		flag = false;
		PlayerMoveController.Instance.smooth = 200f;
		gameObject.SetActive (false);
	}

	public void StartUltimate()
	{
		gameObject.SetActive (true);
		flag = true;
		// With a smoothing factor of 30, the player eases toward the drag target, about halfway
		// per frame at 60 fps.
		PlayerMoveController.Instance.smooth = 30f;
		CameraController.Instance.ActiveShake (5.5f, 0.12f);
	}

	public void Reset()
	{
		transform.up = Vector3.up;
		flag = false;
		PlayerMoveController.Instance.smooth = 200f;
		gameObject.SetActive (false);
	}

	void FixedUpdate () {
		if (GameData.Instance.IsPause)
			return;
		
		if(!flag)
			return ;
		
		// Mouse button presses are read per frame, so a press between two physics steps can be
		// missed here; a release is read from the held state, so it is not.
		if (!Input.GetMouseButton(0)) {
			bMove = false;
			
		}else if (Input.GetMouseButtonDown(0)) {
			if(Input.touchCount > 1)
				return ;
			
			bMove = true;	
			preMousePos = Input.mousePosition;
			preMousePos.z = -Camera.main.transform.position.z;
			preMousePos = Camera.main.ScreenToWorldPoint(preMousePos);
		}
		if (bMove) {
			if(Input.touchCount > 1)
				return ;
			
			if (Input.touchSupported) 			{
				if(Input.GetTouch (0).phase != TouchPhase.Moved)
					return ;
			}
			
			curMousePos = Input.mousePosition;
			curMousePos.z = -Camera.main.transform.position.z;
			curMousePos = Camera.main.ScreenToWorldPoint(curMousePos);
			Vector3 dir = curMousePos - preMousePos;
			// Adding the drag's world delta to the unit up vector tilts it toward the drag.
			// Normalizing keeps its length at 1.
			Vector3 newUP = transform.up + dir;
			newUP.Normalize ();
			// With the default 0.02 s physics step the factor is 20 * 0.02 = 0.4, so each step
			// covers 40% of the turn.
			transform.up = Vector3.Lerp (transform.up, newUP, smoothSpeed*Time.fixedDeltaTime);
			preMousePos = curMousePos;
		}

		Vector3 bottomCenter = transform.position;

		// The capsule runs 1 unit either side of the position along forward, with radius 2, and is
		// swept 15 units along up. Only colliders on layer 23 are hit, and only ones whose own
		// object holds a BaseEnemy count.
		RaycastHit[] list = Physics.CapsuleCastAll (bottomCenter - transform.forward, bottomCenter + transform.forward, 2f, transform.up, 15f, 1 << 23);
		foreach (RaycastHit hit in list) {
			BaseEnemy enemy = hit.transform.GetComponent<BaseEnemy> ();
			if (enemy != null) {
				// Normal enemies lose their full max HP at once. Others lose damageRatio of max HP
				// per second: at 0.3 a full enemy lasts about 3.3 s.
				if(enemy.type == EnemyType.Normal)
					enemy.BeAttack (enemy.maxHP);
				else
					enemy.BeAttack(enemy.maxHP * damageRatio * Time.fixedDeltaTime);
			}
		}
	}

	private void OnEnable()
	{
		if (GameData.Instance == null)
			return;
		// The subscription exists only while the beam is active, so its particles and animator
		// react to pause only then.
		GameData.Instance.IsPauseChangeEvent += PauseControl;
	}

	private void OnDisable()
	{
		if (GameData.Instance == null)
			return;
		GameData.Instance.IsPauseChangeEvent -= PauseControl;
	}

	private void PauseControl(bool isPause)
	{
		if (isPause)
		{
			particle.Pause(true);
			anim.speed = 0;
		}
		else
		{
			particle.Play(true);
			anim.speed = 1;
		}
	}
}
