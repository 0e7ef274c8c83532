/*
 * Spins each wheel transform about a chosen local axis by an amount taken from this object's
 * rigidbody speed.
 */
using UnityEngine;

public enum RotateAroundAxis {
	Right,
	Left,
	Forward,
	Back,
	Up,
	Down
};

public class WheelVeloRotate : MonoBehaviour {
	public RotateAroundAxis axis;
	public Transform[] wheels;
	public float speedMul = 1.0f;
	Vector3 around = Vector3.right;
	private float _speed = 0;
	
	// Use this for initialization
	void Start () {
		// Maps the inspector choice to a direction once, so changing axis after Start has no
		// effect.
		switch (axis) {
		case RotateAroundAxis.Right:
			around = Vector3.right;
			break;
		case RotateAroundAxis.Left:
			around = Vector3.left;
			break;
		case RotateAroundAxis.Forward:
			around = Vector3.forward;
			break;
		case RotateAroundAxis.Back:
			around = Vector3.back;
			break;
		case RotateAroundAxis.Up:
			around = Vector3.up;
			break;
		case RotateAroundAxis.Down:
			around = Vector3.down;
			break;
		}

	}
	
	// Update is called once per frame
	void Update () {
		_speed = rigidbody.velocity.magnitude * speedMul;
		foreach (Transform t in wheels) {
			// The angle is in degrees per frame: speed 10 with speedMul 1 turns each wheel 10
			// degrees every Update.
			t.Rotate(around, _speed);
		}
	}
}
