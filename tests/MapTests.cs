using System.Linq;
using Priralin;
using UnityEngine;
using Xunit;

public class MapTests
{
	[Theory]
	// A first molar is in the free version's trial: high detail with its dentine
	[InlineData (5, "LL6_Amalgam_High", "LL6_Amalgam_Dentine_High")]
	// A second premolar is not: it stays on low detail, with no dentine
	[InlineData (4, "LL5_Amalgam_Low")]
	public void TapOnToothTurnsCameraToItAndShowsOnlyItsLayers (int id, params string[] models)
	{
		Host.Start ();
		// The map opens at 1 s and ignores presses for 0.7 s
		Host.Run ("wait 2", Host.TapOnMap (id), "wait 1");

		// A lower left tooth: its model is turned from z up to y up under a root shifted by +8 in x
		Vector3 centre = ToothData.The ().info [id].centrePoint;
		Assert.Equal (new Vector3 (centre.x + RenderObject_Tooth.adjustDown, centre.z, -centre.y), GameCamera.The ().rotatePoint);
		Assert.Equal (1.5f, GameCamera.The ().zoom);
		Assert.Null (game.mainScreen.theMap.mapRoot);
		Assert.Equal (models.Select (model => "ToothModels/Left/" + model.Substring (0, 3) + "/" + model), Host.Models ());
	}

	[Fact]
	public void TapOnIncisorInAmalgamModeDoesNothing ()
	{
		Host.Start ();
		Host.Run ("wait 2", Host.TapOnMap (0), "wait 1");

		Assert.NotNull (game.mainScreen.theMap.mapRoot);
		Assert.Equal (5.4f, GameCamera.The ().zoom);
		Assert.Equal (28, Host.Models ().Count);
	}

	[Theory]
	[InlineData ("tap 512 192", "7 8 9 21 22 23")]			// outer ring straight down: upper anterior
	[InlineData ("tap 589 499", "3 4 5 6")]					// outer ring, lower left posterior
	[InlineData ("tap 474 307", "21 22 23 24 25 26 27")]	// inside 0.71: upper right quadrant
	[InlineData ("tap 550 461", "0 1 2 3 4 5 6")]			// inside 0.71: lower left quadrant
	[InlineData ("tap 704 384", "0 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20 21 22 23 24 25 26 27")]	// outside the ellipse
	public void TapOnRingsSelectsGroupUnderIt (string tap, string shownIds)
	{
		game theGame = Host.Start ();
		Host.Run ("wait 2", tap, "wait 1");

		Assert.Equal (shownIds, string.Join (" ", Enumerable.Range (0, 28).Where (id => !theGame.teeth [id].amalgamObject.dropAway)));
		Assert.NotNull (game.mainScreen.theMap.mapRoot);
	}

	[Fact]
	public void SwitchButtonShowsCompositeAndMakesIncisorsPickable ()
	{
		game theGame = Host.Start ();
		Host.Run ("wait 2", "tap 880 655");

		Assert.Equal ("COMPOSITE", theGame.ui.FindControl<UIControl_Label> ("showingText").text);
		Assert.Equal ("AMALGAM", theGame.ui.FindControl<UIControl_Label> ("toggleText").text);

		Host.Run (Host.TapOnMap (0), "wait 1");
		Assert.Equal (1.5f, GameCamera.The ().zoom);
		Assert.Equal (new [] { "ToothModels/Left/LL1/LL1_Composite_Low" }, Host.Models ());
	}
}
