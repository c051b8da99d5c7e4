using UnityEngine;

public partial class PlayerScript : MonoBehaviour 
{
	//The Antana Transform, is attached to the head, and controls the antenas.
	public Transform antenaTransform;
	//The jaw is moved by look velocity only, with no head bob term.
	public Transform jawTransform;
	//This is the transform that controls the camera. This is the one that gets its FOV changed.
	public Transform playerCamera;
	//This is used to limit how much the head can swivel versus the antenas
	public float headSwivelAmount = 1f;
	CharacterController controller;
	public float gravity = 9.8f;
	
	public float xLookSpeed = 60f;
	public float yLookSpeed = 60f;
	public float lookSensitivity = 0.5f;
	public float maxYLook = 80f;
	public float lookSmooth = .2f;
		
	
	public float headbobAmout = .2f;
	//This is used to show how much the antennae bobs. It's kinda useful to keep low, because it usually works best just bobbing a little bit. 
	public float headbobAntenaAmount = 0.1f;
	//Bobbing speed.
	public float headbobSpeed = 1f;
	//THe bobbing speed goes fast, so we'll want a little time on the ground before bobbing again. 
	public float trackOnGround = .3f;
	
	//used to track bobbing
	float currentHeadbob = 0f;
	
	//Used for look control
	float targetYLook = 0f;
	float targetXLook = 0f;
	
	//Tracked look control
	float currentYLook = 0f;
	float currentXLook = 0f;
	
	//All controlled by how much the user looks horizontally and vertically.
	public float xAntenaMovement = .5f;
	public float yAntenaMovement = .5f;
	
	public float xJawMovement = .5f;
	public float yJawMovement = .5f;
	
	//Used for movement
	public float forwardWalkSpeed = 5f;
	public float sideWalkSpeed = 1f;
	//When does the character stop moving. 0 is almost instant, 1 takes more time
	public float walkSmooth = 1f;
	
	Vector3 targetHorizontalMovement;
	Vector3 horizontalMovement;
	//Make SmoothDamp work
	Vector3 movementV;
	
	//SmoothDamp stuff for lookControl
	float lookXV;
	float lookYV;
	
	//Used to track vertical speed
	float verticalSpeed = 0;
	
	//FOV
	float fov;
	
	//Pause menu stuff
	static bool pause;

	void Start () 
	{
		controller = gameObject.GetComponent<CharacterController>();
		fov = playerCamera.camera.fieldOfView;
		AudioListener.volume = 0.75f;
	}
	
	void Update () 
	{
		//This is used for the pause menu.
		//If the pause button is pressed, go to pause menu. If the pause button is pressed going to the pause menu, go out of the pause menu.
		if(Input.GetButtonDown("Pause"))
		{
			// Static, so every instance of this class shares one pause state.
			pause = !pause;
		}
		//Lock the cursor inside the game, but let the user out of the game when pause is pressed.
		if(pause)
		{
			Screen.lockCursor = false;
		}
		else
		{
			Screen.lockCursor = true;
		}
		
		//Controls the sound.
		audio.volume = Mathf.InverseLerp(0, forwardWalkSpeed, horizontalMovement.magnitude);
		
		
		//************Head Bob and Walk**************//
		
		//Creates a target movement. Input.GetAxis is used so we get a value between -1 and 1. Instead of Input.GetButton, which just gives us 1 or 0.
		targetHorizontalMovement = new Vector3((Mathf.Clamp(Input.GetAxis("Horizontal"), -1, 1)) * sideWalkSpeed, 0, (Mathf.Clamp(Input.GetAxis("Vertical"), -1, 1)) * forwardWalkSpeed);
		
		//Makes sure the movement is smooth when the player lets go of the button, instead of stopping instantly.
		horizontalMovement = Vector3.SmoothDamp(horizontalMovement, targetHorizontalMovement, ref movementV, walkSmooth);
		
		//Accumulative over time
		if(controller.isGrounded)
		{
			// Each grounded frame refills the grace window, so bobbing continues for about 0.3 s
			// after leaving the ground and then freezes its phase.
			trackOnGround = 0.3f;
		}
		
		trackOnGround -= Time.deltaTime;
		
		if(trackOnGround >= 0)
		{
			// The phase advances with walking speed, so at forwardWalkSpeed 5 and headbobSpeed 1
			// the sine completes a cycle about every 1.26 s.
			currentHeadbob += horizontalMovement.magnitude * Time.deltaTime * headbobSpeed;
		}
		
		
		playerCamera.localPosition = new Vector3(0, Mathf.Sin(currentHeadbob) * headbobAmout, 0);
		
		
		//************Look Control***************//
		
		
		targetXLook += Input.GetAxis("Mouse X") * xLookSpeed * lookSensitivity; //Accumulative based on mouse input
		// Mouse Y is negated because a positive pitch angle tilts the camera downward.
		targetYLook += Input.GetAxis("Mouse Y") * yLookSpeed * lookSensitivity * -1;
		// Only pitch is clamped; yaw accumulates freely and Euler angles wrap it.
		targetYLook = Mathf.Clamp(targetYLook, -maxYLook, maxYLook);
		
		//Smooth Camera Movement
		currentXLook = Mathf.SmoothDamp(currentXLook, targetXLook, ref lookXV, lookSmooth);
		currentYLook = Mathf.SmoothDamp(currentYLook, targetYLook, ref lookYV, lookSmooth);
		
		//Cameras and Head rotation
		transform.rotation = Quaternion.Euler(0, currentXLook, 0);
		playerCamera.localRotation = Quaternion.Euler(currentYLook, 0, 0);
		
		
		//*************Whoa, sick movement*******//
		
		antenaTransform.localPosition = new Vector3((lookXV * xAntenaMovement) * 0.001f, (lookYV * yAntenaMovement) * 0.001f + (-Mathf.Sin(currentHeadbob) * headbobAntenaAmount), 0);
		
		// Scaled by 0.001 because look velocities run in degrees per second, easily hundreds on a
		// fast flick.
		jawTransform.localPosition = new Vector3((lookXV * xJawMovement) * 0.001f, (lookYV * yJawMovement) * 0.001f, 0);
		
		
		//************Vertical Movement*********//
		
		//Adjust currentVertical speed based on gravity, Time.deltaTime allows this to be frame-rate independent 
		verticalSpeed -= gravity * Time.deltaTime;
		
		//Reset vertical speed when grounded.
		if(controller.isGrounded)
		{
			// A small downward push while grounded keeps the controller pressed into the floor so
			// isGrounded stays true the next frame; resetting to zero would let it flicker.
			verticalSpeed = -0.1f;
		}
		
		
		//***************Actual Movement Function******************//
		
		//Moves the player by checking the direction the player is facing, and moving in the direction of the controls.
		//Multiplies vector by Time.deltaTime to make it frame-rate independent .
		controller.Move(transform.rotation * (new Vector3(horizontalMovement.x, verticalSpeed, horizontalMovement.z) * Time.deltaTime));
		
		//Controls the field of view.
		playerCamera.camera.fieldOfView = fov;
	}
	
	void OnGUI()
	{
		// Changes the shared skin, so it centres every GUI label drawn after this.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
		if(pause)
		{
			if(Application.isWebPlayer) //adds a fullscreen option for Web Players
			{
				if(GUI.Button(new Rect(Screen.width * 0.5f - 75, Screen.height * 0.5f - 150, 150, 25), "Full Screen"))
				{
					// Uses the last entry of Screen.resolutions, taken as the largest.
					Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
					//pause = false so that the menu isn't shown after going fullscreen.
					pause = false;
				}
			}
			
			//Displays a volume control
			GUI.Label(new Rect(Screen.width * 0.5f - 75, Screen.height * 0.5f - 100, 150, 25), "Audio Volume");
			AudioListener.volume = GUI.HorizontalSlider(new Rect(Screen.width * 0.5f - 100, Screen.height * 0.5f - 60, 200, 25), AudioListener.volume, 0, 1);
			
			//Sets up FOV Control
			GUI.Label(new Rect(Screen.width * 0.5f - 25, Screen.height * 0.5f - 50, 50, 25), "FOV");
			// Range 60 to 170 degrees; the starting value comes from the camera in Start.
			fov = GUI.HorizontalSlider(new Rect(Screen.width * 0.5f - 100, Screen.height * 0.5f - 10, 200, 25), fov, 60, 170);
			
			//Look sensetivity.
			GUI.Label(new Rect(Screen.width * 0.5f - 75, Screen.height * 0.5f + 20, 150, 25), "Look Sensitivity");
			// Lower bound 0.01 keeps mouse look from being switched off entirely.
			lookSensitivity = GUI.HorizontalSlider(new Rect(Screen.width * 0.5f - 100, Screen.height * 0.5f + 60, 200, 25), lookSensitivity, 0.01f, 5f);
			
			//Quit button only works outside of webplayers
			if(!Application.isWebPlayer)
			{
				if(GUI.Button(new Rect(Screen.width * 0.5f - 75, Screen.height * 0.5f + 100, 150, 25), "Quit"))
				{
					Application.Quit();
				}
			}
			
			//Link to the tutorial channel.
			GUI.Label(new Rect(Screen.width * 0.5f - 250, Screen.height * 0.5f + 180, 500, 25), "Indie Game Development Tutorial Channel:");
			if(GUI.Button(new Rect(Screen.width * 0.5f - 100, Screen.height * 0.5f + 210, 200, 25), "youtube.com/SampleDevChannel"))
			{
				Application.OpenURL("https://www.youtube.com/user/SampleDevChannel");
			}
		}
	}
}
