/*
 * Shows a leaderboard list. Enabling the view pauses the environment and asks ScoreSystem for
 * scores, then turns on a loading animation. Update polls the system each frame until its request
 * ends. It then builds one prefab row per entry under the scroll view, or shows the network error
 * label if the request failed. The _waitingForScores flag links the request step to the polling
 * step and stops a second wait from starting.
 */
using UnityEngine;

public class GUI_ScoreView : MonoBehaviour {
	public UIWidget loadingAnim;
	public GameObject pfScoreItem;
	public UIScrollView scrollView;
	public ScoreSystem scoreSystem;
	public UIWidget container;
	public UILabel networkErrorLabel;

	/// <summary>
	/// Gap added below each row's height when rows are stacked.
	/// </summary>
	public float sepration = 2; //in logical pixels. divide by localWidget.localSize.y get real size

	private bool _waitingForScores = false;

	private void Start () {
		if(scoreSystem == null) {
			scoreSystem = ScoreSystem.INSTANCE;
		}
		clearItems();

		loadingAnim.gameObject.SetActive(false);
		networkErrorShow = false;
	}
	private void OnEnable() {
		getScores();
		EnviromentController.paused = true;
	}

	private void Update () {
		// Rows are built only once the shared ScoreSystem reports that its fetch has finished.
		if(_waitingForScores && !scoreSystem.isWorking) {
			loadingAnim.gameObject.SetActive(false);
			_waitingForScores = false;
			if(!scoreSystem.error) {
				populateScores();
			} else {
				Debug.Log("yes no network!");
				networkErrorShow = true;
			}
		}
	}

	private bool networkErrorShow {
		get {
			return networkErrorLabel.gameObject.activeSelf;
		}
		set {
			networkErrorLabel.gameObject.SetActive(value);
		}
	}

	public void getScores() {
		clearItems();
		networkErrorShow = false;
		// The list and error label are cleared even when no new request starts. A wait that is
		// already running is kept, not restarted.
		if(!_waitingForScores && scoreSystem != null) {
			_waitingForScores = true;
			loadingAnim.gameObject.SetActive(true);

			// If ScoreSystem is already fetching, this view just waits for that fetch to finish
			// instead of starting another.
			if(scoreSystem.isWorking) {
				Debug.Log("already requesting!");
			} else {
				scoreSystem.requestScores();
			}
		}
	}
	private void populateScores() {
		ScoreEntry[] entries = scoreSystem.scores;
		if(entries != null && entries.Length > 0) {
			for(int i=0,count=entries.Length; i< count; i++) {
				GameObject g = NGUITools.AddChild(scrollView.gameObject,pfScoreItem);
				GUI_ScoreEntry setGui = g.transform.GetComponent<GUI_ScoreEntry>();

				setGui.setData(entries[i]);

				setGui.transform.parent = scrollView.transform;
				Vector3 pos = setGui.transform.position; 
				pos.x = 0;
				// Rows stack downward from zero. With a row height of 40 and sepration 2, row 3
				// sits at y = (40 + 2) * 3 * -1 = -126.
				pos.y = (setGui.uiSprite.localSize.y + sepration) * i * -1;
				pos.z = 0;
				setGui.transform.localPosition = pos;
				setGui.uiSprite.rightAnchor.target = scrollView.transform;
				setGui.uiSprite.leftAnchor.target = scrollView.transform;


				//somehow fix dragging
				setGui.GetComponent<UIDragScrollView>().scrollView = scrollView;
			}
		}

		// Refreshes the scroll view after the rows change so its position and scrollbars match the
		// new list.
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
		scrollView.UpdateScrollbars(true);
	}

	public void clearItems() {
		// The child count is read once. Unity's Destroy takes effect at the end of the frame, so
		// GetChild(i) still finds every child during the loop.
		for(int i=0,count=scrollView.transform.childCount;i<count;i++) {
			Destroy(scrollView.transform.GetChild(i).gameObject);
		}
	}
}
