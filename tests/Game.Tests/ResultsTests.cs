using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Hosting;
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
