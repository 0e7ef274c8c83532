/*
 * Polls EnviromentController.paused each frame and, on a change, can enable or disable this
 * object's UIButton by whether the pause state matches enableOnPause.
 */
using UnityEngine;

public enum PauseStateAction
{
	None,
	DisableButton
};

public class UIPauseStater : MonoBehaviour {

	public PauseStateAction action;
	public bool enableOnPause;

	private bool _isPaused;

	void Start () {
		// Only records the flag; updateState first runs on a later change.
		_isPaused = EnviromentController.paused;
	}
	
	// Update is called once per frame
	void Update () {
		if (_isPaused != EnviromentController.paused) {
			_isPaused = !_isPaused;
			updateState();
		}
	}

	void updateState(){
		if (action == PauseStateAction.DisableButton) {
			UIButton button = transform.GetComponent<UIButton>();
			// With enableOnPause true, the button is enabled while paused and disabled once play
			// resumes.
			button.isEnabled = _isPaused == enableOnPause;
		}
	}
}
