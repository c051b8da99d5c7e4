using UnityEngine;

public partial class MovingTexture : MonoBehaviour 
{
	public float xSpeed = 1;
	public float ySpeed = 0;
	//The texture property to offset; _MainTex is the main texture.
	public string textureString = "_MainTex";
	//Accumulated offsets
	float trackX;
	float trackY;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Offsets grow without bound; with xSpeed 1 the texture scrolls one full tile per second.
	/// </summary>
	void Update () 
	{
		//Accumulate the speed based on time, so that the speed isn't tied to fps. Else the texture would change based on frame rate
		trackX += xSpeed * Time.deltaTime;
		// textureString names the texture property to offset, so it must match a property on the
		// material's shader.
		trackY += ySpeed * Time.deltaTime;
		
		//Offsets the texture on the renderer's material.
		renderer.material.SetTextureOffset(textureString, new Vector2(trackX, trackY));
	}
}
