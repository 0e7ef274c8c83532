/*
 * Drives a traffic car forward until it reaches maxSpeed. It stops pushing and brakes after
 * hitting something on the "cars" layer. It removes itself once it falls off the world or falls 60
 * units behind the player.
 */
using UnityEngine;

public class NPCCar : MonoBehaviour {
	public WheelCollider ww_FR;
	public WheelCollider ww_FL;
	public WheelCollider ww_BR;
	public WheelCollider ww_BL;

	/// <summary>
	/// Set by NPCSpawner right after Instantiate, which happens before this car's Start runs.
	/// </summary>
	[System.NonSerialized]
	public CarController playerCar;

	public float maxSpeed = 10;
	public float acceleration = 3;

	private bool _stopped = false;

	// Use this for initialization
	void Start () {
		// A one-time velocity kick so the car is moving as soon as it appears.
		rigidbody.AddRelativeForce(Vector3.forward * acceleration,ForceMode.VelocityChange);
		if(playerCar == null) {
			// A car spawned without a player reference removes itself.
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.y < -50) {
			destroy();
		}

		// A car more than 60 units behind the player along z is removed.
		if(playerCar.transform.position.z > transform.position.z+60) {
			destroy();
		}
	}

	protected void FixedUpdate() {
		if(!_stopped) {
			// Force is applied only below maxSpeed, which holds the car near that speed.
			if(speed < maxSpeed) {
				rigidbody.AddRelativeForce(Vector3.forward * acceleration);
			}
		} else {
			// After a crash the engine force stops and only the two front wheels brake.
			ww_FR.brakeTorque = 50;
			ww_FL.brakeTorque = 50;
		}
	}

	public float speed {
		get {
			return rigidbody.velocity.magnitude;
		}
	}

	private void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.layer == LayerMask.NameToLayer("cars")) {
			AudioSource src = transform.GetComponent<AudioSource>();
			if(src != null) {
				src.Stop();
			}
			_stopped = true;
		}
	}

	public void destroy() {
		Destroy(this.gameObject);
	}
}
