/*
 * Persistent singleton that talks to the score server with form POSTs. requestScores runs a
 * coroutine that sends the span and the maximum count, then waits for the reply or a timeout. It
 * parses the reply into ScoreEntry rows and sets error. Callers poll isWorking, scores and error.
 * submitScore first records the local best score in a MemVar, then posts the name, score and two
 * check values. isSubmitting blocks a second submission while one is in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreSystem : MonoBehaviour {

	/// <summary>
	/// Holds the name between submitScore and the coroutine that sends it.
	/// </summary>
	private string _nameToSubmit = string.Empty;

	public string score_php = "http://127.0.0.1/score/score.php";
	public float serverTimeout = 10;
	public int server_secret = 0; // placeholder: set to the score server's secret
	public int maxScores = 30;




	/// <summary>
	/// True only while a fetch coroutine is waiting for its request. GUI_ScoreView polls this flag.
	/// </summary>
	private bool _isWorking = false;
	private bool _isSubmitting = false;
	private ScoreEntry[] _scores;
	private int _scoreToSubmit;
	private string _serverReturn = string.Empty;
	private bool _error;

	private MemVar _localScore;
	private string _span = "all";



	private static ScoreSystem _instance = null;

	public void requestScores() {
		if(!_isWorking) {
			// The coroutine is started by name, so the timeout branch can stop it by name.
			StartCoroutine("__requestScores");
		}
	}

	private System.Collections.IEnumerator __requestScores() {
		if(!_isWorking) {
			_isWorking = true;

			//what ever your id system is
			string uid = UniqueId.GetUniqueID();
			//create form to send request & score system
			WWWForm formData = new WWWForm();
			formData.AddField("act","get");
			formData.AddField("uid",uid);
			formData.AddField("span",_span);
			formData.AddField("max",maxScores);


			float timeout = serverTimeout;
			WWW www = new WWW(score_php,formData);
			while(!www.isDone) {
				// Dividing by timeScale turns scaled frame time back into real seconds, so a
				// slowed game doesn't stretch the timeout. For example, deltaTime 0.01 at
				// timeScale 0.5 counts as 0.02.
				timeout -= Time.deltaTime/Time.timeScale;
				if(timeout <= 0) {
					timeout = 0;
					www.Dispose();
					_isWorking = false;
					_error = true;
					StopCoroutine("__requestScores");
					yield break;
				}
				yield return null;
			}
			// Cleared before parsing, so pollers wake up as soon as the reply arrives.
			_isWorking = false;

			if(string.IsNullOrEmpty(www.error)) {
				string data = www.text;

				_serverReturn = data;

				//create entries
				string[] entries = data.Split(';');
				List<ScoreEntry> score_list = new List<ScoreEntry>();
				int counter = 1;
				try {
					foreach(string entry in entries) {
						if(string.IsNullOrEmpty(entry)) continue;
						string[] ee = entry.Split(',');
						ScoreEntry ent = new ScoreEntry();
						ent.name = ee[0];
						ent.score = int.Parse(ee[1]);
						ent.country = ee[2].ToLower();
						ent.isYou = ee[3] == "1";
						ent.position = counter;

						score_list.Add(ent);
						counter++;
					}
					_error = false;
				}catch{
					_error = true;
					score_list.Clear();
				}
				
				_scores = score_list.ToArray();

			} else {
				Debug.Log("errrror");
				// After a request error, scores keeps the rows from the last successful fetch.
				_error = true;
			}
		}
	}

	public void submitScore(string name,int score) {
		// The local best is updated before any network work, so it changes even if the submission
		// fails.
		localMaxScore = score; // set local score no matter what

		_scoreToSubmit = score;
		_nameToSubmit = name;
		// While a submission is in flight, a new call only updates the local best and the pending
		// fields. No second request starts.
		if(!_isSubmitting) {
			StartCoroutine("__submitScore");
		}
	}

	private System.Collections.IEnumerator __submitScore() {

		//client hash
		string uid = UniqueId.GetUniqueID();
		// Same pattern as MemVar's check values, but with server_secret in place of the constant.
		// Expanded, hash1 = 2 * score + 2 * secret and hash2 = 7 * score + 4 * secret.
		int hash1 = (_scoreToSubmit+server_secret)*2;
		int hash2 = (hash1-server_secret)*4-_scoreToSubmit;


		WWWForm form = new WWWForm();
		form.AddField("act","submit");
		form.AddField("uid",uid);
		form.AddField("name",_nameToSubmit);
		form.AddField("hash1",hash1);
		form.AddField("hash2",hash2);
		form.AddField("score",_scoreToSubmit);

		WWW www = new WWW(score_php,form);
		_isSubmitting = true;
		// Waits on the request with no timeout, unlike the fetch.
		yield return www;
		_isSubmitting = false;

		if(string.IsNullOrEmpty(www.error)) {
			Debug.Log("score seems to be submitted");
		}
		Debug.Log("returned: "+www.text);
	}
	

	//get public ip
	private System.Collections.IEnumerator __testIp() {
		WWWForm form = new WWWForm();
		form.AddField("act","ip");
		WWW www = new WWW(score_php,form);
		yield return www;
		_serverReturn = www.text;
	}
	public void testIp() {
		StartCoroutine("__testIp");
	}

	/// <summary>
	/// Keeps the first instance across scene loads. Later copies remove only this component.
	/// </summary>
	protected void Start () {
		if(_instance == null) {
			GameObject.DontDestroyOnLoad(this);
			_instance = this;
			init();
		} else {
			Destroy(this);
		}
	}

	private void init() {}



	protected void Update() {}

	public bool isWorking {
		get {
			return _isWorking;
		}
	}
	public bool isSubmitting {
		get {
			return _isSubmitting;
		}
	}
	public ScoreEntry[] scores {
		get {
			return _scores;
		}
	}
	public static ScoreSystem INSTANCE {
		get {
			return _instance;
		}
	}
	public string serverReturn {
		get {
			return _serverReturn;
		}
	}
	public string span {
		get {
			return _span;
		}
		set {
			_span = value;
		}
	}

	/// <summary>
	/// The local-best MemVar is created the first time it is needed.
	/// </summary>
	private void initLocalScore() {
		if(_localScore == null) {
			_localScore = new MemVar("_dangal");
		}
	}
	public int localMaxScore {
		get {
			initLocalScore();
			// Reloads from PlayerPrefs on each access, so an invalid stored value reads as 0.
			_localScore.load();
			return Mathf.FloorToInt(_localScore.val);
		}
		set {
			initLocalScore();
			_localScore.load();
			// Only a higher score replaces the stored best, and it is saved right away.
			if(value > _localScore.val) {
				_localScore.val = value;
				_localScore.save();
			}
		}
	}
	public int globalPosition {
		get {
			// Reads 0 when no position has been stored.
			if(PlayerPrefs.HasKey("globalPosition")) {
				return PlayerPrefs.GetInt("globalPosition");
			}
			return 0;
		}
		set {
			PlayerPrefs.SetInt("globalPosition",value);
		}
	}




	public bool error {
		get {
			return _error;
		}
	}
}


/// <summary>
/// One leaderboard row parsed from the server reply. position starts at 1 and follows the reply's
/// order.
/// </summary>
public class ScoreEntry {
	public string name = string.Empty;
	public string country = string.Empty;
	public int score;
	public bool isYou ;
	public int position ;

	/// <summary>
	/// Debug text such as "Ann &gt;&gt; us [120] &lt;X&gt;", with "&lt;YOU&gt;" shown on the
	/// player's own row.
	/// </summary>
	public override string ToString() {
		string result = name + " >> " + country +" ["+score.ToString()+"]";
		if(isYou) {
			result += " <YOU>";
		} else {
			result += " <X>";
		}
		return result;
	}
}
