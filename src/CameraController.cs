using UnityEngine;

public class CameraController : MonoBehaviour {
	public static CameraController Instance = null;
	private Vector3 originPos;
	private float shakeTime = 0;
	private float shakeStrength;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Shakes for the given time, then puts the camera back where it was.
	/// </summary>
	public void ActiveShake (float time, float strength) {
		if (shakeTime <= 0)
			originPos = transform.localPosition;
		shakeTime = time;
		shakeStrength = strength;
	}

	void Update () {
		if (shakeTime <= 0)
			return;
		shakeTime -= Time.deltaTime;
		Vector3 offset = new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), 0) * shakeStrength;
		transform.localPosition = shakeTime > 0 ? originPos + offset : originPos;
	}
}
