/*
 * Silences this object's AudioSource whenever the game is paused and restores its starting volume
 * when play resumes.
 */
using UnityEngine;

public class MuteSoundOnPause : MonoBehaviour {
	private AudioSource audio;
	private float initialVolume;

	void Start () {
		audio = transform.GetComponent<AudioSource>();
		initialVolume = audio.volume;
	}

	void Update () {
		// A timeScale below 0.1 counts as paused.
		if(Time.timeScale < 0.1f) {
			audio.volume = 0;
		} else {
			audio.volume = initialVolume;
		}
	}
}
