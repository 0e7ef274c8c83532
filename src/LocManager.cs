/*
 * Keeps one LocManager across scene loads. The first instance persists and runs init, and each
 * later instance destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocManager : MonoBehaviour {
	public TextAsset locFile;
	public int defaultLanguage = 0;

	private Dictionary<string,string>[] _languages;

	private static LocManager _instance = null;

	private void Awake() {
		if(_instance == null) {
			_instance = this;

			GameObject.DontDestroyOnLoad(this.gameObject);

			init();

		} else {
			// Without this, every scene that contains a LocManager would add another copy next to
			// the one that persists.
			Destroy(this.gameObject);
		}
	}

	private void init() {
		if(locFile != null) {
		}
	}

	private void Update() {
	}
}
