// Small working replacement of the maker's Spreadsheet: a tab-separated text asset read into rows
// of cells.
using System.Collections.Generic;
using UnityEngine;

namespace Priralin
{
	public class Spreadsheet
	{
		public List<string[]> rows = new List<string[]> ();

		/// <summary>
		/// The sheet in the TextAsset at path, or null when there is none.
		/// </summary>
		public static Spreadsheet FromResourcePath (string path)
		{
			TextAsset asset = Resources.Load (path) as TextAsset;
			if (asset == null) {
				Debug.LogError ("No spreadsheet " + path);
				return null;
			}
			Spreadsheet sheet = new Spreadsheet ();
			foreach (string line in asset.text.Split ('\n')) {
				if (line.Trim ().Length > 0) {
					sheet.rows.Add (line.TrimEnd ('\r').Split ('\t'));
				}
			}
			return sheet;
		}
	}
}
