/*
 * Drives a four-wheel vehicle through its WheelColliders and also works a crane attachment. Public
 * UI callbacks such as gasTrue, brakeTrue, changeGear and the crane button handlers only set
 * flags. Update reads those flags each frame, then writes steer, motor and brake torques to
 * colliders 0 to 3 (looked up through the wheels array), spins the tyre meshes, turns the crane
 * base and starts crane animations. The steer field is written from outside by the Rotation
 * component. Collision callbacks play a crash sound, and when a "Collider2" part touches terrain
 * they set GamePlayScript's static game-over state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarController : MonoBehaviour {
	
	public Transform[] frontwheels;
	public Transform[] rearwheels;
	/// <summary>
	/// Indices 0 and 1 are the steered colliders; 2 and 3 always receive motor torque, 0 and 1 only
	/// with isFourWheelDrive.
	/// </summary>
	public Transform[] wheels;
	public Transform[] frdisks;
	/// <summary>
	/// Visual wheel meshes spun from the rpm of the collider with the same index.
	/// </summary>
	public Transform[] tyre;
	public Transform[] handle;		
	private GameObject car;
	public Vector3 Center_of_Mass;
	public Vector3 Center_of_Mass_Break;
	/// <summary>
	/// Holds +0.6 or -0.6 from the gear, then is multiplied by enginePower in place to become the
	/// motor torque.
	/// </summary>
	public float power;
	/// <summary>
	/// Start overwrites this with 15, so an inspector value has no effect at runtime.
	/// </summary>
	public float enginePower = 30.0f;
	public float brake;
	public float steer = 20.0f;
	public float maxSteer = 30.0f;
	public bool isForwardGear;	
	private int keypressed;
	/// <summary>
	/// Rotation divides its accumulated wheel angle by this, e.g. a full 270 degree turn / 30 gives
	/// a 9 degree steer.
	/// </summary>
	public float	divider = 30f;
	public GameObject gas;
	public GameObject breakpad;
	public GameObject gear;
	public GameObject gear_base;

	private Camera hcamera;
	private bool front;	
	private bool back;
	public  bool apply_gas;
	public  bool apply_brakes;	
	private bool isPaused;
	private bool animat;	
	private  string gearstring="Forward";
	private  CarController carscript;
	private Vector3 v3StartRot;
	private Vector2 v2Axis;
	private float fStartAngle;
	private bool flag;
	
	private Vector2 lastMousePosition;
	
	public float totalRotation;
	
	private bool reachedMaxRotation;
	private bool isMouseUp;
	private int platform; 
	private RaycastHit hitt;
	public int i;
	private RaycastHit hit,hit2;
	private Ray ray;
	private bool isCollisionEnable = true;
	private bool EngineStart = true;
	public bool soundPlay= true;
	public bool soundStopFlag=true;
	private bool isGameOver;
	private WheelHit whit; 
	/// <summary>
	/// Gates the whole drive section of Update; it is true only between a gas or brake press and
	/// its release.
	/// </summary>
	private bool shouldPlay=false;  
	public bool isFourWheelDrive = false;
	public bool isGameStart = false;
	public AudioClip sound_carIdle;
	public AudioSource carIdle_audio;
	private string previousCollider = string.Empty;
	public AudioClip crashsound;
	private float timeToCollide;
	private Texture2D handleTexture;
	public Sprite OnButton,OffButton;
	public Camera InsideCamera;
	private RaycastHit hitinside;
	public GameObject startButton;
	private bool StartTheCar;
	public AudioClip Carignition;
	public GameObject StartTheCarText;
	public GameObject hornButton;
	public AudioClip hornSound;
	public Image GearButton;
	public Sprite gearF;
	public Sprite gearR;
	public GameObject Base,MainBeam,SmallBeam;
	public GameObject Bucket;
	public GameObject[] BucketStone;
	private bool isUpAnim;
	public GameObject LeftBtn,RightBtn;
	public GameObject UpBtn, DownBtn;
	private bool isRotateLeft;
	private bool isRotateRight;
	private bool isUp,isDown;
	private bool isSteer;
	/// <summary>
	/// Starts true so lowering cannot play until the raise animation has played once.
	/// </summary>
	private bool isDownAnim = true;

	/// <summary>
	/// Clearing brake makes the next Update take the motor branch, which also zeroes the brake
	/// torques left from braking.
	/// </summary>
	public void gasTrue()
	{
		
		shouldPlay = true;
		apply_gas=true;
		brake=0;
	}
	public void gasFalse()
	{
		shouldPlay = false;
		apply_gas=false;
		// Update stops writing torques once gas is off, so the motor torque is cleared here.
		GetCollider (0).motorTorque = 0f;
		GetCollider (1).motorTorque = 0f;
		GetCollider (2).motorTorque = 0f;
		GetCollider (3).motorTorque = 0f;
	}
	
	/// <summary>
	/// Clearing apply_gas makes Update take the brake branch instead of the gas branch.
	/// </summary>
	public void brakeTrue()
	{
		shouldPlay = true;
		apply_brakes=true;
		apply_gas=false;
    
		GameObject.Find ("Brakesound").audio.Play();
	}
	public void brakeFalse()
	{
		// With shouldPlay false Update stops writing torques, so the brake torques last set stay
		// on the colliders until gasTrue.
		shouldPlay = false;
		apply_brakes=false;
		apply_gas=false;		
	}

	/// <summary>
	/// The new gear only changes the sign of power on the next Update that has gas applied;
	/// PlayerPrefs is written only when switching to forward.
	/// </summary>
	public void changeGear()
	{		
		if (isForwardGear) {
			isForwardGear = false;
			GearButton.sprite = gearR;
		}
		else {
			isForwardGear = true;
			GearButton.sprite = gearF;

			PlayerPrefs.SetInt("IsForward",1);
		}
	}
	
	void Start () {
		shouldPlay = false;
		print("CarController");
		timeToCollide = Time.timeSinceLevelLoad;
		isCollisionEnable = true;
		rigidbody.centerOfMass = Center_of_Mass;		
		isForwardGear=true;
		apply_gas=false;
		apply_brakes=false;
		
		platform = (int)Application.platform; 
		carscript=(CarController)transform.GetComponent("CarController");
		flag = false;
		
		// If several cameras are named "hcamera", the last one found is kept.
		for (int i = 0; i < Camera.allCameras.Length; i++) {            
            if (Camera.allCameras[i].name == "hcamera") {
                hcamera = Camera.allCameras[i];
            }
        }		
		// With the gas fraction of 0.6 this gives a motor torque of 0.6 * 15 = 9, or -9 in
		// reverse.
		enginePower = 15;
	}  
	
	public void SoundPlayOneTime()
	{
		soundPlay=false;
		soundStopFlag=true;		
	}
	
	public void SoundStop()
	{
		carIdle_audio.Stop();
		soundStopFlag=false;
		soundPlay=true;		
	}
  
	public void isGameStarted(bool temp)
	{
		isGameStart=temp;
	}

	/// <summary>
	/// Only the front colliders 0 and 1 steer; Update calls this every frame so changes that
	/// Rotation makes to steer reach the wheels.
	/// </summary>
	public void SetSteeringVal(float val)
	{
		steer=val;
		GetCollider (0).steerAngle = steer;
		GetCollider (1).steerAngle = steer;
	}
	private void playCraneSound()
	{
		// The isPlaying check lets Update call this every frame without restarting the clip.
		if(!GameObject.Find("Crane").audio.isPlaying)
		{
			GameObject.Find("Crane").audio.Play();
		}
	}
	
	private void stopCraneSound()
	{
		if(GameObject.Find("Crane").audio.isPlaying)
		{
			GameObject.Find("Crane").audio.Stop();
		}
	}

	void Update(){
		SetSteeringVal (steer);

		if (isRotateLeft) {
            playCraneSound();
			// Turns the crane base at 10 degrees per second around Y, negative for left.
			Base.transform.Rotate (0, -Time.deltaTime * 10, 0);
		}
		if (isRotateRight) {
            playCraneSound();
			Base.transform.Rotate (0, Time.deltaTime * 10, 0);
		}
		// isUp is set by downButtonCLickDown and isDown by upButtonCLickDown. isUpAnim and
		// isDownAnim alternate, so each clip plays once until the other one has played.
		if (isUp && !isUpAnim) {
			GameObject.Find("Crane").audio.Play();
			GameObject.Find ("LOD4_Anim").GetComponent<Animation>().Play ("Take 0010");
			isUpAnim = true;
			isDownAnim = false;
		}
		if (isDown && !isDownAnim) {
			GameObject.Find("Crane").audio.Play();
			GameObject.Find ("LOD4_Anim").GetComponent<Animation>().Play ("Take 0011");
			// An active first child of the bucket means it is loaded; making the stones
			// non-kinematic hands them to physics so they fall.
			if (Bucket.transform.GetChild (0).gameObject.activeInHierarchy ) {
				BucketStone [2].GetComponentInChildren<Rigidbody> ().isKinematic = false;
				BucketStone [1].GetComponentInChildren<Rigidbody> ().isKinematic = false;
				BucketStone [0].GetComponentInChildren<Rigidbody> ().isKinematic = false;
				isUpAnim = false;
				isDownAnim = true;
			} else {
				// Nothing drops from an empty bucket. Lowering can be tried again once it is raised.
				isUpAnim=false;
				isDownAnim = true;
			}
		}
		// While neither pedal is held this block is skipped entirely, so torques stay as last
		// written and the tyre meshes stop spinning.
		if(shouldPlay)
		{
			if(apply_gas)
			{
				trailer.Race=false;
				if(isForwardGear==true)
				{
					power = 0.6f;
				}else {
					power = -0.6f;
				}
			}
			else if(apply_brakes)
			{
                
				trailer.Race=true;
				rigidbody.centerOfMass = Center_of_Mass_Break;
				// Brake torque scales with the body's mass, e.g. 1500 kg gives 150.
				brake = rigidbody.mass * 0.10f;
			}
			
			power = power * enginePower * 1.0f;
			// While brake is positive all motor torque is removed so the wheels are not driven
			// against the brakes.
			if(brake > 0.0f)
			{
				GetCollider (0).brakeTorque = brake;
				GetCollider (1).brakeTorque = brake;
				GetCollider (2).brakeTorque = brake;
				GetCollider (3).brakeTorque = brake; 
				GetCollider (0).motorTorque = 0f;
				GetCollider (1).motorTorque = 0f;
				GetCollider (2).motorTorque = 0f;
				GetCollider (3).motorTorque = 0f;   
			}
			else{

				
				GetCollider (0).brakeTorque = 0f;
				GetCollider (1).brakeTorque = 0f;
				GetCollider (2).brakeTorque = 0f;
				GetCollider (3).brakeTorque = 0f;
				// Rear colliders are always driven; the front pair joins only with four-wheel
				// drive.
				GetCollider (2).motorTorque = power;
				GetCollider (3).motorTorque = power;   
				if(isFourWheelDrive)
				{
					GetCollider(0).motorTorque = power;
					GetCollider (1).motorTorque = power;
				}   
				
				
			}


			// rpm * 6 converts revolutions per minute to degrees per second, e.g. 100 rpm at a
			// 0.02 s frame turns the mesh 12 degrees.
			tyre[0].Rotate((GetCollider(0).rpm * 6f) * Time.deltaTime , 0f, 0f );	
			tyre[1].Rotate((GetCollider(1).rpm * 6f * Time.deltaTime) , 0f, 0f );	
			tyre[2].Rotate((GetCollider(2).rpm * 6f * Time.deltaTime) , 0f, 0f );	
			tyre[3].Rotate((GetCollider(3).rpm * 6f * Time.deltaTime) , 0f, 0f );
			
			
			// Collision handling comes back 0.5 seconds after timeToCollide was last recorded.
			if(Time.timeSinceLevelLoad - timeToCollide > 0.5f && !isCollisionEnable)
			{
				isCollisionEnable = true;	
			}
		}
	}
	
	public void stopAllSounds()
	{
		carIdle_audio.Stop();
	}
	
	WheelCollider GetCollider(int n)
	{
		// Looks up the component on every call; all torque writes in this class go through it.
		return wheels[n].gameObject.GetComponent<WheelCollider>();
	}
	
	void Pause(bool val)
	{
		isPaused = val;
		power = 0.0f;
		brake = 0.0f;
		apply_brakes = false;
		apply_gas = false;
		
		// Holds the car in place with a brake torque of 0.9 times its mass on all four wheels.
		GetCollider (0).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider (1).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider (2).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider (3).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider (2).motorTorque = 0f;
		GetCollider (3).motorTorque = 0f;
	}
	void SetGameOverWithCrash(bool val)
	{
		isGameOver  = val;
	}
	void OnCollisionEnter(Collision collision)
	{
		// Terrain contacts and contacts arriving while handling is off fall to the else branch,
		// which only records the time.
		if(isCollisionEnable && collision.collider.tag!="Terrain" )
        {	
			for(int i=0;i<collision.contacts.Length;i++)
			{
				ContactPoint contact = collision.contacts[i];
				if(contact.thisCollider.tag == "Collider" || contact.otherCollider.tag=="Collider")
				{
					GameObject  gplayermanager=GameObject.FindGameObjectWithTag("GamePlay");
					GamePlayScript gplay=gplayermanager.GetComponent<GamePlayScript>();
	                audio.PlayOneShot(crashsound);

				   	// Stopping at the first matching contact plays the crash sound once per
				   	// collision, however many contacts match.
				   	break;
				}
			}	
        }
        else {
            
			timeToCollide = Time.timeSinceLevelLoad;
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
		// The isGameOver check makes the game-over assignments happen only once while the contact
		// lasts.
		if(collision.collider.tag == "Terrain" && !GamePlayScript.isGameOver)
        {	
			for(int i=0;i<collision.contacts.Length;i++)
			{
				ContactPoint contact = collision.contacts[i];
				if(contact.thisCollider.tag == "Collider2" || contact.otherCollider.tag=="Collider2")
				{
					GameObject  gplayermanager=GameObject.FindGameObjectWithTag("GamePlay");
					GamePlayScript gplay=gplayermanager.GetComponent<GamePlayScript>();
					GamePlayScript.life = 0;
					GamePlayScript.isGameOver = true;
					gplay.SetGameOverWithCrash(0);
					break;
				}
			}	
        }
	}
	private bool isTouchDown()
	{
		// Only the first touch is examined.
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				return true;
			}
		}
		return false;
	}
	
	private bool isTouchMoved()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				return true;
			}
		}
		return false;
	}
	
	private bool isTouchEnded()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				return true;
			}
		}
		return false;
	}
	
	public void leftButtonCLickDown()
	{
		isRotateLeft = true;
	}
	public void leftButtonCLickUp()
	{
		isRotateLeft = false;
        stopCraneSound();
	}
	public void rightButtonCLickDown()
	{
		isRotateRight = true;
	}
	public void rightButtonCLickUp()
	{
		isRotateRight = false;
        stopCraneSound();
	}
	public void downButtonCLickDown()
	{
		isUp = true;
		// On level index 6 this also shrinks the down button and stops its animation. Invoke finds
		// leftBtnAnim by name after 5 seconds, so renaming that method breaks this.
		if (Application.loadedLevel == 6) {
			
			DownBtn.GetComponent<Animation>().enabled = false;
			DownBtn.GetComponent<RectTransform>().localScale = new Vector3 (0.7f,0.7f,0.7f);
			Invoke ("leftBtnAnim",5);
		}
	}
	public void downButtonCLickUp()
	{
		isUp = false;
	}
	public void upButtonCLickDown()
	{
		isDown =true;
	}
	public void upButtonCLickUp()
	{
		
		isDown = false;
	}

	public void leftBtnAnim()
	{
		LeftBtn.GetComponent<Animation> ().enabled = true;
	}

}
