// Does the host's part: builds the scene in code, as the inspector would have wired it, runs
// frames from typed input and prints what the scripts changed.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Handles to the built objects for Print and the tests. script is dynamic so it can hold either
/// player script and have its fields set by name; a name that the chosen class lacks fails only
/// when that line runs.
/// </summary>
public record Scene(GameObject player, dynamic script, GameObject camera, GameObject antenna, GameObject jaw, GameObject ant, GameObject antBody, GameObject wall, GameObject sky);

public static class Program
{
	/// <summary>
	/// Clears the engine first, so objects from an earlier Build stop getting frames. The flag
	/// picks the player's body: a Rigidbody with PlayerScript2, or a CharacterController with
	/// PlayerScript. No Start runs here; Engine.Frame calls it on the first frame, after the fields
	/// below are wired.
	/// </summary>
	public static Scene Build(bool rigidbodyPlayer)
	{
		Engine.Clear();
		GameObject player = new GameObject("Player");
		player.transform.localPosition = new Vector3(0, 1, 0);
		if(rigidbodyPlayer)
		{
			player.AddComponent<Rigidbody>();
		}
		else
		{
			player.AddComponent<CharacterController>();
		}
		player.AddComponent<AudioSource>();
		GameObject camera = Child("Camera", player);
		camera.AddComponent<Camera>();
		// The tag makes this the camera that Camera.main returns.
		camera.tag = "MainCamera";
		GameObject antenna = Child("Antenna", camera);
		GameObject jaw = Child("Jaw", camera);
		dynamic script = rigidbodyPlayer ? player.AddComponent<PlayerScript2>() : player.AddComponent<PlayerScript>();
		script.playerCamera = camera.transform;
		script.antenaTransform = antenna.transform;
		script.jawTransform = jaw.transform;

		GameObject ant = new GameObject("Ant");
		ant.transform.localPosition = new Vector3(5, 0, 5);
		ant.AddComponent<CharacterController>();
		GameObject antBody = Child("AntBody", ant);
		ant.AddComponent<AntAI>().antRotateParent = antBody.transform;

		GameObject wall = new GameObject("Wall");
		wall.AddComponent<Renderer>();
		wall.AddComponent<MovingTexture>().ySpeed = 0.5f;

		GameObject sky = new GameObject("SkyCamera");
		sky.AddComponent<Camera>();
		sky.AddComponent<SkyCamera>();
		return new Scene(player, script, camera, antenna, jaw, ant, antBody, wall, sky);
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		// Setting parent leaves localPosition at zero, so the child sits at its parent's origin.
		child.transform.parent = parent.transform;
		return child;
	}

	public static void Main(string[] args)
	{
		// Makes float.Parse read 0.5 with a dot, and makes the printed numbers use a dot, whatever
		// the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene scene = Build(args.Contains("PlayerScript2"));
		Application.isWebPlayer = args.Contains("WebPlayer");
		string line;
		// Ends at the end of input, or once a script has called Application.Quit.
		while(!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			// <frames> [Horizontal=v] [Vertical=v] [MouseX=v] [MouseY=v] [Pause] [click=x,y]
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				// An empty line has no words[0], and a non-number fails int.Parse; both fall to
				// the usage message below, and no frame runs.
				int frames = int.Parse(words[0]);
				// Axes are cleared for each line, so an axis not named on it reads 0 for all of
				// its frames.
				Input.axes.Clear();
				foreach(string[] pair in words.Skip(1).Select(word => word.Split('=', ',')))
				{
					// Engine.Frame clears buttonsDown and click after each frame, so Pause and
					// click act only on the first frame of the line.
					if(pair[0] == "Pause")
					{
						Input.buttonsDown.Add("Pause");
					}
					else if(pair[0] == "click")
					{
						Input.click = new Vector2(float.Parse(pair[1]), float.Parse(pair[2]));
					}
					else
					{
						// MouseX=2 becomes axis Mouse X; other names are kept. A word without =,
						// such as a bare name, has no pair[1] and gives the usage message.
						Input.axes[pair[0].Replace("Mouse", "Mouse ")] = float.Parse(pair[1]);
					}
				}
				// Also stops mid-line when a frame quits.
				for(int frame = 0; frame < frames && !Application.hasQuit; frame++)
				{
					Engine.Frame();
				}
			}
			catch(Exception exception) when(exception is FormatException || exception is IndexOutOfRangeException)
			{
				Console.WriteLine("? <frames> [Horizontal=v] [Vertical=v] [MouseX=v] [MouseY=v] [Pause] [click=x,y]");
				continue;
			}
			// State is printed once per line, after all of its frames.
			Print(scene);
		}
		if(Application.hasQuit)
		{
			Console.WriteLine("Quit");
		}
	}

	static void Print(Scene scene)
	{
		Transform player = scene.player.transform, camera = scene.camera.transform, ant = scene.ant.transform, sky = scene.sky.transform;
		// Heading is read from the player body and pitch from its child camera; bob is the
		// camera's height relative to the player.
		Console.WriteLine($"player at {player.position} heading {Heading(player):F1} pitch {Pitch(camera):F1} bob {camera.localPosition.y:F3} fov {camera.camera.fieldOfView:F1} footsteps {scene.player.GetComponent<AudioSource>().volume:F2}");
		Console.WriteLine($"  antenna {scene.antenna.transform.localPosition} jaw {scene.jaw.transform.localPosition}");
		Console.WriteLine($"  paused {GUI.drawn.Count > 0} cursor locked {Screen.lockCursor} listener volume {AudioListener.volume:F2} look sensitivity {scene.script.lookSensitivity:F2} screen {Screen.width}x{Screen.height}");
		if(GUI.drawn.Count > 0)
		{
			Console.WriteLine("  menu: " + string.Join(" | ", GUI.drawn));
		}
		Console.WriteLine($"ant at {ant.position} heading {Heading(ant):F1} body up {scene.antBody.transform.rotation * Vector3.up}");
		Console.WriteLine($"texture offset {scene.wall.GetComponent<Renderer>().material.GetTextureOffset("_MainTex")}");
		Console.WriteLine($"sky camera heading {Heading(sky):F1} pitch {Pitch(sky):F1} fov {sky.camera.fieldOfView:F1}");
	}

	//Degrees about y, from the z axis toward x.
	public static float Heading(Transform transform) => MathF.Atan2(transform.forward.x, transform.forward.z) / Mathf.Deg2Rad;

	//Degrees below the horizon.
	public static float Pitch(Transform transform) => -MathF.Asin(transform.forward.y) / Mathf.Deg2Rad;
}
