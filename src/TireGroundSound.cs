/*
 * Plays a sound when the trigger enters an enviroment-tagged collider and toggles dust by the
 * player car's speed while touching the ground layer.
 */
using UnityEngine;

public class TireGroundSound : MonoBehaviour {
	public CarController playerCar;
	private LayerMask groundLayer;
	public AudioSource source;
	public ParticleSystem dustParticles;
	// Use this for initialization
	void Start () {
		// NameToLayer gives a layer index, which OnTriggerStay compares with the collider's layer.
		groundLayer = LayerMask.NameToLayer("ground");
	}

	// Update is called once per frame
	void Update () {
		if (dustParticles != null && playerCar.speed < 5)
			dustParticles.Stop();
	}

	void OnTriggerEnter( Collider other ) {
		if (other.tag == "enviroment") {
			source.Play();
		}
	}

	void OnTriggerStay( Collider other ){
		// Dust starts above speed 5 and Update stops it below 5; at exactly 5 neither acts.
		if (dustParticles != null && !dustParticles.isPlaying && playerCar.speed > 5 && other.gameObject.layer == (int)groundLayer)
			dustParticles.Play();
	}
}
