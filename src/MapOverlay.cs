/*
 * Drives two screen overlays: a staged help screen that advances on a next button, and a tooth map
 * that turns a tap into a camera move or a group selection. Each keeps a UI root that AddControls
 * creates and registers and RemoveControls unregisters, and each Update counts down a press timer
 * before reading any button. A map tap is centred and scaled, tested first against the central
 * ellipse and only then against per-tooth map points, with the shared show mode deciding which
 * teeth can be hit.
 */
using UnityEngine;
using Priralin;

public class HelpMenu
{
	public const int NUM_AREAS = 4;

	public UIControl helpRoot;
	public UIControl_Button moreButton;
	public UIControl_Button nextButton;
	public UIControl_Button upgradeButton;
	
	/// <summary>
	/// Index of the help area shown; it only grows, names the root control, and help closes once it
	/// reaches NUM_AREAS.
	/// </summary>
	public int stage;

	public float pressTimer;

	public HelpMenu ()
	{
		AddControls ();
	}

	public void AddControls ()
	{
		helpRoot = UISystem.CreateControl<UIControl> ("helpRoot_" + stage);
		game.The.ui.Add (helpRoot);

		nextButton = game.The.ui.FindControl<UIControl_Button> ("nextButton");
		upgradeButton = game.The.ui.FindControl<UIControl_Button> ("upgradeButton");
		moreButton = game.The.ui.FindControl<UIControl_Button> ("moreButton");

		pressTimer = 0.3f;
	}

	public void RemoveControls ()
	{
		if (helpRoot != null) {
			game.The.ui.Remove (helpRoot);
			helpRoot = null;
			nextButton = null;
		}
	}

	public void Upsell ()
	{
		Application.OpenURL ("market://details?id=com.priralin.filling");
	}

	public void Update (float elapsed)
	{
		if (pressTimer > 0) {
			pressTimer -= elapsed;
			return;
		}

		// Only one button is acted on per frame, checked in the order upgrade, more, next.
		if (upgradeButton != null && upgradeButton.IsPressedOnce ()) {
			Upsell ();
		} else if (moreButton != null && moreButton.IsPressedOnce ()) {
			Application.OpenURL ("http://www.maker-site.example");
		} else if (nextButton != null && nextButton.IsPressedOnce ()) {
			// Outside the free version stage 1 is skipped, so next goes 0, 2, 3 and closes at 4;
			// the free version visits 0, 1, 2, 3.
			stage++;

			if (!game.FREE_VERSION && stage == 1) {
				stage++;
			}

			RemoveControls ();
			if (stage >= NUM_AREAS) {
				game.mainScreen.CloseHelp ();
			} else {
				AddControls ();
			}
		}
	}
}

public class MapOverlay
{
	/// <summary>
	/// Static, so the mode is shared by all map overlays and kept across opening and closing; the
	/// switch button cycles it 0, 1, 0.
	/// </summary>
	public static int SHOWMODE_COMPOSITE = 0;
	public static int SHOWMODE_AMALGAM = 1;
	public static int showMode = SHOWMODE_AMALGAM;

	public const float CHECK_RADIUS = 0.1f;

	public UIControl mapRoot;
	public UIControl_Button helpButton;
	public UIControl_Button switchButton;
	public UIControl_Label showingText;

	public Vector2[] toothMapPositions = new Vector2[ToothData.NUM_TEETH];

	public float pressTimer = -1;

	public MapOverlay ()
	{
		SetupMapPositions ();
	}
	
	public void SetupMapPositions ()
	{
		toothMapPositions [0] = new Vector2 (281, 917);
		toothMapPositions [1] = new Vector2 (326, 899);
		toothMapPositions [2] = new Vector2 (372, 868);
		toothMapPositions [3] = new Vector2 (415, 827);
		toothMapPositions [4] = new Vector2 (457, 768);
		toothMapPositions [5] = new Vector2 (471, 690);
		toothMapPositions [6] = new Vector2 (493, 590);
		toothMapPositions [7] = new Vector2 (297, 79);
		toothMapPositions [8] = new Vector2 (370, 93);
		toothMapPositions [9] = new Vector2 (408, 140);
		toothMapPositions [10] = new Vector2 (444, 197);
		toothMapPositions [11] = new Vector2 (456, 274);
		toothMapPositions [12] = new Vector2 (481, 340);
		toothMapPositions [13] = new Vector2 (485, 445);
		// The second half mirrors the first NUM_INFOS points across x = 512, so (281, 917) becomes
		// (231, 917).
		for (int n=0; n<ToothData.NUM_INFOS; n++) {
			toothMapPositions [ToothData.NUM_INFOS + n] = toothMapPositions [n];
			toothMapPositions [ToothData.NUM_INFOS + n].x = 512 - toothMapPositions [ToothData.NUM_INFOS + n].x;
		}
		
		// Centres on (256, 512) and divides by 512: (281, 917) ends at about (0.049, 0.791) and
		// its mirror at (-0.049, 0.791), so the halves are symmetric about x = 0.
		for (int n=0; n<ToothData.NUM_TEETH; n++) {
			toothMapPositions [n].y -= 512;
			toothMapPositions [n].x -= 256;
			toothMapPositions [n] /= 512;
		}
	}
	
	public void AddControls ()
	{
		if (mapRoot != null) {
			return;
		}

		mapRoot = UISystem.CreateControl<UIControl> ("mapOverlay");
		game.The.ui.Add (mapRoot);

		helpButton = game.The.ui.FindControl<UIControl_Button> ("centreHelpButton");
		switchButton = game.The.ui.FindControl<UIControl_Button> ("centreToggleButton");
		switchButton.MakeInfoUnique ();

		showingText = game.The.ui.FindControl<UIControl_Label> ("showingText");
		showingText.MakeInfoUnique ();
		UpdateShowText ();
		
		game.The.UnDropTeeth ();
		game.mainScreen.theHUD.ClearTree ();

		// Passing false keeps the map open while it is being opened; only a tooth pick closes it.
		LookAtPoint (new Vector3 (0, 0, 0), 5.4f, false);
		
		pressTimer = 0.7f;
	}
	
	public void RemoveControls ()
	{
		if (mapRoot != null) {
			game.The.ui.Remove (mapRoot);
			mapRoot = null;
			helpButton = null;
			switchButton = null;
			showingText = null;
		}
	}
	
	public void LookAtPoint (Vector3 point, float zoom, bool close = true)
	{
		GameCamera.The ().ForceRotatePoint (point);
		GameCamera.The ().ForceView (new Vector3 (0, -1, 0), zoom);
		
		if (close) {
			game.mainScreen.CloseMap ();
		}
	}

	/// <summary>
	/// Returns the nearest tooth within CHECK_RADIUS of pos that exists in the current mode, or -1
	/// if none; on equal distances the lower index stays because the comparison is strict.
	/// </summary>
	public int CheckMapHit (Vector2 pos)
	{
		int hitItem = -1;
		float hitDist = 100000;
		for (int n=0; n<ToothData.NUM_TEETH; n++) {
			if (showMode == SHOWMODE_AMALGAM) {
				if (!game.HasAmalgamToothId (n)) {
					continue;
				}
			} else {
				if (!game.HasCompositeToothId (n)) {
					continue;
				}
			}
			
			
			float dist = (pos - toothMapPositions [n]).magnitude;
			if (dist < CHECK_RADIUS && dist < hitDist) {
				hitDist = dist;
				hitItem = n;
			}
		}
		
		return hitItem;
	}
	
	/// <summary>
	/// The angle is measured from straight down (0, -1): under 30 degrees picks group 10, over 150
	/// picks 11, and the rest split by the signs of x and y into groups 6 to 9. Example: (0.5,
	/// -0.8) is about 32 degrees off, x &gt; 0, y &lt; 0, so group 6.
	/// </summary>
	public void HitOuterRing (Vector2 pos)
	{
		Vector2 posn = pos.normalized;
		float angle = Vector2.Angle (posn, new Vector2 (0, -1));
		if (angle < 30) {
			game.The.SelectGroup (10);
		} else if (angle > 150) {
			game.The.SelectGroup (11);
		} else if (pos.x < 0) {
			if (pos.y < 0) {
				game.The.SelectGroup (7);
			} else {
				game.The.SelectGroup (9);
			}
		} else {
			if (pos.y < 0) {
				game.The.SelectGroup (6);
			} else {
				game.The.SelectGroup (8);
			}
		}
	}
	
	public void HitInnerRing (Vector2 pos)
	{
		if (pos.x < 0) {
			if (pos.y < 0) {
				game.The.SelectGroup (3);
			} else {
				game.The.SelectGroup (5);
			}
		} else {
			if (pos.y < 0) {
				game.The.SelectGroup (2);
			} else {
				game.The.SelectGroup (4);
			}
		}
	}

	/// <summary>
	/// Halving y and dividing by 0.31 turns the region into an ellipse with half-axes 0.31 in x and
	/// 0.62 in y. Example: (0.2, 0.3) becomes (0.645, 0.484), distance 0.81, so it lands in the
	/// outer ring.
	/// </summary>
	public bool CheckCentralAreaPresses (Vector2 pos)
	{
		float maxradius = 0.31f;

		pos.y *= 0.5f;
		pos /= maxradius;
		
		float dist = pos.magnitude;
		if (dist > 1) {
			return false;
		}
		
		// Taps inside 0.71 of the ellipse pick the quadrant under them; the rest picks a sector of
		// the outer ring.
		if (dist <= 0.71f) {
			HitInnerRing (pos);
			return true;
		}

		HitOuterRing (pos);
		
		return true;
	}

	public void UpdateShowText ()
	{
		if (showingText != null && switchButton != null) {
			if (showMode == SHOWMODE_COMPOSITE) {
				showingText.text = "COMPOSITE";
				switchButton.SetTextInChildLabels ("AMALGAM");
			} else {
				showingText.text = "AMALGAM";
				switchButton.SetTextInChildLabels ("COMPOSITE");
			}
		}
	}
	
	public void CheckButtonPresses ()
	{
		// A touch counts on every frame it is held, while the mouse counts only on the frame its
		// button goes down.
		if (Input.GetMouseButtonDown (0) || Input.touchCount > 0) {
			Vector2 pos = game.GetMouseOrTouchPosition ();
			pos.y -= Screen.height * 0.5f;
			pos.x -= Screen.width * 0.5f;
			pos /= Screen.height * 0.5f;
			
			// A hit in the central area ends the tap; pos is a struct copy, so CheckMapHit still
			// gets the unsquashed position.
			if (CheckCentralAreaPresses (pos)) {
				return;
			}
			
			int toothId = CheckMapHit (pos);
			if (toothId >= 0) {
				Vector3 point = game.GetCentrePointFromTooth (toothId);
				LookAtPoint (point, 1.5f);

				game.The.DropOtherTeeth (toothId);
			}
		}

		if (helpButton != null && helpButton.IsPressedOnce ()) {
			game.mainScreen.OpenHelp ();
		}

		if (switchButton != null && switchButton.IsPressedOnce ()) {
			showMode++;
			if (showMode > SHOWMODE_AMALGAM) {
				showMode = SHOWMODE_COMPOSITE;
			}
			UpdateShowText ();
			game.The.UnDropTeeth ();
		}
	}

	public void Update (float elapsed)
	{
		if (mapRoot == null) {
			return;
		}
		
		if (pressTimer > 0) {
			pressTimer -= elapsed;
			return;
		}
		
		CheckButtonPresses ();
	}
}
