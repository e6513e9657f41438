/*
 * Tooth model that picks a low or high detail mesh, parents itself under one of four lazily
 * created jaw-quadrant roots, and each Update applies a drop offset and an explode offset.
 * ChangeLOD and SetSolid rebuild the GameObject by stopping and restarting rendering, while Update
 * stops rendering once a drop finishes and restarts it after dropAway is cleared. Teeth marked
 * onlyInHigh render only at high detail and only while game.ToothInTrial accepts the tooth.
 */
using UnityEngine;

public class RenderObject_Tooth : RenderObject_LoadedMesh
{
	public const int LOD_LOW = 0;
	public const int LOD_HIGH = 1;

	Tooth theTooth;

	static GameObject _upperLeftToothRoot;
	static GameObject _upperRightToothRoot;
	static GameObject _lowerLeftToothRoot;
	static GameObject _lowerRightToothRoot;

	public float explodeEffect;

	public float dropTimer;
	public float totalDropTime = 0.8f;
	public float dropDist = 500;
	public bool dropAway = true;

	public string baseMeshName;
	public int currentLOD;
	private bool solid = true;
	public bool onlyInHigh;

	public const float adjustDown = 8;

	/// <summary>
	/// Starts on the low mesh, matching currentLOD's default of LOD_LOW.
	/// </summary>
	public RenderObject_Tooth (string meshName, Tooth tooth) : base (meshName + "_Low")
	{
		theTooth = tooth;
		baseMeshName = meshName;
	}

	public static GameObject upperLeftToothRoot {
		get {
			if (_upperLeftToothRoot == null) {
				_upperLeftToothRoot = new GameObject ("UpperLeftTeeth");
				_upperLeftToothRoot.transform.localScale = new Vector3 (1, 1, 1);
				_upperLeftToothRoot.transform.localPosition = new Vector3 (-adjustDown, 0, 0);
				_upperLeftToothRoot.transform.localEulerAngles = new Vector3 (0, 0, 0);
			}
			return _upperLeftToothRoot;
		}
	}

	/// <summary>
	/// Right-side roots scale z by -1 to mirror the left-side meshes; upper roots shift by
	/// -adjustDown in x and lower roots by +adjustDown.
	/// </summary>
	public static GameObject upperRightToothRoot {
		get {
			if (_upperRightToothRoot == null) {
				_upperRightToothRoot = new GameObject ("UpperRightTeeth");
				_upperRightToothRoot.transform.localScale = new Vector3 (1, 1, -1);
				_upperRightToothRoot.transform.localPosition = new Vector3 (-adjustDown, 0, 0);
				_upperRightToothRoot.transform.localEulerAngles = new Vector3 (0, 0, 0);
			}
			return _upperRightToothRoot;
		}
	}

	public static GameObject lowerLeftToothRoot {
		get {
			if (_lowerLeftToothRoot == null) {
				_lowerLeftToothRoot = new GameObject ("LowerLeftTeeth");
				_lowerLeftToothRoot.transform.localScale = new Vector3 (1, 1, 1);
				_lowerLeftToothRoot.transform.localPosition = new Vector3 (adjustDown, 0, 0);
				_lowerLeftToothRoot.transform.localEulerAngles = new Vector3 (0, 0, 0);
			}
			return _lowerLeftToothRoot;
		}
	}

	public static GameObject lowerRightToothRoot {
		get {
			if (_lowerRightToothRoot == null) {
				_lowerRightToothRoot = new GameObject ("LowerRightTeeth");
				_lowerRightToothRoot.transform.localScale = new Vector3 (1, 1, -1);
				_lowerRightToothRoot.transform.localPosition = new Vector3 (adjustDown, 0, 0);
				_lowerRightToothRoot.transform.localEulerAngles = new Vector3 (0, 0, 0);
			}
			return _lowerRightToothRoot;
		}
	}

	public override GameObject GetRoot ()
	{
		if (theTooth.upper) {
			if (theTooth.right) {
				return upperRightToothRoot;
			} else {
				return upperLeftToothRoot;
			}
		} else {
			if (theTooth.right) {
				return lowerRightToothRoot;
			} else {
				return lowerLeftToothRoot;
			}
		}
	}

	public void ChangeLOD (int lod)
	{
		// Rendering is stopped first so that the next StartRendering instantiates the new
		// meshName.
		if (lod != currentLOD) {
			bool restart = false;
			if (gameObject != null) {
				StopRendering ();
				restart = true;
			}

			currentLOD = lod;
			switch (lod) {
			case LOD_LOW:
				meshName = baseMeshName + "_Low";
				break;
			case LOD_HIGH:
				// if the tooth is in the current trial, it has to be the high LOD
				if (game.ToothInTrial (theTooth)) {
					meshName = baseMeshName + "_High";
				} else {
					meshName = baseMeshName + "_Low";
				}
				break;
			}

			// onlyInHigh teeth start only at high detail in a trial and are otherwise left
			// stopped; other teeth restart only if they were rendering before.
			if (onlyInHigh) {
				if (lod == LOD_HIGH) {
					if (game.ToothInTrial (theTooth)) {
						StartRendering ();
					}
				}
			} else if (restart) {
				StartRendering ();
			}
		}
	}

	public void SetSolid (bool s)
	{
		if (s != solid) {
			bool restart = false;
			if (gameObject != null) {
				StopRendering ();
				restart = true;
			}

			solid = s;
			if (restart) {
				StartRendering ();
			}
		}
	}

	public override void Update ()
	{
		float yAdjust = 0;

		// The drop offset grows with the square of the elapsed fraction: with totalDropTime 0.8
		// and dropDist 500, 0.4 s gives 0.25 and 125 units; once full, rendering stops.
		if (dropAway) {
			dropTimer += Time.deltaTime;
			if (dropTimer > totalDropTime) {
				dropTimer = totalDropTime;
				if (gameObject != null) {
					StopRendering ();
				}
			}
			float perc = dropTimer / totalDropTime;
			perc *= perc;
			yAdjust = dropDist * perc;

		} else {
			// Returning runs the same curve backwards until the timer reaches 0.
			if (dropTimer > 0) {
				dropTimer -= Time.deltaTime;
				if (dropTimer < 0) {
					dropTimer = 0;
				}
				float perc = dropTimer / totalDropTime;
				perc *= perc;
				yAdjust = dropDist * perc;
			}
		}

		if (onlyInHigh) {
			if (!dropAway) {
				if (gameObject == null) {
					if (currentLOD == LOD_HIGH && game.ToothInTrial (theTooth)) {
						StartRendering ();
					}
				}
			}
		} else {
			if (!dropAway) {
				if (gameObject == null) {
					StartRendering ();
				}
			}
		}

		if (gameObject != null) {
			Vector3 localYPos = new Vector3 (0, 1, 0);
			// Mapping world up into the parent's space makes the offset point along world up even
			// under a mirrored root.
			Vector3 localPos = gameObject.transform.parent.worldToLocalMatrix.MultiplyVector (localYPos);
			// Explode lifts the tooth by 15 × explodeEffect × game.explodeLevel while the drop
			// lowers it by yAdjust.
			localPos *= 15 * explodeEffect * game.explodeLevel - yAdjust;

			gameObject.transform.localPosition = localPos;
		}
		base.Update ();
	}
}
