/*
 * Arrow mesh placed on a tooth, parented to one of the tooth's render objects and scaled after the
 * base setup.
 */
using UnityEngine;

public class RenderObject_Arrow : RenderObject_LoadedMesh
{
	public const int ARROWTYPE_NONE = 0;
	public const int ARROWTYPE_ENAMEL = 1;
	public const int ARROWTYPE_DENTINE = 2;
	Tooth theTooth;

	int arrowType;
	public const float ARROW_SCALE = 0.5f;
	float scale = ARROW_SCALE;

	public RenderObject_Arrow (Tooth tooth, int type, float sc = ARROW_SCALE) : base ("Models/Arrow")
	{
		theTooth = tooth;
		arrowType = type;
		scale = sc;
	}

	/// <summary>
	/// Dentine arrows go under the amalgam object, every other type under the composite one; that
	/// object must exist when StartRendering runs, since the base reads its transform.
	/// </summary>
	public override GameObject GetRoot ()
	{
		if (arrowType == ARROWTYPE_DENTINE) {
			return theTooth.amalgamObject.gameObject;
		} else {
			return theTooth.compositeObject.gameObject;
		}
	}

	public override Material LoadMaterial (string texName)
	{
		return Resources.Load ("Materials/Mat_Dentine") as Material;
	}

	public override void StartRendering ()
	{
		// The base resets scale to 1, so the arrow scale has to be applied afterwards.
		base.StartRendering ();
		if (gameObject != null) {
			gameObject.transform.localScale = new Vector3 (scale, scale, scale);
		}
	}

	protected override string TextureName ()
	{
		return "Textures/Dentine_Diffuse";
	}

	public override void Update ()
	{		
		base.Update ();
	}
}
