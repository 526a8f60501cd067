/*
 * Plays one of its listed clips once through this object's AudioSource.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

	public AudioClip[] OtherSounds;

	public void Play_OtherSounds (int index) {
		GetComponent<AudioSource> ().PlayOneShot (OtherSounds [index]);
	}
}
