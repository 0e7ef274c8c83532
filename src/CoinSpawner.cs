/*
 * Every frequency seconds, starting 5 s after Start and only while the player car isn't losing,
 * lays out amount coins in a sine wave ahead of the car and hands each coin the car reference;
 * reset restarts the timer and destroys every object tagged coins.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour {

	public GameObject cointPrefab;
	
	public CarController playerCar;
	
	public float seperation = 1f;
	public float verticalSep = 10f;
	
	public int amount = 20;
	
	public float rotateIncrease = 20f;
	
	public float fieldWidth = 6;
	
	private float _nextTimer;
	
	public float frequency = 20;
	// Use this for initialization
	void Start () {
		playerCar = EnviromentController.instance.playerCar;	
		_nextTimer = 5;
	}
	
	// Update is called once per frame
	void Update () 
	{
		_nextTimer-=Time.deltaTime;
		if(_nextTimer < 0 && !playerCar.losing)
		{
			// Adding rather than assigning keeps the cadence steady when a frame overshoots.
			_nextTimer+= frequency;
			spawnSine(amount);
		}
	}
	
	public void spawnSine(int amount)
	{
		Vector3 pos = transform.position;
		pos.z += playerCar.transform.position.z;
		
		float angle = 0 ;
		
		Vector3 rotation = Vector3.zero;
		for(int i = 0; i < amount; i++)
		{
			pos.z+= seperation;
			// angle is in degrees and grows by verticalSep per coin, so with 10 it takes 36 coins
			// to sweep x across a full wave between -fieldWidth and +fieldWidth.
			pos.x = Mathf.Sin(angle * Mathf.Deg2Rad) * fieldWidth;
			
			GameObject c = Instantiate(cointPrefab, pos, Quaternion.Euler(rotation)) as GameObject;
			
			Coin cc = c.transform.GetComponent<Coin>();
			cc.playerCar = playerCar;
			angle += verticalSep;
			
			rotation.y += rotateIncrease;
			
			while(rotation.y > 360)rotation.y -= 360;
		}
		
	}
	
	
	public void reset()
	{	
		_nextTimer = 5;
		GameObject[] allCoins = GameObject.FindGameObjectsWithTag("coins");
		if(allCoins.Length > 0)
		{
			foreach(GameObject b in allCoins)
			{
				Destroy(b);
			}
		}
	}
}
