/*
 * Turns on-screen touch controls into input flags and axes that other player components read.
 * Start subscribes private handlers to the ControllerPanel singleton's controls. Each press
 * handler sets its flags and the matching release handler clears them, so most flags stay true
 * while the control is held. Fire drags and the touch pad both write lookX and lookY, and either
 * one ending zeroes them.
 */
using UnityEngine;

public class InputControl : MonoBehaviour
{
	[HideInInspector]
	public bool backHold, bulletTimePress, deadzonePress, fireHold, fireModePress, firePress, forwardHold, grenadeHold, helpPress, holsterPress,
				jumpHold, jumpPress, leftHold, movePress, moveHold, reloadPress, rightHold, selectGrenPress, selectNextPress, selectPrevPress, 
				sprintHold, throwHold, useHold, usePress, usePressUp, zoomHold, zoomPress;
	[HideInInspector]
	public float lookX, lookY, moveX, moveY, moveXButton, moveYButton;
	[Tooltip("Minimum input amount to ignore (helps with worn-out joysticks that don't return to center).")]
	public float deadzone = 0.2f;
	[HideInInspector]
	public bool IszoomPress;
	[HideInInspector]
	public bool newaddhp;
	[HideInInspector]
	public FrontSight frontSight;
	private Vector2 lookInput;
	private Vector2 moveInput;
	private bool xbdpDstate;
	private bool xbdpLstate;
	private bool xbdpRstate;
	private bool xbdpUstate;
	private bool JkType;
	// Initialization
	
	void Start ()
	{
		// Needs an object named FrontSight in the scene, since the fire, aim and move handlers
		// dereference this reference.
		frontSight = GameObject.Find("FrontSight").GetComponent<FrontSight>();
		ControllerPanel._Instance.Aim.onDown.AddListener(OnAimDown);
		ControllerPanel._Instance.Aim.onUp.AddListener(OnAimUp);
		ControllerPanel._Instance.Jump.onDown.AddListener(OnJumpDown);
		ControllerPanel._Instance.Jump.onUp.AddListener(OnJumpUp);
		ControllerPanel._Instance.Reload.onDown.AddListener(OnReloadDown);
		ControllerPanel._Instance.Reload.onUp.AddListener(OnReloadUp);
		ControllerPanel._Instance.AddBlood.onDown.AddListener(AddBloodDown);
		ControllerPanel._Instance.Switch.onDown.AddListener(OnSwitchDown);
		ControllerPanel._Instance.Switch.onUp.AddListener(OnSwitchUp);
		ControllerPanel._Instance.Grenade.onDown.AddListener(GrenadeDown);
		ControllerPanel._Instance.Grenade.onUp.AddListener(GrenadeUp);
		ControllerPanel._Instance.TouchPad.onMove.AddListener(OnPad);
		ControllerPanel._Instance.TouchPad.onMoveEnd.AddListener(OnPadUp);
		ControllerPanel._Instance.Fire.onTouchStart.AddListener(OnFireDown);
		ControllerPanel._Instance.Fire.onMove.AddListener(OnFirePressed);
		ControllerPanel._Instance.Fire.onMoveEnd.AddListener(OnFireUp);
		ControllerPanel._Instance.Fire.onTouchUp.AddListener(FireOver);
	}

	void FireOver()
    {
		frontSight.FrontSightState = false;
		firePress = false;
		fireHold = false;
	}
	/// <summary>
	/// Dragging on the fire control aims while firing by writing its vector straight into the look
	/// axes.
	/// </summary>
	void OnFirePressed(Vector2 LookInput)
    {
		lookX = LookInput.x;

		
		lookY =LookInput.y;
	}
	void OnFireUp()
	{
		lookX = 0;
		lookY = 0;
	}
	
	void OnFireDown()
	{
		frontSight.FrontSightState = true;
		firePress = true;
		fireHold = true;
	}
	
	void GrenadeUp ()
	{
		grenadeHold = false;
	}
	
	
	void GrenadeDown ()
	{
		grenadeHold = true;
	}
	
	void OnSwitchUp()
	{
		selectNextPress = false;
	}

	void OnSwitchDown()
	{
		selectNextPress = true;
	}
	void OnPadUp() {
        lookX = 0;
        lookY = 0;
    }


	void OnPad (Vector2 LookInput)
	{
		lookX = LookInput.x;
		// Vertical look from the pad is halved, so a pad value of (0.8, 0.8) gives lookX 0.8 and
		// lookY 0.4.
		lookY = LookInput.y/2;


	}
	
	/// <summary>
	/// Only sets newaddhp; nothing in this class clears it.
	/// </summary>
	void AddBloodDown ()
	{
		newaddhp = true;
	}
	
	void OnReloadUp ()
	{
		reloadPress = false;
	}

    void OnReloadDown ()
	{
		reloadPress = true;
	}

	
	void OnJumpUp ()
	{
		jumpPress = false;
		jumpHold = false;
	}
	
	
	void OnJumpDown ()
	{
		jumpPress = true;
		jumpHold = true;
	}
	
	
	void OnAimUp ()
	{
		zoomHold = false;
		zoomPress = false;
	}
	
	/// <summary>
	/// Each press flips IszoomPress, hiding the front sight on odd presses and showing it again on
	/// even ones; OnAimUp does not undo this.
	/// </summary>
	void OnAimDown ()
	{
		zoomPress = true;
		zoomHold = true;
		if (!IszoomPress)
		{
			IszoomPress = true;
			
			frontSight. gameObject.SetActive(false);
		}
		else
		{
			IszoomPress = false;
			
			frontSight.gameObject.SetActive(true);
		}
	}
	
	public void OnMoveUp ()
	{
		frontSight.FrontSightState = false;
		moveX = 0;
		moveY = 0;
	}

	public void OnMove (Vector2 MoveInput)
	{
frontSight.FrontSightState = true;
        moveInput = new Vector2(Input.GetAxis( "Horizontal" ), Input.GetAxis( "Vertical" ));
		
		
		// Deadzone rescale: below the deadzone the input becomes zero, and above it the range from
		// deadzone to 1 maps to 0 to 1. With deadzone 0.2 and magnitude 0.6, the result has
		// magnitude (0.6 - 0.2) / 0.8 = 0.5.
		if (moveInput.magnitude < deadzone)
		{
			moveInput = Vector2.zero;
		}
		else
		{
			moveInput = moveInput.normalized * ((moveInput.magnitude - deadzone) / (1 - deadzone));
		}

		// The axes come from the passed MoveInput, with each component clamped to -1..1, so (1.5,
		// -0.3) gives moveX 1 and moveY -0.3.
		moveX = Mathf.Clamp (MoveInput.x, -1, 1);
		moveY = Mathf.Clamp (MoveInput.y, -1, 1);

	}

	public void OnMoveDown()
	{

    }
}
