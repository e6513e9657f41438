// Stand-in for the Unity engine's runtime: input, screen and time, set by the host each frame;
// Application and Debug print what they are asked to do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		// Set by the host: down only in the frame of the press, held while it lasts
		public static bool mouseButtonDown, mouseButtonHeld;
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseButtonDown;
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && mouseButtonHeld;
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Application
	{
		public static event Action quitting;

		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit ()
		{
			Console.WriteLine ("Quit");
			quitting?.Invoke ();
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine ("Error: " + message);
		}
	}
}
