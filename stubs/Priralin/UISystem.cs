// Small working replacement of the maker's UI library: controls built from layout files in
// Resources/UI, kept in screen pixels (origin bottom-left), with presses tested against their
// rects. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Priralin
{
	/// <summary>
	/// The part of a control that its layout gives: rect relative to the parent, and text.
	/// </summary>
	public class UIControlInfo
	{
		public float x, y, width, height;
		public string text;

		public UIControlInfo Copy ()
		{
			return (UIControlInfo)MemberwiseClone ();
		}
	}

	public class UIControl
	{
		public string name;
		// Controls built from one layout share its info until MakeInfoUnique
		public UIControlInfo info = new UIControlInfo ();
		public List<UIControl> children = new List<UIControl> ();

		/// <summary>
		/// Gives this control and its children their own copy of the layout's info.
		/// </summary>
		public void MakeInfoUnique ()
		{
			info = info.Copy ();
			foreach (UIControl child in children) {
				child.MakeInfoUnique ();
			}
		}

		internal UIControl Clone ()
		{
			UIControl copy = (UIControl)MemberwiseClone ();
			copy.children = children.ConvertAll (child => child.Clone ());
			return copy;
		}
	}

	public class UIControl_Label : UIControl
	{
		public string text { get { return info.text; } set { info.text = value; } }
	}

	public class UIControl_Button : UIControl
	{
		internal bool pressed;

		/// <summary>
		/// True once for a press on the button, in the frame of that press.
		/// </summary>
		public bool IsPressedOnce ()
		{
			bool wasPressed = pressed;
			pressed = false;
			return wasPressed;
		}

		public void SetTextInChildLabels (string text)
		{
			foreach (UIControl child in children) {
				if (child is UIControl_Label label) {
					label.text = text;
				} else if (child is UIControl_Button button) {
					button.SetTextInChildLabels (text);
				}
			}
		}
	}

	public class UISystem
	{
		static readonly Dictionary<string, UIControl> layouts = new Dictionary<string, UIControl> ();
		public List<UIControl> roots = new List<UIControl> ();
		UIControl_Button pressedButton;

		/// <summary>
		/// Builds the control tree of the layout Resources/UI/name: one control a line,
		/// "Type name x y width height [text]", children indented under their parent.
		/// </summary>
		public static T CreateControl<T> (string name) where T : UIControl
		{
			if (!layouts.TryGetValue (name, out UIControl layout)) {
				TextAsset asset = Resources.Load ("UI/" + name) as TextAsset;
				if (asset == null) {
					Debug.LogError ("No layout " + name);
					return null;
				}
				layout = layouts [name] = ReadLayout (asset.text);
			}
			return (T)layout.Clone ();
		}

		static UIControl ReadLayout (string text)
		{
			UIControl root = null;
			var open = new List<(int indent, UIControl control)> ();
			foreach (string line in text.Split ('\n')) {
				string[] words = line.Trim ().Split (' ', 7);
				if (words.Length < 6) {
					continue;
				}
				UIControl control = words [0] == "UIControl_Button" ? new UIControl_Button () : words [0] == "UIControl_Label" ? new UIControl_Label () : new UIControl ();
				control.name = words [1];
				control.info.x = float.Parse (words [2], CultureInfo.InvariantCulture);
				control.info.y = float.Parse (words [3], CultureInfo.InvariantCulture);
				control.info.width = float.Parse (words [4], CultureInfo.InvariantCulture);
				control.info.height = float.Parse (words [5], CultureInfo.InvariantCulture);
				control.info.text = words.Length > 6 ? words [6].Trim () : null;

				int indent = line.Length - line.TrimStart ().Length;
				open.RemoveAll (o => o.indent >= indent);
				if (open.Count > 0) {
					open [open.Count - 1].control.children.Add (control);
				} else {
					root = root ?? control;
				}
				open.Add ((indent, control));
			}
			return root;
		}

		public void Add (UIControl control)
		{
			roots.Add (control);
		}

		public void Remove (UIControl control)
		{
			roots.Remove (control);
		}

		/// <summary>
		/// The first control of that name and type on screen, or null.
		/// </summary>
		public T FindControl<T> (string name) where T : UIControl
		{
			foreach (UIControl root in roots) {
				T found = Find<T> (root, name);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		static T Find<T> (UIControl control, string name) where T : UIControl
		{
			if (control.name == name && control is T found) {
				return found;
			}
			foreach (UIControl child in control.children) {
				T inChild = Find<T> (child, name);
				if (inChild != null) {
					return inChild;
				}
			}
			return null;
		}

		/// <summary>
		/// Each frame: the button under a new press is pressed for that frame only.
		/// </summary>
		public void Update ()
		{
			if (pressedButton != null) {
				pressedButton.pressed = false;
				pressedButton = null;
			}
			if (Input.GetMouseButtonDown (0)) {
				// The last added control is on top
				for (int i = roots.Count - 1; i >= 0 && pressedButton == null; i--) {
					pressedButton = HitButton (roots [i], Input.mousePosition.x, Input.mousePosition.y);
				}
				if (pressedButton != null) {
					pressedButton.pressed = true;
				}
			}
		}

		static UIControl_Button HitButton (UIControl control, float x, float y)
		{
			x -= control.info.x;
			y -= control.info.y;
			for (int i = control.children.Count - 1; i >= 0; i--) {
				UIControl_Button hit = HitButton (control.children [i], x, y);
				if (hit != null) {
					return hit;
				}
			}
			bool inside = x >= 0 && y >= 0 && x < control.info.width && y < control.info.height;
			return inside ? control as UIControl_Button : null;
		}
	}
}
