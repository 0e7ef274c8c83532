/*
 * Maps four span toggles to the span strings "day", "week", "month" and "all". When a different
 * span is checked, it stores that span on the ScoreSystem singleton and has the score view fetch
 * again.
 */
using UnityEngine;

public class GUI_SpanSel : MonoBehaviour {
	public UIToggle span_day;
	public UIToggle span_week;
	public UIToggle span_month;
	public UIToggle span_all;
	public GUI_ScoreView scoreView;

	// Use this for initialization
	private void Start () {
		// The day span starts out checked.
		span_day.value = true;
	}

	private void Update () {
	
	}

	public void onValueChange() {
		UIToggle tog = UIToggle.current;
		// UIToggle.current is the toggle that raised the event. Events from unchecking are
		// ignored, and so is every event when ScoreSystem has no instance.
		if(tog.value && ScoreSystem.INSTANCE != null) {
			string span = string.Empty;
			if(tog == span_day) {
				span = "day";
			} else if(tog == span_week) {
				span = "week";
			} else if(tog == span_month) {
				span = "month";
			} else if(tog == span_all) {
				span = "all";
			}
			Debug.Log(span);
			// A new fetch happens only when the span actually changes, so checking the current
			// span again sends no request.
			if(!string.IsNullOrEmpty(span) && span != ScoreSystem.INSTANCE.span) {
				ScoreSystem.INSTANCE.span = span;
				Debug.Log("requesting ... ");
				scoreView.getScores();
			}
		}
	}
}
