/*
 * Scrolls this object sideways as a menu under touch or mouse drags, with inertia, rubber-band
 * limits between gridEnd and 0, and taps that raycast and raise IconPressedEvent. Input sets
 * controllerPoint and then calls begin, move and stop in that order; begin records the offset and
 * start point the other two rely on. move only sets velocity. Update, which runs once UIEnabled is
 * set, applies velocity to x, damps it and springs x back inside the limits after release. Start
 * restores the last saved x from StateController.
 */
using UnityEngine;

public class MultiControlEvent : MonoBehaviour 
{
	/* Static Variables */
	public static event IconPressedHandler IconPressedEvent;
	/* Public Varaibles */
	public Camera MyCam;
	/// <summary>
	/// At 2 on a 1000 px wide screen, moving more than 20 px turns a tap into a drag.
	/// </summary>
	public float tapThresholdPercent = 2.0f;

	public delegate void IconPressedHandler (GameObject go);
	
	/* Private Varables */

	private Vector3 screenSpace;
	private Vector3 offset;

	private Vector2 controllerStartPoint;

	private Vector3 controllerPoint;

	private float velocity;

	private bool isTap;
	private bool isMoving = false;

	/// <summary>
	/// This is the left scroll limit; 0 is the right limit.
	/// </summary>
	public float gridEnd = 0;

	private Vector3 origPos;


	private bool UIEnabled = false;

	//------------------------------------------
	// Initialization
	//------------------------------------------

	void Start () 
	{
		Vector3 pos = transform.position;
		pos.x = StateController.GetMainMenuX();
		// At x == -15, input waits for Splash to finish. Otherwise it is enabled only if the
		// splash was already shown; if not, Update stays idle.
		if ( pos.x == -15)
		{
			Splash.SplashCompleteEvent += this.SplashComplete;
		}
		else if(StateController.HasShownSplash) 
		{
			this.EnableUI();
		}
		transform.position = pos;
		

		float screenAspect = (float)Screen.width / (float)Screen.height;
		// Example: at 16:9, 1.78 * 6 is about 10.7, so a gridEnd of -20 becomes about -9.3.
		gridEnd = gridEnd + screenAspect * 6.0f;

		// This resumes a drag for a finger already on the screen when the scene starts.
		if ( Input.touchCount == 1 && 
			Input.touches[0].phase != TouchPhase.Ended && 
			Input.touches[0].phase != TouchPhase.Canceled )
		{
			begin();
		}
	}

	private void EnableUI ()
	{
		UIEnabled = true;
	}
	
	private void SplashComplete()
	{
		this.EnableUI ();
		Splash.SplashCompleteEvent -= this.SplashComplete;

		// Update computes x - velocity*dt, so a negative velocity pushes the menu toward positive
		// x, gliding it in after the splash.
		velocity = -43.0f;
	}


	//-------------------------------------
	// Control Loop
	//-------------------------------------

	void begin()
	{
		screenSpace = MyCam.WorldToScreenPoint(transform.position);
		// The offset keeps the grabbed point under the pointer instead of snapping the object's
		// centre to it.
		offset = transform.position - MyCam.ScreenToWorldPoint(new Vector3(controllerPoint.x, controllerPoint.y, screenSpace.z));

		controllerStartPoint = controllerPoint;
		isTap = true;
		isMoving = true;
	}

	void move()
	{
		if(isMoving)
		{
			if ( isTap )
			{
				float tapDistance = Vector2.Distance( controllerStartPoint, controllerPoint );

				if ( tapDistance > Screen.width * (tapThresholdPercent/100f ) )
				{
					isTap = false;
				}
			}
			else 
			{
				Vector3 curScreenSpace = new Vector3(controllerPoint.x, controllerPoint.y, screenSpace.z);
				Vector3 curPosition = MyCam.ScreenToWorldPoint(curScreenSpace) + offset;
				
				// The velocity is chosen so that Update's x - velocity*dt lands exactly on
				// curPosition in the same frame.
				velocity = (transform.position.x - curPosition.x) / Time.deltaTime;
	
				// This should compute possition, with prefect bounds detection, once a frame
				float pos = transform.position.x - velocity * Time.deltaTime;
				// Past 0 the target is square-rooted to resist the drag, e.g. 4 becomes 2 and 9
				// becomes 3. Past gridEnd the same is mirrored around gridEnd.
				if(pos > 0)
				{
					pos = Mathf.Pow(pos, 0.5f);
					velocity = (transform.position.x - pos ) / Time.deltaTime;
				}
				else if(pos < gridEnd)
				{
					float p = gridEnd - pos;
					pos = -Mathf.Pow(p, 0.5f) + gridEnd;
					velocity = (transform.position.x - pos ) / Time.deltaTime;
				}

			}
		}
	}

	void stop() 
	{
		isMoving = false;
		// Only a tap raycasts. The ray starts 10 units in front of the camera along +z, and every
		// collider hit raises the event after the menu x is saved for Start to restore.
		if (isTap) 
		{
			float z = 10.0f;
			Vector3 worldClickPoint = MyCam.ScreenToWorldPoint(new Vector3(controllerPoint.x,controllerPoint.y, z));
			Debug.DrawLine(worldClickPoint, worldClickPoint + (Vector3.forward *10), Color.red, 2.0f);
			Ray ray = new Ray(worldClickPoint, Vector3.forward * 10);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			foreach(RaycastHit hit in hits){
				StateController.SetMainMenuX(this.transform.position.x);
				IconPressedEvent(hit.collider.gameObject);
			}
			isTap = false;
		}
	}

	//-------------------------------------
	// User Callbacks
	//-------------------------------------

	public void OnMouseDown()
	{
		controllerPoint = Input.mousePosition;
		begin();
	}
	
	public void OnMouseDrag()
	{
		controllerPoint = Input.mousePosition;
		move();

	}

	public void OnMouseUp()
	{
		controllerPoint = Input.mousePosition;
		stop();
	}



    //--------------------------------
    // Update
    //--------------------------------

    void Update()
    {
        if (UIEnabled)
        {
            if (Input.touchCount == 1)
            {
                controllerPoint = Input.touches[0].position;

                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    begin();
                }
                else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                {
                    stop();
                }
                else if (Input.touches[0].phase == TouchPhase.Moved || isMoving)
                {
                    move();
                }
            }
            // A second finger ends the drag so pinches are not read as scrolls or taps.
            if (Input.touchCount > 1 && isMoving)
            {
                // Clearing isTap first stops stop() from treating the release as a tap.
                isTap = false;
                stop();
            }

            float pos = transform.position.x - velocity * Time.deltaTime;
            /* 
             * velocity drop off performed smooth by this, sutracting a mutiple of each frame
             * */
            velocity *= 1 - Time.deltaTime * 3.0f;

            // Forse stop velocity if it is really small and skips frames when flicking the screen.
            if (velocity < 3 * Time.deltaTime && velocity > -3 * Time.deltaTime)
            {
                velocity = 0;
            }

            // not moving and not at 0; snap back to 0.
            if (!isMoving)
            {
                if (pos > 0)
                {
                    // Each frame cuts the overshoot past 0 by 25*dt, about 42% at 60 fps. Clamping
                    // velocity at -150 limits how far momentum can push it further out.
                    pos *= 1 - Time.deltaTime * 25;

                    velocity = Mathf.Max(velocity, -150f);
                    if (pos < 0)
                    {
                        pos = 0;
                    }
                }
                else if (pos < gridEnd)
                {
                    // This mirrors the right-edge spring-back, measured from gridEnd.
                    float steps = pos - gridEnd;

                    pos = steps * (1 - Time.deltaTime * 25) + gridEnd;

                    velocity = Mathf.Min(velocity, 150f);

                    if (pos > gridEnd)
                    {
                        pos = gridEnd;
                    }
                }
            }

            transform.position = new Vector3(pos, transform.position.y, transform.position.z);


        }
	}


}
