// The host's part, played here in Unity's place: it starts `game`, runs its frames at 60 a second
// and turns commands typed on standard input, one a line, into input:
//   wait S       run S seconds
//   tap X Y      mouse down at pixel X Y (origin bottom-left, screen 1024x768) for one frame
//   hold X Y S   keep the mouse down there for S seconds
//   key NAME     a key (KeyCode name) down for one frame
//   show         print the camera, the models under the tooth roots and the UI controls
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Priralin;

/// <summary>
/// Runs the game as Unity would, until the end of input or Application.Quit.
/// </summary>
public static class Player
{
	const float FRAME_TIME = 1f / 60;

	static game theGame;
	static bool quit;

	public static void Main ()
	{
		Start ();
		string line;
		while (!quit && (line = Console.ReadLine ()) != null) {
			Command (line);
		}
	}

	/// <summary>
	/// Adds game to a new GameObject and calls its Start, as Unity does.
	/// </summary>
	public static game Start ()
	{
		quit = false;
		Application.quitting -= Quit;
		Application.quitting += Quit;
		theGame = new GameObject ("game").AddComponent<game> ();
		Call ("Start");
		return theGame;
	}

	static void Quit ()
	{
		quit = true;
	}

	static void Call (string method)
	{
		typeof (game).GetMethod (method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke (theGame, null);
	}

	public static void Command (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words [0]) {
		case "wait":
			Run (Number (words [1]));
			break;
		case "tap":
			Press (words, FRAME_TIME);
			break;
		case "hold":
			Press (words, Number (words [3]));
			break;
		case "key":
			Input.keysDown.Add (Enum.Parse<KeyCode> (words [1]));
			Run (FRAME_TIME);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("Unknown command: " + line);
			break;
		}
	}

	static float Number (string word)
	{
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static void Press (string[] words, float seconds)
	{
		Input.mousePosition = new Vector3 (Number (words [1]), Number (words [2]), 0);
		Input.mouseButtonDown = true;
		Input.mouseButtonHeld = true;
		Run (seconds);
		Input.mouseButtonHeld = false;
	}

	static void Run (float seconds)
	{
		for (int frames = (int)Math.Round (seconds / FRAME_TIME); frames > 0 && !quit; frames--) {
			Time.deltaTime = FRAME_TIME;
			Call ("Update");
			// A press or a key is down only in its first frame
			Input.mouseButtonDown = false;
			Input.keysDown.Clear ();
		}
	}

	static void Show ()
	{
		GameCamera camera = GameCamera.The ();
		Console.WriteLine ("camera point " + camera.rotatePoint + " direction " + camera.viewDirection + " zoom " + camera.zoom.ToString (CultureInfo.InvariantCulture));
		foreach (GameObject root in ToothRoots ()) {
			foreach (Transform model in root.transform) {
				Console.WriteLine ("model " + model.gameObject.name + " at " + model.position);
			}
		}
		foreach (UIControl control in theGame.ui.roots) {
			ShowControl (control, 0, 0);
		}
	}

	public static GameObject[] ToothRoots ()
	{
		return new [] { RenderObject_Tooth.upperLeftToothRoot, RenderObject_Tooth.upperRightToothRoot, RenderObject_Tooth.lowerLeftToothRoot, RenderObject_Tooth.lowerRightToothRoot };
	}

	static void ShowControl (UIControl control, float x, float y)
	{
		x += control.info.x;
		y += control.info.y;
		Console.WriteLine (FormattableString.Invariant ($"control {control.GetType ().Name} {control.name} ({x}, {y}, {control.info.width}, {control.info.height}) {control.info.text}"));
		foreach (UIControl child in control.children) {
			ShowControl (child, x, y);
		}
	}
}
