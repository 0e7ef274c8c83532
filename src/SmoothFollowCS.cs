using UnityEngine;

public class SmoothFollowCS : MonoBehaviour
{
	public Transform target;
	public Vector3 lookAtOffset;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	
	void Start ()
	{
		// Overrides any target set in the inspector with the player car.
		target = EnviromentController.instance.playerCar.transform;
	}
	
	void LateUpdate ()
	{
		// Early out if we don't have a target
		if (!target) {
			return;
		}

		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedTargetHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentCameraHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentCameraHeight = Mathf.Lerp(currentCameraHeight, wantedTargetHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Moves the camera distance units back along the damped yaw, ignoring the car's pitch and
		// roll.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		Vector3 camPos = transform.position;
		// Height is damped on its own, so bumps lag behind the horizontal follow.
		camPos.y = currentCameraHeight;
		transform.position = camPos;
		
		// Always look at the target
		Vector3 lookPoint = target.transform.position;
		lookPoint += lookAtOffset;
		transform.LookAt (lookPoint);
	}
}
