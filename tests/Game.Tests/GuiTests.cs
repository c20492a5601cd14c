using System.Globalization;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

// The match's own sprite GUI (GBGuiManager) as MainGame runs it in scene Play: its pause menu,
// touches on its buttons, and its strings.
public class GuiTests : HostFixture
{
	MainGame game;
	GBGuiManager gui;

	// Starts a match (first formation, the default) and pauses it with the GUI's pause menu, as
	// the HUD's pause callback does.
	void PauseMatch()
	{
		Start();
		Host.LoadScene(8);
		Do("wait 1");
		game = Object.FindObjectOfType<MainGame>();
		gui = GBGuiManager.guiManagerInstance;
		game.callbackHudPause(null, -1, -1);
	}

	// A touch held on the middle of a control, in screen pixels from the bottom left.
	void Touch(GBGuiManager.GBControl control, float seconds)
	{
		Rect r = control.rect;
		Do(string.Format(CultureInfo.InvariantCulture, "touch {0} {1} {2}", r.x + r.width / 2f, Screen.height - (r.y + r.height / 2f), seconds));
	}

	[Fact]
	public void PauseMenuBecomesActiveAfterItsTransition()
	{
		PauseMatch();
		Assert.True(gui.pauseMenu.IsVisible);
		Assert.False(gui.pauseMenu.IsActive);
		Do("wait 0.2");
		Assert.False(gui.pauseMenu.IsActive);
		Do("wait 0.3");
		Assert.True(gui.pauseMenu.IsActive);
		Assert.Equal(1f, gui.pauseMenu.masterAlpha);
	}

	[Fact]
	public void HeldTouchOnTheFormationArrowStepsTheFormationOnce()
	{
		PauseMatch();
		Do("wait 0.5");
		Touch(gui.optionsMenu2TeamFormationSpinner.increaseButton, 1f);
		Assert.Equal(GBTeam.formations.f132, GBSettings.humanTeamFormation);
	}

	[Fact]
	public void StringsComeFromTheEnglishTableOrStayTheirId()
	{
		PauseMatch();
		Assert.Equal("Formation", gui.optionsMenu2TeamFormationSpinner.heading.Text);
		Assert.Equal("Restart the match?", GBGuiManager.Localise("RESTART_MATCH"));
		Assert.Equal("NO_SUCH_TEXT", GBGuiManager.Localise("NO_SUCH_TEXT"));

		// A language with no table of its own reads the English one.
		gui.localisation.Load((int)GBLocalisation.languages.german);
		Assert.Equal((int)GBLocalisation.languages.german, gui.localisation.CurrentLanguageIndex);
		Assert.Equal("Restart the match?", GBGuiManager.Localise("RESTART_MATCH"));
	}
}
