using UnityEngine;
using System.Collections;

/// <summary>
/// A radial value picker shown over the chosen cell. It picks a sector by the angle and distance of
/// the press from the cell centre.
/// </summary>
public class CGUIWheel : MonoBehaviour
{
    /// <summary>
    /// Gets the integer of the current selected region of the wheel.
    /// </summary>
    public int SelectedInteger
    {
        get { return selInteger; }
    }
    /// <summary>
    /// The CCell script of current cell which owns this GUI Wheel.
    /// </summary>
    public CCell CurrentCell
    {
        get
        {
            // This is null while no cell is active; Enabled(true) dereferences it, so a cell must
            // be set first.
            if (cntCellObj != null)
                return cntCellObj.GetComponent<CCell>();
            return null;
        }
    }

    /// <summary>
    /// A GUI object which represents a region of the GUIWheel object. This array
    /// will contain all parts of this object, if a number of 2N parts is used.
    /// </summary>
    public GameObject[] parts;

    /// <summary>
    /// A GUI object which represents the director carret of the GUIWheel object.
    /// </summary>
    public GameObject carret;

    /// <summary>
    /// The GUI camera used to render this 2D object in the world.
    /// </summary>
    public Camera cShapeGUIcamera;

    /// <summary>
    /// The main camera of the scene.
    /// </summary>
    public GameObject mainCamera;

    /// <summary>
    /// The selected integer of the GUIWheel
    /// </summary>
    int selInteger;

    /// <summary>
    /// If true, the user is currently pointing the GUIWheel object. Pointing means
    /// that the mouse is over the GUIWheel.
    /// </summary>
    public bool isHovering;

    /// <summary>
    /// If true, the user pressed and held down the mouse button after onHover is 
    /// true.
    /// </summary>
    public bool isDown;

    /// <summary>
    /// If true, the current GUIWheel object can be a selectable choice.
    /// </summary>
    public bool isSelectable;

    /// <summary>
    /// Holds the reference for the current cell which owns this GUIWheel object.
    /// </summary>
    public GameObject cntCellObj;

    /// <summary>
    /// The cooldown time lapse between each choice selection process.
    /// </summary>
    public float coolDownTime;

    /// <summary>
    /// The size of the outer circle radius.
    /// </summary>
	private static float OUTER_RADIUS;

	/// <summary>
	/// The size of the inner circle radius.
	/// </summary>
	private static float INNER_RADIUS;

	/// <summary>
	/// The offset value for the y position.
	/// </summary>
	private static float OFFSET_Y;

	/// <summary>
	/// The boolean use to determine if the game will run in a mobile plaftorm.
	/// </summary>
	public bool mobile;

    Vector3 mousePos2 = Vector3.zero;

    /// <summary>
    /// Custom ray for the logic of this class.
    /// </summary>
    Ray _ray;

    /// <summary>
    /// Custom hit for the logic of this class.
    /// </summary>
    RaycastHit _hit;

    /// <summary>
    /// Custom timer for the logic of this class.
    /// </summary>
    float _time;

    /// <summary>
    /// If true, the waiting lapse of time (cooldown time) begins.
    /// </summary>
    bool bCoolDown;

	/// <summary>
	/// If true, the wheel is pushed into the screen.
	/// </summary>
	bool wheelEnabled;

    void Awake()
    {
		/// Initializes the platform as the mobile if it makes sence.
		if(Application.platform == RuntimePlatform.IPhonePlayer || 
		   Application.platform == RuntimePlatform.Android)
        {
			mobile = true;
        }
        /// Initialize all flag and other helper variables to some default values.
		if(mobile)
		{
			// The mobile radii are the desktop ones (1.0 and 0.4) scaled by the same 1.5 as the
			// transform.
			transform.localScale = new Vector3(1.5f,1.5f,1.5f);
			OUTER_RADIUS = 1.5f;
			INNER_RADIUS = 0.60f;
		}
		else
		{
			transform.localScale = new Vector3(1,1,1);
			OUTER_RADIUS = 1.0f;
			INNER_RADIUS = 0.4f;
		}
		
		// This is read from the wheel's scene position before the wheel is ever moved, and is
		// later used as the height of the wheel above each cell.
		OFFSET_Y = transform.position.y;
        selInteger = 0;
        isHovering = false;
        isDown = false;
        isSelectable = true;
        cntCellObj = null;

        wheelEnabled = false;
        
        /// This object must be off in the beginning.
        Enabled(false);
    }
    void Update()
    {
        /// if the mouse is over the current GUIWheel...
        if(isHovering)
        {
            // Input is ignored while GameManager.firstPush is set. A coroutine is started on every
            // such frame, and each one clears the flag 0.05 s later.
            if(GameManager.firstPush)
            {
                StartCoroutine(clearFirstPushLater());
            }
            
            /// Work on the GUIWheel only if the GUIWheel is not pushed (at the
			/// moment of selecting a random number to fill a tile).
            if(!GameManager.firstPush)
            {
	            /// Initialize a ray and get some hit information for this logic.
				if(mobile)
				{
					// With no touch, the last known position is reused.
					if(Input.touchCount > 0)
	    				mousePos2 = Input.GetTouch(0).position;
				}
				else
	                mousePos2 = Input.mousePosition;
	            
	            // The ray comes from the GUI camera and is tested only against this wheel's
	            // collider, up to 10 units.
	            _ray = cShapeGUIcamera.ScreenPointToRay(mousePos2);

	            /// if the mouse is over a region of the GUIWheel, and the mouse
	            /// button 0 is pressed...
	            if(GetComponent<Collider>().Raycast(_ray, out _hit, 10))
	            {
	                if(_hit.transform.GetComponent<Collider>() == 
	                    transform.GetComponent<Collider>())
					{
						if(Input.GetMouseButtonDown(0))
						{
							isDown = true;
							SelectSection();
							wheelEnabled = false;
						}
						else
							isDown = false;
					}
	            }
	            
	            // wheelEnabled stops Enabled(true), and its camera shift, from repeating every
	            // frame.
	            if(!wheelEnabled)
	                Enabled(true);
            }
        }
        
        /// if the cooldown time lapse begins...
        if(bCoolDown)
        {
            // The cooldown is started by RestartState; selection is allowed again once
            // coolDownTime has passed.
            _time += Time.deltaTime;
            if(_time >= coolDownTime)
            {
                _time = 0;
                isSelectable = true;
                bCoolDown = false;
            }
        }
    }

    private IEnumerator clearFirstPushLater()
    {
        yield return new WaitForSeconds(0.05f);
        GameManager.firstPush = false;
    }

    /// <summary>
    /// Toggles the visibility state for the whole GUIWheel object. If flag is true,
    /// the GUIWheel becomes visible and ready to be operated. Otherwise, the
    /// GUIWheel will be hidden.
    /// </summary>
    /// <param name="flag">
    /// The boolean value to be set on the GUIWheel object.
    /// </param>
    public void Enabled(bool flag)
    {
        /// enable all parts to be visible in the future and disable the choice
        /// selection process.
        if (flag)
        {
            isSelectable = false;

			/// if the current cell is one border cell in the board and the
			/// game service is mobile...
			if(CurrentCell.boardCoord.x == 4 && mobile)
			{
				// On mobile, a cell at board x 4 or -4 moves the main camera one unit towards that
				// side and the wheel one unit back towards the centre.
				mainCamera.transform.position = new Vector3(1.0f, 0.0f, -5.0f);
				transform.position += new Vector3(-1.0f, 0.0f, 0.0f);
			}

			if(CurrentCell.boardCoord.x == -4 && mobile)
			{
				mainCamera.transform.position = new Vector3(-1.0f, 0.0f, -5.0f);
				transform.position += new Vector3(1.0f, 0.0f, 0.0f);
			}

            wheelEnabled = true;
        }
        /// otherwise, return the GUIWheel to its default state.
        else if(!GameManager.secondPush)
		{
			// While GameManager.secondPush is set, hiding leaves the camera and the wheel where
			// they are.
			mainCamera.transform.position = new Vector3(0.0f, 0.0f, -5.0f);
			// x = 12 is past the cell centres, which span -4.2 to 4.2.
			transform.position = new Vector3(12.0f, 0.0f, transform.position.z);
		}

        /// iterate to all parts .
        foreach (GameObject G in parts)
        {
            G.GetComponent<Renderer>().enabled = flag;
        }
        /// change the state of the director carret.
        carret.GetComponent<Renderer>().enabled = flag;
    }
    /// <summary>
    /// Sets the GUIWheel on the reference of a specific cell.
    /// </summary>
    /// <param name="cellObj">
    /// A reference of a cell board.
    /// </param>
    public void ActivateSelectionOf(GameObject cellObj)
    {
        cntCellObj = cellObj;
        // The wheel is centred on the cell, raised by OFFSET_Y, and keeps its own depth.
        Vector3 offset = new Vector3(cntCellObj.transform.position.x, 
            cntCellObj.transform.position.y + OFFSET_Y, this.transform.position.z);
        transform.position = offset;

        /// start the wheel selection process.
        isSelectable = true;
        isHovering = true;
    }
    /// <summary>
    /// Restarts the state of the current GUIWheel object.
    /// </summary>
    public void RestartState()
    {
        selInteger = 0;
        cntCellObj = null;
        isDown = false;
        isHovering = false;
        isSelectable = false;
        // isSelectable comes back only after coolDownTime. Enabled(false) never reads CurrentCell,
        // so cntCellObj may already be null.
        bCoolDown = true;
        Enabled(false);
        _time = 0;
        wheelEnabled = false;
    }

    /// <summary>
    /// Initialize all parts of the GUIWheel object in their correct colors. 
    /// </summary>
    /// <param name="colors">
    /// An array of colors to set all parts of the GUIWheel in their correct
    /// ones.
    /// </param>
    public void SetColors(Color[] colors)
    {
        /// set each part in its proper color.
        for (int i = 0; i < colors.Length; i++)
        {
            // parts[0] keeps its own colour and colors[i] goes to parts[i + 1], so parts needs
            // colors.Length + 1 entries.
            parts[i + 1].GetComponent<Renderer>().
                material.color = colors[i];
        }
    }

    /// <summary>
    /// Verifies if the mouse is selecting with its cursor a region of the 
    /// GUIWheel object. This function uses some vector algebra and some
    /// magnitudes comparison to proper verify this condition.
    /// </summary>
    private void SelectSection()
    {
        Vector3 mousePos = Vector3.zero;
		if(mobile)
		{
			if(Input.touchCount > 0)
    			mousePos = Input.GetTouch(0).position;
		}
		else
			mousePos = Input.mousePosition;
		
        Vector3 dis = Camera.main.WorldToScreenPoint(transform.position);
        // The press is unprojected at the wheel's screen depth so it lands in the wheel's plane.
        Vector3 mouse = new Vector3(mousePos.x, mousePos.y, dis.z);
        Vector3 mov = Camera.main.ScreenToWorldPoint(mouse);

        // Distance is measured from the cell centre, not from the wheel's own position.
        Vector2 center = new Vector2(cntCellObj.transform.position.x,
            cntCellObj.transform.position.y);
        Vector2 point = new Vector2(mov.x, mov.y);
        point -= center;

        // Only the ring between the radii picks a value: 0.4 to 1.0 on desktop, 0.6 to 1.5 on
        // mobile.
        if (point.magnitude >= INNER_RADIUS && point.magnitude <= OUTER_RADIUS)
        {
            float th = Mathf.Atan2(point.y, point.x);
            selInteger = GetIntegerOfAngle(th);     
        }
        else
        {
            // A press inside the inner circle sets secondPush; any press outside the ring yields
            // -1.
            if(point.magnitude <= INNER_RADIUS && !GameManager.secondPush)
            {
                GameManager.secondPush = true;
            }
            selInteger = -1;
        }

        /// after selecting a region, stop this selection process.
        isHovering = false;
        isSelectable = false;
        wheelEnabled = false;
    }
    /// <summary>
    /// Returns the integer of current shape GUIWheel, based on the angle passed
    /// as parameter.
    /// </summary>
    /// <param name="theta">
    /// The angle to capture the integer.
    /// </param>
    /// <returns>
    /// The integer of current shape GUIWheel.
    /// </returns>
    private int GetIntegerOfAngle(float theta)
    {
        /// initialize main variables.
        int n = parts.Length / 2;
        int i = 0;
        // With 18 parts n is 9, so sectors are pi/9 (20 degrees) wide, and the angle is rotated
        // back by offset, 40 degrees.
        float low, offset = 2 * (Mathf.PI / n);
        // Atan2 returns -pi to pi, so a negative result is wrapped into 0 to 2pi. A press straight
        // above gives 90 - 40 = 50 degrees, sector 2; straight right gives -40, wrapped to 320,
        // sector 16.
        float varTheta = theta - offset;

        /// This condition is needed to allow the algorithm to work correctly when
        /// using the 3th part. In this case, its left boundary lies between 
        /// 11*pi/3 <=theta<13*pi/3 
        if (varTheta < 0)
            varTheta = 2 * Mathf.PI + theta - offset;

        /// iterates all angle limits according to the number of shape parts.
        low = 0.0f;
        while (low < Mathf.PI * 2)
        {
            if(varTheta >= low && varTheta < low + Mathf.PI/n)
            {
                return i;
            }
            i++;
            low += Mathf.PI/n;
        }
        // Sectors run from 0 to 2n - 1, and 0 is also the fallback when none matches.
        return 0;
    }
}
