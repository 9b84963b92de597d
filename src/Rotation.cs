/*
 * Turns a drawn on-screen steering wheel into the car's steer value. In the macOS and Windows
 * editors it reads the Horizontal axis and the mouse; on other platforms it reads touches inside
 * steeringRect2. OnDown records the starting angle around the wheel centre, OnDrag adds each
 * change in angle to total, and OnUp sets isMouseUp so Update eases total back toward zero. total,
 * held within ±270 degrees, is divided by CarController.divider to set steer, and OnGUI draws the
 * texture rotated by total.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
	public Camera hcamera;
	private bool flag;
	
	private bool isMouseUp;
	
	/// <summary>
	/// steeringRect is where the wheel texture is drawn; steeringRect2 is the larger area that
	/// accepts touches.
	/// </summary>
	private Rect steeringRect,steeringRect2;
	public Texture2D texture_steering;	
	float stx, sty;	
	private CarController carScript;
	private Vector2 p1;
	private Vector2 p2;
	private float angle2;
	private float angle1;
	
	/// <summary>
	/// When false the wheel is not drawn, but input still steers.
	/// </summary>
	public static bool stopsteer = true;
	
	/// <summary>
	/// Accumulated wheel rotation in degrees; positive means clockwise turning.
	/// </summary>
	public float total;   
	private float prevtotal;
	private bool isClockwise;
	
	private bool isPaused;
	
	int Platform ;
	
	private RaycastHit hit,hit2;
	
	void Pause(bool val)
	{
		isPaused = val;
	}
	
	// Use this for initialization
	void Start () {
		sty = Utils.getY(200);
		stx = Utils.getX(20);
		
		flag = false;
		carScript = (CarController)transform.GetComponent("CarController");
		
		steeringRect = new Rect(stx, sty, Utils.getX(texture_steering.width), Utils.getX(texture_steering.height));
		steeringRect2 = new Rect(0, sty - 30, Utils.getX(texture_steering.width + 60), Utils.getY(texture_steering.height + 140));
		
		this.Platform = (int)Application.platform;
        carScript = (CarController)transform.GetComponent("CarController");
        sty = Utils.getY(200);
        stx = Utils.getX(20);
		
		for ( int i = 0; i < Camera.allCameras.Length; i++ )
		{
			if ( Camera.allCameras[i].name == "hcamera" )
			{
				hcamera = Camera.allCameras[i];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!isPaused)
		{
			Ray ray;
			int touchCount = Input.touchCount;
			ray = hcamera.ScreenPointToRay(Input.mousePosition);
			// In the macOS and Windows editors the mouse and the Horizontal axis steer.
			if(Platform == (int)RuntimePlatform.OSXEditor || Platform == (int)RuntimePlatform.WindowsEditor)
			{
				if (Input.GetAxis("Horizontal") > 0) 
				{
                    isMouseUp = false;
                    // Each frame the key is held adds axis * 8 degrees, e.g. full right adds 8 per
                    // frame, before the divider is applied.
                    total+= Input.GetAxis("Horizontal")*8;
                    carScript.steer = total/ carScript.divider;						
				}
				if(Input.GetAxis ("Horizontal") < 0)
				{
					isMouseUp = false;
                    total+= Input.GetAxis("Horizontal")*8;
                    carScript.steer = total/ carScript.divider;	
				}
				else if (Input.GetAxis("Horizontal")==0) {
					// Once the key is released the wheel returns to centre, unless the mouse holds it.
					isMouseUp = !Input.GetMouseButton(0);
				}
				if(Input.GetMouseButtonDown(0))
				{
					OnDown(new Vector2(Input.mousePosition.x,Input.mousePosition.y));	
				}
				if(Input.GetMouseButton(0))
				{
					OnDrag(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
				}
				else if(Input.GetMouseButtonUp(0))
				{
     
					OnUp();
				}
			}
			else{
				if(touchCount == 0)
				{
					// With no fingers down the wheel starts returning to centre.
					OnUp();
				}
				for(int i=0; i<Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					ray = hcamera.ScreenPointToRay(touch.position);
					
					// A grab only starts inside steeringRect2, and drags are ignored once the
					// finger leaves it.
					if(touch.phase == TouchPhase.Began && isInBounds(touch.position))
					{
						OnDown(touch.position);
						// Only the finger that began on the wheel can release it when it ends or is
						// cancelled. Its index shifts as other fingers lift, its fingerId does not.
						steeringFingerId = touch.fingerId;
					}
					
					if(touch.phase == TouchPhase.Moved && isInBounds(touch.position))
					{
						OnDrag(touch.position);
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						if(touch.fingerId == steeringFingerId)
						{
							OnUp();
						}
					}
					else if(touch.phase == TouchPhase.Canceled)
					{
						if(touch.fingerId == steeringFingerId)
						{
							OnUp();
						}
					}
				}
			}
			// Moves total toward zero by Utils.getX(14) each frame and snaps to zero when it
			// overshoots, which also ends the return.
			if(isMouseUp == true)
			{
                
                if (total>0)
				{

                    total = total -  Utils.getX(14);
					if(total < 0)
					{
						total = 0;isMouseUp = false;                           
					}
					carScript.steer = total/ carScript.divider;
				}

				else if (total < 0)
				{
					total = total + Utils.getX(14);    
					if(total > 0)
					{
						total = 0;isMouseUp = false;                        
					}
					carScript.steer = total / carScript.divider;
				}
			}

		}			
	}
	
	private bool isInBounds(Vector2 position)
	{
		// Touch y counts from the bottom while GUI rects count from the top, e.g. with height 1080
		// a touch at y 100 is tested at 980.
		Vector2 newPos = new Vector2(position.x,Screen.height - position.y);
		return steeringRect2.Contains(newPos);
	}
	int steeringFingerId;
	void OnDown(Vector2 touch)
	{
		isMouseUp = false;
		p1 = touch;
        // The wheel centre is converted to bottom-up screen coordinates so it matches the touch
        // position it is compared with.
        angle1 = GetAngleOfLineBetweenTwoPoints(new Vector2(stx + steeringRect.width / 2, Screen.height - sty - steeringRect.height / 2),p1);
    }
    public void SetSteeringVal(float val)
	{
       total = val; 
	}
	/// <summary>
	/// Atan2 angles lie in (-180, 180]; the change is added only when both readings lie on the same
	/// side of the centre's horizontal line, so a step that crosses the line adds nothing. Example:
	/// 30 to 20 adds +10, and -30 to -40 also adds +10, so clockwise motion raises total.
	/// </summary>
	void OnDrag(Vector2 touch)
	{		
		angle2 = GetAngleOfLineBetweenTwoPoints(new Vector2(stx + steeringRect.width / 2, Screen.height - sty - steeringRect.height / 2),touch);
        // Clamping happens before this step's change is added, so total can pass 270 briefly until
        // the next clamp here or in OnGUI.
        if(total > 270)
		{
			total = 270;
		}
		if(total < -270)
		{
			total = -270;
		}
		int angle11 = (int)angle1;
		int angle22 = (int)angle2;
		if(angle11  != angle22)
		{    
			if(angle11 < 0 && angle22 < 0)
			{
                
				total = total + Mathf.Abs(angle22) - Mathf.Abs(angle11);
				carScript.steer = total / carScript.divider;
			}
			if(angle11 > 0 && angle22 > 0)
			{
       
				total = total + Mathf.Abs(angle11) - Mathf.Abs(angle22);
				carScript.steer = total / carScript.divider;
			}
			if(total >= prevtotal)
			{
				isClockwise = true;
			}
			else if (total <= prevtotal)
			{
				isClockwise = false;
			}
			prevtotal = total;
		}
		// Each drag is measured from the previous sample, not from where the grab began.
		angle1 = angle2;
		p1 = touch;
	}
	void OnUp()
	{

			angle1 = angle2;
			isMouseUp = true;
	}
	
	/// <summary>
	/// Returns degrees measured counter-clockwise from the +x axis, with y pointing up.
	/// </summary>
	float GetAngleOfLineBetweenTwoPoints(Vector2 p1, Vector2 p2)
	{
		float xDiff = p2.x - p1.x;
		float yDiff = p2.y - p1.y;
		return Mathf.Atan2(yDiff, xDiff) * Mathf.Rad2Deg;
	}
	
	void OnGUI()
	{
		if(transform != null)
        {
            if(total>270)
            {
                total=270;
            }
            if(total<-270)
			{
				total=-270;
			}

			GUI.color = new Color32(255,255,255,150);
            GUI.depth = 2;
            GUI.color = new Color32(255, 255, 255, 255); 
        
        
			// The pivot uses top-down GUI coordinates, so unlike OnDown no y flip is needed.
			GUIUtility.RotateAroundPivot(total, new Vector2(stx + steeringRect.width / 2,sty + steeringRect.height / 2));
			if(stopsteer)
			{
                GUI.DrawTexture (steeringRect,texture_steering);
			}
		}
	}
	
	
}
