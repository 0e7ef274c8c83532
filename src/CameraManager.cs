/*
 * Cycles through the cameras on the C or Menu key, deactivating the current camera's GameObject
 * and activating the next one, wrapping from the last back to index 0.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	

	public Camera[] cameras;
	private int current = 0;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Menu))
		{
			switchCam();
		}
	}
	
	public void switchCam()
	{
		int count = cameras.Length;
		
		if(count > 1)
		{
			cameras[current].gameObject.SetActive(false);
			current++;
			if(current >= count)current = 0;
			cameras[current].gameObject.SetActive(true);
		}
	}
	
	public int currentCamera{
		get 
		{
			return current;	
		}
	}
	

}
