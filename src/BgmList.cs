/*
 * Plays one song from songs through the attached AudioSource and keeps in PlayerPrefs whether
 * music is on; Start autoplays only when that saved state is on, and a missing key counts as on.
 */
using UnityEngine;

public class BgmList : MonoBehaviour {

	
	private AudioSource _src;
	public BgmData[] songs;
	/// <summary>
	/// -1 means no song is chosen, so play does nothing until current is 0 or more.
	/// </summary>
	public int current = -1;
	private bool _isPlaying = false;
	
	public bool autoPlay = true;
	

	// Use this for initialization
	void Start () {
		if(autoPlay && savedState)play();
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	
	static int __current = 0;
	void Awake()
	{
		_src = transform.GetComponent<AudioSource>();
	}
	
	public void play()
	{
		savedState = true;
		if(current >=0 && !_isPlaying)
		{
			setSongId(current);	
			_src.Play();
			_isPlaying = true;
		}
	}
	
	
	public void stop()
	{
		savedState = false;
		
		_src.Stop();
		_isPlaying = false;
		
	}
	
	public void setSongId(int idd)
	{
		current= idd;
		// An out-of-range id still updates current but leaves the previous clip on the source.
		if(current >=0 && current < songs.Length)_src.clip = songs[idd].audio;
	}
	
	public bool savedState
	{
		get 
		{
			if(PlayerPrefs.HasKey("PlayMusic"))
			{
				return PlayerPrefs.GetInt("PlayMusic") == 1;
				
			} 
			else 
			{
				return true;
			}
		}
		set 
		{
			PlayerPrefs.SetInt("PlayMusic",(value)?1:0);
		}
	}

}
