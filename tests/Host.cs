using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Game state is static (singletons, Input, Time): tests run one at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game the host's way from a clean scene, and runs the host's commands.
/// </summary>
static class Host
{
	public static game Start ()
	{
		// Models that an earlier test left under the shared tooth roots go first
		foreach (GameObject root in Player.ToothRoots ()) {
			foreach (Transform model in root.transform) {
				UnityEngine.Object.Destroy (model.gameObject);
			}
		}
		MapOverlay.showMode = MapOverlay.SHOWMODE_AMALGAM;
		game.explodeLevel = 0;
		return Player.Start ();
	}

	/// <summary>
	/// The names of the models shown under the tooth roots.
	/// </summary>
	public static List<string> Models ()
	{
		return Player.ToothRoots ().SelectMany (root => root.transform.Cast<Transform> ()).Select (model => model.gameObject.name).ToList ();
	}

	/// <summary>
	/// Runs the commands and returns what the game printed.
	/// </summary>
	public static string Run (params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			foreach (string command in commands) {
				Player.Command (command);
			}
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// A tap on the map's position of a tooth: map units are half the screen height from its centre.
	/// </summary>
	public static string TapOnMap (int id)
	{
		Vector2 position = game.mainScreen.theMap.toothMapPositions [id];
		float x = Screen.width / 2 + position.x * Screen.height / 2;
		float y = Screen.height / 2 + position.y * Screen.height / 2;
		return string.Format (CultureInfo.InvariantCulture, "tap {0} {1}", x, y);
	}
}
