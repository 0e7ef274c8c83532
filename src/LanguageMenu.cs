/*
 * Once a language is chosen, plays a sound, fades this widget out and loads the main menu scene.
 */
using UnityEngine;

public class LanguageMenu : MonoBehaviour {
	private bool _selected = false;
	private UIWidget myWidget;

	public AudioSource selectSound;

	private void Start () {
		myWidget = transform.GetComponent<UIWidget>();
	}

	private void Update () {
		if(_selected) {
			// The lerp factor is scaled by deltaTime * 60, so the fade runs at about the same
			// speed at any frame rate. MainMenu loads when alpha falls below 0.05.
			myWidget.alpha = Mathf.Lerp(myWidget.alpha,0f,0.1f*Time.deltaTime*60);
			if(myWidget.alpha < 0.05f) {
				Application.LoadLevel("MainMenu");
			}
		}
	}

	public void onDoneSelecting() {
		if(!_selected) {
			_selected = true;
			selectSound.Play();
		}
	}
}
