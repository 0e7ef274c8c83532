/*
 * Tracks the run's score and an action bar that ranges from 0 to 1. While the car's stabilizer is
 * on, the score rises and the bar refills. While it is off, the bar drains. The car loses when the
 * bar reaches 0. The score is kept in a MemVar, so changes made to it from outside are reset to 0.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour {
	public float scoreMultiplier = 10;
	public float actionBarMultiplier = 1;
	public UIProgressBar actionBarUi;
	public UILabel scoreUi;

	private MemVar _scoreVar;
	private CarController _car;
	private float _actionBar = 1;

	private void Awake() {
		_scoreVar = new MemVar("pablo");
	}

	// Use this for initialization
	private void Start () {
		_car = EnviromentController.instance.playerCar;
	}

	protected void OnReset() {
		Debug.Log("ONNN RESET");
		_actionBar = 1;
		// Writing through val rebuilds the MemVar's copies and check values.
		_scoreVar.val = 0;
	}

	public int score {
		get {
			// Rounds up, so 12.2 points shows as 13.
			return Mathf.CeilToInt(_scoreVar.val);
		}
	}

	public void addScore(float amount) {
		// Reads the value, checks it, then writes the sum back. A failed check resets the score to
		// 0 before the amount is added.
		_scoreVar.val += amount;
	}

	public void addAction(float amount) {
		// The bar stays clamped to 0 to 1. Falling below 0 makes the car lose right away.
		_actionBar += amount;
		if(_actionBar < 0) {
			_actionBar = 0;
			_car.lose();
		} else if(_actionBar > 1) {
			_actionBar = 1;
		}
	}

	// Update is called once per frame
	void Update () {
		if(!_car.losing) {
			if(_car.stablizerOn) {
				// Scaled to 60 fps, so a scoreMultiplier of 10 adds about 600 points per second.
				_scoreVar.val += Time.deltaTime*60*scoreMultiplier;
				_actionBar += actionBarMultiplier*Time.deltaTime*60;
				if(_actionBar > 1) {
					_actionBar = 1;
				}
			} else {
				_actionBar -= actionBarMultiplier*Time.deltaTime*60;
			}

			// This catches the bar draining to 0, which addAction does not check.
			if(_actionBar <= 0) {
				_actionBar = 0;
				_car.lose();
			}

			if(actionBarUi != null) {
				actionBarUi.value = _actionBar;
				actionBarUi.ForceUpdate();
			}

			if(scoreUi != null) {
				scoreUi.text = Mathf.CeilToInt(_scoreVar.val).ToString();
			}
		}
	}
}
