using UnityEngine;

public class CameraZRotation : MonoBehaviour {

	
	public Transform target;
	public float smooth = 0.1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs in LateUpdate so the roll is copied after the target has moved this frame; x and y
		// are kept.
		Vector3 euler = transform.eulerAngles;
		euler.z = target.transform.eulerAngles.z;
		transform.eulerAngles = euler;
	}
}
