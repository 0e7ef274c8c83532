/*
 * Shows a run's result: enabling the panel pauses the game and submits the score under the player
 * name, and updateStuff, which CarController calls after activating it, fills the score label and
 * the max label read back from ScoreSystem.
 */
using UnityEngine;

public class EndPanel : MonoBehaviour {

	public ScoreHandler scoreHandler;
	public UILabel scoreLabel;
	public UILabel maxScoreLabel;
	
	// Use this for initialization
	void Awake () 
	{
		scoreHandler = EnviromentController.scoreHandler;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		EnviromentController.paused = true;
		ScoreSystem.INSTANCE.submitScore(NameEdit.playerName,  scoreHandler.score);
	}
	
	void OnDisable()
	{
	}
	
	public void updateStuff()
	{
		scoreLabel.text = scoreHandler.score.ToString();
		ScoreSystem.INSTANCE.localMaxScore = scoreHandler.score;
		maxScoreLabel.text = ScoreSystem.INSTANCE.localMaxScore.ToString();
	}
}
