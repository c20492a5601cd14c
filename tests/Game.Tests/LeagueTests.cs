/*
 * Drives the league and story screens through MenuFixture: each test seeds PlayerPrefs in Go's
 * "key=int" or "key:string" form, presses buttons by path, then checks the saved prefs, the texts
 * "show" prints and the sprite names. The stage text read back is one less than the saved
 * leagueStage.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The league and story screens.
public class LeagueTests : MenuFixture
{
	[Fact]
	public void NewLeagueResetsTheTableAndSimulatesTheComputersMatches()
	{
		// A league left finished, with points for team 3 and a booked match_me, is replaced by a
		// new one. The asserts show those values cleared and the computer's first fixtures played.
		Go("team_3_points=9 fin_league=1 match_me:63002000", "Button_Play", "Button_League", "Button_NewLeague");
		Assert.Equal(0, PlayerPrefs.GetInt("fin_league"));
		Assert.False(PlayerPrefs.HasKey("match_me"));
		Assert.Equal("Stage: " + (PlayerPrefs.GetInt("leagueStage") - 1) + "/14", Shown("Stage/Text"));
		Assert.Equal(0, PlayerPrefs.GetInt("team_6_games_played"));
		// One simulated stage gives team 3 at most a win's 3 points.
		Assert.InRange(PlayerPrefs.GetInt("team_3_points"), 0, 3);
		// Goals summed over teams 0 to 5 must be positive, so at least one simulated match had a
		// goal.
		Assert.True(Enumerable.Range(0, 6).Sum(t => PlayerPrefs.GetInt("team_" + t + "_goals_for")) > 0);
		Assert.Equal(SceneKit.Nations[PlayerPrefs.GetInt("opponent")], Shown("Coins Panel/Text"));
		// The kit sprite is "home5" when isHome is 1 and "away5" otherwise.
		string kit = (PlayerPrefs.GetInt("isHome") == 1 ? "home" : "away") + "5";
		Assert.Equal(kit, SpriteOf("MugMe"));
	}

	[Fact]
	public void ContinueShowsTheNextStageThenPlaysIt()
	{
		Go("", "Button_Play", "Button_League", "Button_NewLeague", "Button_Back");
		// The fixture played and booked, as the match's end does (gamebuttonsSc "quit2").
		PlayerPrefs.SetString("match_me", PlayerPrefs.GetString("forst").Substring(0, 2) + "002001");
		PlayerPrefs.SetInt("league_dirty", 1);
		Click("Button_Play", "Button_League", "Button_Cont");
		int stage = PlayerPrefs.GetInt("leagueStage");
		Assert.True(stage >= 3);
		Assert.Equal("Stage: " + (stage - 1) + "/14", Shown("Stage/Text"));
		// sched_arr grows by two characters per stage, so stage 3 leaves it 4 long.
		Assert.Equal(2 * (stage - 1), PlayerPrefs.GetString("sched_arr").Length);
		Assert.Equal(SceneKit.Nations[PlayerPrefs.GetInt("opponent")], Shown("Coins Panel/Text"));
		// The last result reads as digits, a dash and digits, such as "2-1".
		Assert.Matches(new Regex(@"^\d+-\d+$"), Shown("Results/score"));
		Click("Button_Play");
		Assert.Equal("Play", Scene());
		Assert.Equal(1, PlayerPrefs.GetInt("forfeight"));
	}

	[Fact]
	public void LeagueEndsAndPaysWhenTheLastStageDrawnIsASitOut()
	{
		// sched_arr holds 26 digits, that is 13 two-character pairs, and leagueStage 14 is the
		// last stage; team 6 already has 12 games and 36 points.
		Go("sched_arr:00010203040506070810111213 leagueStage=14 league_dirty=1 inleague=1 team_6_games_played=12 team_6_points=36",
			"Button_Play", "Button_League");
		// The click runs on a worker task with a 20 s limit, so a loop that never returns fails
		// the test instead of blocking the run.
		Assert.True(Task.Run(() => Do("click Button_Cont")).Wait(20000), "the league screen hangs");
		Do("wait 1");
		Assert.Equal("Rank: 1/7", Shown("Stage/Text"));
		Assert.Equal("Coins: 10000", Shown("Property6/Text"));
		Assert.Equal(10000, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("fin_league"));
	}

	[Fact]
	public void SpeedUnlockOpensOnlyTheSpeedArrowsInLeagueAndStory()
	{
		Go("unlock_features:001000", "Button_Play", "Button_League", "Button_NewLeague", "Property3/R");
		Assert.Equal("Fast", Shown("Property3/Text"));
		// Do returns this message for a control that refuses input; Click needs the empty reply
		// instead.
		Assert.Equal("Property4/R is not interactable", Do("click Property4/R"));
		Click("Button_Back", "Button_Play", "Button_Story", "Property3/L");
		Assert.Equal("Slow", Shown("Property3/Text"));
		// Story's left arrow from the default leaves game_speed at 4 and the text "Slow".
		Assert.Equal(4, PlayerPrefs.GetInt("game_speed"));
	}

	[Fact]
	public void StoryMapOpensStagesUpToTheCurrentOneAndPlaysItsLevel()
	{
		// With storyStage 2, the stage buttons up to storypress2 respond and storypress3 refuses.
		Go("storyStage=2 storyLevel=3 story_res_1_1:2-1 story_res_2_1:3-0", "Button_Play", "Button_Story");
		Assert.Equal("storypress3 is not interactable", Do("click storypress3"));
		Click("storypress1");
		Assert.Equal(Vector3.one, GameObject.Find("popup").transform.localScale);
		Assert.Null(GameObject.Find("popup/Button_Play"));
		// "\\n" is a backslash and an n in the shown text, not a line break.
		Assert.Equal("Saudi\\n (Female) \\n2-1", Shown("Match1/Text"));
		Click("Button_Close", "storypress2");
		Assert.Equal("Qatar\\n (Female) \\n3-0", Shown("Match1/Text"));
		Assert.Equal("Stage: 3/6", Shown("Stage/Text"));
		Assert.Equal(13, PlayerPrefs.GetInt("opponent"));
		Click("Button_Play");
		Assert.Equal("Play", Scene());
	}

	[Fact]
	public void FinishedStoryStillShowsTheMap()
	{
		Go("storyStage=20 storyLevel=7 story_res_20_6:4-2", "Button_Play", "Button_Story", "storypress20");
		Assert.EndsWith("\\n4-2", Shown("Match6/Text"));
	}
}
