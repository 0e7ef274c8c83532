using UnityEngine;

public class GroundTouchDetect : MonoBehaviour {
	public CarController playerCar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Touching an "enviroment"-tagged collider loses the game. The losing check stops repeated
	/// calls.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.tag == "enviroment") {
			if(!playerCar.losing) {
				playerCar.lose();
			}
		}
	}
}
