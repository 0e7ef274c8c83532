/*
 * Pairs a display name with an AudioClip for one entry in BgmList's songs.
 */
using UnityEngine;

[System.Serializable]
public class BgmData 
{
	public string name;
	public AudioClip audio;
	
}
