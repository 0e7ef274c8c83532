using UnityEngine;

public class MusicToggler : MonoBehaviour {
	public BgmList bgm;

	private UIToggle togg;
	private bool _active = false;

	private void Awake() {
		togg = transform.GetComponent<UIToggle>();
	}

	// Use this for initialization
	void Start () {
		// _active is still false here, so restoring the saved state does not start or stop music
		// through onChange.
		togg.value = bgm.savedState;
		_active = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onChange() {
		if(_active) {
			if(togg.value) {
				bgm.play();
			} else {
				bgm.stop();
			}

		}
	}
}
