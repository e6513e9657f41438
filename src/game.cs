using UnityEngine;
using Priralin;

/// <summary>
/// The start: holds the UI, the 28 teeth and the main screen, and updates them each frame. Tooth
/// ids are the map's indices: id % 14 below 7 is a lower tooth, the tooth number is id % 7 + 1,
/// and ids from 14 on are right teeth.
/// </summary>
public class game : MonoBehaviour
{
	public static game The;
	public static TeethScreen mainScreen;
	// This build is the free version
	public static readonly bool FREE_VERSION = true;
	public static bool SOUND_OFF = false;
	public static bool MUSIC_OFF = false;
	public static bool COMENTRY_OFF = false;
	public static float explodeLevel;

	public UISystem ui;
	public Tooth[] teeth = new Tooth[ToothData.NUM_TEETH];

	void Start ()
	{
		The = this;
		ui = new UISystem ();
		ToothData.The ();

		for (int id = 0; id < ToothData.NUM_TEETH; id++) {
			teeth [id] = new Tooth ();
			teeth [id].upper = IsUpper (id);
			teeth [id].right = id >= ToothData.NUM_INFOS;
			teeth [id].toothNumber = id % ToothData.NUM_PER_SIDE + 1;
			teeth [id].StartRendering ();
		}

		mainScreen = new TeethScreen ();
		mainScreen.OnActivate ();
	}

	void Update ()
	{
		float elapsed = Time.deltaTime;
		// The UI goes first, so a press is seen in the frame it happens
		ui.Update ();
		mainScreen.Update (elapsed);
		foreach (Tooth tooth in teeth) {
			tooth.Update (elapsed);
		}
		SoundManager.The ().UpdateSoundManager (elapsed);
	}

	static bool IsUpper (int id)
	{
		return id % ToothData.NUM_INFOS >= ToothData.NUM_PER_SIDE;
	}

	// Every tooth has a composite filling; premolars and molars (4 to 7) have amalgam too
	public static bool HasAmalgam (bool upper, int toothNumber, bool right)
	{
		return toothNumber >= 4;
	}

	public static bool HasComposite (bool upper, int toothNumber, bool right)
	{
		return true;
	}

	public static bool HasAmalgamToothId (int id)
	{
		return HasAmalgam (IsUpper (id), id % ToothData.NUM_PER_SIDE + 1, id >= ToothData.NUM_INFOS);
	}

	public static bool HasCompositeToothId (int id)
	{
		return HasComposite (IsUpper (id), id % ToothData.NUM_PER_SIDE + 1, id >= ToothData.NUM_INFOS);
	}

	/// <summary>
	/// The tooth's centre in the scene, placed as its model is.
	/// </summary>
	public static Vector3 GetCentrePointFromTooth (int id)
	{
		Vector3 centre = ToothData.The ().info [id % ToothData.NUM_INFOS].centrePoint;
		// From z up to y up, as RenderObject.StartRendering turns each model
		Vector3 point = new Vector3 (centre.x, centre.z, -centre.y);
		// The right roots mirror z; the upper roots shift by -adjustDown in x, the lower by +adjustDown
		if (id >= ToothData.NUM_INFOS) {
			point.z = -point.z;
		}
		point.x += IsUpper (id) ? -RenderObject_Tooth.adjustDown : RenderObject_Tooth.adjustDown;
		return point;
	}

	/// <summary>
	/// The first touch's position when there is one, else the mouse's, in screen pixels.
	/// </summary>
	public static Vector2 GetMouseOrTouchPosition ()
	{
		if (Input.touchCount > 0) {
			return Input.GetTouch (0).position;
		}
		return Input.mousePosition;
	}

	/// <summary>
	/// Both x and y in units of the screen width, the "%sw" unit of the UI.
	/// </summary>
	public static Vector2 GetMouseOrTouchPositionNormalised ()
	{
		return GetMouseOrTouchPosition () / Screen.width;
	}

	// The free version's trial holds only the first molars
	public static bool ToothInTrial (Tooth tooth)
	{
		return !FREE_VERSION || tooth.toothNumber == 6;
	}

	/// <summary>
	/// Every tooth shows the layers of the shown kind, at low detail.
	/// </summary>
	public void UnDropTeeth ()
	{
		foreach (Tooth tooth in teeth) {
			tooth.DropAway (false);
			tooth.ChangeLOD (RenderObject_Tooth.LOD_LOW);
		}
	}

	/// <summary>
	/// The picked tooth shows the layers of the shown kind at high detail; the others drop away.
	/// </summary>
	public void DropOtherTeeth (int id)
	{
		for (int n = 0; n < teeth.Length; n++) {
			teeth [n].DropAway (n != id);
		}
		teeth [id].ChangeLOD (RenderObject_Tooth.LOD_HIGH);
	}

	/// <summary>
	/// The teeth of a group from the map's rings show the layers of the shown kind; the others drop
	/// away.
	/// </summary>
	public void SelectGroup (int group)
	{
		foreach (Tooth tooth in teeth) {
			tooth.DropAway (!InGroup (tooth, group));
		}
	}

	static bool InGroup (Tooth tooth, int group)
	{
		// Groups 2 to 5 are the quadrants and 6 to 9 their posterior teeth, each in the order upper
		// left, upper right, lower left, lower right; 10 and 11 are the upper and lower anterior teeth
		int quadrant = (tooth.upper ? 0 : 2) + (tooth.right ? 1 : 0);
		if (group >= 10) {
			return tooth.toothNumber <= 3 && tooth.upper == (group == 10);
		} else if (group >= 6) {
			return tooth.toothNumber >= 4 && quadrant == group - 6;
		}
		return quadrant == group - 2;
	}
}
