/*
 * Drives a car that accelerates on its own. FixedUpdate pushes the rigidbody forward while it is
 * slower than a slowly rising target speed, and it turns player input into accDir, which is the
 * front wheels' steer angle. Update watches swings of accDir to start a roll stabilizer, spins the
 * wheel meshes and ends the run when speed drops under 40% of the target. Collisions and triggers
 * send penalties and coin score to the ScoreHandler taken from EnviromentController. Start caches
 * the spawn pose that reset restores.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	public bool stablizerOn = false;
    public float tireSpeed = 10f;
    public Transform Wheel_FR;
    public Transform Wheel_FL;
    public Transform Wheel_BR;
    public Transform Wheel_BL;
    private Transform[] wheels;

    public WheelCollider ww_FR;
    public WheelCollider ww_FL;
    public WheelCollider ww_BR;
    public WheelCollider ww_BL;

    public float steeringMul = 2f;
	public float stabValue = 0f;
	public float optimalAngle = 37f;
	public float stablizeFactor = 1f;
	
	public float liftDetectTime = 1f;
	public float liftOffSnap = 10f;
	public float liftAttemptValue = 1f;
	
	private Vector3 originalPosition;
	private Quaternion originalRotation;
	
	/// <summary>
	/// Smoothed copy of accDir; the stabilizer starts when accDir swings to the opposite sign of
	/// this value.
	/// </summary>
	private float _directionVelPower;
	
	public float acceleration = 3f;
	public float desiredSpeed = 10f;
	
	public float speedIncreaseTime = 0.001f;
	
	public float totalMaxSpeed = 30f;
	
	/// <summary>
	/// Target speed: starts at desiredSpeed and grows by speedIncreaseTime per second up to
	/// totalMaxSpeed.
	/// </summary>
	private float _finalSpeed = 0f;
	
	public float _stabTargetAngle ;
	/// <summary>
	/// Steering input, used directly as the front wheels' steer angle in degrees.
	/// </summary>
	private float accDir = 0f;
	
	public string debugStuff = "";
	
	private float _liftOffTimer ;
	
	private float _runTime = 0;
	
	private bool _lose = false;
	private bool _finalLose = false;
	
	public float snapDuration = 2f;
	
	public float endPanelDelay = 2f;
	private float _endPanelDelayTimer = 0f;
	
	public UIWidget endPanel;
	
	private float _snapTimer = 0;
	
	private float _speed = 0f;
	
	public Vector3 wheelRotation = new Vector3(0,0,1);
	
	public AudioSource accidentSound;
	
	private ScoreHandler _scoreHandler;
	
	public float touchDamping = 0.2f;
	
	public float touchPower = 1f;
	
	private float touchDampRef = 0f;
	private static bool _useTouchControls = false;
	
	private float halfScreen;
	private float touchTopCut;
	
	public bool disableTouch = false;
	
	private float _loseSpeed;
	
	public AudioClip collideClip = null;
	private float collisionSoundTimer = 0f;
	
	// Use this for initialization
	void Start () 
	{
		// Read only for its side effect: the getter loads the saved touch setting into
		// _useTouchControls, which FixedUpdate checks.
		bool a = useTouchInput;
		_scoreHandler = EnviromentController.scoreHandler;
		
		originalPosition = transform.position;
		originalRotation = transform.rotation;
		wheels = new Transform[]{Wheel_FR, Wheel_FL, Wheel_BR, Wheel_BL};
		reset();
		
		halfScreen = Screen.width * 0.5f;
		touchTopCut = Screen.height - 90f;
	}
	
	void Update(){
		
		// Lose threshold, e.g. _finalSpeed 10 gives 4.
		_loseSpeed = _finalSpeed *0.4f;

		// With the time scale near zero, timers, tire spin and the lose check all hold still.
		if(Time.timeScale < 0.001f)return;
		
		updateTires();
		
		if(stablizerOn)
		{
			// Once on, the stabilizer is kept for liftDetectTime; after that it hands back to
			// ground snapping as soon as roll is within liftOffSnap degrees of level.
			if(_liftOffTimer > 0)
			{
				_liftOffTimer -= Time.deltaTime;
				if(_liftOffTimer <= 0){_liftOffTimer = 0;}
			}
			else
			{
				if(Mathf.Abs(Mathf.DeltaAngle(this.transform.localEulerAngles.z, 0)) <= liftOffSnap)
				{ 
					Debug.Log ("snap");
					_snapTimer = snapDuration;
					_directionVelPower = 0;
					stablizerOn = false;
					rigidbody.angularVelocity = Vector3.zero;
				}
			}
		}
		else
		{
			// After a snap, a new stabilizer start is blocked for snapDuration seconds.
			if(_snapTimer > 0)
			{
				_snapTimer -= Time.deltaTime;
			}
			else if((Mathf.Sign(_directionVelPower) != Mathf.Sign(accDir) ) // if accDir != DPower (without a sign) and != 0, start the stablizer. (also remember the direction from now and - here) to start moving the stablized value from 0 (here) to the _directionPower 
			    &&( Mathf.Abs(_directionVelPower - accDir) > liftAttemptValue /*to prevent the stablizer from being turned on due to very little changes*/  )
			    && accDir != 0 && Mathf.Abs(_directionVelPower) > 0.1  )
			{
				// Example: power 1.5 and accDir -2 differ in sign and by 3.5, more than
				// liftAttemptValue 1, so the car tilts to -optimalAngle, toward the new steering
				// side.
				if(accDir > 0)_stabTargetAngle = optimalAngle;
				else _stabTargetAngle = -optimalAngle;
				stablizerOn = true;
				_liftOffTimer = liftDetectTime;
				_directionVelPower = 0;
			}
				
		}
		
		_runTime += Time.deltaTime;
		
		//check for game over?
		if(_runTime > 3 && speed < _loseSpeed && !_finalLose)
		{
			// The check is skipped for the first 3 seconds after reset; after that, each frame in
			// which speed stays under _loseSpeed counts down the end panel delay.
			_lose = true;
			_endPanelDelayTimer-=Time.deltaTime;
			if(_endPanelDelayTimer < 0)
			{
				// When the delay runs out, the body is frozen and the end panel is activated (its
				// OnEnable pauses the game and submits the score), filled and faded in; _finalLose
				// keeps this from happening twice.
				rigidbody.isKinematic = true;
				_finalLose = true;
				endPanel.gameObject.SetActive(true);
				endPanel.transform.GetComponent<EndPanel>().updateStuff();
				endPanel.transform.GetComponent<TweenAlpha>().PlayForward();
			}
			
			ww_FR.brakeTorque = 0;
			ww_FL.brakeTorque = 0;
			ww_BL.brakeTorque = 0;
			ww_BR.brakeTorque = 0;
			
		}
		
		if(collisionSoundTimer > 0)
		{
			collisionSoundTimer -= Time.deltaTime;
			if(collisionSoundTimer < 0)collisionSoundTimer = 0;
		}
		
	}
	
	void FixedUpdate()
	{
		_speed = rigidbody.velocity.magnitude;
		
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s the lerp factor is
		// 0.36.
		_directionVelPower = Mathf.Lerp (_directionVelPower, accDir, 0.3f * Time.deltaTime * 60);
		
		if(stablizerOn)
		{
			stablizeCar();
		}
		else snapCarToGround();
		
		
		//speed should go starting from desired speed and increasing every tick X
		//what this does "if speed limit reached" then dont accelerate the car.
		//so that if the car lost speed by what ever reasons, it will increase it's speed
		
		if(!_lose)
		{
			
			if(_finalSpeed < totalMaxSpeed)
			{
				_finalSpeed += speedIncreaseTime * Time.deltaTime;
			}
			else
			{
				_finalSpeed = totalMaxSpeed;	
			}
			
			if(rigidbody.velocity.magnitude < _finalSpeed)
			{
				// ForceMode.Acceleration ignores mass, so the push along the car's own forward
				// axis is the same for every car.
				rigidbody.AddRelativeForce(Vector3.forward * acceleration, ForceMode.Acceleration);
			}
		}
		else 
		{
			ww_FR.brakeTorque = 50;
			ww_FL.brakeTorque = 50;
			ww_BL.brakeTorque = 50;
			ww_BR.brakeTorque = 50;
		}
		
		//update controls also..
		if(_useTouchControls)handleTouchControls();
		else if(Application.isEditor)updateControls();
		else handleMobileControls();
		
		//update front wheels
		ww_FR.steerAngle = accDir;
		ww_FL.steerAngle = accDir;
	
		// A second smoothing step moves the power another 10% of the gap toward accDir after the
		// input is read.
		_directionVelPower += (accDir - _directionVelPower) * 0.1f;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// to avoid the bug that checks if the tag is player because cars has the player tag sometimes
		if(collision.gameObject.layer == LayerMask.NameToLayer("cars"))
		{
			
			// Each non-wheel contact adds its own sound and 0.1 penalty, so a hit touching at
			// several points costs more.
			foreach(ContactPoint point in collision.contacts)
			{
				if(point.thisCollider is WheelCollider == false)
				{
					accidentSound.Play();
					_scoreHandler.addAction(-0.1f);
				}
				
			}
		}
		else 
		{	
			//handle sounds on impact
			if(collideClip != null && collisionSoundTimer <= 0)
			{
				// At most one impact sound per collision, followed by a 0.2 s cooldown; contacts
				// on wheel colliders, or with objects tagged player, are skipped.
				foreach(ContactPoint point in collision.contacts)
				{
					if((point.thisCollider is WheelCollider) || point.otherCollider.tag == "player")
					{}//ignore.. wheel collider shouldn't fire a metal collision sound
					else
					{
						collisionSoundTimer = 0.2f;
						Debug.Log("PARA: " + point.otherCollider.gameObject.name);
						AudioSource.PlayClipAtPoint(collideClip, transform.position, 0.5f);
						break;
					}
				}
			}
		}
	}
	
	
	
	public void handleTouchControls()
	{
		float toTouch = 0;
		if(!_lose)
		{
			
			// Any press steers fully: right of the screen centre gives +maxTouch and left gives
			// -maxTouch; P and Q override this from the keyboard.
			float maxTouch = touchPower * steeringMul;
			
			if(Input.GetMouseButton(0))
			{
				Vector3 touch = Input.mousePosition; 
				
				if(!disableTouch)toTouch = touch.x > halfScreen ? maxTouch : -maxTouch;
				else toTouch = 0;
			}
			
			if(Input.GetKey(KeyCode.P))
			{
				toTouch = maxTouch;
			}
			else if(Input.GetKey(KeyCode.Q))
			{
				toTouch = -maxTouch;
			}
			
			// Eases accDir toward the target; touchDamping 0.2 at a 0.02 s step gives a factor of
			// 0.24.
			accDir = Mathf.Lerp(accDir, toTouch, touchDamping * Time.deltaTime *60);
	
		}
		else
		{
			accDir = 0f;
		}
	}
	
	public void stopTouchControls()
	{
		disableTouch = true;	
	}
	
	public void enableTouchControls()	
	{
		disableTouch = false;	
	}
	
	public float speed{
		get{
			return _speed;	
		}
	}
	
	public bool losing{
		get{
			return _lose;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "OuterBounds")
		{
			// Scaled by deltaTime, so staying in the bounds trigger costs 0.13 per second.
			_scoreHandler.addAction(-0.13f * Time.deltaTime);	
		}
	}
	
	public void toggleStablizer()
	{
		stablizerOn = !stablizerOn;
	}
	
	private void updateControls()
	{
		// Editor-only path when touch is off: the Horizontal axis (-1..1) times steeringMul gives
		// the steer angle.
		accDir = Input.GetAxis("Horizontal") * steeringMul;
	}
	
	private void handleMobileControls()
	{
		// Tilt steering: accelerometer x 0.5 with steeringMul 2 targets 3 degrees, closing 30% of
		// the gap each step.
		accDir = Mathf.Lerp(accDir, 
							Input.acceleration.x * steeringMul * 3,
							0.3f);
	}
	
	private void updateTires()
	{
		//wheel rotation:
		
		float veloc = rigidbody.velocity.z * (0.02f) ;
		
		// Spins each wheel by an angle proportional to world z velocity, around every local axis
		// whose wheelRotation component is exactly 1.
		foreach(Transform t in wheels)
		{
			if(wheelRotation.z == 1)t.RotateAround(t.forward,veloc);
			if(wheelRotation.x == 1)t.RotateAround(t.right, veloc);
			if(wheelRotation.y == 1)t.RotateAround(t.up, veloc);
		}
	}
	
	public static bool useTouchInput
	{
		get{
			// A missing key is written as 0, so touch input defaults to off and the key exists
			// from then on.
			if(PlayerPrefs.HasKey("useTouchInput"))
			{
				int val = PlayerPrefs.GetInt("useTouchInput");
				_useTouchControls = val==1;
			}
			else {  _useTouchControls = false; PlayerPrefs.SetInt("useTouchInput", 0); }
			return _useTouchControls;
		}
		set{
			Debug.Log("setting to: " + value);
			int val = value ? 1 : 0;
			PlayerPrefs.SetInt("useTouchInput",val );
			_useTouchControls = value;
		}
	}
	
	
	public void reset()
	{
		gameObject.SetActive(false);
		rigidbody.isKinematic = false;
		gameObject.SetActive(true);
		
		// Restores the pose cached in Start and launches the car at desiredSpeed along world z,
		// with no wheel torque.
		transform.position = originalPosition;
		transform.rotation = originalRotation;
		ww_FR.brakeTorque = 0;
		ww_FL.brakeTorque = 0;
		ww_BL.brakeTorque = 0;
		ww_BR.brakeTorque = 0;
		ww_FR.motorTorque = 0;
		ww_FL.motorTorque = 0;
		ww_BL.motorTorque = 0;
		ww_BR.motorTorque = 0;
		rigidbody.velocity = new Vector3(0,0,desiredSpeed);
		rigidbody.angularVelocity = Vector3.zero;
		stablizerOn = false;
		_liftOffTimer = 0;
		_directionVelPower = 0;
		_stabTargetAngle = 0;
		_runTime = 0;
		_lose = false;
		_finalLose = false;
		_endPanelDelayTimer = endPanelDelay;
		accDir = 0;
		_finalSpeed = desiredSpeed;
	}
	
	
	private void stablizeCar()
	{
		float angularDifference = 0;
		
		// Roll torque is the angle error times stablizeFactor times world z velocity, so it
		// vanishes with no z motion; e.g. roll 10 toward 37 gives an error of 27, and with factor
		// 1 at 20 m/s the torque is 540.
		angularDifference= Mathf.DeltaAngle(this.transform.localEulerAngles.z, _stabTargetAngle);
		stabValue = angularDifference;
		float PID_value = angularDifference * stablizeFactor * rigidbody.velocity.z;
		this.rigidbody.AddRelativeTorque(0, 0, PID_value);
	}
	
	
	private void snapCarToGround()
	{
		float angularDifference = 0;
		
		angularDifference= Mathf.DeltaAngle(this.transform.localEulerAngles.z, 0);
		stabValue = angularDifference;
		float PID_value = angularDifference * stablizeFactor * (rigidbody.velocity.z);
		// Same rule as stablizeCar but aimed at level roll, at twice the strength.
		this.rigidbody.AddRelativeTorque(0, 0, PID_value*2);
	}
	
	
	protected void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "coins")
		{	
			// Score is added here, while the Coin plays its own sound and destroys itself.
			_scoreHandler.addScore(100);
		}
	}
	
	
	public void lose()
	{
		// Only the first call resets the delay, so repeated calls don't postpone the panel; with
		// _lose set, FixedUpdate brakes, and Update shows the panel once speed stays under
		// _loseSpeed.
		if(!_lose)_endPanelDelayTimer = endPanelDelay;
		
		_lose = true;
	}

}
