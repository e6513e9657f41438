/*
 * Horizontal slider drawn with two sprites: a press inside its rectangle gives a target fraction,
 * and UpdateMotion moves the knob toward it at most maxSpeed per second, calling PercChanged for
 * subclasses on each move.
 */
using UnityEngine;

public class Slider
{
	private UISpriteHelper sliderBackground = new UISpriteHelper ();
	private UISpriteHelper sliderTop = new UISpriteHelper ();

	/// <summary>
	/// Static, so every slider shares it and it reflects whichever slider updated last.
	/// </summary>
	public static bool sliderHit = false;

	// PUBLIC
	public float width = 1, height = 0.0625f, border = 0.125f;
	public Vector2 position = Vector2.zero;
	public float maxSpeed = 1.5f;
	public float forcePos = -1;

	public float lastPerc = 0;

	public Slider ()
	{
	}

	public void AddControls ()
	{
		sliderBackground.AddSpriteCustom ("Graphics/UI/UI_ExplodeScrollBar", -10);
		sliderBackground.width = "" + (100 * width) + "%sw";
		sliderBackground.height = "" + (100 * height) + "%sw";
		sliderBackground.position = position;
		
		sliderTop.AddSpriteCustom ("Graphics/UI/UI_ExplodeScrollslider", -20);
		sliderTop.width = "" + (50 * height) + "%sw";
		sliderTop.height = "" + (100 * height) + "%sw";
		sliderTop.position = position;

		SetPositionFromPerc (lastPerc);
	}

	public void RemoveControls ()
	{
		sliderBackground.RemoveSprite ();
		sliderTop.RemoveSprite ();
	}

	/// <summary>
	/// Returns -1 without a press inside the rectangle; otherwise maps x from [border, 1 - border]
	/// of the width onto [0, 1]. Example: width 1, border 0.125, x 0.5 gives (0.5 - 0.125) / 0.75 =
	/// 0.5.
	/// </summary>
	public virtual float CheckPressPosition ()
	{
		float perc = -1;
		if ((Input.GetMouseButton (0) || Input.touchCount > 0)) {
			Vector2 pos = game.GetMouseOrTouchPositionNormalised ();
			pos -= position;

			if (pos.x > 0 && pos.x < width && pos.y > 0 && pos.y < height) {
				perc = pos.x / width;
				
				if (perc > 1 - border) {
					perc = 1 - border;
				}
				perc -= border;
				if (perc < 0) {
					perc = 0;
				}
				perc /= 1 - 2 * border;
			}
		}

		return perc;
	}

	public virtual void PercChanged (float perc)
	{
	}

	public void SetPositionFromPerc (float perc)
	{
		float off = border * width;
		// The knob is half as wide as its height, so subtracting 0.25 × height centres it on the
		// track point.
		sliderTop.position = position + new Vector2 (off + perc * (width - 2 * off) - 0.25f * height, 0);
		PercChanged (perc);
		lastPerc = perc;
	}

	public void UpdateMotion (float elapsed)
	{
		float perc = CheckPressPosition ();
		if (forcePos >= 0) {
			perc = forcePos;
		}

		sliderHit = false;
		
		// Example: lastPerc 0, target 1, elapsed 0.1 and maxSpeed 1.5 allow 0.15, so the knob
		// moves to 0.15; forcePos is cleared once the target is within reach.
		if (perc >= 0 && perc != lastPerc) {
			float allow = elapsed * maxSpeed;
			float diff = perc - lastPerc;
			float endPerc = perc;
			
			if (diff > allow) {
				endPerc = lastPerc + allow;
			} else if (diff < -allow) {
				endPerc = lastPerc - allow;
			} else {
				if (forcePos >= 0) {
					forcePos = -1;
				}
			}

			SetPositionFromPerc (endPerc);
		} else {
			if (forcePos >= 0) {
				forcePos = -1;
			}
		}
		
		if (perc >= 0) {
			sliderHit = true;
		}
	}

	public virtual void Update (float elapsed)
	{
		UpdateMotion (elapsed);

		if (sliderTop.spriteDraw == null) {
			return;
		}

		sliderBackground.position.y = position.y;
		sliderTop.position.y = position.y;
		sliderBackground.UpdateSprite (elapsed);
		sliderTop.UpdateSprite (elapsed);
	}
}
