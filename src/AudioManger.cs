/*
 * Plays a one-shot sound through the object's AudioSource, using the clip whose index equals the
 * SoundName value.
 */
using UnityEngine;

public class AudioManger : MonoBehaviour {
	public enum SoundName { MustKill }

	public static AudioManger Instance = null;
	public AudioClip[] clips;//按SoundName排列
	private AudioSource audioSource;

	void Awake () {
		Instance = this;
		audioSource = GetComponent<AudioSource> ();
	}

	public void PlaySound (SoundName name) {
		audioSource.PlayOneShot (clips [(int)name]);
	}
}
