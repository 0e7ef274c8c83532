using UnityEngine;

public class TerrainObj : MonoBehaviour {

    /// <summary>
    /// Transforms set in the inspector; nothing in this class reads them.
    /// </summary>
    public Transform[] saherPoints;

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
