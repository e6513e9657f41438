using System;
using UnityEngine;
using Priralin;

/// <summary>
/// Heads-up display: a nav panel holding the tree, a details panel, and a bottom bar whose layout
/// depends on its type. The nav bar holds the map button and the explode slider.
/// </summary>
public class HUD
{
	public const int BOTTOM_HUD_NAV = 0;
	public const int BOTTOM_HUD_WIDE = 1;
	static readonly string[] BOTTOM_LAYOUTS = { "hudBottomNav", "hudBottomWide" };

	// Pixels a second that a panel moves while it slides off
	public const float SLIDE_SPEED = 1000;

	public UIControl hudRoot;
	public UIControl navPanel;
	public UIControl detPanel;
	public UIControl tree;
	public UIControl bottomBar;
	public UIControl_Button mapButton;
	public int bottomHUDType = -1;
	public bool navOff;
	public bool detOff;

	public ExplodeSlider explodeSlider = new ExplodeSlider { position = new Vector2 (0.05f, 0.01f), width = 0.3f };

	public void AddControls ()
	{
		hudRoot = UISystem.CreateControl<UIControl> ("hud");
		game.The.ui.Add (hudRoot);
		navPanel = game.The.ui.FindControl<UIControl> ("navPanel");
		detPanel = game.The.ui.FindControl<UIControl> ("detPanel");
		tree = game.The.ui.FindControl<UIControl> ("tree");
		// Sliding moves the panels' rects, which the layout's other copies must keep
		navPanel.MakeInfoUnique ();
		detPanel.MakeInfoUnique ();
		navOff = false;
		detOff = false;

		ChangeBottomHUDType (BOTTOM_HUD_NAV);
	}

	public void RemoveControls ()
	{
		game.The.ui.Remove (hudRoot);
		hudRoot = null;
		RemoveBottomBar ();
	}

	void RemoveBottomBar ()
	{
		if (bottomBar != null) {
			game.The.ui.Remove (bottomBar);
			bottomBar = null;
			mapButton = null;
			if (bottomHUDType == BOTTOM_HUD_NAV) {
				explodeSlider.RemoveControls ();
			}
		}
	}

	public void ChangeBottomHUDType (int type)
	{
		RemoveBottomBar ();
		bottomHUDType = type;
		bottomBar = UISystem.CreateControl<UIControl> (BOTTOM_LAYOUTS [type]);
		game.The.ui.Add (bottomBar);
		// Only the nav bar has a map button
		mapButton = game.The.ui.FindControl<UIControl_Button> ("mapButton");
		if (type == BOTTOM_HUD_NAV) {
			explodeSlider.AddControls ();
		}
	}

	public void SlideOffNav ()
	{
		navOff = true;
	}

	public void SlideOffDet ()
	{
		detOff = true;
	}

	public void ClearTree ()
	{
		if (tree != null) {
			tree.children.Clear ();
		}
	}

	public void Update (float elapsed)
	{
		// Each panel slides out of its side of the screen until it is clear of it
		if (navOff && navPanel != null) {
			navPanel.info.x = Math.Max (navPanel.info.x - SLIDE_SPEED * elapsed, -navPanel.info.width);
		}
		if (detOff && detPanel != null) {
			detPanel.info.x = Math.Min (detPanel.info.x + SLIDE_SPEED * elapsed, Screen.width);
		}

		if (mapButton != null && mapButton.IsPressedOnce ()) {
			game.mainScreen.OpenMap ();
		}

		if (bottomHUDType == BOTTOM_HUD_NAV) {
			explodeSlider.Update (elapsed);
		}
	}
}

/// <summary>
/// The slider in the nav bar that sets how far the teeth's layers are exploded.
/// </summary>
public class ExplodeSlider : Slider
{
	public override void PercChanged (float perc)
	{
		game.explodeLevel = perc;
	}
}
