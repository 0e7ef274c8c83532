using UnityEngine;

public class TestUniqueId : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Creates and saves an id the first time it runs.
		Debug.Log (UniqueId.GetUniqueID ());
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
