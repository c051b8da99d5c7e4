using UnityEngine;

public partial class AntAI : MonoBehaviour 
{
	/// <summary>
	/// Degrees per second of steady yaw; the sign flips each time the random turn timer runs out.
	/// </summary>
	public float rotateSpeed = 25f;
	public float moveSpeed = 10f;
	public float turnRandomTime = 3f;
	/// <summary>
	/// Multiplied by Time.deltaTime as a Slerp factor, so at 60 the ant snaps fully once a frame
	/// lasts 1/60 s or longer.
	/// </summary>
	public float rotateSmooth = 60;
	//The ant's body, turned to stand on the surface it touches.
	public Transform antRotateParent;
	CharacterController controller;
	//Which way the ant turns, and the time left until it flips.
	bool rotatePositive;
	float trackTillTurn;
	//Set from the last surface hit, antRotateParent eases toward it.
	Quaternion targetRotation;
	
	void Start ()
	{
		//Get the character controller so we can use it's Move() function. 
		controller = gameObject.GetComponent<CharacterController>();
		//Give the ant a random start rotation
		transform.Rotate(new Vector3(0, Random.value * 360, 0));
	}

	void Update ()
	{
		//Rotate in whatever direction we're supposed to rotate.		
		if(rotatePositive)
		{
			transform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
		}
		else
		{
			transform.Rotate(new Vector3(0, -rotateSpeed * Time.deltaTime, 0));
		}
		
		//Keep track of when we should randomly turn
		trackTillTurn -= Time.deltaTime;
		if(trackTillTurn <= 0)
		{
			// A fresh wait between 0 and turnRandomTime seconds; a zero roll flips direction again
			// on the next frame.
			trackTillTurn = Random.value * turnRandomTime;
			//Flip the rotation direction whenever we turn
			rotatePositive = !rotatePositive;
		}
		
		//Moves the ant forward and pushes it down so it stays on the surface. 
		controller.Move(transform.rotation * new Vector3(0, -35f * Time.deltaTime, moveSpeed * Time.deltaTime));
		
		//Used so that the ant can "Face" the way its moving, even when the ant is on a slanted surface
		//We slowly rotate another transform to the targetRotation set in the OnControllerColliderHit() function.
		//We use the (forward * -1) values of the rotated Transform to make sure the top of the ant stays on top no matter where the ant goes. 
		//We also smooth the rotation with a Slerp to make it feel nice. 
		antRotateParent.rotation = Quaternion.Slerp(antRotateParent.rotation, targetRotation, rotateSmooth * Time.deltaTime);
	}
	
	/// <summary>
	/// The target keeps the hit normal as up and faces back along the projected forward, which is
	/// why Update reads it as forward * -1.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) 
	{
		//used so the ant can cling to an orient with surfaces
		targetRotation = Quaternion.LookRotation(Quaternion.FromToRotation(Vector3.up, hit.normal) * -transform.forward, hit.normal);
	}
}
