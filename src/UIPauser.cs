using UnityEngine;

/// <summary>
/// Enabling this object pauses the game; nothing here unpauses it.
/// </summary>
[RequireComponent(typeof(ActivateObject))]
[RequireComponent(typeof(TweenAlpha))]


public class UIPauser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	protected void OnEnable(){
		EnviromentController.paused = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
