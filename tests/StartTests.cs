/*
 * Checks the state 1.2 s after a clean start: amalgam mode showing, help at stage 0 with its next
 * button, amalgam teeth raised and composite teeth dropped away.
 */
using Priralin;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartOpensMapAndFreeHelpAndRaisesShownTeeth ()
	{
		game theGame = Host.Start ();
		Host.Run ("wait 1.2");

		Assert.Equal ("AMALGAM", theGame.ui.FindControl<UIControl_Label> ("showingText").text);
		Assert.Equal (0, game.mainScreen.theHelp.stage);
		Assert.NotNull (theGame.ui.FindControl<UIControl_Button> ("nextButton"));
		Assert.All (theGame.teeth, tooth => Assert.False (tooth.amalgamObject.dropAway));
		Assert.All (theGame.teeth, tooth => Assert.True (tooth.compositeObject.dropAway));
	}
}
