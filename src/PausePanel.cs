/*
 * Pause menu panel. While enabled it pauses the environment. It shows the current control mode
 * (touch or tilt) on a pair of toggles along with a localized description, and writes the player's
 * choice back to CarController.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {
	public UIToggle touchControlToggle;
	public UIToggle tiltControlToggle;
	public UILabel descriptionLabel;

	public string tiltLocal = "control_tilt";
	public string touchLocal = "control_touch";

	private bool _stopListening;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected void OnEnable() {
		EnviromentController.paused = true;

		// Set while the toggles are updated from code, so their change callbacks don't write back
		// to useTouchInput in the middle of the update.
		_stopListening = true;
		bool touch = CarController.useTouchInput;
		if(touch) {
			touchControlToggle.value = true;
		} else {
			tiltControlToggle.value = true;
		}
		_stopListening = false;

		updateDescText();
	}

	protected void OnDisable() {
		EnviromentController.paused = false;
	}

	public void onControlTypeChange() {
		if(_stopListening) return;

		// Only the touch toggle is read. When it is unchecked, tilt input is used.
		CarController.useTouchInput = touchControlToggle.value;
		updateDescText();
	}

	private void updateDescText() {
		bool touch = CarController.useTouchInput;
		string loc = string.Empty;
		if(touch) {
			// The description text is looked up by key through NGUI Localization.
			loc = Localization.Get(touchLocal);
		} else {
			loc = Localization.Get(tiltLocal);
		}
		descriptionLabel.text = loc;
	}

	/// <summary>
	/// Loads the car selection scene.
	/// </summary>
	public void changeCar() {
		Application.LoadLevel("CarSelection");
	}
}
