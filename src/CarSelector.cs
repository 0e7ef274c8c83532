/*
 * Spawns the car picked on the selection screen at spawnPosition, gives it the end panel and
 * registers its CarController with EnviromentController.instance; Start repeats the registration
 * only when the instance exists and still has no player car.
 */
using UnityEngine;

public class CarSelector : MonoBehaviour {

	public GameObject[] cars;
	
	public Transform spawnPosition;
	
	private GameObject _car;
	
	private CarController _carController;
	
	public int selectedCar = 0;
	
	public UIWidget endPanel;
	// Use this for initialization
	void Awake () 
	{
		selectedCar = SelScreenCont.selected;
		
		spawnSelected();
		
		if(EnviromentController.instance != null)EnviromentController.instance.playerCar = _carController;
	}
	
	void Start(){
		if(EnviromentController.instance != null && EnviromentController.instance.playerCar == null)EnviromentController.instance.playerCar = _carController;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void spawnSelected()
	{
		Vector3 pos = spawnPosition.position;
		Quaternion rot = spawnPosition.rotation;
		
		// selectedCar comes from SelScreenCont.selected and must be a valid index into cars.
		_car = Instantiate(cars[selectedCar],pos, rot) as GameObject;
		// Coin and CarController check for this tag on contact.
		_car.tag = "player";
		_carController = _car.transform.GetComponent<CarController>();
		_carController.endPanel = endPanel;
	}
	
	public CarController playerCar{
		get 
		{
			return _carController;	
		}
		
	}
}
