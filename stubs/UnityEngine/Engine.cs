// Stand-in for the Unity engine: the frame loop, and the time, input, screen, application and
// GUI that the scripts read, set for each frame by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		//Every GameObject made since the last Clear, in the order they were made.
		public static List<GameObject> objects = new List<GameObject>();

		public static void Clear()
		{
			objects.Clear();
			Input.axes.Clear();
		}

		//Start once on each behaviour before its first Update, then Update, then OnGUI.
		public static void Frame()
		{
			foreach(MonoBehaviour behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.started).ToList())
			{
				behaviour.started = true;
				behaviour.Call("Start", null);
			}
			foreach(GameObject o in objects.ToList())
			{
				o.SendMessage("Update");
			}
			GUI.drawn.Clear();
			foreach(GameObject o in objects.ToList())
			{
				o.SendMessage("OnGUI");
			}
			Input.buttonsDown.Clear();
			Input.click = null;
		}
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60;
	}

	public static class Input
	{
		//Held for the frame, by axis name.
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		//Pressed down this frame, and the GUI point clicked; both last one frame.
		public static HashSet<string> buttonsDown = new HashSet<string>();
		public static Vector2? click;

		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
		public static bool fullScreen;
		public static bool lockCursor;
		//From smallest to largest.
		public static Resolution[] resolutions = { new Resolution { width = 640, height = 480 }, new Resolution { width = 800, height = 600 }, new Resolution { width = 1920, height = 1080 } };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Application
	{
		//Set by the host when it plays as a web player.
		public static bool isWebPlayer;
		//Set by Quit, for the host to end.
		public static bool hasQuit;

		public static void Quit()
		{
			hasQuit = true;
		}

		//There is no browser here, so the URL is printed.
		public static void OpenURL(string url)
		{
			Console.WriteLine("Opened URL: " + url);
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		MiddleCenter
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		//What OnGUI drew this frame, for the host to show.
		public static List<string> drawn = new List<string>();

		public static void Label(Rect position, string text)
		{
			drawn.Add(text);
		}

		public static bool Button(Rect position, string text)
		{
			drawn.Add($"[{text}] at {position}");
			return Input.click.HasValue && position.Contains(Input.click.Value);
		}

		//A click inside the slider takes the value under it, from leftValue to rightValue.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if(Input.click.HasValue && position.Contains(Input.click.Value))
			{
				value = leftValue + (rightValue - leftValue) * (Input.click.Value.x - position.x) / position.width;
			}
			drawn.Add($"<{leftValue}..{rightValue}: {value:F2}> at {position}");
			return value;
		}
	}
}
