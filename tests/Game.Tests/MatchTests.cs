using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

// A match in scene Play as the Exhibition screen starts it: the computer against a human side whose
// only input is a tap on the pass button whenever it has the ball (play waits for the human at its
// kick-offs, throw-ins and keeper's balls).
public class MatchTests : HostFixture
{
	MainGame game;

	void StartExhibitionMatch()
	{
		game = LoadExhibitionMatch();
		Do("wait 1");
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	static string Panel(string name)
	{
		return GameObject.Find(name).GetComponent<Animator>().lastPlayed;
	}

	static int Sprites(string type)
	{
		return Object.FindObjectsOfType<Transform>().Count(t => t.name == type);
	}

	// A tap on the pass button (1280x720, the action buttons' layout) when the human side has the ball.
	void PassIfHumanHasBall()
	{
		if (game.BallPlayer != null && game.BallPlayer.team.isHumanControlled)
			Do("touch 1013 120 0.1");
	}

	// Plays on until state, for at most the given seconds, going on after each goal.
	void PlayUntil(MainGame.gameStates state, float seconds)
	{
		for (float t = 0f; t < seconds && game.gameState != state; t += 1f)
		{
			PassIfHumanHasBall();
			Do("wait 1");
			if (game.gameState == MainGame.gameStates.GSTATE_GOAL && game.matchPaused)
				Do("click Button_continuegoal");
		}
		Assert.Equal(state, game.gameState);
	}

	[Fact]
	public void KickOffHasTwoFullTeamsABallAndAField()
	{
		StartExhibitionMatch();
		Assert.Equal(MainGame.gameStates.GSTATE_KICK_OFF, game.gameState);
		Assert.Equal(2, Sprites("goalkeeper"));
		Assert.Equal(2 * (GBTeam.maxPlayersPerTeam - 1), Sprites("forward") + Sprites("defence"));
		Assert.Equal(1, Sprites("ball"));
		Assert.NotNull(game.Field.texture);
		Assert.Equal("Exhibition", Text("type"));
		Assert.Equal("0-0", Text("scored"));
		Assert.Equal("1st 00:00", Text("timed"));
	}

	[Fact]
	public void MatchRunsThroughHalfTimeToTheResults()
	{
		StartExhibitionMatch();
		PassIfHumanHasBall();
		Do("wait 5");
		Assert.NotEqual(MainGame.gameStates.GSTATE_KICK_OFF, game.gameState);
		Assert.NotEqual("1st 00:00", Text("timed"));

		PlayUntil(MainGame.gameStates.GSTATE_HALF_TIME, 200f);
		Assert.Equal("PauseDown", Panel("Panel_half"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("1st 01:00", Text("timed"));
		Do("wait 2");
		Assert.Equal(MainGame.gameStates.GSTATE_HALF_TIME, game.gameState);

		Do("click Button_continue");
		Assert.Equal("PauseUp", Panel("Panel_half"));
		Assert.Equal(1f, Time.timeScale);
		Do("wait 1");
		Assert.NotEqual(MainGame.gameStates.GSTATE_HALF_TIME, game.gameState);
		Assert.StartsWith("2nd 01:00", Text("timed"));

		PlayUntil(MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS, 200f);
		Assert.Equal("2nd 02:00", Text("timed"));
		Assert.Equal(game.myscore + game.theirscore, Text("scored").Split('-').Sum(int.Parse));
		Assert.Equal("PauseDown", Panel("Panel_end"));
		Assert.Equal(game.myscore + "-" + game.theirscore, Text("Textres"));
		Assert.True(int.Parse(Text("Textres2")) >= 1);
		Assert.Equal(Text("Textres2"), Text("Textres3"));
		Assert.Equal(Text("Textres3"), PlayerPrefs.GetInt("coins").ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("stat_0_mp"));
	}
}
