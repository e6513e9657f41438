/*
 * Render object whose GameObject is an instance of a prefab loaded from Resources by meshName,
 * with helpers that build a textured, tinted material.
 */
using UnityEngine;

public class RenderObject_LoadedMesh : RenderObject
{
	protected float lastScale;
	public string meshName;

	public RenderObject_LoadedMesh (string meshName)
	{
		if (meshName == null || meshName.Length == 0)
			Debug.LogError ("RenderObject_LoadedMesh: meshName is null");

		this.meshName = meshName;
	}
	
	public override GameObject CreateGameObject ()
	{
		return GameObject.Instantiate (Resources.Load (meshName)) as GameObject;
	}

	protected virtual string TextureName ()
	{
		return "Graphics/BlankWhite";
	}

	public override void StartRendering ()
	{
		base.StartRendering ();
		// Relies on CreateGameObject having returned an instance, then names it after its mesh
		// path.
		gameObject.name = meshName;
	}
	
	public override void Update ()
	{
		base.Update ();
	}

	protected virtual Shader LoadShader ()
	{
		return Resources.Load ("Shaders/Tex") as Shader;
	}

	/// <summary>
	/// Needs both shader and texture; if either fails to load it logs and returns null, otherwise
	/// the material carries the texture and this object's color.
	/// </summary>
	public virtual Material LoadMaterial (string texName)
	{
		Shader shader = LoadShader ();
		if (shader != null) {
			Texture tex = (Texture)Resources.Load (texName);
			if (tex != null) {
				Material mat = new Material (shader);
				mat.mainTexture = tex;
				mat.color = color;
				return mat;
			} else {
				Debug.LogError ("Error loading texture " + texName);
			}

		} else {
			Debug.LogError ("Error loading shader");
		}

		return null;
	}
}
