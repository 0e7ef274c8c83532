/*
 * Spawns traffic cars ahead of the player once the score passes 300. A countdown timer sets the
 * gaps between spawns, and those gaps get shorter as the score rises. Spawn points and car prefabs
 * are each used in round-robin order. The points are offset along z by the player's position.
 */
using UnityEngine;

public class NPCSpawner : MonoBehaviour {
	public float spawnFrequency = 10f;
	public float spawnFrequencyRand = 20f;

	public CarController playerCar;
	public ScoreHandler scoreHandler;

	public GameObject[] spawnObjects;
	public Transform[] spawnPoints;

	public float freq1 = 5;
	public float freq2 = 3;
	public float freq3 = 1;
	public float freq4 = .5f;


	private float _timer;
	private int currentSpawn = 0;
	private int currentCar = 0;

	// Use this for initialization
	void Start () {
		// Player and score references always come from EnviromentController, replacing any values
		// set in the Inspector.
		playerCar = EnviromentController.instance.playerCar;
		scoreHandler = EnviromentController.scoreHandler;

		resetTimer();
	}

	private void Update () {
		if(scoreHandler.score > 300) {
			if(_timer > 0) {
				_timer -= Time.deltaTime;
			} else {
				resetTimer();
				spawnCar();
			}
		}
	}
	
	public void spawnCar() {
		// No cars spawn once the player has started losing.
		if(playerCar.losing) return;

		Debug.Log("new npc");
		int possibles = spawnPoints.Length;
		int carts = spawnObjects.Length;
		if(possibles > 0) {
			Vector3 destination = spawnPoints[currentSpawn].position;

			// The spawn point's z is taken as an offset from the player's current z.
			destination.z += playerCar.transform.position.z;

			GameObject t = Instantiate(spawnObjects[currentCar],destination,spawnPoints[currentSpawn].rotation) as GameObject;
			// The "cars" layer is what NPCCar checks in its collisions, and the "npc" tag is what
			// killAllNpc searches for.
			t.layer = LayerMask.NameToLayer("cars");
			t.tag = "npc";

			//not sure this is performing well
			t.transform.GetComponent<NPCCar>().playerCar = playerCar;

			// The car and spawn-point indexes wrap to 0 separately. Point and prefab pairs
			// therefore shift when the two arrays have different lengths.
			currentCar++;
			if(currentCar >= carts) {
				currentCar = 0;
			}

			currentSpawn++;
			if(currentSpawn >= possibles) {
				currentSpawn = 0;
			}
		} else {
			Debug.LogError("No spawn points defined");
		}
	}

	/// <summary>
	/// Removes every npc-tagged object and starts a new countdown.
	/// </summary>
	protected void OnReset() {
		killAllNpc();
		resetTimer();
	}

	public void killAllNpc() {
		GameObject[] npcs = GameObject.FindGameObjectsWithTag("npc");
		foreach(GameObject g in npcs) {
			Destroy(g);
		}
	}

	private void resetTimer() {
		// Example: spawnFrequency 10 plus a random 5 gives 15. A score of 4000 falls in the freq2
		// tier, so 15 * 3 = 45 seconds.
		_timer = spawnFrequency + Random.Range(0,spawnFrequencyRand);
		if(scoreHandler.score < 3000) {
			_timer *= freq1;
		} else if(scoreHandler.score < 6000) {
			_timer *= freq2;
		} else if(scoreHandler.score < 10000) {
			_timer *= freq3;
		} else {
			_timer *= freq4;
		}
	}
}
