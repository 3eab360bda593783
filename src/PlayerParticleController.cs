/*
 * Manages the player's particle effects. On Start it spawns each effect once from the
 * "PlayerParticlePool" pool, keeps it inactive, and reuses it. Play methods activate an effect and
 * play it, and Stop methods stop it and deactivate it. Effects that follow the player are parented
 * to the player only if a PlayerController exists at Start. The fields start being filled at
 * Start, so calls made before it find them unset.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PlayerParticleController : MonoBehaviour {
	public static PlayerParticleController Instance;

	SpawnPool particlePool;

	Transform redLaserMouth;
	ParticleSystem redLaserMouthParticle;

	Transform blueLaserMouth;
	ParticleSystem blueLaserMouthParticle;

	Transform blueLaserMouthDisplay;
	ParticleSystem blueLaserMouthDisplayParticle;

	Transform mechaParticleTran;
	ParticleSystem mechaParticle;

	Transform shieldParticleTran;

	Transform addBloodParticleTran;
	ParticleSystem addBloodParticle;

	Transform flyParticleTran;
	ParticleSystem flyParticle;

	Transform rewardSpaceParticleTran;
	ParticleSystem rewardSpaceParticle;

	Transform parentTran;

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// The pool must already be registered with PoolManager when Start runs. The player is
		// looked up once here, and later changes to the player do not re-parent the effects.
		particlePool = PoolManager.Pools ["PlayerParticlePool"];
		if (PlayerController.Instance != null)
			parentTran = PlayerController.Instance.transform;
		Init ();
	}

	private void Init()
	{
		// This transform is handed out by PlayRedLaserMouthParticle so the caller can position it.
		// Its zero local position is relative to whatever parent the pool gives it.
		redLaserMouth = particlePool.Spawn ("FX_jiguangkou");
		redLaserMouth.localPosition = Vector3.zero;
		redLaserMouthParticle = redLaserMouth.GetComponent<ParticleSystem> ();
		redLaserMouth.gameObject.SetActive (false);

		// Spawns the same prefab a second time, so red and blue have separate instances that can
		// play at the same time.
		blueLaserMouth = particlePool.Spawn ("FX_jiguangkou");
		blueLaserMouth.localPosition = Vector3.zero;
		blueLaserMouthParticle = blueLaserMouth.GetComponent<ParticleSystem> ();
		blueLaserMouth.gameObject.SetActive (false);

		blueLaserMouthDisplay = particlePool.Spawn ("FX_jiguangkou02");
		blueLaserMouthDisplayParticle = blueLaserMouthDisplay.GetComponent<ParticleSystem> ();
		blueLaserMouthDisplay.gameObject.SetActive (false);

		mechaParticleTran = particlePool.Spawn ("FX_chibang01");
		mechaParticle = mechaParticleTran.GetComponent<ParticleSystem> ();
		mechaParticleTran.gameObject.SetActive (false);

		// Without a player, the mecha effect stays unparented, and the shield, blood, fly and
		// reward effects are never spawned. Their Play and Stop methods then have nothing to act
		// on.
		if (parentTran != null) {
			mechaParticleTran.parent = parentTran;
			// The mecha effect sits 0.5 up and 0.5 forward of the player and is tilted 45 degrees
			// about x.
			mechaParticleTran.localPosition = new Vector3 (0f, 0.5f, 0.5f);
			mechaParticleTran.localEulerAngles = new Vector3 (45f, 0f, 0f);
		
			shieldParticleTran = particlePool.Spawn ("FX_feijihudun01");
			shieldParticleTran.parent = parentTran;
			shieldParticleTran.localPosition = Vector3.zero;
			shieldParticleTran.gameObject.SetActive (false);

			addBloodParticleTran = particlePool.Spawn ("FX_xuepin");
			addBloodParticleTran.parent = parentTran;
			addBloodParticleTran.localPosition = Vector3.zero;
			addBloodParticle = addBloodParticleTran.GetComponent<ParticleSystem> ();
			addBloodParticleTran.gameObject.SetActive (false);

			flyParticleTran = particlePool.Spawn ("FX_chongci01");
			flyParticleTran.parent = parentTran;
			flyParticleTran.localPosition = new Vector3(0f,-1.5f,-0.6f);
			flyParticle = flyParticleTran.GetComponent<ParticleSystem> ();
			flyParticleTran.gameObject.SetActive (false);

			rewardSpaceParticleTran = particlePool.Spawn ("FX_suduxian01");
			rewardSpaceParticleTran.parent = parentTran;
			rewardSpaceParticleTran.localPosition = new Vector3(0f,0f,0f);
			rewardSpaceParticle = rewardSpaceParticleTran.GetComponent<ParticleSystem> ();
			rewardSpaceParticleTran.gameObject.SetActive (false);
		}
	}

	public void PlayRewardSpaceParticle()
	{
		rewardSpaceParticleTran.gameObject.SetActive (true);
		rewardSpaceParticle.Play ();
	}

	public void StopRewardSpaceParticle()
	{
		rewardSpaceParticle.Stop ();
		rewardSpaceParticleTran.gameObject.SetActive (false);
	}

	public void PlayFlyParticle()
	{
		flyParticleTran.gameObject.SetActive (true);
		flyParticle.Play ();
	}

	public void StopFlyParticle()
	{
		flyParticle.Stop ();
		flyParticleTran.gameObject.SetActive (false);
	}

	public void PlayAddBloodParticle()
	{
		addBloodParticleTran.gameObject.SetActive (true);
		addBloodParticle.Play ();
		// The blood effect stops and deactivates itself after one particle duration. The other
		// effects stay on until their Stop method is called.
		StartCoroutine (StopParticle (addBloodParticle));
	}

	/// <summary>
	/// The shield is shown and hidden only by toggling its object, since it has no ParticleSystem
	/// reference.
	/// </summary>
	public void PlayShieldParticle()
	{
		shieldParticleTran.gameObject.SetActive (true);
	}

	public void StopShieldParticle()
	{
		shieldParticleTran.gameObject.SetActive (false);
	}

	public void PlayMechaParticle()
	{
		mechaParticleTran.gameObject.SetActive (true);
		mechaParticle.Play ();
	}

	public void StopMechaParticle()
	{
		mechaParticle.Stop ();
		mechaParticleTran.gameObject.SetActive (false);
	}

	public Transform PlayRedLaserMouthParticle()
	{
		redLaserMouth.gameObject.SetActive (true);
		redLaserMouthParticle.Play ();

		return redLaserMouth;
	}

	public void StopRedLaserMouthParticle()
	{
		redLaserMouthParticle.Stop ();
		redLaserMouth.gameObject.SetActive (false);
	}

	/// <summary>
	/// The blue instances have no Stop method of their own. Callers pass the returned transform to
	/// StopLaserMouthParticle.
	/// </summary>
	public Transform PlayBlueLaserMouthParticle()
	{
		blueLaserMouth.gameObject.SetActive (true);
		blueLaserMouthParticle.Play ();

		return blueLaserMouth;
	}

	public Transform PlayBlueLaserMouthDisplayParticle()
	{
		blueLaserMouthDisplay.gameObject.SetActive (true);
		blueLaserMouthDisplayParticle.Play ();

		return blueLaserMouthDisplay;
	}
	/// <summary>
	/// Works on any transform that has a ParticleSystem, including the ones returned by the laser
	/// Play methods.
	/// </summary>
	public void StopLaserMouthParticle(Transform tra)
	{
		tra.GetComponent<ParticleSystem> ().Stop ();
		tra.gameObject.SetActive (false);
	}

	IEnumerator StopParticle(ParticleSystem particle)
	{
		// Runs on this component, so disabling this object stops the coroutine, and the effect
		// then stays active.
		yield return new WaitForSeconds (particle.duration);
		particle.Stop ();
		particle.gameObject.SetActive (false);
	}
}
