// Stand-in for the Unity engine's scene objects: objects that can be destroyed, game objects with
// components, the transform hierarchy, meshes, materials and audio sources. Nothing is drawn or
// heard; only what src/ calls, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;

		// As in Unity, a destroyed object compares equal to null and tests false
		public static implicit operator bool (Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? (object)a == (object)b : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static void Destroy (Object obj)
		{
			if (obj is GameObject gameObject) {
				gameObject.transform.parent = null;
			}
			MarkDestroyed (obj);
		}

		static void MarkDestroyed (Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				foreach (Transform child in gameObject.transform) {
					MarkDestroyed (child.gameObject);
				}
			}
		}

		/// <summary>
		/// A copy of the object; a game object is copied with its components and children.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			if (!original) {
				throw new ArgumentException ("The Object you want to instantiate is null.");
			}
			if (!(original is GameObject source)) {
				return (Object)original.MemberwiseClone ();
			}
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					Component clone = (Component)component.MemberwiseClone ();
					clone.gameObject = copy;
					copy.components.Add (clone);
				}
			}
			foreach (Transform child in source.transform) {
				((GameObject)Instantiate (child.gameObject)).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	/// <summary>
	/// Position, rotation and scale relative to the parent; enumerating it gives its children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS (localPosition, localEulerAngles, localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint (value); }
		}

		public IEnumerator GetEnumerator ()
		{
			// A copy, so that children can be moved or destroyed while they are enumerated
			return new List<Transform> (children).GetEnumerator ();
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int vertexCount { get { return vertices.Length; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Shader : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material (Shader shader)
		{
			this.shader = shader;
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Plays its clip from Play until Stop; nothing is heard.
	/// </summary>
	public class AudioSource : Component
	{
		float sourceVolume = 1;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		// Unity keeps the volume within 0..1
		public float volume { get { return sourceVolume; } set { sourceVolume = Math.Clamp (value, 0, 1); } }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}
}
