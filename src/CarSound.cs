/*
 * Plays a looping engine clip while targetCar (this GameObject by default) moves at stopFactor or
 * faster, and a one-shot stopping clip below that; _runnging makes start and stop act only when
 * the state changes, so the clips don't restart every frame.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CarSound : MonoBehaviour {

	public GameObject targetCar;
	
	public AudioClip sndMainEngine;
	
	public AudioClip sndStopping;
	
	public float stopFactor = 12;
	
	private AudioSource _source;
	
	private bool _runnging = false;
	
	// Use this for initialization
	void Start () {
		if(targetCar == null)targetCar = gameObject;
		_source = transform.GetComponent<AudioSource>();
		_source.playOnAwake = false;
		
		
		start();
	}
	
	// Update is called once per frame
	void Update () {
		
		float speed = targetCar.rigidbody.velocity.magnitude;
		
		if(speed < stopFactor)
		{
			stop();
		}
		else
		{
			start();
		}
		
	}
	
	public void start()
	{
		if(!_runnging)
		{
			_source.Stop();
			_source.clip = sndMainEngine;
			_source.loop = true;
			_source.Play();
			_runnging = true;
		}
	}
	
	public void stop()
	{
		if(_runnging)
		{
			_source.Stop();
			_source.clip = sndStopping;
			_source.loop = false;
			_source.Play();
			_runnging = false;
		}
	}

}
