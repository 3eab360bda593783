/*
 * Spins this object about its local up axis at 1800 degrees per second, which is five turns per
 * second.
 */
using UnityEngine;

public class PropellerAnim : MonoBehaviour {
	private float rotateSpeed = 1800f;
	void Update () {
		transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
	}
}
