/*
 * Runs the title screen. It waits initWaitTime seconds, then fades the widget and music in. A
 * click or key press plays a sound and starts a fade out, and the scene at build index 2 loads
 * once the fade nearly ends.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public UIWidget fadedWidget;
	public float fadeSpeed = 0.035f;


	private bool _touched = false;

	public float initWaitTime= 1;
	public AudioSource bgm;
	public AudioSource clickSound;

	/// <summary>
	/// Set when the scene load starts, so Update does nothing more on later frames.
	/// </summary>
	public bool _stop = false;

	private void Start () {
		fadedWidget.alpha = 0;
	}

	private void Update () {
		if(_stop) return;

		if(initWaitTime > 0f) {
			initWaitTime -= Time.deltaTime;
		} else {

		if(Input.GetMouseButtonUp(0) || Input.anyKeyDown) {
			if(!_touched) {
				clickSound.Play();
			}
			_touched = true;
		}
		if(_touched) {
			// Fades toward 0 at fadeSpeed per 60 fps frame. Alpha below 0.03 counts as fully
			// faded.
			fadedWidget.alpha = Mathf.Lerp(fadedWidget.alpha,0f,fadeSpeed*Time.deltaTime*60);
			if(fadedWidget.alpha < 0.03f) {
				bgm.Stop();
				_stop = true;
				Application.LoadLevel(2);
			}
		} else {
			if(fadedWidget.alpha < 1f) {
				fadedWidget.alpha = Mathf.Lerp(fadedWidget.alpha,1f,fadeSpeed*Time.deltaTime*60);
				if(fadedWidget.alpha > 0.98f) {
					fadedWidget.alpha = 1f;
				}
			}
		}

		// Music volume follows the widget's alpha, so sound and picture fade together.
		bgm.volume = fadedWidget.alpha;
		}
	}
}
