using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

// The end of a match in scene Play: the end panel's buttons (gamebuttonsSc), the league booking,
// story progress, the interstitials and the double-coins reward. Each match is started from the
// main menu and played by the human side as a player plays it.
public class ResultsTests : MenuFixture
{
	MainGame game;

	// From the main menu through a mode's screen into the match.
	void StartMatch(string prefs, params string[] clicks)
	{
		Go(prefs, clicks);
		Assert.Equal("Play", Scene());
		game = Object.FindObjectOfType<MainGame>();
	}

	// A thumb on the dpad (the left half of the screen) pushed towards a direction.
	static void Dpad(Vector2 towards)
	{
		Vector2 at = new Vector2(300f, 300f);
		Host.SetTouch(1, at, TouchPhase.Began);
		Host.Step();
		Host.SetTouch(1, at + towards.normalized * 100f, TouchPhase.Moved);
		Host.Run(0.3f);
		Host.ReleaseTouch(1);
		Host.Step();
	}

	// Plays until state as a player plays: the human passes at set pieces and from the keeper's
	// hands; carrying the ball it runs at the goal on the dpad and shoots (held, charged) near it;
	// otherwise it runs at the carrier and tackles. It goes on after goals and, unless state is
	// half time, after half time.
	void PlayUntil(MainGame.gameStates state)
	{
		for (int i = 0; i < 2000 && game.gameState != state; i++)
		{
			GBSprite carrier = game.BallPlayer, me = game.ControlPlayer;
			bool open = game.gameState == MainGame.gameStates.GSTATE_PLAY;
			if (carrier != null && carrier.team.isHumanControlled)
			{
				float dir = Mathf.Sign(carrier.team.playDirection);
				if (!open || carrier.type == GBSprite.types.goalkeeper) Do("touch 1013 120 0.1");
				else if (carrier != me) Do("wait 0.1");
				else if ((dir > 0f ? carrier.zone : 7 - carrier.zone) >= 6) Do("touch 1180 180 1.1");
				else Dpad(new Vector2(dir, carrier.pos.y / 600f));
			}
			else if (carrier != null && open && me != null)
			{
				Vector2 to = carrier.pos - me.pos;
				if (to.magnitude < 60f) Do("touch 1180 180 0.1");
				else Dpad(new Vector2(to.x, -to.y));
			}
			else Do("wait 0.1");
			if (game.matchPaused && game.gameState == MainGame.gameStates.GSTATE_GOAL) Do("click Button_continuegoal");
			if (game.matchPaused && game.gameState == MainGame.gameStates.GSTATE_HALF_TIME && state != game.gameState) Do("click Button_continue");
		}
		Assert.Equal(state, game.gameState);
	}

	static int Interstitials() { return Host.Log.Count(l => l == "interstitial shown"); }

	static int Row(int team, string value) { return PlayerPrefs.GetInt("team_" + team + "_" + value); }

	static int Table(string value) { return Enumerable.Range(0, 7).Sum(t => Row(t, value)); }

	[Fact]
	public void PauseRestartsTheMatchOrQuitsToTheMainMenu()
	{
		StartMatch("", "Button_Play", "Button_Exhibition", "Button_Play");
		PlayUntil(MainGame.gameStates.GSTATE_PLAY);
		Do("wait 5");
		Assert.NotEqual("1st 00:00", Shown("timed"));
		Click("Button_pause", "Button_restart");
		Assert.Equal(MainGame.gameStates.GSTATE_KICK_OFF, game.gameState);
		Assert.Equal("1st 00:00", Shown("timed"));
		Assert.Equal("0-0", Shown("scored"));
		Assert.False(game.matchPaused);
		Assert.Equal("PauseUp", Played("PausePanel"));
		Click("Button_pause", "Button_quit");
		Assert.Equal("MainMenu", Scene());
		Assert.Equal(1f, Time.timeScale);
	}

	// Each start of a league or story match scales the computer side's speed by its stage (here
	// 18 to 20, a factor of 0.985 to 0.995) from the team's own speed, not from the last match's.
	[Fact]
	public void RestartingALeagueMatchScalesTheComputerSpeedAfresh()
	{
		StartMatch("storyStage=18", "Button_Play", "Button_League", "Button_NewLeague", "Button_Play");
		PlayUntil(MainGame.gameStates.GSTATE_PLAY);
		GBTeam.GBParentTeam computer = game.ControlPlayer.otherTeam.parentTeam;
		float first = computer.speedScale;
		for (int i = 0; i < 4; i++) Click("Button_pause", "Button_restart");
		Assert.InRange(computer.speedScale / first, 0.985f / 0.995f, 0.995f / 0.985f);
	}

	[Fact]
	public void LeagueResultIsBookedForBothSidesAndTheNextVisitDrawsTheNextStage()
	{
		StartMatch("", "Button_Play", "Button_League", "Button_NewLeague", "Button_Play");
		int stage = PlayerPrefs.GetInt("leagueStage"), opponent = PlayerPrefs.GetInt("opponent");
		bool home = PlayerPrefs.GetInt("isHome") == 1;
		PlayUntil(MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS);
		int my = game.myscore, their = game.theirscore;
		Click("Button_quit2");
		Assert.Equal("League", Scene());
		Assert.Equal(new[] { 1, my, their, my > their ? 3 : my == their ? 1 : 0 },
			new[] { "games_played", "goals_for", "goals_against", "points" }.Select(v => Row(6, v)));
		Assert.Equal(home ? "6" + opponent + my.ToString("000") + their.ToString("000") : opponent + "6" + their.ToString("000") + my.ToString("000"),
			PlayerPrefs.GetString("match_me"));
		// The opponent's row took the same match: every match in the table has two sides.
		Assert.Equal(Table("goals_for"), Table("goals_against"));
		Assert.Equal(Table("games_won"), Table("games_lost"));
		Assert.Equal(Table("games_played"), 2 * Table("games_won") + Table("games_drawn"));
		Assert.InRange(PlayerPrefs.GetInt("leagueStage"), stage + 1, stage + 2);
		Assert.Equal("Stage: " + (PlayerPrefs.GetInt("leagueStage") - 1) + "/14", Shown("Stage/Text"));
		Assert.Equal(0, PlayerPrefs.GetInt("league_dirty"));
	}

	[Fact]
	public void StoryLevelAdvancesOnAWinOnly()
	{
		// A team raised to the top in every stat, at the last level of the first stage.
		StartMatch("stat_1=5 stat_2=5 stat_3=5 stat_4=5 stat_5=5 stat_6=5 storyStage=1 storyLevel=6",
			"Button_Play", "Button_Story", "storypress1", "Button_Play");
		int won = 0, lost = 0;
		while ((won == 0 || lost == 0) && won + lost < 8)
		{
			int stage = PlayerPrefs.GetInt("storyStage"), level = PlayerPrefs.GetInt("storyLevel");
			PlayUntil(MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS);
			bool win = game.myscore > game.theirscore;
			string score = game.myscore + "-" + game.theirscore;
			Click("Button_quit2");
			Assert.Equal("Story", Scene());
			Assert.Equal(win && level == 6 ? stage + 1 : stage, PlayerPrefs.GetInt("storyStage"));
			Assert.Equal(win ? level % 6 + 1 : level, PlayerPrefs.GetInt("storyLevel"));
			Assert.Equal(win ? score : "", PlayerPrefs.GetString("story_res_" + stage + "_" + level));
			Assert.Equal("Stage: " + PlayerPrefs.GetInt("storyLevel") + "/6", Shown("Stage/Text"));
			if (win) won++; else lost++;
			Click("storypress" + PlayerPrefs.GetInt("storyStage"), "Button_Play");
			game = Object.FindObjectOfType<MainGame>();
		}
		Assert.True(won > 0 && lost > 0);
	}

	[Fact]
	public void InterstitialsAtHalfAndFullTimeAndOnPauseUntilAdsAreRemoved()
	{
		StartMatch("", "Button_Play", "Button_Exhibition", "Button_Play");
		PlayUntil(MainGame.gameStates.GSTATE_HALF_TIME);
		Assert.Equal(1, Interstitials());
		PlayUntil(MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS);
		Assert.Equal(2, Interstitials());
		Click("Button_quit2");
		Assert.Equal("Exhibition", Scene());
		// Remove ads, as the shop writes it when bought: none at half or full time, nor on pausing.
		PlayerPrefs.SetString("unlock_features", "000001");
		Click("Button_Play");
		game = Object.FindObjectOfType<MainGame>();
		for (int i = 0; i < 20; i++)
		{
			Do("key Escape 0.1");
			Click("Button_close");
		}
		PlayUntil(MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS);
		Assert.Equal(2, Interstitials());
	}

	[Fact]
	public void DoubleCoinsPaysOnceAMatchForAFinishedAdOnly()
	{
		StartMatch("", "Button_Play", "Button_Exhibition", "Button_Play");
		PlayUntil(MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS);
		int coins = PlayerPrefs.GetInt("coins"), earned = int.Parse(Shown("Textres2"));
		// No ad is ready (as in the player), then one is skipped: neither pays, the button stays.
		Click("Buttoncodoub");
		Advertisement.MakeReadyForTest(ShowResult.Skipped);
		Click("Buttoncodoub");
		Assert.Equal(coins, PlayerPrefs.GetInt("coins"));
		Advertisement.MakeReadyForTest(ShowResult.Finished);
		Click("Buttoncodoub");
		Assert.Equal(coins + earned, PlayerPrefs.GetInt("coins"));
		Assert.EndsWith("<b>Coins Earned:</b><color=green> " + 2 * earned + "</color>", Shown("Panel_left/Text"));
		Advertisement.MakeReadyForTest(ShowResult.Finished);
		Assert.Equal("Buttoncodoub is not interactable", Do("click Buttoncodoub"));
		Click("Button_restart2");
		Assert.Equal(MainGame.gameStates.GSTATE_KICK_OFF, game.gameState);
		Assert.True(GameObject.Find("Buttoncodoub").GetComponent<Button>().interactable);
	}

	[Fact]
	public void MatchWhereNobodyHadTheBallStillShowsItsResults()
	{
		StartMatch("", "Button_Play", "Button_Exhibition", "Button_Play");
		// The clock runs out at each kick-off's pass, before anybody gathers the ball.
		game.halfTimeTimer = game.maxHalfTime;
		Do("touch 1013 120 0.1");
		Do("wait 0.5");
		Assert.Equal(MainGame.gameStates.GSTATE_HALF_TIME, game.gameState);
		Click("Button_continue");
		game.halfTimeTimer = game.maxHalfTime;
		Do("touch 1013 120 0.1");
		Do("wait 0.5");
		Assert.Equal(MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS, game.gameState);
		Assert.Equal("0-0", Shown("Textres"));
		Assert.Contains("<b>Possession:</b> 00%", Shown("Panel_left/Text"));
		Assert.Equal(1, PlayerPrefs.GetInt("coins"));
	}
}
