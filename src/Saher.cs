/*
 * A roadside object that reacts to the player. When the player first comes within flashDistance
 * along z, it turns its flash on for flashOffTimer seconds. When the player hits it, it is pushed
 * forward, blinks every deathFlashFreq seconds and destroys its container after timer seconds. In
 * every state, the container is destroyed once the player gets more than killDistance past it.
 */
using UnityEngine;

public class Saher : MonoBehaviour {
	public float timer = 5;
	public float pushForce = 50;
	public bool flashOnPlayer = true;
	public float flashDistance = 5;
	public float flashOffTimer = .1f;
	public float deathFlashFreq = 1;
	public float killDistance = 20;

	public GameObject container;
	public GameObject flashObj;
	private bool _dead = false;
	private bool _flashed = false;
	private float _deathFlashTimer = 0;

	private void Start () {
	
	}

	// Update is called once per frame
	private void Update (){
		Vector3 playerPos = EnviromentController.instance.playerCar.transform.position;

		// Once hit, the one-time approach flash is skipped and only the blink countdown runs.
		if(_dead) {
			timer -= Time.deltaTime;
			_deathFlashTimer -= Time.deltaTime;
			if(_deathFlashTimer < 0) {
				// Adding the period keeps the blinks evenly spaced. With deathFlashFreq 1, the
				// flash toggles about once per second.
				_deathFlashTimer += deathFlashFreq;
				bool f = flashObj.activeSelf;
				flashObj.SetActive(!f);
			}

			if(timer <= 0) {
				Destroy(container);
			}

		} else if(flashOnPlayer) {
			if(!_flashed) {
				// Only distance along z counts, so the lane offset has no effect.
				if(Mathf.Abs(playerPos.z - transform.position.z) < flashDistance) {
					_flashed = true;
					flashObj.SetActive(true);
				}
			} else {
				if(flashOffTimer>0) {
					flashOffTimer -= Time.deltaTime;
				} else {
					// Turning off flashOnPlayer ends the approach flash for good.
					flashOnPlayer = false;
					flashObj.SetActive(false);
				}
			}
		}

		// This check runs whether or not the object has been hit.
		if(playerPos.z > transform.position.z+killDistance) {
			Destroy(container);
		}
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "player") {
			// The blink timer starts at a full period, so the first toggle comes one period after
			// the hit.
			_dead = true;
			rigidbody.AddForce(Vector3.forward * pushForce,ForceMode.Impulse);
			_deathFlashTimer = deathFlashFreq;
		}
	}
}
