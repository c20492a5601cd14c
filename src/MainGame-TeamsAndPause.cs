using UnityEngine;
using AdmobAdLib;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// The actual game rules.
/// </summary>
public partial class MainGame : MonoBehaviour
{
	// Pause the match when the app is resumed during play.
	void OnApplicationPause(bool pauseStatus)
	{
        // Only a resume (pauseStatus false) during live play is handled. Resumes are ignored while
        // a fade is still visible (fader alpha above 0) or within 5 seconds of the level loading.
        if (pauseStatus == true || gameState == gameStates.GSTATE_LOADING_MATCH ||
            gameState != gameStates.GSTATE_PLAY || gameState == gameStates.GSTATE_TITLE_SPLASH || 
            (((Image) GameObject.Find("Fader").GetComponent<Image>()).color.a > 0f || Time.timeSinceLevelLoad < 5f)) return;

        // Setting timeScale to 0 freezes gameplay. The pause animators must therefore run on
        // unscaled time to play.
        Time.timeScale = 0f;
        matchPaused = true;
        GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOutHalf");
        GameObject.Find("PausePanel").GetComponent<Animator>().Play("PauseDown");

	}

    public void paused()
    {
        // A timeScale below 0.1 is treated as already paused, so repeated presses don't replay the
        // sound or roll for another ad.
        if (Time.timeScale < 0.1f) return;
        matchPaused = true;
        AudioSource SFX = SoundManager.LoadFromGroup("Buttons");  
        SoundManager.PlaySFX(SFX, false, 0, float.MaxValue, float.MaxValue, new Vector3(), null,
                                 SoundDuckingSetting.DoNotDuck, 0f, 1f);

        Time.timeScale = 0f;
        GameObject.Find("Fader").GetComponent<Animator>().Play("FadeOutHalf");
        GameObject.Find("PausePanel").GetComponent<Animator>().Play("PauseDown");

        // Pausing shows an interstitial about one time in four, unless ads were removed (index 5 of
        // unlock_features, as at half and full time).
        if(Random.Range(0f,1f) < 0.25f && PlayerPrefs.GetString("unlock_features", "0000000").ToCharArray()[5] == '0')
        {
            AdmobAd.Instance().ShowInterstitialAd();
            Invoke("loadInterstitial", 0.5f);
            // The next interstitial is requested straight after this one is shown, so a later
            // pause has one ready.
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
           
    }

	/// <summary>
	/// Automatically show or hide the OS cursor depending on whether a joystick is attached and on the input type.
	/// </summary>
	public void AutoShowCursor()
	{
		if (guiManager == null) return;

		// The cursor is turned on when the GUI is not using it, or when a key press asked for it.
		// The request flag is then consumed so it acts only once.
		if (guiManager.UseCursor == false || guiManager.didPressKeyToTurnOnCursor == true)
		{
			if (mobileBuild == true)
			{
				if (CheckIfJoystickIsAttached(false) == true) guiManager.ShowCursor(true, true);
			}
			else
			{
				if (CheckIfJoystickIsAttached(false) == true || GBSettings.inputType == inputTypeKeyboard || guiManager.didPressKeyToTurnOnCursor == true) guiManager.ShowCursor(true, true);
			}

			guiManager.didPressKeyToTurnOnCursor = false;
		}
		else
		{
			if (mobileBuild == true)
			{
				// On mobile only an attached joystick keeps the cursor. On desktop the joystick
				// input setting also keeps it.
				if (CheckIfJoystickIsAttached(false) == false) guiManager.ShowCursor(false, true);
			}
			else
			{
				if (CheckIfJoystickIsAttached(false) == false && GBSettings.inputType != inputTypeKeyboard) guiManager.ShowCursor(false, true);
			}
		}
	}

	/// <summary>
	/// Check if any joystick buttons were pressed this frame, and if they were then switch the input type to
	/// keyboard and joystick.
	///
	/// We don't do anything for mobile builds.
	/// </summary>
	public void AutoSwitchToJoystick()
	{
		if (guiManager == null || guiManager.IsHudActive() == false) return;

		if (mobileBuild == true)
		{
			if (GBSettings.inputType == inputTypeTouch || GBSettings.inputType == inputTypeGamepad) return;
		}
		else
		{
			if (GBSettings.inputType == inputTypeKeyboard || GBSettings.inputType == inputTypeGamepad)
			{
				// Any joystick button or non-zero axis switches the input to the combined
				// keyboard-joystick mode and marks settings for saving.
				if (GetJoystickActionButtonDown() == true || GetJoystickBackButtonDown() == true || GetJoystickStartButtonDown() == true || GetJoystickX() != 0.0f || GetJoystickY() != 0.0f)
				{
					SetInputType(inputTypeGamepad);
					GBSettings.settingsDirty = true;
					UpdateOptionsMenu();
				}
			}
		}
	}


	/// <summary>
	/// Returns true if a joystick is currently attached, false otherwise.
	/// If displayMessage is true and a joystick is not connected, then display a message.
	/// </summary>
	public bool CheckIfJoystickIsAttached(bool displayMessage)
	{
		bool result = false;

		if (mobileBuild == false)
		{
			// Mobile builds always report no joystick and never show the message.
			string[] joyStickNames = Input.GetJoystickNames();

			if (joyStickNames != null && joyStickNames.Length > 0)
			{
				result = true;
			}
			else
			{
				if (displayMessage == true)
				{
					guiManager.ShowMessageBox(true, false, new string[] { "HELP_PC201", "HELP_PC202", "HELP_PC203", "HELP_PC204" }, null, null, null, null, new GBGuiManager.controlCallback(callbackEmpty));
				}
			}
		}

		return result;
	}


	/// <summary>
	/// Set a difficulty level up specific value.
	/// </summary>
	float SetDifficultyFloat(float v1, float v2, float v3, float v4)
	{
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_EASY) return v1;
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_NORMAL) return v2;
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_HARD) return v3;
		// Any difficulty other than easy, normal or hard falls through to the last value.
		return v4;
	}


	/// <summary>
	/// Set a difficulty level up specific value.
	/// </summary>
	int SetDifficultyInt(int easy, int normal, int hard, int impossible)
	{
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_EASY) return easy;
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_NORMAL) return normal;
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_HARD) return hard;
		return impossible;

	}

	/// <summary>
	/// Set a difficulty level up specific value.
	/// </summary>
	bool SetDifficultyBool(bool easy, bool normal, bool hard, bool impossible)
	{
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_EASY) return easy;
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_NORMAL) return normal;
		if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_HARD) return hard;
		return impossible;
	}

	/// <summary>
	/// Spawns unused sprites to a given team.
	/// </summary>
	void SpawnTeamPlayers(GBTeam team)
	{
		for (int i = 0; i < GBTeam.maxPlayersPerTeam; i++)
		{
			if (GBTeam.formationType[(int)team.formation, i] == GBSprite.types.goalkeeper)
			{
				SpawnSprite(team, GBTeam.formationType[(int)team.formation, i], GBSprite.states.idle, Vector2.zero, 0,
							GBTeam.formationRow[(int)team.formation, i], true, team.parentTeam.goalieAnimaManager, team.parentTeam.goalieProperties,
							field.hasReflections, field.reflectionsColour, team.parentTeam.goalieReflectionSpriteManager,
							team.parentTeam.goalieReflectionProperties, team.parentTeam.goalieReflectionAnimaManager);
			}
			else
			{
				SpawnSprite(team, GBTeam.formationType[(int)team.formation, i], GBSprite.states.idle, Vector2.zero, 0,
							GBTeam.formationRow[(int)team.formation, i], true, team.parentTeam.playerAnimaManager, team.parentTeam.playerProperties,
							field.hasReflections, field.reflectionsColour, team.parentTeam.playerReflectionSpriteManager,
							team.parentTeam.playerReflectionProperties, team.parentTeam.playerReflectionAnimaManager);
			}
		}
	}

	/// <summary>
	/// Resets all of a teams players.
	/// </summary>
	void ResetTeamPlayers(GBTeam team)
	{
		foreach (GBSprite player in team.players)
		{
			player.Reset(GBSprite.states.idle, Vector2.zero, 0, -1, -1);
		}
	}


	/// <summary>
	/// Update a teams sprites for a new formation.
	/// </summary>
	public void ChangeTeamFormation(GBTeam team, GBTeam.formations formation)
	{
		if (team != null)
		{
			team.formation = formation;
			int unum = 1;
			foreach (GBSprite player in team.players)
			{
				// We don't need to change the goalkeeper since they don't have a role
				// depending on the team's formation.
				if (player.type == GBSprite.types.goalkeeper) continue;
				// unum starts at 1 because slot 0 of the formation tables is the goalkeeper's.
				// This assumes the keeper is skipped exactly once and that there are at most
				// maxPlayersPerTeam - 1 outfield players.
				player.type = GBTeam.formationType[(int)team.formation, unum];
				player.preferredVerticalPos = GBTeam.formationRow[(int)team.formation, unum];
				unum++;
			}
		}
	}

	public void ChangeTeamFormation2(GBTeam.formations formation)
	{
		if (humanTeam != null)
		{
			GBTeam team = humanTeam;
			team.formation = formation;
			int unum = 1;
			foreach (GBSprite player in team.players)
			{
				// We don't need to change the goalkeeper since they don't have a role
				// depending on the team's formation.
				if (player.type == GBSprite.types.goalkeeper) continue;
				player.type = GBTeam.formationType[(int)team.formation, unum];
				player.preferredVerticalPos = GBTeam.formationRow[(int)team.formation, unum];
				unum++;
			}
		}
	}




	/// <summary>
	/// Set up the 2D game area with the goal in the correct place, and the players around the
	/// 2D field depending on the game state.
	/// </summary>
	void SetTeamsStartPositions(GBTeam teamWithBall, gameStates forState)
	{
		float minDistFromPlayer = 50.0f;
		int gridSearchSize = 3;

		if (particleManager != null) particleManager.RemoveAllParticles();
		ball.StopMoving(true, true, true);
		ball.ClearHeight();
		ballMaxHeightReached = 0;
		kickoffBallFlashTime = 0;
		Vector2 ballPosition = Vector2.zero;
		Rect[] searchAreas = new Rect[2];
		searchAreas[0] = new Rect(0, 0, 1, 1);
		searchAreas[1] = new Rect(0, 0, 1, 1);
		controlLookVectorAverage = Vector2.zero;
		controlLookVectorTotal = Vector2.zero;
		controlLookVectorCount = 0;
		int teamIndexWithBall, teamIndexWithoutBall;


		// Any team other than teams[0], null included, is treated as index 1.
		if (teamWithBall == teams[0])
		{
			teamIndexWithBall = 0;
			teamIndexWithoutBall = 1;
		}
		else
		{
			teamIndexWithBall = 1;
			teamIndexWithoutBall = 0;
		}

		if (teamWithBall != null && teamWithBall.players != null && teamWithBall.players.Count > 0)
		{
			// On a goal kick the goalkeeper takes the ball instead of the last player.
			if (forState == gameStates.GSTATE_GOAL_KICK) SetBallPlayer(teamWithBall.goalkeeper);
			else
			{
				// The last entry in the players list takes the ball. Which player that is depends
				// on the order SpawnTeamPlayers added them.
				SetBallPlayer((GBSprite)teamWithBall.players[teamWithBall.players.Count - 1]);

				// When the computer has the ball and the game is human vs computer, then simulate a
				// player switch so as to prepare a player to regain the ball from the start - we don't need it when playing against
				// another human so only do it when the computer has the ball.
				if (teamWithBall.isHumanControlled == false && humanTeam != null && humanTeam.players.Count > 0 && GBSettings.switchtype != SwitchPlayerTypes.MANUAL)
				{
					// This is skipped when switching is manual, so the human keeps whoever
					// they control.
					SetControlPlayer((GBSprite)humanTeam.players[humanTeam.players.Count - 1]);
				}
			}
		}

		//
		// Position the ball and any players that had the ball here.
		//
		if (forState == gameStates.GSTATE_KICK_OFF)
		{
			if (teamWithBall != null)
			{
				// The ball starts 0.1 units from the centre spot, on the kicking team's own half,
				// so it sits just behind the line.
				ball.pos = new Vector2(-teamWithBall.playDirection * 0.1f, 0);
				if (teamWithBall.isHumanControlled == true) kickoffBallFlashTime = kickoffBallFlashTimeMax;
			}
		}
		else if (forState == gameStates.GSTATE_THROW_IN)
		{
			int zone;

			ballPosition.x = ballOutPosition.x;

			zone = field.GetZoneAtPoint(ballOutPosition);
			// Throw-ins search with a 1x1 grid, while corners and goal kicks use 3x3.
			gridSearchSize = 1;

			if (ballOutPosition.y >= 0f)
			{
				// The thrower stands outside the play area: 15 units past the top edge, or 20
				// units below the bottom edge in the other branch.
				ballPosition.y = field.playArea.y + field.playArea.height + 15f;
				// The band covers two zones either side of where the ball went out, so the
				// clamping of zone - 2 and zone + 2 at the field's ends is left to
				// GetZoneAndRowRect. The side the ball left on decides which rows each team
				// searches. The team with the ball takes the row nearest that touchline, and the
				// other team takes the rows just inside it.
				searchAreas[teamIndexWithBall] = field.GetZoneAndRowRect(zone - 2, zone + 2, 3, 3);
				searchAreas[teamIndexWithoutBall] = field.GetZoneAndRowRect(zone - 2, zone + 2, 1, 2);
			}
			else
			{
				ballPosition.y = field.playArea.y - 20f;
				searchAreas[teamIndexWithBall] = field.GetZoneAndRowRect(zone - 2, zone + 2, 1, 1);
				searchAreas[teamIndexWithoutBall] = field.GetZoneAndRowRect(zone - 2, zone + 2, 2, 3);
			}
		}
		else if (forState == gameStates.GSTATE_CORNER_KICK)
		{
			// Distance of the ball from the corner of the field.
			float minMoveAwayFromBoundaries = 30f;
			Vector2 minFieldSize = new Vector2(field.size.x / 2f, field.size.y / 2f);

			if (ballOutPosition.x < 0f && ballOutPosition.y < 0f)
			{
				ballPosition = new Vector2(-minFieldSize.x - 10f, -minFieldSize.y - 10f);
				ball.pos = new Vector2(-minFieldSize.x + minMoveAwayFromBoundaries, -minFieldSize.y + minMoveAwayFromBoundaries);
				searchAreas[teamIndexWithBall] = field.GetZoneAndRowRect(1, 3, 1, 2);
				searchAreas[teamIndexWithoutBall] = field.GetZoneAndRowRect(2, 3, 2, 4);
			}
			else if (ballOutPosition.x >= 0f && ballOutPosition.y < 0f)
			{
				ballPosition = new Vector2(minFieldSize.x + 10f, -minFieldSize.y - 10f);
				ball.pos = new Vector2(minFieldSize.x - minMoveAwayFromBoundaries, -minFieldSize.y + minMoveAwayFromBoundaries);
				searchAreas[teamIndexWithBall] = field.GetZoneAndRowRect(4, 6, 1, 2);
				searchAreas[teamIndexWithoutBall] = field.GetZoneAndRowRect(4, 5, 2, 4);
			}
			else if (ballOutPosition.x >= 0f && ballOutPosition.y >= 0f)
			{
				ballPosition = new Vector2(minFieldSize.x + 10f, minFieldSize.y + 10f);
				ball.pos = new Vector2(minFieldSize.x - minMoveAwayFromBoundaries, minFieldSize.y - minMoveAwayFromBoundaries);
				searchAreas[teamIndexWithBall] = field.GetZoneAndRowRect(4, 6, 2, 3);
				searchAreas[teamIndexWithoutBall] = field.GetZoneAndRowRect(4, 5, 0, 2);
			}
			else
			{
				ballPosition = new Vector2(-minFieldSize.x - 10f, minFieldSize.y + 10f);
				ball.pos = new Vector2(-minFieldSize.x + minMoveAwayFromBoundaries, minFieldSize.y - minMoveAwayFromBoundaries);
				searchAreas[teamIndexWithBall] = field.GetZoneAndRowRect(1, 3, 2, 3);
				searchAreas[teamIndexWithoutBall] = field.GetZoneAndRowRect(2, 3, 0, 2);
			}
		}
		else if (forState == gameStates.GSTATE_GOAL_KICK)
		{
			// Place the ball in front of the goal and the goalkeeper behind it.
			if (teamWithBall != null) ball.pos = new Vector2(-teamWithBall.playDirection * field.goalKickX, Random.Range(-20f, 20f));
			ballPosition.x = ball.pos.x - (teamWithBall.playDirection * minDistFromPlayer);
			// Goal kick: the kicker's spot is minDistFromPlayer (50) behind the ball, away from
			// the direction of play, at the same height. The ball itself sits goalKickX in from
			// the centre on the side the team defends, with a random height offset between -20 and
			// 20.
			ballPosition.y = ball.pos.y;
		}

		//
		// Position all teams here.
		//
		for (int teamIndex = 0; teamIndex < 2; teamIndex++)
		{
			GBTeam team = teams[teamIndex];
			if (team == null || team.players == null) continue;
			team.foremostPlayer = null;
			team.secondForemostPlayer = null;

			Rect goalkeeperArea;
			// The team playing in the positive direction uses goalkeeperArea[0], and the other
			// team uses [1].
			if (team.playDirection > 0f) goalkeeperArea = field.goalkeeperArea[0];
			else goalkeeperArea = field.goalkeeperArea[1];

			if (forState == gameStates.GSTATE_KICK_OFF)
			{
				team.delayAiUpdateTime = 0f;
				// Computer teams pick a random formation at kick-off.
				if (team.isHumanControlled == false && team.canChangeFormationAtKickOff == true) team.formation = (GBTeam.formations)Random.Range(0, GBTeam.maxFormations);
			}

			int pi = 0;
			foreach (GBSprite sprite in team.players)
			{
				Rect rowArea, zoneArea;
				int rowIndex, zoneIndex;

				sprite.StopMoving(true, true, true);
				sprite.ClearAiTimers();
				sprite.SetState(GBSprite.states.idle);
				sprite.ClearHeight();

				if (forState == gameStates.GSTATE_KICK_OFF)
				{
					rowIndex = GBTeam.formationRow[(int)team.formation, pi];
					zoneIndex = GBTeam.formationStartZone[(int)team.formation, pi];
					// Formation zones are authored for a team playing in the positive direction.
					// Mirroring across the eight zones keeps the same shape for the other side:
					// zone 1 becomes 6 and zone 7 becomes 0.
					if (team.playDirection < 0f) zoneIndex = (8 - zoneIndex - 1);

					rowArea = field.GetRowRect(rowIndex);
					zoneArea = field.GetZoneRect(zoneIndex);

					sprite.preferredVerticalPos = rowIndex;
					sprite.type = GBTeam.formationType[(int)team.formation, pi];
					// The random range is the zone and row rectangle shrunk by 50 on the low side
					// and 100 on the high side. This assumes each zone and row is wider than 150
					// units. If it is narrower, the upper bound falls below the lower one.
					sprite.pos = new Vector2(Random.Range(zoneArea.x + minDistFromPlayer, zoneArea.x + zoneArea.width - minDistFromPlayer * 2f),
											   Random.Range(rowArea.y + minDistFromPlayer, rowArea.y + rowArea.height - minDistFromPlayer * 2f));

					// The player with the ball stands behind it, randomly above or below it
					if (sprite == ballPlayer)
					{
						// This overrides the formation spot. The kicker stands 40 units behind the
						// ball against the direction of play and 30 units above or below it, with
						// even odds.
						sprite.pos.x = ball.pos.x - team.playDirection * 40f;
						if (Random.Range(0, 100) < 50) sprite.pos.y = ball.pos.y - 30f;
						else sprite.pos.y = ball.pos.y + 30f;
					}
					else
					{
						Vector2 rbVector = sprite.pos;
                        // A player who rolled a spot inside the centre circle, plus a 20 unit
                        // margin, is pushed outward along the same direction. They land at a
                        // random distance 20 to 60 units past the circle radius. A player exactly
                        // at the origin has a zero vector, so Normalize leaves it at zero and the
                        // player stays at the centre.
                        if (rbVector.magnitude < field.centreRadius + 20f)
						{
							rbVector.Normalize();
							sprite.pos = rbVector * Random.Range(field.centreRadius + 20f, field.centreRadius + 60f);
						}
					}
					sprite.TurnTowardsSprite(ball, true);
				}
				else if (forState == gameStates.GSTATE_THROW_IN)
				{
					if (sprite == ballPlayer)
					{
						sprite.pos = ballPosition;
						sprite.SetState(GBSprite.states.throw_in);
					}
					else if (sprite.type == GBSprite.types.goalkeeper)
					{
						sprite.pos.x = Random.Range(goalkeeperArea.x, goalkeeperArea.x + goalkeeperArea.width);

						if (ballOutPosition.y >= 0)
						{
							sprite.pos.y = Random.Range(goalkeeperArea.y + goalkeeperArea.height / 2.0f, goalkeeperArea.y + goalkeeperArea.height);
						}
						else
						{
							sprite.pos.y = Random.Range(goalkeeperArea.y, goalkeeperArea.y + goalkeeperArea.height / 2);
						}
						sprite.TurnTowardsSprite(ball, true);
					}
					else
					{
						GBField.GBGridSearchData gsData = field.FindOpenGridInRect(searchAreas[teamIndex], gridSearchSize, gridSearchSize, 1, 5);
						// A grid cell is used only when the search returns one with no weight on
						// it. Otherwise the player is dropped at a random point anywhere in the
						// team's search area, which may overlap others.
						if (gsData != null && gsData.grid != null && gsData.gridWeight <= 0)
						{
							sprite.pos = new Vector2(Random.Range(gsData.grid.rect.x, gsData.grid.rect.x + gsData.grid.rect.width), Random.Range(gsData.grid.rect.y, gsData.grid.rect.y + gsData.grid.rect.height));
						}
						else
						{
							sprite.pos = new Vector2(Random.Range(searchAreas[teamIndex].x, searchAreas[teamIndex].x + searchAreas[teamIndex].width), Random.Range(searchAreas[teamIndex].y, searchAreas[teamIndex].y + searchAreas[teamIndex].height));
						}
					}

				}
				else if (forState == gameStates.GSTATE_CORNER_KICK || forState == gameStates.GSTATE_GOAL_KICK)
				{
					if (sprite == ballPlayer)
					{
						sprite.pos = ballPosition;
					}
					else if (sprite.type == GBSprite.types.goalkeeper)
					{
						// With a scale of 1 or more the keeper is dropped at random in the half of
						// their area on the same side as where the ball went out. A smaller scale
						// lets the AI choose the spot instead.
						if (team.aiGoalieAreaCentreRadiusScale >= 1f)
						{
							sprite.pos.x = Random.Range(goalkeeperArea.x, goalkeeperArea.x + goalkeeperArea.width);

							if (ballOutPosition.y >= 0)
							{
								sprite.pos.y = Random.Range(goalkeeperArea.y + goalkeeperArea.height / 2.0f, goalkeeperArea.y + goalkeeperArea.height);
							}
							else
							{
								sprite.pos.y = Random.Range(goalkeeperArea.y, goalkeeperArea.y + goalkeeperArea.height / 2.0f);
							}
						}
						else
						{
							// Use this to determine the horizontal position within the goalkeeper area
							AiSelectSpotInGoalkeeperArea(sprite, goalkeeperArea);
							// The AI's target is used as an instant position rather than a
							// destination.
							sprite.pos = sprite.targetPos;
							// Stop their move so that their logic doesn't still attempt to go to a now invalid target
							sprite.StopMoving(true, true, true);
						}
					}
					else
					{
						// Move any passing options to a more sensible area
						if (forState == gameStates.GSTATE_GOAL_KICK)
						{
							// Limit the vertical range to the current row
							rowArea = field.GetRowRect(sprite.preferredVerticalPos);
							// This changes searchAreas in place, and the next outfield player
							// overwrites it, so every field of the rect must be set again per
							// player before the search.
							searchAreas[teamIndex].y = rowArea.y;
							searchAreas[teamIndex].height = rowArea.height;

							if (ballOutPosition.x < 0f)
							{
								if (team == teamWithBall)
								{
									if (sprite.type == GBSprite.types.defence)
									{
										zoneArea = field.GetZoneRect(1);
										searchAreas[teamIndex].x = zoneArea.x + (zoneArea.width / 2f);
										zoneArea = field.GetZoneRect(2);
										zoneArea.x += zoneArea.width / 2f;
									}
									else
									{
										zoneArea = field.GetZoneRect(3);
										searchAreas[teamIndex].x = zoneArea.x;
										zoneArea = field.GetZoneRect(4);
									}
								}
								else
								{
									if (sprite.type == GBSprite.types.defence)
									{
										zoneArea = field.GetZoneRect(5);
										searchAreas[teamIndex].x = zoneArea.x;
										zoneArea = field.GetZoneRect(6);
									}
									else
									{
										zoneArea = field.GetZoneRect(3);
										searchAreas[teamIndex].x = zoneArea.x;
										zoneArea = field.GetZoneRect(5);
									}
								}
								// The width runs from the chosen start x to the left edge of the
								// end zone. For example, a defender on the team with the ball
								// spans from the middle of zone 1 to the middle of zone 2.
								searchAreas[teamIndex].width = zoneArea.x - searchAreas[teamIndex].x;
							}
							else
							{
								if (team == teamWithBall)
								{
									if (sprite.type == GBSprite.types.defence)
									{
										zoneArea = field.GetZoneRect(5);
										searchAreas[teamIndex].x = zoneArea.x + (zoneArea.width / 2f);
										zoneArea = field.GetZoneRect(6);
										zoneArea.x += zoneArea.width / 2f;
									}
									else
									{
										zoneArea = field.GetZoneRect(4);
										searchAreas[teamIndex].x = zoneArea.x;
										zoneArea = field.GetZoneRect(5);
									}
								}
								else
								{
									if (sprite.type == GBSprite.types.defence)
									{
										zoneArea = field.GetZoneRect(2);
										searchAreas[teamIndex].x = zoneArea.x;
										zoneArea = field.GetZoneRect(3);
									}
									else
									{
										zoneArea = field.GetZoneRect(3);
										searchAreas[teamIndex].x = zoneArea.x;
										zoneArea = field.GetZoneRect(5);
									}
								}
								searchAreas[teamIndex].width = zoneArea.x - searchAreas[teamIndex].x;
							}
						}
						// Find a grid that has free space inside of it
						GBField.GBGridSearchData gsData = field.FindOpenGridInRect(searchAreas[teamIndex], 3, 3, 1, 5);
						if (gsData != null && gsData.grid != null && gsData.gridWeight <= 0)
						{
							sprite.pos = new Vector2(Random.Range(gsData.grid.rect.x, gsData.grid.rect.x + gsData.grid.rect.width), Random.Range(gsData.grid.rect.y, gsData.grid.rect.y + gsData.grid.rect.height));
						}
						else
						{
							sprite.pos = new Vector2(Random.Range(searchAreas[teamIndex].x, searchAreas[teamIndex].x + searchAreas[teamIndex].width), Random.Range(searchAreas[teamIndex].y, searchAreas[teamIndex].y + searchAreas[teamIndex].height));
						}
					}
					sprite.TurnTowardsSprite(ball, true);
				}

				// Zones are refreshed after the final position is set, so later zone-based AI sees
				// the placed players.
				UpdatePlayerZone(sprite, true, 0f);
				pi++;
			}
		}

		UpdateCamera(0f, true);
		ClearInput(true);

	}




	/// <summary>
	/// Loads a player either by creating a new sprite, or linking to an existing one.
	/// </summary>
	GBSprite SpawnSprite(GBTeam team, GBSprite.types newType, GBSprite.states newState, Vector2 newPos, int newDirection, int newPreferredVerticalPos, bool hasShadow,
						 GBAnimaManager sharedAnimaManager, GBSprite.GBSpriteProperties sharedProperties,
						 bool hasReflection, Color reflectionColour, LinkedSpriteManager sharedReflectionsSpriteManager,
						 GBSprite.GBSpriteProperties sharedReflectionProperties, GBAnimaManager sharedReflectionAnimaManager)
	{
		GBSprite newSprite = new GBSprite(newType, newState, newPos, newDirection, newPreferredVerticalPos, sharedAnimaManager, sharedProperties, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab, hasShadow, shadowProperties, shadowSpriteManager, shadowAnimaManager, hasReflection, reflectionColour, sharedReflectionProperties, sharedReflectionsSpriteManager, sharedReflectionAnimaManager);

		if (newSprite != null)
		{
			// Remember the main game linked with this sprite so that we can reference
			// render settings and other things when needed (for e.g.)
			newSprite.mainGame = this;

			// Team fields are set only for a team whose index lies in 0 to maxTeams - 1. The
			// goalkeeper is also registered as team.goalkeeper.
			if (team != null && team.index >= 0 && team.index < GBTeam.maxTeams)
			{
				if (newType == GBSprite.types.forward || newType == GBSprite.types.defence)
				{
					newSprite.team = team;
					newSprite.gridWeight = 1;
					newSprite.visibleRect = sharedProperties.VisibleRect;
					if (sharedProperties != null)
					{
						newSprite.SetBoundsPpHuman(sharedProperties.GetBounds(0));
						newSprite.SetBoundsPpAi(sharedProperties.GetBounds(1));
						newSprite.SetBoundsBpHuman(sharedProperties.GetBounds(2));
						newSprite.SetBoundsBpAi(sharedProperties.GetBounds(3));
					}
				}
				else if (newType == GBSprite.types.goalkeeper)
				{
					newSprite.team = team;
					newSprite.gridWeight = 1;
					newSprite.visibleRect = sharedProperties.VisibleRect;
					team.goalkeeper = newSprite;
					if (sharedProperties != null)
					{
						newSprite.SetBoundsPpHuman(sharedProperties.GetBounds(0));
						newSprite.SetBoundsPpAi(sharedProperties.GetBounds(1));
						newSprite.SetBoundsBpHuman(sharedProperties.GetBounds(2));
						newSprite.SetBoundsBpAi(sharedProperties.GetBounds(3));
					}
				}
			}
			else if (newType == GBSprite.types.ball)
			{
				newSprite.visibleRect = ballProperties.VisibleRect;
				if (ballProperties != null)
				{
					newSprite.SetBoundsPpHuman(ballProperties.GetBounds(0));
					newSprite.SetBoundsPpAi(ballProperties.GetBounds(1));
					newSprite.SetBoundsBpHuman(ballProperties.GetBounds(2));
					newSprite.SetBoundsBpAi(ballProperties.GetBounds(3));
				}
			}

			newSprite.SetAnimationIndices();
			UpdatePlayerZone(newSprite, true, 0f);

			// A sprite made past maxPlayersPerTeam is still returned but is not added to the team.
			if (team != null && team.players.Count < GBTeam.maxPlayersPerTeam) team.players.Add(newSprite);
		}

		return newSprite;
	}



	/// <summary>
	/// Auto enable or disable the dpad depending on whether the hud is active.
	/// </summary>
	public void AutoEnableDpad()
	{
		if (dpad == null) return;

		bool enable = false;

		if (guiManager != null && guiManager.IsHudActive() == true) enable = true;

		EnableDpad(enable);
	}


	/// <summary>
	/// Turn the dpad and related game buttons on and off. Only enable it in mobile builds when the input mode is
	/// joystick only.
	/// </summary>
	public void EnableDpad(bool enable)
	{
		if (dpad != null)
		{
			// The pad and buttons stay off except on mobile with joystick-only input, whatever
			// enable says.
			if (mobileBuild == false || GBSettings.inputType != inputTypeTouch)
			{
				buttons.SetActive(false);
				dpad.Enabled = false;
				return;
			}

			dpad.Enabled = enable;
			if (enable == true)
			{
				SetDpadLayout();
			}
			else
			{
				buttons.SetActive(false);
			}
		}
	}
}
