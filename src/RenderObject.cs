/*
 * Base wrapper owning at most one GameObject: StartRendering builds it through the overridable
 * CreateGameObject, parents it under GetRoot and resets its transform, and StopRendering destroys
 * it.
 */
using UnityEngine;

public class RenderObject
{
	public GameObject gameObject;
	static GameObject sRenderObjectRoot;
	public Color color = Color.white;

	public static GameObject renderObjectRoot {
		get {
			// Created on first use and again if destroyed; everything parented here is scaled by
			// 100.
			if (sRenderObjectRoot == null) {
				sRenderObjectRoot = new GameObject ("RenderObjects");
				sRenderObjectRoot.transform.localScale = new Vector3 (100, 100, 100);
			}
			return sRenderObjectRoot;
		}
	}

	public RenderObject ()
	{
	}

	public virtual void Update ()
	{
	}

	public virtual GameObject GetRoot ()
	{
		return renderObjectRoot;
	}

	public virtual GameObject CreateGameObject ()
	{
		return new GameObject ();
	}

	public virtual void StartRendering ()
	{
		gameObject = CreateGameObject ();
		if (gameObject != null) {
			// Parenting comes first so the local values set next are relative to the root.
			gameObject.transform.parent = GetRoot ().transform;
			gameObject.transform.position = new Vector3 (0, 0, 0);
			gameObject.transform.localScale = new Vector3 (1, 1, 1);
			gameObject.transform.localPosition = new Vector3 (0, 0, 0);
			gameObject.transform.localEulerAngles = new Vector3 (-90, 0, 0);	// move from z up to y up
		}
	}

	public virtual void StopRendering ()
	{
		if (gameObject != null) {
			GameObject.Destroy (gameObject);
			gameObject = null;
		}
	}
	
	public GameObject GetGameObject ()
	{
		return gameObject;
	}
}
