using UnityEngine;
using Priralin;

/// <summary>
/// A sprite in the UI, placed in units of the screen width and sized by strings such as "80%sw"
/// (percent of the screen width).
/// </summary>
public class UISpriteHelper
{
	public string width = "100%sw";
	public string height = "100%sw";
	public Vector2 position;
	public UIControl spriteDraw;

	/// <summary>
	/// Adds a sprite control named after its texture. Depth is the drawing order, which the UI
	/// here, drawing nothing, does not keep.
	/// </summary>
	public void AddSpriteCustom (string texture, int depth)
	{
		spriteDraw = new UIControl ();
		spriteDraw.name = texture;
		game.The.ui.Add (spriteDraw);
	}

	public void RemoveSprite ()
	{
		if (spriteDraw != null) {
			game.The.ui.Remove (spriteDraw);
			spriteDraw = null;
		}
	}

	public void UpdateSprite (float elapsed)
	{
		if (spriteDraw == null) {
			return;
		}
		spriteDraw.info.x = position.x * Screen.width;
		spriteDraw.info.y = position.y * Screen.width;
		spriteDraw.info.width = ScreenSize (width);
		spriteDraw.info.height = ScreenSize (height);
	}

	static float ScreenSize (string size)
	{
		// Slider writes these with the current culture, so they are read with it too
		return float.Parse (size.Replace ("%sw", "")) / 100 * Screen.width;
	}
}
