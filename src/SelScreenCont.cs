/*
 * Drives a car selection screen: nextCar and prevCar cycle a static index into cars, toBackView
 * and toFrontView switch a flag, and each frame Update eases the camera toward a front or back
 * pose beside the chosen car. startGame then loads GameScene.
 */
using UnityEngine;

public class SelScreenCont : MonoBehaviour {

    /// <summary>
    /// Static, so the chosen index outlasts this component and the scene load in startGame.
    /// </summary>
    public static int selected = 0;
    public GameObject[] cars;
    public Transform camera;
    public bool backMode;
    public float cam_x_back_offset;
    public Vector3 camFrontRot;
    public float camBackZ;
    public Vector3 camBackRot;
	public float cam_x_offset = 1.0f;
	public float camFrontZ = -0.99f;
	public float camPosSpeed = 0.15f;
	public float camRotSpeed = 0.15f;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		Transform theCar = cars [selected].transform;
        Vector3 camPos = camera.position;
		if (!backMode) {
            camPos.x = theCar.position.x + cam_x_offset;
            camPos.z = camFrontZ;
            Quaternion newCamRot = Quaternion.Euler(camFrontRot);
            // At 60 fps deltaTime is about 1/60, so the factor equals camRotSpeed: 0.15 closes 15%
            // of the remaining gap each frame.
            camera.rotation = Quaternion.Lerp(camera.rotation, newCamRot, camRotSpeed * Time.deltaTime * 60);
		} else {
            camPos.x = theCar.position.x + cam_x_back_offset;
            Quaternion newCamRot = Quaternion.Euler(camBackRot);
            camera.rotation = Quaternion.Lerp(camera.rotation, newCamRot, camRotSpeed * Time.deltaTime * 60);
            camPos.z = camBackZ;
		}
        // Only x and z were set above, so y keeps the camera's current height.
        camera.position = Vector3.Lerp(camera.position, camPos, camPosSpeed * Time.deltaTime * 60);
	}

	public void nextCar() {
		int lenght = cars.Length;
		selected ++;
		// Wraps around: with 3 cars, index 2 becomes 3 and resets to 0.
		if (selected >= lenght)
			selected = 0;
	}

	public void prevCar() {
		int lenght = cars.Length;
		selected --;
		// With 3 cars, index 0 becomes -1 and wraps to 2.
		if (selected < 0){
			selected = lenght - 1;
        }
	}

	public void toBackView() {
		backMode = true;
	}

	public void toFrontView() {
		backMode = false;
	}

	public void startGame() {
		Application.LoadLevel ("GameScene");
	}
}
