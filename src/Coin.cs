/*
 * Spins a coin and destroys it when the player touches it, after playing sfx, or once it is more
 * than killDistance behind the car on z; e.g. with the car at z 100 and killDistance 20, coins
 * below z 80 are removed.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public float rotationSpeed = 10f;
	
	public float killDistance = 20f;
	
	[System.NonSerialized]
	public CarController playerCar;
	
	public AudioClip sfx;
	
	private bool _used;
	
	[Range(0,1)]public float sfxVolume = 1f;
	
	// Use this for initialization
	void Start () {
		
		// CoinSpawner sets playerCar right after Instantiate, before Start runs.
		if(playerCar == null)GameObject.Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime* 60);
		
		if(transform.position.z < playerCar.transform.position.z - killDistance)Destroy(gameObject);
		
	}
	
	protected void OnTriggerEnter(Collider other)
	{
		if(other.tag == "player")
		{
			AudioSource.PlayClipAtPoint(sfx, transform.position, sfxVolume);
			Destroy(gameObject);
		}
	}
}
