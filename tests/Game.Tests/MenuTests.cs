/*
 * MenuFixture starts the game with seeded prefs, presses controls by path through the "click"
 * command and reads back what "show" prints. MenuTests uses it on the main menu, options, help
 * pages, leaderboards, panel animations, promo banner and exhibition screen. Every step goes
 * through Do, and Click fails on any non-empty reply, so a refused click ends a test unless the
 * test reads the reply itself.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

// Base of the menu screens' tests: the game from its start, through the main menu's buttons.
public abstract class MenuFixture : HostFixture
{
	// Starts the game with these prefs saved ("key=int" or "key:string", space separated), waits
	// out the splash and presses the buttons in turn, a second apart.
	protected void Go(string prefs, params string[] clicks)
	{
		// Go can run twice in one test; the second boot reuses this fixture's prefs file, so what
		// the first run saved is still there.
		Start();
		// An empty prefs string gives no entries, so Go("") only boots, waits and clicks.
		foreach (string kv in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			// The first '=' or ':' splits key from value, so "team_3_points=9" becomes
			// SetInt("team_3_points", 9) and "match_me:63002000" becomes SetString. The value may
			// contain later separators, but each entry needs one of them.
			int at = kv.IndexOfAny(new[] { '=', ':' });
			if (kv[at] == '=') PlayerPrefs.SetInt(kv.Substring(0, at), int.Parse(kv.Substring(at + 1)));
			else PlayerPrefs.SetString(kv.Substring(0, at), kv.Substring(at + 1));
		}
		Do("wait 3");
		Click(clicks);
	}

	protected static void Click(params string[] paths)
	{
		foreach (string path in paths)
		{
			// A reply such as "Weather/R is not interactable" fails here. Each click is followed
			// by a second of play before the next.
			Assert.Equal(string.Empty, Do("click " + path));
			Do("wait 1");
		}
	}

	// What "show" prints for the Text at path (its name or the end of its path); null when not shown.
	protected static string Shown(string path)
	{
		// Lines read like "text Canvas/Stage/Text: Stage: 2/14". Substring(5) drops "text ", and
		// the first ": " ends the path, so the path is "Canvas/Stage/Text". That matches
		// "Stage/Text" through EndsWith and returns "Stage: 2/14". The first matching line wins.
		foreach (string line in Do("show").Split('\n').Where(l => l.StartsWith("text ")))
		{
			int colon = line.IndexOf(": ");
			string at = line.Substring(5, colon - 5);
			if (at == path || at.EndsWith("/" + path)) return line.Substring(colon + 2);
		}
		return null;
	}

	protected static string Played(string name)
	{
		GameObject go = GameObject.Find(name);
		// Uses the Animation component when the object has one, and otherwise its Animator.
		return go.GetComponent<Animation>() ? go.GetComponent<Animation>().lastPlayed : go.GetComponent<Animator>().lastPlayed;
	}

	/// <summary>
	/// The name of the scene loaded last.
	/// </summary>
	protected static string Scene() { return Application.loadedLevelName; }

	// The name of the sprite the Image named name shows.
	protected static string SpriteOf(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }
}

// The main menu and the exhibition screen.
public class MenuTests : MenuFixture
{
	[Fact]
	public void LanguageToggleShapesArabicAndSwapsTheArt()
	{
		Go("");
		Assert.Equal("Play", Shown("Button_Play/Text"));
		Click("Button_Lang");
		Assert.Equal(0, PlayerPrefs.GetInt("lang"));
		// The screen shows Arabic after ArabicFixer has shaped it, so the expected strings go
		// through the same Fix call.
		Assert.Equal(ArabicSupport.ArabicFixer.Fix("العب", false, false), Shown("Button_Play/Text"));
		Assert.Equal(ArabicSupport.ArabicFixer.Fix("شبه تلقائي", false, false), Shown("Text_Layout2"));
		Assert.True(GameObject.Find("Logo_ar").GetComponent<Image>().enabled);
		Assert.False(GameObject.Find("Logo_en").GetComponent<Image>().enabled);
		Click("Button_Lang");
		Assert.Equal("Play", Shown("Button_Play/Text"));
	}

	[Fact]
	public void OptionsAreSavedAndKeptForTheNextStart()
	{
		Go("", "Button_Options");
		Do("wait 0.5");
		// The sliders are set directly, which fires their onValueChanged as a drag would.
		Do("slide Slider_Music 0.2");
		Do("slide Slider_SFX 0.8");
		Click("Right2", "Button_lefth");
		Assert.Equal("Automatic", Shown("Text_Layout2"));
		// Once Right2 has picked "Automatic", the hand button refuses input.
		Assert.Equal("Button_lefth is not interactable", Do("click Button_lefth"));
		// Quitting and calling Go again boots anew on the same prefs file. The music slider must
		// then read 0.2 to three decimal places.
		Do("quit");
		Go("");
		Assert.Equal(0.2f, GameObject.Find("Slider_Music").GetComponent<Slider>().value, 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("sfxVolume"), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("touchLayout"));
		Assert.Equal(2, PlayerPrefs.GetInt("switchsettings"));
	}

	[Fact]
	public void ControlsHelpPages()
	{
		Go("", "Button_Controls", "Panel_Controls/Right");
		// One Right press reaches page 2 of 2, and a further press shows the Controls page.
		Assert.Equal("<b>2/2</b>", Shown("Text_num"));
		Assert.Contains("<b>Points</b>", Shown("Panel_Controls/Text"));
		Click("Panel_Controls/Right");
		Assert.Contains("<b>Controls</b>", Shown("Panel_Controls/Text"));
	}

	[Fact]
	public void LeaderboardsReportNothingWhenNotSignedIn()
	{
		Go("", "Button_Leaders");
		// With no sign-in the log holds two authentication failures and no call that opens the
		// leaderboard.
		Assert.Equal(2, Host.Log.Count(l => l == "Failed to authenticate"));
		Assert.DoesNotContain("Social.ShowLeaderboardUI", Host.Log);
	}

	[Fact]
	public void PanelsSlideInAndOut()
	{
		Go("", "Button_Play");
		Assert.Equal("Panel In", Played("Panel_Play"));
		Assert.Equal("FadeOutHalf", Played("FaderPanel"));
		Click("Button_League");
		Assert.Equal("Panel Out", Played("Panel_Play"));
		Assert.Equal("Panel In", Played("Panel_League"));
		Click("Button_Back2", "Panel_Play/Button_Back");
		Assert.Equal("Panel Out Left", Played("Panel_League"));
		Assert.Equal("Panel Out Left", Played("Panel_Play"));
		Assert.Equal("FadeInHalf", Played("FaderPanel"));
	}

	[Fact]
	public void PromoBannerOpensTheStorePageOfTheAdShown()
	{
		Go("", "Banner");
		string ad = GameObject.Find("Banner").GetComponent<RawImage>().texture.name;
		Assert.StartsWith("ad_en", ad);
		// The banner's texture and the URL it opens both carry the "en" tag of the current ad.
		Assert.Contains(Host.Log, l => l.StartsWith("Application.OpenURL: ") && l.Contains("_en&"));
	}

	[Fact]
	public void ContinueStoryAfterAStoryVisit()
	{
		Go("", "Button_Play", "Button_Story", "Button_Back", "Button_Play", "Button_Cont2");
		Assert.Equal("Story", Scene());
	}

	[Fact]
	public void ExhibitionOptionsStayWithinTheUnlocks()
	{
		// Only the fourth character of unlock_features is set here. Weather, shorter lengths and
		// formations stay shut, while two Difficulty steps still reach 2, "Legendary".
		Go("unlock_features:000100", "Button_Play", "Button_Exhibition");
		Assert.Equal("Weather/R is not interactable", Do("click Weather/R"));
		Assert.Equal("Length/L is not interactable", Do("click Length/L"));
		Assert.Equal("formation is not interactable", Do("click formation"));
		Click("Difficulty/R", "Difficulty/R");
		Assert.Equal("Legendary", Shown("Difficulty/Text"));
		Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
		Click("TeamL", "TeamL");
		Assert.Equal(13, PlayerPrefs.GetInt("opponent"));
	}

	[Fact]
	public void ExhibitionFormationThenPlay()
	{
		// FormR moves the formation to 1. Two Weather steps from the default reach "Random", which
		// Play turns into weather 0 or 1.
		Go("unlock_features:110000", "Button_Play", "Button_Exhibition", "formation", "FormR", "Close", "Weather/R", "Weather/R");
		Assert.Equal("PanelUp", Played("Panel_Formation"));
		Assert.Equal(1, PlayerPrefs.GetInt("humanTeamFormation"));
		Assert.Equal("Random", Shown("Weather/Text"));
		Click("Button_Play");
		Assert.Equal("Play", Scene());
		Assert.Equal(1, PlayerPrefs.GetInt("isExhibition"));
		Assert.InRange(PlayerPrefs.GetInt("weather"), 0, 1);
	}
}
