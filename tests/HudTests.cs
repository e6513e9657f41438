/*
 * Drives the game through Host: each test starts a clean scene, feeds timed key, tap and hold
 * commands, then reads HUD, map and help state through the static game.mainScreen and the returned
 * game.
 */
using Priralin;
using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void EscapeSlidesPanelsOffThenQuits ()
	{
		Host.Start ();
		// The first Escape slides both panels off screen within 0.5 s without printing Quit; only
		// a second Escape quits.
		string output = Host.Run ("key Escape", "wait 0.5");

		HUD hud = game.mainScreen.theHUD;
		Assert.Equal (-hud.navPanel.info.width, hud.navPanel.info.x);
		Assert.Equal (Screen.width, hud.detPanel.info.x);
		Assert.DoesNotContain ("Quit", output);
		Assert.Contains ("Quit", Host.Run ("key Escape"));
	}

	[Fact]
	public void MapButtonOpensMapAgainAfterToothIsPicked ()
	{
		game theGame = Host.Start ();
		// After tooth 5 is picked, the press at 940, 45 brings the map back, hides its button and
		// shows all 28 models again.
		Host.Run ("wait 2", Host.TapOnMap (5), "wait 1", "tap 940 45", "wait 1");

		Assert.NotNull (game.mainScreen.theMap.mapRoot);
		Assert.Null (theGame.ui.FindControl<UIControl_Button> ("mapButton"));
		Assert.Equal (28, Host.Models ().Count);
	}

	[Fact]
	public void HoldingSliderMovesThumbAtMaxSpeedAndExplodesDentine ()
	{
		game theGame = Host.Start ();
		Host.Run ("wait 2", Host.TapOnMap (5), "wait 1");
		Transform dentine = theGame.teeth [5].dentineObjectAmal.gameObject.transform;
		float restingY = dentine.position.y;
		Slider slider = game.mainScreen.theHUD.explodeSlider;

		Host.Run ("hold 300 40 0.1");
		// After 0.1 s the thumb has moved only maxSpeed times 0.1, short of the press.
		Assert.Equal (slider.maxSpeed * 0.1f, game.explodeLevel, 4);

		Host.Run ("hold 300 40 1");
		// The press in the bar, less its end borders, rescaled to 0..1
		float press = (300f / Screen.width - slider.position.x) / slider.width;
		// With Screen.width 1024 the press sits at 300/1024 ≈ 0.293 of the screen; after a full
		// second the level settles on it.
		Assert.Equal ((press - slider.border) / (1 - 2 * slider.border), game.explodeLevel, 4);
		Assert.Equal ((slider.position.x + slider.border * slider.width + game.explodeLevel * slider.width * (1 - 2 * slider.border) - 0.25f * slider.height) * Screen.width,
			theGame.ui.FindControl<UIControl> ("Graphics/UI/UI_ExplodeScrollslider").info.x, 2);
		Assert.True (dentine.position.y > restingY);
	}

	[Fact]
	public void HelpStepsThroughStagesIgnoresEarlyPressesAndOpensAddresses ()
	{
		Host.Start ();
		const string next = "tap 150 185", upper = "tap 150 245";

		// Help opens with the map at 1 s and ignores presses for 0.3 s
		Host.Run ("wait 1.2", next);
		// The tap at 1.2 s falls inside the 0.3 s ignore window that starts at 1 s, so the stage
		// stays 0; the one at 1.4 s counts.
		Assert.Equal (0, game.mainScreen.theHelp.stage);
		Host.Run ("wait 0.2", next);
		Assert.Equal (1, game.mainScreen.theHelp.stage);
		string upgrade = Host.Run (upper, "wait 0.3", upper, next);
		Assert.Equal (2, game.mainScreen.theHelp.stage);
		string more = Host.Run ("wait 0.3", next, "wait 0.3", upper, next);

		Assert.Null (game.mainScreen.theHelp);
		Assert.Equal ("OpenURL market://", upgrade.Substring (0, 17));
		Assert.Single (upgrade.Split ('\n'), line => line.StartsWith ("OpenURL"));
		Assert.StartsWith ("OpenURL http://", more);

		// The map's help button opens help again, once however often it is pressed
		Host.Run ("tap 880 585", "wait 0.3", "tap 880 585");
		Assert.Single (game.The.ui.roots, root => root.name.StartsWith ("helpRoot"));
	}
}
