using UnityEngine;

/// <summary>
/// Camera that turns about a rotate point, looking along its view direction from zoom units back.
/// </summary>
public class GameCamera
{
	static GameCamera instance;

	public GameObject cameraObject = new GameObject ("GameCamera");
	public Vector3 rotatePoint;
	public Vector3 viewDirection = new Vector3 (0, -1, 0);
	public float zoom = 1;

	public static GameCamera The ()
	{
		if (instance == null) {
			instance = new GameCamera ();
		}
		return instance;
	}

	public void ForceRotatePoint (Vector3 point)
	{
		rotatePoint = point;
		PlaceCamera ();
	}

	public void ForceView (Vector3 direction, float zoom)
	{
		viewDirection = direction.normalized;
		this.zoom = zoom;
		PlaceCamera ();
	}

	void PlaceCamera ()
	{
		cameraObject.transform.position = rotatePoint - viewDirection * zoom;
	}
}
