/*
 * Keeps the player's name in PlayerPrefs and mirrors it into a name input. Pressing Return submits
 * the name together with the current score to ScoreSystem.
 */
using UnityEngine;

public class NameEdit : MonoBehaviour {
	private const string pKey = "player_name";
	private const string defaultName = "Player";

	public static string playerName {
		get {
			// The first read stores the default name, so later reads find the key.
			if(!PlayerPrefs.HasKey(pKey)) {
				PlayerPrefs.SetString(pKey,defaultName);
				return defaultName;
			}
			return PlayerPrefs.GetString(pKey);
		}
		set {
			PlayerPrefs.SetString(pKey,value);
		}
	}

	public ScoreHandler scoreHandler;
	public UILabel nameLabel;
	private UIInput _inp;

	// Use this for initialization
	private void Start () {
		nameLabel.text = playerName;
		_inp = transform.GetComponent<UIInput>();
		_inp.value = nameLabel.text;
	}

	private void Update () {
		// Return submits only while the input has focus, and focus is dropped afterwards.
		if(_inp.isSelected && Input.GetKeyDown(KeyCode.Return)) {
			Debug.Log("should");
			_inp.Submit();
			_inp.isSelected = false;
		}
	}

	public void OnSubmit() {
		// The name is taken from the label, not from the input's value, and the input is then
		// synced to match.
		playerName = nameLabel.text;
		_inp.value = nameLabel.text;
		ScoreSystem.INSTANCE.submitScore(playerName,scoreHandler.score);
	}

	public void OnChange() {
		playerName = nameLabel.text;
	}

	public void StartEditting() {
		UIInput input = transform.GetComponent<UIInput> ();
		if(input != null) {
			// Sends OnSelect to the UIInput so it gains focus as if the player had clicked it.
			input.SendMessage("OnSelect",true);
		}
	}
}
