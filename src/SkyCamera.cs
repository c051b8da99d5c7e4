using UnityEngine;

public partial class SkyCamera : MonoBehaviour 
{
	//The main camera, and its transform, found once in Start.
	Camera mainCamera;
	Transform cameraTransform;
	
	void Start () 
	{
		// Camera.main is looked up once here, so a main camera swapped in later is not followed.
		mainCamera = Camera.main;
		//Setting the camera transform first prevents the main camera from constantly calling transform.
		cameraTransform = mainCamera.transform;
	}
	
	/// <summary>
	/// Copies only rotation and field of view; the sky camera's position is left alone, so the sky
	/// keeps its own place while turning with the view.
	/// </summary>
	void Update () 
	{
		//This is the important bit. 
		//If the skybox camera doesn't have the same rotation as the main camera, 
		//then you won't get as accurate a representation of the position of the skybox versus the player.
		
		//We are not using transform.LookAt() because that limits us a bit in regards to how we can rotate our skybox.
		//By directly copying the main camera's rotation, we get exactly the same view direction.
		transform.rotation = cameraTransform.rotation;
		
		//This isn't really that important. It only sets the camera FOV based on the main cameras field of view,
		//so that we don't get weird cloud locations.
		camera.fieldOfView = mainCamera.fieldOfView;
	}
}
