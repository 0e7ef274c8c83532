/*
 * Plays a tween forward or backward whenever the linked toggle changes, with a flag that swaps
 * which toggle state plays forward.
 */
using UnityEngine;

public class ButtonToggle : MonoBehaviour {
	public UITweener tweener;
	public UIToggle toggler;
	public bool inverse = false;
	
	void Awake() {
		if(tweener == null){ 
			tweener = transform.GetComponent<UITweener>();
		}
		if(toggler == null) {
			toggler = transform.GetComponent<UIToggle>();
		}
	}
	
	void Update () {
	}
	
	public void onValueChange() {
		// If inverse is false, a checked toggle plays forward. If inverse is true, an unchecked
		// toggle plays forward.
		if(toggler.value != inverse) {
			tweener.PlayForward();
		} else {
			tweener.PlayReverse();
		}
	}
}
