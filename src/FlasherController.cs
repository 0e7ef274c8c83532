/*
 * Toggles every object in flashers on or off together, with each state lasting speed seconds of
 * scaled time.
 */
using UnityEngine;

public class FlasherController : MonoBehaviour {
	public GameObject[] flashers;
	public float speed = 0.5f;
	private float _timer;
	private bool _isOn;

	// Use this for initialization
	void Start () {
		_timer = speed;
		
		flashersOn = false;
	}
	
	// Update is called once per frame
	void Update () {
		_timer -= Time.deltaTime;
		
		// After each toggle the timer resets to speed rather than carrying over the overshoot.
		if(_timer <= 0) {
			_timer = speed;
			flashersOn = !flashersOn;
		}
	}

	public bool flashersOn {
		get {
			return _isOn;
		}
		
		set {
			_isOn = value;
			foreach(GameObject f in flashers) {
				f.SetActive(_isOn);
			}
			}
	}
}
