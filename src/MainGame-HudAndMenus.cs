/*
 * Refreshes the menu screens and in-match HUD from GBSettings, team state and game state, and
 * handles the menu button callbacks. UpdateOptionsMenu copies the stored settings and the current
 * team selection into spinners, sliders, icon frames and highlight markers. Callbacks that change
 * a selection call it afterwards so the widgets match. UpdateResultsMenu fills the results screen
 * from the final scores, and UpdateHud runs with the frame delta to drive score, clock, goal
 * banner and pass arrow. Callbacks that start a match fill teamResourceType, humanTeamIndex and
 * isSpectateMatch before SetGameState switches to loading the match.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MainGame : MonoBehaviour
{
	#region callbacks
	
	/// <summary>
	/// Pushes the current settings into whichever options, help, language and team-select widgets
	/// exist. Each block null-checks its own widgets, so it can run with any subset of screens
	/// built. It reads state and writes widgets only; it changes no settings.
	/// </summary>
	public void UpdateOptionsMenu()
	{
		if (guiManager == null) return;
		
		if (guiManager.optionsMenu1 != null)
		{
			if (guiManager.optionsMenu1DifficultySpinner != null)
			{
				// A difficulty value outside these four cases leaves the spinner showing its
				// previous text.
				if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_EASY)
					guiManager.optionsMenu1DifficultySpinner.Text = this.Localise("DIFFICULTY01");
				else if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_NORMAL)
					guiManager.optionsMenu1DifficultySpinner.Text = this.Localise("DIFFICULTY02");
				else if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_HARD)
					guiManager.optionsMenu1DifficultySpinner.Text = this.Localise("DIFFICULTY03");
				else if (GBSettings.gameDifficulty == gameDifficulties.GDIFF_IMPOSSIBLE)
					guiManager.optionsMenu1DifficultySpinner.Text = this.Localise("DIFFICULTY04");
			}
		
			if (guiManager.optionsMenu1MatchTimeSpinner != null)
			{
				// The match time is truncated to a whole number before GetMinutesString formats
				// it.
				guiManager.optionsMenu1MatchTimeSpinner.Text = guiManager.GetMinutesString((int)GBSettings.matchTime);
			}
		
			if (guiManager.optionsMenu1GameSpeedSpinner != null)
			{
				if (GBSettings.gameSpeed == gameSpeeds.GSPEED_SLOWER)
					guiManager.optionsMenu1GameSpeedSpinner.Text = this.Localise("SPEED01");
				else if (GBSettings.gameSpeed == gameSpeeds.GSPEED_SLOW)
					guiManager.optionsMenu1GameSpeedSpinner.Text = this.Localise("SPEED02");
				else if (GBSettings.gameSpeed == gameSpeeds.GSPEED_NORMAL)
					guiManager.optionsMenu1GameSpeedSpinner.Text = this.Localise("SPEED03");
				else if (GBSettings.gameSpeed == gameSpeeds.GSPEED_FAST)
					guiManager.optionsMenu1GameSpeedSpinner.Text = this.Localise("SPEED04");
				else if (GBSettings.gameSpeed == gameSpeeds.GSPEED_FASTER)
					guiManager.optionsMenu1GameSpeedSpinner.Text = this.Localise("SPEED05");
			}
		}
		
		// This block runs only when the team formation spinner exists, although it updates the
		// separate formation and direction images.
		if (guiManager.optionsMenu2TeamFormationSpinner != null)
		{
			if (guiManager.optionsMenu2TeamFormation != null && guiManager.optionsMenu2TeamFormation.animaManager != null)
			{
				// The formation enum value is used directly as the animation frame, so the frame
				// order in the sprite must match the enum order.
				guiManager.optionsMenu2TeamFormation.animaManager.SetFrame((int)GBSettings.humanTeamFormation);
				if (humanTeam != null)
				{
					// Mirrors the formation image when the human team plays in the negative
					// direction.
					guiManager.optionsMenu2TeamFormation.flipH = humanTeam.playDirection < 0 ? true : false;
				}
				else
				{
					guiManager.optionsMenu2TeamFormation.flipH = false;
				}
			}
			
			if (guiManager.optionsMenu2OpponentFormation != null && guiManager.optionsMenu2OpponentFormation.animaManager != null)
			{
				if (humanTeam != null && teams != null)
				{
					// The opponent is whichever of teams[0] and teams[1] is not humanTeam, so
					// teams must hold at least two entries here.
					if (humanTeam == teams[0])
					{
						guiManager.optionsMenu2OpponentFormation.animaManager.SetFrame((int)teams[1].formation);
						guiManager.optionsMenu2OpponentFormation.flipH = teams[1].playDirection < 0 ? true : false;
					}
					else
					{
						guiManager.optionsMenu2OpponentFormation.animaManager.SetFrame((int)teams[0].formation);
						guiManager.optionsMenu2OpponentFormation.flipH = teams[0].playDirection < 0 ? true : false;
					}
				}
			}
			
			if (guiManager.optionsMenu2TeamDirection != null && guiManager.optionsMenu2TeamDirection.animaManager != null)
			{
				if (humanTeam != null)
				{
					guiManager.optionsMenu2TeamDirection.flipH = humanTeam.playDirection < 0 ? true : false;
				}
				else
				{
					guiManager.optionsMenu2TeamDirection.flipH = false;
				}
			}
		}
		
		if (guiManager.optionsMenu1ControlSchemeSpinner != null && guiManager.controlScheme != null && guiManager.controlScheme.Length > 0)
		{
			// Labels are matched to input types by array position: only the label whose index
			// equals GBSettings.inputType is shown. The count advances even past null entries so
			// positions stay aligned. Texts are re-localised on every call, so a language change
			// shows up here.
			int count = 0;
			foreach (GBGuiManager.GBLabel label in guiManager.controlScheme)
			{
				if (label != null)
				{
					label.Text = Localise(label.TextID);
					label.IsVisible = count == GBSettings.inputType;
				}
				count++;
			}
		}
		
		if (guiManager.optionsMenu1CalibrateButton != null)
		{
			// The calibrate button exists only for tilt (accelerometer) input on mobile builds.
			guiManager.optionsMenu1CalibrateButton.IsVisible = (MainGame.mobileBuild && GBSettings.inputType == inputTypeAccelerometer) ? true : false;
		}
			
		if (guiManager.optionsMenu1ControlLayoutSpinner != null)
		{
			// The left/right-handed layout spinner applies only to the touch dpad on mobile builds.
			guiManager.optionsMenu1ControlLayoutSpinner.IsVisible = (MainGame.mobileBuild && GBSettings.inputType == inputTypeTouch) ? true : false;
			// Any touch layout other than right-handed shows the left-handed text.
			if (GBSettings.touchLayout == touchLayoutRightHanded)
				guiManager.optionsMenu1ControlLayoutSpinner.Text = this.Localise("CONTROLS_MOBILE_RIGHT_HANDED");
			else
				guiManager.optionsMenu1ControlLayoutSpinner.Text = this.Localise("CONTROLS_MOBILE_LEFT_HANDED");
		}
		
		// Fills the touch help labels at fixed indices 0 to 8, so helpTouchLabel must hold at
		// least nine entries. The right-handed layout uses the HELP_MOBILE2xx keys and every other
		// layout uses HELP_MOBILE3xx.
		if (guiManager.helpMenu2 != null)
		{
			if (GBSettings.touchLayout == touchLayoutRightHanded)
			{
				if (guiManager.helpTouchLabel != null)
				{
					int labelPosn = 0;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE201");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE202");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE203");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE204");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE205");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE206");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE207");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE208");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE209");
				}
			}
			else
			{
				if (guiManager.helpTouchLabel != null)
				{
					int labelPosn = 0;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE301");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE302");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE303");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE304");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE305");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE306");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE307");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE308");
					labelPosn++;
					if (guiManager.helpTouchLabel[labelPosn] != null)
						guiManager.helpTouchLabel[labelPosn].Text = Localise("HELP_MOBILE309");
				}
			}
		}
		
		if (guiManager.optionsMenu2 != null)
		{
			if (guiManager.optionsMenu2BallsSpinner != null && guiManager.optionsMenu2BallIcons != null && guiManager.optionsMenu2BallIcons.animaManager != null)
			{
				// The stored ball and field resource types are used directly as icon animation
				// frames.
				guiManager.optionsMenu2BallIcons.animaManager.SetFrame(GBSettings.ballResourceType);
			}
			
			if (guiManager.optionsMenu2FieldsSpinner != null && guiManager.optionsMenu2FieldIcons != null && guiManager.optionsMenu2FieldIcons.animaManager != null)
			{
				guiManager.optionsMenu2FieldIcons.animaManager.SetFrame(GBSettings.fieldResourceType);
			}
		}
		
		if (guiManager.optionsMenu2SfxVolumeSlider != null)
		{
			guiManager.optionsMenu2SfxVolumeSlider.SetValue(GBSettings.sfxVolume);
		}
		
		if (guiManager.optionsMenu2MusicVolumeSlider != null)
		{
			guiManager.optionsMenu2MusicVolumeSlider.SetValue(GBSettings.musicVolume);
		}
		
		if (guiManager.mainMenu != null)
		{
			// The language button icon frame is the stored language index.
			if (guiManager.languageButton != null && guiManager.languageButton.icons != null && guiManager.languageButton.icons[0] != null && guiManager.languageButton.icons[0].animaManager != null)
			{
				guiManager.languageButton.icons[0].animaManager.SetFrame(GBSettings.languageIndex);
			}
			
			if (guiManager.languagePreview != null && guiManager.languagePreview.Length > 0)
			{
				// Only the preview label whose position equals GBSettings.languageIndex is shown;
				// the others are hidden.
				int count = 0;
				foreach (GBGuiManager.GBLabel label in guiManager.languagePreview)
				{
					if (label != null)
					{
						label.IsVisible = count == GBSettings.languageIndex;
					}
					count++;
				}
			}
		}
		
		if (guiManager.teamSelectScreen != null)
		{
			if (guiManager.selectedTeam != null && guiManager.teamSelectHighlightPos != null)
			{
				// teamOrder lists the team ids on the current page. selectedTeam[0] is the human
				// pick and selectedTeam[1] the CPU pick. A team's position in teamOrder picks its
				// slot in teamSelectHighlightPos.
				int[] teamOrder = guiManager.GetTeamsForTeamSelectPage();
				bool foundTeam = false;
				if (guiManager.teamSelectHighlightBoth != null)
				{
					// The combined highlight is hidden first and shown again below only if the
					// human pick is team id 0.
					guiManager.teamSelectHighlightBoth.IsVisible = false;
				}
				if (guiManager.teamSelectYou != null && guiManager.teamSelectHighlight != null)
				{
					foundTeam = false;
					for (int teamCount = 0; teamCount < teamOrder.Length; teamCount++)
					{
						if (teamOrder[teamCount] == guiManager.selectedTeam[0])
						{
							foundTeam = true;
							int slot = teamCount;
							guiManager.teamSelectHighlight.rect.x = guiManager.teamSelectHighlightPos[slot].x;
							guiManager.teamSelectHighlight.rect.y = guiManager.teamSelectHighlightPos[slot].y;
							guiManager.teamSelectYou.rect.x = guiManager.teamSelectHighlightPos[slot].x;
							// Team id 0 gets the combined highlight instead of the normal one.
							// Choosing it in callbackTeamSelectTeam also sets the CPU pick to 0,
							// so both markers share one slot.
							if (teamOrder[teamCount] == 0)
							{
								guiManager.teamSelectHighlight.IsVisible = false;
								guiManager.teamSelectYou.IsVisible = true;
								if (guiManager.teamSelectHighlightBoth != null)
								{
									guiManager.teamSelectHighlightBoth.rect.x = guiManager.teamSelectHighlightPos[slot].x;
									guiManager.teamSelectHighlightBoth.rect.y = guiManager.teamSelectHighlightPos[slot].y;
									guiManager.teamSelectHighlightBoth.IsVisible = true;
								}
							}
							else
							{
								guiManager.teamSelectHighlight.IsVisible = true;
								guiManager.teamSelectYou.IsVisible = true;
								if (guiManager.teamSelectHighlightBoth != null)
								{
									guiManager.teamSelectHighlightBoth.rect.x = guiManager.teamSelectHighlightPos[slot].x;
									guiManager.teamSelectHighlightBoth.rect.y = guiManager.teamSelectHighlightPos[slot].y;
									guiManager.teamSelectHighlightBoth.IsVisible = false;
								}
							}
							break;
						}
					}
					// If the human pick is not on the current page, both its highlight and its
					// marker are hidden.
					if (!foundTeam)
					{
						guiManager.teamSelectHighlight.IsVisible = false;
						guiManager.teamSelectYou.IsVisible = false;
					}
				}
				if (guiManager.teamSelectCpu != null)
				{
					foundTeam = false;
					// Same search for the CPU pick. Only the marker's x is moved, so its y stays
					// at its fixed value.
					for (int teamCount = 0; teamCount < teamOrder.Length; teamCount++)
					{
						if (teamOrder[teamCount] == guiManager.selectedTeam[1])
						{
							foundTeam = true;
							int slot = teamCount;
							guiManager.teamSelectCpu.rect.x = guiManager.teamSelectHighlightPos[slot].x;
							if (teamOrder[teamCount] == 0)
							{
								guiManager.teamSelectCpu.IsVisible = true;
							}
							else
							{
								guiManager.teamSelectCpu.IsVisible = true;
							}
							break;
						}
					}
					if (!foundTeam)
					{
						guiManager.teamSelectCpu.IsVisible = false;
					}
				}
				
				if (guiManager.teamSelectLogos != null && guiManager.teamSelectLogos.Length > 0)
				{
					// Walks every logo slot on a page. Slots past the number of teams on this page
					// are hidden: a page listing 5 teams hides slot 5 and up. teamSelectLogos must
					// hold at least maxTeamsPerTeamSelectPage entries.
					for (int teamCount = 0; teamCount < maxTeamsPerTeamSelectPage; teamCount++)
					{
						if (guiManager.teamSelectLogos[teamCount] != null)
						{
							if (teamCount < teamOrder.Length)
							{
								guiManager.teamSelectLogos[teamCount].IsVisible = true;
							}
							else
							{
								guiManager.teamSelectLogos[teamCount].IsVisible = false;
							}
						}
					}
				}
			}
			else if (guiManager.teamSelectHighlight != null)
			{
				// Without selection data the highlight is hidden.
				guiManager.teamSelectHighlight.IsVisible = false;
			}
			
			if (guiManager.teamSelectNames != null && guiManager.selectedTeam != null)
			{
				// Index 0 names the human pick and index 1 the CPU pick, so teamSelectNames needs
				// two entries.
				int count = 0;
				if (guiManager.teamSelectNames[count] != null)
					guiManager.teamSelectNames[count].Text = GetTeamName(guiManager.selectedTeam[count]);
				count++;
				if (guiManager.teamSelectNames[count] != null)
					guiManager.teamSelectNames[count].Text = GetTeamName(guiManager.selectedTeam[count]);
			}
		}
	}
	
	/// <summary>
	/// Fills the results screen. team0 is shown on the left and team1 on the right. When one side
	/// is human, team0 is that side; in a spectated match with no human, team0 is leftTeam. teams
	/// must hold at least two entries.
	/// </summary>
	public void UpdateResultsMenu()
	{
		if (guiManager == null || guiManager.matchResultsScreen == null || teams == null) return;
		
		GBTeam team0;
		GBTeam team1;
		if (teams[0].isHumanControlled)
		{
			team0 = teams[0];
			team1 = teams[1];
		}
		else if (teams[1].isHumanControlled)
		{
			team0 = teams[1];
			team1 = teams[0];
		}
		else
		{
			team0 = leftTeam;
			team1 = rightTeam;
		}
		
		if (guiManager.resultsTeamLogos != null)
		{
			// Logos are indexed by team index and moved into the left or right results slot.
			if (guiManager.resultsTeamLogos[team0.index] != null)
			{
				guiManager.resultsTeamLogos[team0.index].rect.x = guiManager.resultsTeamLogoX[0];
			}
			if (guiManager.resultsTeamLogos[team1.index] != null)
			{
				guiManager.resultsTeamLogos[team1.index].rect.x = guiManager.resultsTeamLogoX[1];
			}
		}
		
		if (guiManager.resultsScoreLeft != null)
		{
			guiManager.resultsScoreLeft.Text = team0.score.ToString();
		}
		
		if (guiManager.resultsScoreRight != null)
		{
			guiManager.resultsScoreRight.Text = team1.score.ToString();
		}
		
		if (guiManager.resultsSubHeading != null)
		{
			// A draw hides the trophy; otherwise it moves to the winner's side, using
			// resultsTrophyX[0] when team0 wins and [1] when team1 wins.
			if (team0.score == team1.score)
			{
				guiManager.resultsSubHeading.Text = Localise("DRAW");
				if (guiManager.resultsTrophy != null)
				{
					guiManager.resultsTrophy.IsVisible = false;
				}
			}
			else if (team0.score > team1.score)
			{
				if (team0.isHumanControlled)
				{
					guiManager.resultsSubHeading.Text = Localise("YOU_WIN");
				}
				else if (team1.isHumanControlled)
				{
					guiManager.resultsSubHeading.Text = Localise("YOU_LOSE");
				}
				else
				{
					// With no human side, the heading names the winning team through its parent
					// team's resource type.
					guiManager.resultsSubHeading.Text = GetTeamWinString(team0.parentTeam.TeamResourceType);
				}
				if (guiManager.resultsTrophy != null)
				{
					guiManager.resultsTrophy.rect.x = guiManager.resultsTrophyX[0];
					guiManager.resultsTrophy.IsVisible = true;
				}
			}
			else
			{
				if (team1.isHumanControlled)
				{
					guiManager.resultsSubHeading.Text = Localise("YOU_WIN");
				}
				else if (team0.isHumanControlled)
				{
					guiManager.resultsSubHeading.Text = Localise("YOU_LOSE");
				}
				else
				{
					guiManager.resultsSubHeading.Text = GetTeamWinString(team1.parentTeam.TeamResourceType);
				}
				if (guiManager.resultsTrophy != null)
				{
					guiManager.resultsTrophy.rect.x = guiManager.resultsTrophyX[1];
					guiManager.resultsTrophy.IsVisible = true;
				}
			}
			// Headings longer than 26 characters are drawn at the 0.8
			// scale so they fit. Shorter ones are reset to 1, because the label is reused.
			if (guiManager.resultsSubHeading.Text.Length > 26)
			{
				guiManager.resultsSubHeading.SetTextScale(GBGuiManager.resultSubHeadingLongScale);
			}
			else
			{
				guiManager.resultsSubHeading.SetTextScale(1f);
			}
		}
	}
	
	/// <summary>
	/// Updates the HUD each frame. dt is used only to count down the goal banner animation.
	/// </summary>
	public void UpdateHud(float dt)
	{
		if (guiManager == null || guiManager.hud == null) return;
		
		if (guiManager.hudScorePlayArrow != null)
		{
			// The play arrow marks the human team's side; leftTeam is checked first, and the arrow
			// is flipped for the right side.
			if (leftTeam != null && leftTeam.isHumanControlled && guiManager.hudPlayArrowX != null)
			{
				guiManager.hudScorePlayArrow.IsVisible = true;
				guiManager.hudScorePlayArrow.flipH = false;
				guiManager.hudScorePlayArrow.rect.x = guiManager.hudPlayArrowX[0];
			}
			else if (rightTeam != null && rightTeam.isHumanControlled && guiManager.hudPlayArrowX != null)
			{
				guiManager.hudScorePlayArrow.IsVisible = true;
				guiManager.hudScorePlayArrow.flipH = true;
				guiManager.hudScorePlayArrow.rect.x = guiManager.hudPlayArrowX[1];
			}
			else
			{
				guiManager.hudScorePlayArrow.IsVisible = false;
			}
		}
		
		if (guiManager.hudTeamLogos != null)
		{
			// HUD logos are indexed by team index and placed at the left or right logo x.
			if (leftTeam != null && guiManager.hudTeamLogos[leftTeam.index] != null)
			{
				guiManager.hudTeamLogos[leftTeam.index].rect.x = guiManager.hudTeamLogoX[0];
			}
			if (rightTeam != null && guiManager.hudTeamLogos[rightTeam.index] != null)
			{
				guiManager.hudTeamLogos[rightTeam.index].rect.x = guiManager.hudTeamLogoX[1];
			}
		}

		// Uses Unity's object truth test, which is false when the text is null or destroyed. The
		// score order flips between halves: with left 2 and right 1, the first half (matchHalf 0)
		// shows "1-2" and the second shows "2-1". leftTeam and rightTeam are not null-checked
		// here, so both must be set.
		if (scoreHUD)
		{
			if (matchHalf == 0)
			{
				scoreHUD.text = rightTeam.score.ToString() + "-" + leftTeam.score.ToString();
			}
			else
			{
				scoreHUD.text = leftTeam.score.ToString() + "-" + rightTeam.score.ToString();
			}
		}
		if (guiManager.hudScoreLeft != null && leftTeam != null)
		{
			// This label always shows the left score first.
			guiManager.hudScoreLeft.Text = leftTeam.score.ToString() + "-" + rightTeam.score.ToString();
		}
		// timeHUD is not null-checked and must be assigned. The timer is cast to int before
		// dividing, so 75.6 seconds gives "1st 01:15". The second half adds maxHalfTime so the
		// clock carries on: with maxHalfTime 300 and the timer at 30, it shows "2nd 05:30".
		if (matchHalf == 0)
		{
			timeHUD.text = "1st " + string.Format("{0:00}:{1:00}", (int)halfTimeTimer / 60, (int)halfTimeTimer % 60);
		}
		else
		{
			timeHUD.text = "2nd " + string.Format("{0:00}:{1:00}", (int)(halfTimeTimer + maxHalfTime) / 60, (int)(halfTimeTimer + maxHalfTime) % 60);
		}
		
		bool spriteVisibility;
		if (guiManager.hudGoalBg != null && guiManager.hudGoal != null)
		{
			// The goal banner appears only in the goal state while the match is not paused; its
			// visibility is set below in either case.
			spriteVisibility = gameState == gameStates.GSTATE_GOAL && matchPaused == false;
			if (spriteVisibility == true)
			{
				float scale = 1f;
				// goalBgAnimateTime counts down by dt and is clamped at 0. Dividing it by 0.4
				// gives the input to BellCurveInterpolate, and scale is 1 minus that result. When
				// the countdown is already 0 on entry, scale stays 1.
				if (guiManager.goalBgAnimateTime > 0f)
				{
					guiManager.goalBgAnimateTime -= dt;
					if (guiManager.goalBgAnimateTime < 0f) guiManager.goalBgAnimateTime = 0f;
					scale = 1f - GBUtils.BellCurveInterpolate(guiManager.goalBgAnimateTime / 0.4f);
				}
				// Scale 1 puts each sprite at its end x and scale 0 at its start x. For the left
				// side, start minus (start minus end) times 1 equals end. The side follows the
				// kickoff team, and the background is mirrored for the left side.
				if (kickoffTeam == leftTeam)
				{
					guiManager.hudGoalBg.rect.x = guiManager.goalBgOffsetLeftStartX - (guiManager.goalBgOffsetLeftStartX - guiManager.goalBgOffsetLeftEndX) * scale;
					guiManager.hudGoalBg.flipH = true;
					guiManager.hudGoal.rect.x = guiManager.goalOffsetLeftStartX - (guiManager.goalOffsetLeftStartX - guiManager.goalOffsetLeftEndX) * scale;
				}
				else
				{
					guiManager.hudGoalBg.rect.x = guiManager.goalBgOffsetRightStartX + (guiManager.goalBgOffsetRightEndX - guiManager.goalBgOffsetRightStartX) * scale;
					guiManager.hudGoalBg.flipH = false;
					guiManager.hudGoal.rect.x = guiManager.goalOffsetRightStartX + (guiManager.goalOffsetRightEndX - guiManager.goalOffsetRightStartX) * scale;
				}
			}
			guiManager.hudGoalBg.IsVisible = spriteVisibility;
			guiManager.hudGoal.IsVisible = spriteVisibility;
		}
		
		// isHalfTime also becomes true when the full-time sprite is visible, so the half-time
		// backgrounds cover both breaks. The full-time sprite's visibility is set elsewhere.
		bool isHalfTime = false;
		if (guiManager.hudHalfTime != null)
		{
			guiManager.hudHalfTime.IsVisible = gameState == gameStates.GSTATE_HALF_TIME && matchPaused == false;
			isHalfTime = guiManager.hudHalfTime.IsVisible;
		}
		if (guiManager.hudFullTime != null && !isHalfTime)
		{
			isHalfTime = guiManager.hudFullTime.IsVisible;
		}
		
		if (guiManager.hudHalfTimeBg != null && guiManager.hudHalfTimeBg.Length > 0)
		{
			foreach (GBGuiManager.GBImage image in guiManager.hudHalfTimeBg)
			{
				if (image != null)
				{
					image.IsVisible = isHalfTime;
				}
			}
		}
		
		// Points an arrow at the pass target when it is partly or fully off screen. The target is
		// potentialPassPlayer, falling back to the human team's passPlayer.
		if (guiManager != null && guiManager.hudPassArrow != null)
		{
			float halfSide = guiManager.hudPassArrow.rect.width / 2;
			bool showArrow = true;
			GBSprite passPlayer = potentialPassPlayer;
			if (passPlayer == null)
			{
				if (humanTeam != null)
				{
					passPlayer = humanTeam.passPlayer;
				}
			}
			// Neither at half time nor at the pre-results stage is an arrow shown.
			if (passPlayer != null && passPlayer.isPartlyOrCompletelyOffScreen && gameState != gameStates.GSTATE_HALF_TIME && gameState != gameStates.GSTATE_PRE_MATCH_RESULTS)
			{
				showArrow = true;
				Vector2 dir = passPlayer.screenPos - screenCentre;
				Vector2 intersection;
				// Tests the segment from screenCentre to the player against four edges of a
				// rectangle inset by half the arrow width: top, left, right, then bottom. The &&
				// chain stops at the first hit, so intersection holds that hit point. If no edge
				// is hit, the arrow is hidden.
				if (!(GBUtils.LineSegmentIntersection(new Vector2(halfSide, halfSide), new Vector2(Screen.width - halfSide, halfSide), screenCentre, passPlayer.screenPos, out intersection)) &&
					!(GBUtils.LineSegmentIntersection(new Vector2(halfSide, halfSide), new Vector2(halfSide, Screen.height - halfSide), screenCentre, passPlayer.screenPos, out intersection)) &&
					!(GBUtils.LineSegmentIntersection(new Vector2(Screen.width - halfSide, halfSide), new Vector2(Screen.width - halfSide, Screen.height - halfSide), screenCentre, passPlayer.screenPos, out intersection)) &&
					!(GBUtils.LineSegmentIntersection(new Vector2(halfSide, Screen.height - halfSide), new Vector2(Screen.width - halfSide, Screen.height - halfSide), screenCentre, passPlayer.screenPos, out intersection))
				)
				{
					showArrow = false;
				}
				
				if (showArrow)
				{
					// Centres the arrow on the hit point. Because the edges are inset by half its
					// width, the arrow stays inside the screen. It is rotated to the direction
					// from the screen centre toward the player.
					guiManager.hudPassArrow.rect.x = intersection.x - guiManager.hudPassArrow.rect.width / 2f;
					guiManager.hudPassArrow.rect.y = intersection.y - guiManager.hudPassArrow.rect.height / 2f;
					guiManager.hudPassArrow.angle = GBUtils.GetAngleFromVector(dir);
					
					guiManager.hudPassArrow.Show(true);
				}
				else
				{
					guiManager.hudPassArrow.Show(false);
				}
			}
			else
			{
				guiManager.hudPassArrow.Show(false);
			}
		}
	}

	/// <summary>
	/// Menu callbacks share the (control, parameter1, parameter2) signature used by the GUI
	/// manager. A tap on the title splash moves to loading the main menu.
	/// </summary>
	public void callbackTapTitleSplash(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		SetGameState(gameStates.GSTATE_LOADING_MAIN_MENU);
	}

	/// <summary>
	/// Restores the last human team and its page, then refreshes the widgets so the team-select
	/// markers match before that screen is shown.
	/// </summary>
	public void callbackMainMenuPlay(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		if (guiManager != null)
		{
			guiManager.RestoreSelectedHumanTeam();
			guiManager.RestoreHumanTeamSelectPage();
			UpdateOptionsMenu();
			if (guiManager.teamSelectScreen != null)
				guiManager.teamSelectScreen.Show(true, true);

			if (guiManager.mainMenu != null)
				guiManager.mainMenu.Show(false, true);
		}
	}

	/// <summary>
	/// Picks a random first team and passes it to GetRandomTeam for the second. humanTeamIndex -1
	/// with isSpectateMatch marks a match with no human side.
	/// </summary>
	public void callbackMainMenuSpectate(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		teamResourceType[0] = GetRandomTeam(-1);
		teamResourceType[1] = GetRandomTeam(teamResourceType[0]);

		humanTeamIndex = -1;
		isSpectateMatch = true;
		SetGameState(gameStates.GSTATE_LOADING_MATCH);

		if (guiManager != null && guiManager.mainMenu != null)
		{
			guiManager.mainMenu.Show(false, false);
		}
	}

	public void callbackMainMenuOptions(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		if (guiManager != null && guiManager.optionsMenu1 != null)
			guiManager.optionsMenu1.Show(true, true);
		if (guiManager != null && guiManager.mainMenu != null)
			guiManager.mainMenu.Show(false, true);
	}

	public void callbackMainMenuHelp(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		if (guiManager != null && guiManager.helpMenu != null)
			guiManager.helpMenu.Show(true, true);
		if (guiManager != null && guiManager.mainMenu != null)
			guiManager.mainMenu.Show(false, true);
	}

	public void callbackMainMenuAbout(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		if (guiManager != null && guiManager.aboutMenu != null)
			guiManager.aboutMenu.Show(true, true);
		if (guiManager != null && guiManager.mainMenu != null)
			guiManager.mainMenu.Show(false, true);
	}


	/// <summary>
	/// Records in oldLanguageIndex the language in use when the language menu opens.
	/// </summary>
	public void callbackMainMenuLanguage(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		oldLanguageIndex = GBSettings.languageIndex;
		if (guiManager != null && guiManager.languageMenu != null)
			guiManager.languageMenu.Show(true, true);
		if (guiManager != null && guiManager.mainMenu != null)
			guiManager.mainMenu.Show(false, true);
	}

	/// <summary>
	/// Application.Quit has no effect when running inside the Unity editor.
	/// </summary>
	public void callbackMainMenuQuit(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		Application.Quit();
	}

	/// <summary>
	/// parameter1 is a slot on the current page; teamSelectOrder[page, slot] maps it to a team id,
	/// which is then clamped. Team id 0 forces the CPU pick to 0. Tapping the human's current team
	/// again steps the CPU pick to the next team in grid order. Otherwise a CPU pick that clashes
	/// with the new human pick or is 0 is replaced at random. Mug shots reload and the widgets
	/// refresh.
	/// </summary>
	public void callbackTeamSelectTeam(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		if (guiManager != null)
		{
			int oldSelectedTeam = guiManager.selectedTeam[0];
			
			parameter1 = teamSelectOrder[guiManager.teamSelectPageIndex, parameter1];

			guiManager.selectedTeam[0] = Mathf.Clamp(parameter1, minTeamResourceTypes, maxTeamResourceTypes);

			if (guiManager.selectedTeam[0] == 0)
			{
				guiManager.selectedTeam[1] = 0;
			}
			else if (oldSelectedTeam == guiManager.selectedTeam[0])
			{
				int numChecks = 0;
				int indexI = -1;
				int indexJ = -1;
				
				int foundI = -1;
				int foundJ = -1;
				
				int oldSelectedTeam1 = guiManager.selectedTeam[1];
				
				// Scans the whole grid; when an id appears more than once, the last match wins.
				for (int i = 0; i < MainGame.teamSelectOrder.GetLength(0); i++)
				{
					for (int j = 0; j < MainGame.teamSelectOrder.GetLength(1); j++)
					{
						if (MainGame.teamSelectOrder[i,j] == guiManager.selectedTeam[0])
						{
							foundI = i;
							foundJ = j;
						}
						if (MainGame.teamSelectOrder[i,j] == guiManager.selectedTeam[1])
						{
							indexI = i;
							indexJ = j;
						}
					}
				}
				// A CPU pick missing from the grid starts the walk from [0,0]. The increment below
				// means the first cell checked comes after the starting cell.
				if (indexI == -1 || indexJ == -1)
				{
					indexI = 0;
					indexJ = 0;
				}
				indexJ++;
				
				// Each step, including skips and row changes, uses one of maxTeamResourceTypes
				// checks. If no candidate turns up within that budget, selectedTeam[1] keeps its
				// value.
				while (numChecks < MainGame.maxTeamResourceTypes)
				{
					// -1 ends a row's entries. Passing the row end or a -1 moves to the start of
					// the next row, wrapping from the last row back to row 0.
					if (indexJ > MainGame.teamSelectOrder.GetLength(1) - 1 || teamSelectOrder[indexI,indexJ] == -1)
					{
						indexJ = 0;
						indexI++;
						if (indexI > MainGame.teamSelectOrder.GetLength(0) - 1)
						{
							indexI = 0;
						}
					}
					else if ((indexI == foundI && indexJ == foundJ) || teamSelectOrder[indexI,indexJ] == 0)
					{
						indexJ++;
					}
					else
					{
						guiManager.selectedTeam[1] = teamSelectOrder[indexI,indexJ];
						break;
					}
					
					numChecks++;
					if (numChecks > MainGame.maxTeamResourceTypes + 1)
					{
						guiManager.selectedTeam[1] = GetRandomTeam(guiManager.selectedTeam[0], oldSelectedTeam1);
						break;
					}
				}
			}
			else if (guiManager.selectedTeam[0] == guiManager.selectedTeam[1] || guiManager.selectedTeam[1] == 0)
			{
				guiManager.selectedTeam[1] = GetRandomTeam(guiManager.selectedTeam[0], guiManager.selectedTeam[1]);
			}
			
			guiManager.LoadTeamMugShots(guiManager.selectedTeam);
			
			UpdateOptionsMenu();
		}
	}
	
	/// <summary>
	/// Builds both team ids from PlayerPrefs instead of the GUI selection. Each id is 1 plus the
	/// stored value, and a non-zero gender adds 9 to the human team. With myhomekit 5 and gender 1
	/// the human team is 15; with no saved opponent the CPU team is 1. These ids are not clamped,
	/// and the team-select screen is not hidden here.
	/// </summary>
	public void callbackTeamSelectStart2()
	{
		if (guiManager != null)
		{
			int t1 = 1;
			int t2 = 1;
			
			t1 += PlayerPrefs.GetInt("myhomekit", 5);
			t2 += PlayerPrefs.GetInt("opponent", 0);
			
			int gender = PlayerPrefs.GetInt("gender", 0);
			if (gender != 0)
			{
				t1 += 9;
			}
			
			teamResourceType[0] = t1;
			teamResourceType[1] = t2;
			
			// Marks the settings as changed before saving so the last human team is stored.
			GBSettings.lastHumanTeam = teamResourceType[0];
			GBSettings.settingsDirty = true;
			GBSettings.SaveSettings();
			
			humanTeamIndex = 0;
			isSpectateMatch = false;
			
			SetGameState(gameStates.GSTATE_LOADING_MATCH);
		}
	}

	/// <summary>
	/// Clamps both picks into the valid team range, stores the human pick as the last team and
	/// starts a match with the human as team 0. The team-select screen is hidden after the state
	/// change.
	/// </summary>
	public void callbackTeamSelectStart(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		if (guiManager != null)
		{
			teamResourceType[0] = Mathf.Clamp(guiManager.selectedTeam[0], minTeamResourceTypes, maxTeamResourceTypes);
			teamResourceType[1] = Mathf.Clamp(guiManager.selectedTeam[1], minTeamResourceTypes, maxTeamResourceTypes);

			GBSettings.lastHumanTeam = teamResourceType[0];
			GBSettings.settingsDirty = true;
			GBSettings.SaveSettings();
			
			humanTeamIndex = 0;
			isSpectateMatch = false;
			
			SetGameState(gameStates.GSTATE_LOADING_MATCH);

			if (guiManager.teamSelectScreen != null)
			{
				guiManager.teamSelectScreen.Show(false, false);
			}
		}
	}

	/// <summary>
	/// Returns from team select: shows the main menu and hides the team-select screen.
	/// </summary>
	public void callbackTeamSelectBack(GBGuiManager.GBControl control, int parameter1, int parameter2)
	{
		if (guiManager != null && guiManager.mainMenu != null)
		{
			guiManager.mainMenu.Show(true, true);
		}
		
		if (guiManager != null && guiManager.teamSelectScreen != null)
		{
			guiManager.teamSelectScreen.Show(false, true);
		}
	}
	#endregion
}
