/*
 * Each frame sets the attached AudioSource's volume to pauseVolume while
 * EnviromentController.paused is set, and to normalVolume otherwise.
 */
using UnityEngine;

public class BGMPauseVolume : MonoBehaviour
{
	
	AudioSource audio;
	public float normalVolume = 1f;
	public float pauseVolume = 0.5f;
	
	void Start ()
	{
		audio = transform.GetComponent<AudioSource>();
	}
	
	void Update ()
	{
		if(EnviromentController.paused)audio.volume = pauseVolume;
		else audio.volume = normalVolume;
	}
}
