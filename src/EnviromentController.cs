/*
 * Keeps a small set of environment segments laid out ahead of the player along the z axis and
 * reuses them as the car drives. Each frame, the rearmost segment is moved to one gap beyond the
 * frontmost once the car has passed it, and the list is rotated so it stays ordered from back to
 * front. Each such move also advances a counter that decides when to spawn a saher on that
 * segment. Resetting puts the segments back, clears every saher and restarts the counters. Pausing
 * is static and scales game time, and a static accessor exposes the live instance.
 */
using UnityEngine;

public class EnviromentController : MonoBehaviour {

	public bool useManualInstances = false;
	public GameObject[] preInstanced;
	public float gap = 200f;
	public int extraClones = 2;
	public float swapDistance= 40f;
	public GameObject sourcePrefab;

	public GameObject envObject;
	public CarController playerCar;
	public CoinSpawner coinSpawner;
	/// <summary>
	/// Ordered from rearmost to frontmost, so objs[0] is the next to recycle and objs[extraClones]
	/// is the front.
	/// </summary>
	private System.Collections.Generic.List<GameObject> objs;
	public ScoreHandler _scoreHandler;
	public GameObject saherPrefab;
	private int _currentSaherDir;
	private int _saherFactor = 0;
	public int saherAfter = 5;
	public int saherFreq = 2;
	public int saherPointCount = 2;
	private int _saherTimer;
	private Vector3 originalPosition;
	private static EnviromentController _instance;
	private static bool _paused;

	// Use this for initialization
	void Awake () {
		_scoreHandler = GetComponent<ScoreHandler>();
		_instance = this;
	}

	void Start () {
		_instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		if(!useManualInstances) {
			originalPosition = envObject.transform.position;
			objs = new System.Collections.Generic.List<GameObject>();
			objs.Add(envObject);
		
			for(var i = 0; i < extraClones; i++) {
				GameObject clone = null;

				if(sourcePrefab != null) {
					clone = Instantiate(sourcePrefab) as GameObject;
				} else {
					// May be a scene instance
					clone = Instantiate(envObject) as GameObject;
				}
				
				Vector3 pos = envObject.transform.position;
				// With gap 200 and extraClones 2, the clones sit at the start z plus 200 and plus
				// 400.
				pos.z += gap *(i + 1);
				clone.transform.position = pos;
				
				objs.Add(clone);
			}
		} else {
			if(envObject == null) {
				envObject = preInstanced[0];
			}
			
			originalPosition = envObject.transform.position;
			// The count is recomputed so that objs[extraClones] in Update is always the last
			// preInstanced element.
			extraClones = preInstanced.Length - 1;
			
			objs = new System.Collections.Generic.List<GameObject>(preInstanced);
			var l = objs.Count;
			
			GameObject go = null;
			for(int i = 1; i < l; i++) {
				go = objs[i];
				
				Vector3 pos = envObject.transform.position;
				pos.z += gap * i;
				go.transform.position = pos;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// With swapDistance 40 and gap 200, a car at z=500 gives a threshold of 260, so a rear
		// segment at 250 moves to the front z plus 200.
		if(objs[0].transform.position.z < playerCar.transform.position.z - swapDistance - gap) {
			GameObject f = objs[0];
			
			Vector3 pos = f.transform.position;
			pos.z = objs[extraClones].transform.position.z + gap;
			f.transform.position = pos;
			
			updateSaherFor(f);

			// Removing and re-adding moves f to the end of the list, which keeps the back-to-front
			// order that the index math relies on.
			objs.Remove(f);
			objs.Add(f);
		}
	}

	/// <summary>
	/// No saher spawns during the first saherAfter-1 recycles. _saherTimer starts at 0, so the
	/// first eligible recycle spawns one, and after that every saherFreq-th recycle does. Spawn
	/// points cycle through indices 0 to saherPointCount-1.
	/// </summary>
	void updateSaherFor(GameObject terr) {
		_saherFactor++;
		if(_saherFactor >= saherAfter) {
			_saherTimer--;
			if(_saherTimer <= 0) {
				_saherTimer = saherFreq;
				var t = terr.transform.GetComponent<TerrainObj>();
				Transform p = t.saherPoints[_currentSaherDir];
				Instantiate(saherPrefab, p.position, p.rotation);
				
				_currentSaherDir++;
				if(_currentSaherDir >= saherPointCount) _currentSaherDir = 0;
			}
		}
	}

	/// <summary>
	/// Positions are reassigned in the current list order rather than the original one, spaced by
	/// gap from originalPosition.
	/// </summary>
	void resetEnv() {
		for(var i = 0; i < extraClones + 1; i++)
		{
			var pos = objs[i].transform.position;
			if(i == 0) {
				pos = originalPosition;
			} else {
				pos = originalPosition;
				pos.z += gap * i;
			}
			objs[i].transform.position = pos;
		}
	}

	public void resetGame() {
		resetEnv();
		playerCar.reset();
		coinSpawner.reset();
		killSahers();
		SendMessage("OnReset", SendMessageOptions.DontRequireReceiver);
		// Clearing these restarts the saher schedule from the beginning.
		_saherFactor = 0;
		_saherTimer = 0;
		_currentSaherDir = 0;
	}

	public void pauseGame() {
		paused = true;
	
	}

	public void unpauseGame() {
		paused = false;
	}

	public static bool paused {
		get { return _paused; }
		// Pausing sets a tiny non-zero timeScale. Unpausing always sets 1 and does not restore any
		// earlier value.
		set {
			_paused =value;
			if(_paused)
				Time.timeScale = 0.00000001f;
			else Time.timeScale = 1;
		}
	}

	protected void OnDestroy() {

		if(_instance == this) {
			_instance = null;
		}
	}

	public static EnviromentController instance {
		get { return _instance; }
	}

	public static ScoreHandler scoreHandler {
		// This reads _instance directly, so it needs a live controller.
		get { return _instance._scoreHandler; }
	}

	void killSahers() {
		// Only objects tagged "saher" are found and destroyed.
		GameObject [] sahers = GameObject.FindGameObjectsWithTag("saher");
		foreach(GameObject a in sahers)
			Destroy(a);
	}
}
