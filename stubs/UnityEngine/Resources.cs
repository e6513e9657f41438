// Stand-in for Unity's Resources: loads assets from the Resources/ folder copied beside the
// program, choosing the kind of asset by the file's ending.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// The asset at path (no ending) under Resources/, or null when there is none, as in Unity.
		/// </summary>
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName (path);
			if (File.Exists (file + ".obj")) {
				return LoadModel (file + ".obj", name);
			} else if (File.Exists (file + ".txt")) {
				return new TextAsset { name = name, text = File.ReadAllText (file + ".txt") };
			} else if (File.Exists (file + ".wav")) {
				return new AudioClip { name = name };
			} else if (File.Exists (file + ".png")) {
				return new Texture2D { name = name };
			} else if (File.Exists (file + ".shader")) {
				return new Shader { name = name };
			} else if (File.Exists (file + ".mat")) {
				return new Material (null) { name = name };
			}
			return null;
		}

		/// <summary>
		/// A model: each line "o NAME" starts a child whose mesh is NAME, each "v X Y Z" adds a
		/// vertex to it. An empty file is a blank model.
		/// </summary>
		static GameObject LoadModel (string file, string name)
		{
			GameObject model = new GameObject (name);
			Mesh mesh = null;
			foreach (string line in File.ReadLines (file)) {
				string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 2 && words [0] == "o") {
					GameObject child = new GameObject (words [1]);
					child.transform.parent = model.transform;
					mesh = new Mesh { name = words [1] };
					child.AddComponent<MeshFilter> ().sharedMesh = mesh;
				} else if (words.Length == 4 && words [0] == "v" && mesh != null) {
					float[] xyz = words.Skip (1).Select (w => float.Parse (w, CultureInfo.InvariantCulture)).ToArray ();
					mesh.vertices = mesh.vertices.Append (new Vector3 (xyz [0], xyz [1], xyz [2])).ToArray ();
				}
			}
			return model;
		}
	}
}
