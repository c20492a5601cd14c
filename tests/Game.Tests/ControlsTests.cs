using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

// The human's controls in a match in scene Play as the Exhibition screen starts it (opponent 3), on a
// 1280x720 touch screen: a finger dragged in the dpad half steers the controlled player; the action
// buttons answer where SetDpadLayout placed their hit areas (right-handed layout, bottom-left origin).
public class ControlsTests : HostFixture
{
	static readonly Vector2 PassOrSwitch = new Vector2(1013f, 120f), ShootOrTackle = new Vector2(1180f, 187f);
	static readonly Vector2 Sprint = new Vector2(1013f, 327f), Keeper = new Vector2(1213f, 427f);

	MainGame game;
	Vector2 passAt = PassOrSwitch, dpadAt = new Vector2(300f, 360f);
	bool dragging;

	void StartMatch(Action prefs = null)
	{
		game = LoadExhibitionMatch(prefs);
		Do("wait 1");
	}

	// The six specials bought in the shop, and the active that fills their meter twice as fast.
	static void Specials()
	{
		PlayerPrefs.SetInt("hasspecial", 1);
		PlayerPrefs.SetString("unlock_special", "111111");
		PlayerPrefs.SetInt("unlock_active_c", 1);
	}

	bool SpecialReady()
	{
		return game.gameState == MainGame.gameStates.GSTATE_PLAY && GameObject.Find("Button Special").GetComponent<Button>().interactable;
	}

	static void Tap(Vector2 at)
	{
		Do("touch " + at.x + " " + at.y + " 0.1");
	}

	// Finger 0 goes down in the dpad half and is dragged 100 px along (dx, dy); it stays there.
	void Drag(float dx, float dy)
	{
		Host.SetTouch(0, dpadAt, TouchPhase.Began);
		Host.Step();
		Host.SetTouch(0, dpadAt + new Vector2(dx, dy) * 100f, TouchPhase.Moved);
		dragging = true;
	}

	void Lift()
	{
		if (!dragging) return;
		Host.ReleaseTouch(0);
		Host.Step();
		dragging = false;
	}

	bool WeDribble()
	{
		GBSprite carrier = game.BallPlayer;
		return game.gameState == MainGame.gameStates.GSTATE_PLAY && carrier != null && carrier == game.ControlPlayer
			&& carrier.team.isHumanControlled && carrier.state != GBSprite.states.hold;
	}

	bool TheyHaveTheBall()
	{
		return game.gameState == MainGame.gameStates.GSTATE_PLAY && game.BallPlayer != null && !game.BallPlayer.team.isHumanControlled;
	}

	// Plays on as the human until done: passes at his side's set pieces and when his keeper holds the
	// ball, dribbles forward while his controlled player carries it, goes on after goals and half
	// time, and plays again at full time.
	void PlayUntil(Func<bool> done, float seconds = 60f)
	{
		for (float t = 0f; !done(); t += 0.1f)
		{
			Assert.True(t < seconds, "not done after " + seconds + " s");
			GBSprite carrier = game.BallPlayer;
			if (WeDribble())
			{
				if (!dragging) Drag(carrier.team.playDirection, 0f);
			}
			else
			{
				Lift();
				if (carrier != null && carrier.team.isHumanControlled) Tap(passAt);
			}
			Do("wait 0.1");
			if (game.gameState == MainGame.gameStates.GSTATE_GOAL && game.matchPaused) Do("click Button_continuegoal");
			if (game.gameState == MainGame.gameStates.GSTATE_HALF_TIME) Do("click Button_continue");
			if (game.gameState == MainGame.gameStates.GSTATE_PRE_MATCH_RESULTS) Do("click Button_restart2");
		}
		Lift();
	}

	IEnumerable<GBSprite> Everybody()
	{
		return game.ControlPlayer.team.players.Cast<GBSprite>().Concat(game.ControlPlayer.otherTeam.players.Cast<GBSprite>());
	}

	static Slider Bar(string name)
	{
		return GameObject.Find(name).GetComponent<Slider>();
	}

	[Fact]
	public void DraggingInTheDpadHalfTheOptionsChoseMovesTheControlledPlayer()
	{
		StartMatch();
		Do("key Escape 0.1");
		Do("click Button_lefth");
		Do("click Button_close");
		passAt = new Vector2(266f, 120f);
		dpadAt = new Vector2(980f, 360f);
		PlayUntil(WeDribble);
		GBSprite player = game.ControlPlayer;
		Vector2 from = player.pos;
		Drag(0f, -1f);
		Do("wait 0.5");
		Assert.Same(player, game.ControlPlayer);
		Assert.True(player.pos.y - from.y > 100f, "moved " + (player.pos - from));
		Assert.True(Mathf.Abs(player.pos.x - from.x) < 10f, "moved " + (player.pos - from));
	}

	[Fact]
	public void PassButtonPassesAndShootButtonChargesTheShotBar()
	{
		StartMatch();
		PlayUntil(WeDribble);
		GBSprite passer = game.ControlPlayer;
		Lift();
		Tap(PassOrSwitch);
		Assert.Null(game.BallPlayer);
		Assert.NotNull(passer.team.passPlayer);
		Assert.NotSame(passer, passer.team.passPlayer);

		PlayUntil(() => WeDribble() && game.ControlPlayer.pos.x * game.ControlPlayer.team.playDirection > 100f);
		Lift();
		Do("wait 0.3");
		Host.SetTouch(0, ShootOrTackle, TouchPhase.Began);
		Do("wait 0.5");
		Slider shot = Bar("ShotSlider");
		Assert.InRange(shot.value, 0.4f, 0.6f);
		GBSprite shooter = game.BallPlayer;
		Host.ReleaseTouch(0);
		Host.Step();
		Assert.Null(game.BallPlayer);
		Do("wait 0.3");
		Assert.True((game.Ball.pos.x - shooter.pos.x) * shooter.team.playDirection > 50f);
		Assert.False(GameObject.Find("ShotSlider"));
	}

	[Fact]
	public void TackleButtonSlidesAndSwitchButtonTakesAnotherPlayer()
	{
		StartMatch();
		PlayUntil(() => TheyHaveTheBall() && game.ControlPlayer == game.ControlPlayer.team.nearestPlayerToBall
			&& game.ControlPlayer.state != GBSprite.states.fall);
		GBSprite player = game.ControlPlayer;
		Tap(ShootOrTackle);
		Assert.Equal(GBSprite.states.slide, player.state);
		Tap(PassOrSwitch);
		Assert.NotSame(player, game.ControlPlayer);
	}

	[Fact]
	public void KeeperButtonTakesTheGoalkeeperOnceUnlocked()
	{
		StartMatch(() => PlayerPrefs.SetInt("unlock_active_k", 1));
		PlayUntil(TheyHaveTheBall);
		Tap(Keeper);
		Assert.Equal(GBSprite.types.goalkeeper, game.ControlPlayer.type);
	}

	// Finger 1 holds the sprint button for a second while finger 0 dribbles; the stamina bar shows
	// what is left.
	float StaminaAfterSprinting()
	{
		PlayUntil(WeDribble);
		Drag(game.BallPlayer.team.playDirection, 0f);
		Host.SetTouch(1, Sprint, TouchPhase.Began);
		Do("wait 1");
		return Bar("StaminaSlider").value;
	}

	// Sprint's hit area is built from "Button Sprint" in this layout too (it was "Button Keeper").
	[Fact]
	public void HoldingSprintOnceUnlockedDrainsTheStaminaBar()
	{
		StartMatch(() => PlayerPrefs.SetInt("unlock_active_sp1", 1));
		Assert.True(StaminaAfterSprinting() < 0.1f);
	}

	[Fact]
	public void SprintWithoutTheUnlockDoesNothing()
	{
		StartMatch();
		Assert.True(StaminaAfterSprinting() > 0.9f);
	}

	// Rect 4 and 5 are hit-tested with their own width (they took rect 3's).
	[Fact]
	public void TouchesBesideTheSwitchAndKeeperButtonsDoNothing()
	{
		StartMatch(() => PlayerPrefs.SetInt("unlock_active_k", 1));
		PlayUntil(TheyHaveTheBall);
		GBSprite before = game.ControlPlayer;
		Tap(new Vector2(1087f, 120f));
		Tap(new Vector2(1273f, 427f));
		Assert.Same(before, game.ControlPlayer);
	}

	// Escape pauses: the clock and the ball stand still; close resumes; so does the pause button.
	[Fact]
	public void EscapeOrThePauseButtonPausesAndCloseResumes()
	{
		StartMatch();
		PlayUntil(WeDribble);
		Animator panel = GameObject.Find("PausePanel").GetComponent<Animator>();
		Text clock = GameObject.Find("timed").GetComponent<Text>();
		Do("key Escape 0.1");
		Assert.Equal("PauseDown", panel.lastPlayed);
		Assert.True(game.matchPaused);
		string at = clock.text;
		Vector2 ball = game.Ball.pos;
		Do("wait 2");
		Assert.Equal(at, clock.text);
		Assert.Equal(ball, game.Ball.pos);
		Do("click Button_close");
		Assert.Equal("PauseUp", panel.lastPlayed);
		Assert.Equal(1f, Time.timeScale);
		Do("wait 2");
		Assert.NotEqual(at, clock.text);
		Do("click Button_pause");
		Assert.Equal("PauseDown", panel.lastPlayed);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void FormationPanelMovesTheHumanTeamToTheNextFormation()
	{
		StartMatch(() => PlayerPrefs.SetString("unlock_features", "1000000"));
		GBTeam team = game.ControlPlayer.team;
		Assert.Equal(GBTeam.formations.f123, team.formation);
		Do("key Escape 0.1");
		Do("click Button_formation");
		Do("click FormR");
		Assert.Equal(GBTeam.formations.f132, team.formation);
		Assert.Equal(3, team.players.Cast<GBSprite>().Count(p => p.type == GBSprite.types.defence));
		Assert.Equal(1, PlayerPrefs.GetInt("humanTeamFormation"));
		Do("click FormL");
		Assert.Equal(GBTeam.formations.f123, team.formation);
	}

	// The meter fills while the human carries the ball; each power, once it is full, does its deed
	// and is counted.
	[Fact]
	public void SpecialMeterFillsWhileCarryingAndEachPowerDoesItsDeed()
	{
		StartMatch(Specials);
		Slider meter = Bar("SpecialSlider");
		for (int power = 0; power < 6; power++)
		{
			PlayUntil(SpecialReady, 120f);
			GBSprite carrier = game.BallPlayer;
			Assert.Same(carrier, game.ControlPlayer);
			Assert.True(meter.value > 0.99f);
			GBTeam us = carrier.team, them = carrier.otherTeam;
			float ourSpeed = us.parentTeam.speedScale, theirSpeed = them.parentTeam.speedScale;
			Do("click \"Button Special\"");
			Assert.Equal(0f, Time.timeScale);
			Do("click Power" + power);
			Assert.Equal(power + 1, PlayerPrefs.GetInt("stat_19_su"));
			Assert.True(meter.value < 0.1f);
			if (power == 0) Assert.Equal(2f * ourSpeed, us.parentTeam.speedScale);
			if (power == 1) Assert.All(them.players.Cast<GBSprite>(), p => Assert.Equal(GBSprite.states.fall, p.state));
			if (power == 2) Assert.All(us.players.Cast<GBSprite>(), p => Assert.InRange(p.stamina, 0.99f, 1f));
			if (power == 3)
			{
				Assert.All(Everybody().Where(p => p != carrier), p => Assert.Equal(GBSprite.states.fall, p.state));
				Assert.Equal(GBSprite.states.kick, carrier.state);
				Assert.Equal(0.2f, Time.timeScale);
			}
			if (power == 4) Assert.True(game.Field.hasWalls && GameObject.Find("ForceField(Clone)"));
			if (power == 5) Assert.Equal(theirSpeed / 2f, them.parentTeam.speedScale);
		}
	}

	// Nobody has the ball before the kick-off; with the ball loose (just passed) the volcano knocks
	// everybody down and shoots nothing.
	[Fact]
	public void VolcanoWithTheBallLooseKnocksEverybodyDownWithoutAShot()
	{
		game = LoadExhibitionMatch(Specials);
		Assert.False(game.humanHasBall());
		Do("wait 1");
		PlayUntil(SpecialReady, 120f);
		Tap(PassOrSwitch);
		Assert.Null(game.BallPlayer);
		Do("click \"Button Special\"");
		Do("click Power3");
		Assert.All(Everybody(), p => Assert.Equal(GBSprite.states.fall, p.state));
		Assert.Equal(1f, Time.timeScale);
	}
}
