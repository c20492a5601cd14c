/*
 * Holds the enumerations for game flow and settings, and the callbacks that the GUI menus call
 * with a control and two integer parameters. Navigation callbacks show the target menu and hide
 * the current one. Option callbacks step a GBSettings value with wrap-around, refresh the screen
 * through UpdateOptionsMenu and set settingsDirty. The back and confirm callbacks then save with
 * GBSettings.SaveSettings if anything is dirty. Pause, restart, quit and calibrate callbacks use
 * isSpectateMatch to choose between pauseMenu and pauseMenuSpectate. Restart and quit ask for
 * confirmation in a message box whose buttons route to callbackPauseMenuShow or the matching Yes
 * callback.
 */
using System;
 
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;

public partial class MainGame : MonoBehaviour {

	/// <summary>
	/// GSTATE_INVALID is -1, outside the range of real states, and the remaining states count up
	/// from 0 in declaration order.
	/// </summary>
	public enum gameStates {
		GSTATE_INVALID = -1,
		GSTATE_INIT = 0,
		GSTATE_TITLE_SPLASH,
		GSTATE_LOADING_MAIN_MENU,
		GSTATE_MAIN_MENU,
		GSTATE_LOADING_MATCH,
		GSTATE_KICK_OFF,
		GSTATE_PLAY,
		GSTATE_THROW_IN,
		GSTATE_PRE_THROW_IN,
		GSTATE_PRE_CORNER_KICK,
		GSTATE_CORNER_KICK,
		GSTATE_GOAL,
		GSTATE_GOAL_KICK,
		GSTATE_HALF_TIME,
		GSTATE_PRE_MATCH_RESULTS,
		GSTATE_MATCH_RESULTS,
	};

	public enum SwitchPlayerTypes {
		MANUAL = 0,
		SEMI_AUTOMATIC,
		AUTOMATIC,
	};

	public enum controlGoalkeeperTypes {
		CGOALKEEPER_NO = 0,
		CGOALKEEPER_THROWS,
		CGOALKEEPER_YES,
	};

	/// <summary>
	/// The difficulty callbacks count these members with Enum.GetValues and wrap over 0 to count-1,
	/// so the values must stay contiguous from 0. A member added at the end joins the cycle without
	/// further changes.
	/// </summary>
	public enum gameDifficulties {
		GDIFF_EASY = 0,
		GDIFF_NORMAL,
		GDIFF_HARD,
		GDIFF_IMPOSSIBLE,
	};

	/// <summary>
	/// maxSpeeds is not a speed; it is the count (5) that the speed callbacks wrap on, so it must
	/// stay the last member.
	/// </summary>
	public enum gameSpeeds {
		GSPEED_SLOWER = 0,
		GSPEED_SLOW,
		GSPEED_NORMAL,
		GSPEED_FAST,
		GSPEED_FASTER,
		maxSpeeds,
	};

	public enum CarriePosTypes {
		worstSpot = 0,
		topBall,
		aboveBall,
		middleBall,
		belowBall,
	};


	//callbackTeamSelectMenu ---------------------------------------------------
	public void callbackTeamSelectScrollTeam(GBGuiManager.GBControl control, int parameter1, int parameter2) {	//left / right
		// Steps the selected team left (parameter1 < 0) or right through teamSelectOrder, a grid
		// of pages by slots where -1 marks an empty slot. It changes page first when needed and
		// then selects the slot.
		if(guiManager != null) {
			//find current team page index and team index
			int pageIndex = -1;
			int teamIndex = -1;
			// The break only leaves the inner loop, so the scan carries on over later pages, and
			// if a team id appears more than once, the last match wins.
			for(int i = 0; i < teamSelectOrder.GetLength(0); i++) {			//page
				for(int j = 0; j < teamSelectOrder.GetLength(1); j++) {		//team
					if(teamSelectOrder[i, j] == guiManager.selectedTeam[0]) {
						pageIndex = i;
						teamIndex = j;
						break;
					}
				}
			}
			// A team not in the grid is treated as standing on page 0, slot 0.
			if(pageIndex == -1 || teamIndex == -1) {
				pageIndex = 0;
				teamIndex = 0;
			}
			if(parameter1 < 0) {	//left
				teamIndex--;
				if(teamIndex < 0) {
					// Stepping left past slot 0 moves to the last slot of the previous page, and
					// left from page 0 goes to the last page.
					teamIndex = maxTeamsPerTeamSelectPage - 1;
					pageIndex--;
					if(pageIndex < 0) {
						pageIndex = teamSelectOrder.GetLength(0) - 1;
					}
				}
				// Walks back over empty trailing slots. For example, if a page has 8 slots and the
				// last page holds teams only in slots 0 to 2, stepping left from page 0 slot 0
				// lands on the last page at slot 7 and walks back to slot 2.
				while(teamIndex >= 0 && teamSelectOrder[pageIndex, teamIndex] == -1) {
					teamIndex--;
				}
				// A page that is empty in every slot ends the walk at -1, so the index is clamped
				// to 0.
				if(teamIndex < 0) {
					teamIndex = 0;
				}
				// Passing the page index as parameter2 makes callbackTeamSelectScrollPage jump
				// straight to that page and reload its logos before the team on it is selected.
				if(pageIndex != guiManager.teamSelectPageIndex) {
					callbackTeamSelectScrollPage(null, 0, pageIndex);	//right
				}
				callbackTeamSelectTeam(null, teamIndex, -1);
			}
			else {									//right
				teamIndex++;
				// Stepping right past the last slot moves to slot 0 of the next page, and past the
				// last page goes back to page 0.
				if(teamIndex > maxTeamsPerTeamSelectPage - 1) {
					teamIndex = 0;
					pageIndex++;
					if(pageIndex > teamSelectOrder.GetLength(0) - 1) {
						pageIndex = 0;
					}
				}
				// An empty slot is taken as the end of the list, so the selection wraps to the
				// first team of the first page instead of scanning further right.
				if(teamSelectOrder[pageIndex, teamIndex] == -1) {
					teamIndex = 0;
					pageIndex = 0;
				}
				if(teamIndex < 0) {
					teamIndex = 0;
				}
				if(pageIndex != guiManager.teamSelectPageIndex) {
					callbackTeamSelectScrollPage(null, 0, pageIndex);
				}
				callbackTeamSelectTeam(null, teamIndex, -1);
			}
			UpdateOptionsMenu();
		}
	}

	public void callbackTeamSelectScrollPage(GBGuiManager.GBControl control, int parameter1, int parameter2) {	//up / down, parameter2 == -1 then move 1 page forward / back, parameter2 == page index
		// Does nothing until at least one page exists. A parameter2 inside 0 to
		// teamSelectMaxPages-1 jumps to that page; otherwise parameter1 > 0 moves one page forward
		// and anything else moves one page back, both wrapping.
		if(guiManager != null && guiManager.teamSelectMaxPages > 0) {
			if(parameter2 >= 0 && parameter2 < guiManager.teamSelectMaxPages) { //parameter2 == target page index
				guiManager.teamSelectPageIndex = parameter2;
			}
			else if(parameter1 > 0) {
				guiManager.teamSelectPageIndex++;
				if(guiManager.teamSelectPageIndex >= guiManager.teamSelectMaxPages) {
					guiManager.teamSelectPageIndex = 0;
				}
			}
			else {
				guiManager.teamSelectPageIndex--;
				if(guiManager.teamSelectPageIndex < 0) {
					guiManager.teamSelectPageIndex = guiManager.teamSelectMaxPages - 1;
				}
			}
			// The old page's logos are unloaded before the new page's team indices are loaded.
			int[] teamIndices = guiManager.GetTeamsForTeamSelectPage();
			guiManager.UnloadTeamLogos();
			guiManager.LoadTeamLogos(teamIndices, false, false);
			UpdateOptionsMenu();
		}
	}


	//callbackAboutMenu --------------------------------------------------------
	public void callbackAboutMenuBack(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Shows the main menu before hiding the about menu; every menu swap in this file follows
		// the same show-then-hide order.
		if(guiManager != null && guiManager.mainMenu != null) {
			guiManager.mainMenu.Show(true, true);
		}
		if(guiManager != null && guiManager.aboutMenu != null) {
			guiManager.aboutMenu.Show(false, true);
		}
	}
	public void callbackAboutMenuNext(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.aboutMenu2 != null) {
			guiManager.aboutMenu2.Show(true, true);
		}
		else {		//main menu in scene
			//overlays not used
		}
		if(guiManager != null && guiManager.aboutMenu != null) {
			guiManager.aboutMenu.Show(false, true);
		}
	}
	public void callbackAboutMenuBack2(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.aboutMenu != null) {
			guiManager.aboutMenu.Show(true, true);
		}
		else {		//main menu in scene
			//overlays not used
		}
		if(guiManager != null && guiManager.aboutMenu2 != null) {
			guiManager.aboutMenu2.Show(false, true);	
		}
	}


	//callbackHelpMenu ---------------------------------------------------------
	public void callbackHelpMenuBack(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.mainMenu != null) {
			guiManager.mainMenu.Show(true, true);
		}
		if(guiManager != null && guiManager.helpMenu != null) {
			guiManager.helpMenu.Show(false, true);
		}
	}
	public void callbackHelpMenuNext(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.helpMenu2 != null) {
			guiManager.helpMenu2.Show(true, true);
		}
		else {		//main menu in scene
			//overlays not used
		}
		if(guiManager != null && guiManager.helpMenu != null) {
			guiManager.helpMenu.Show(false, true);
		}
	}
	public void callbackHelpMenuBack2(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.helpMenu != null) {
			guiManager.helpMenu.Show(true, true);
		}
		else {		//main menu in scene
			//overlays not used
		}
		if(guiManager != null && guiManager.helpMenu2 != null) {
			guiManager.helpMenu2.Show(false, true);	
		}
	}


	//callbackOptionsMenu1 -----------------------------------------------------
	public void callbackOptionsMenu1Back(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.mainMenu != null) {
			guiManager.mainMenu.Show(true, true);
		}
		if(guiManager != null && guiManager.optionsMenu1 != null) {
			guiManager.optionsMenu1.Show(false, true);
		}
		// Leaving options page 1 for the main menu saves settings, but only if a spinner marked
		// them dirty.
		if(GBSettings.settingsDirty) {
			GBSettings.SaveSettings();
		}
	}
	public void callbackOptionsMenu1Next(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.optionsMenu2 != null) {
			guiManager.optionsMenu2.Show(true, true);
		}
		else {		//main menu in scene
			//overlays not used
		}
		if(guiManager != null && guiManager.optionsMenu1 != null) {
			guiManager.optionsMenu1.Show(false, true);
		}
	}

	public void callbackOptionsMenu1DifficultyDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Stepping down from GDIFF_EASY gives 0 - 1 = -1, which wraps to diffCount - 1 = 3,
		// GDIFF_IMPOSSIBLE.
		int diffCount = Enum.GetValues(typeof(gameDifficulties)).Length;		//4
		int temp = (int)GBSettings.gameDifficulty - 1;
		if(temp < 0) {
			temp = diffCount - 1;
		}
		GBSettings.gameDifficulty = (gameDifficulties)temp;
		UpdateOptionsMenu();
		// Only marks the change; the save happens in a back or confirm callback.
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1DifficultyIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		int diffCount = Enum.GetValues(typeof(gameDifficulties)).Length;		//4
		int temp = (int)GBSettings.gameDifficulty + 1;
		if(temp > diffCount - 1) {
			temp = 0;
		}
		GBSettings.gameDifficulty = (gameDifficulties)temp;
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1MatchTimeDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Finds the current match time by exact float equality in matchTimes. A stored value that
		// matches no entry leaves found false.
		int index = 0;		//find current
		bool found = false;
		foreach(float time in matchTimes) {
			if(GBSettings.matchTime == time) {
				found = true;
				break;
			}
			index++;
		}
		if(found) {
			// From the first entry, index 0 - 1 wraps to matchTimes.Length - 1, the last entry.
			index--;
			if(index < 0) {
				index = matchTimes.Length - 1;
			}
		}
		else {		//set default
			// An unmatched time resets to the second entry, index 1, not to a neighbour, so
			// matchTimes needs at least two entries.
			index = 1;
		}
		GBSettings.matchTime = matchTimes[index];
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1MatchTimeIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		int index = 0;		//find current
		bool found = false;
		foreach(float time in matchTimes) {
			if(GBSettings.matchTime == time) {
				found = true;
				break;
			}
			index++;
		}
		if(found) {
			// From the last entry, index Length wraps to 0, the first entry.
			index++;
			if(index > matchTimes.Length - 1) {
				index = 0;
			}
		}
		else {		//set default
			index = 1;
		}
		GBSettings.matchTime = matchTimes[index];
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1ControlSchemeDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Cycles the control scheme over inputTypeMin to inputTypeMax inclusive. SetInputType is
		// called instead of assigning the setting directly.
		int temp = GBSettings.inputType - 1;
		if(temp < inputTypeMin) {
			temp = inputTypeMax;
		}
		SetInputType(temp);
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1ControlSchemeIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		int temp = GBSettings.inputType + 1;
		if(temp > inputTypeMax) {
			temp = inputTypeMin;
		}
		SetInputType(temp);
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1ControlLayoutToggle(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Any value other than touchLayoutRightHanded, including an unexpected one, becomes
		// right-handed on the next toggle. SetDpadLayout then applies the new layout.
		if(GBSettings.touchLayout == touchLayoutRightHanded) {
			GBSettings.touchLayout = touchLayoutLeftHanded;
		}
		else {
			GBSettings.touchLayout = touchLayoutRightHanded;
		}
		SetDpadLayout();
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1GameSpeedDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Stepping up from GSPEED_FASTER (4) gives 5, which exceeds count - 1 = 4 and wraps to 0,
		// GSPEED_SLOWER.
		int count = (int)gameSpeeds.maxSpeeds;		//5
		int temp = (int)GBSettings.gameSpeed - 1;
		if(temp < 0) {
			temp = count - 1;
		}
		GBSettings.gameSpeed = (gameSpeeds)temp;
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu1GameSpeedIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		int count = (int)gameSpeeds.maxSpeeds;		//5
		int temp = (int)GBSettings.gameSpeed + 1;
		if(temp > count - 1) {
			temp = 0;
		}
		GBSettings.gameSpeed = (gameSpeeds)temp;
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}


	//callbackOptionsMenu2 -----------------------------------------------------
	public void callbackOptionsMenu2Back(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.optionsMenu1 != null) {
			guiManager.optionsMenu1.Show(true, true);
		}
		else {		//main menu in scene
			//overlays not used
		}
		if(guiManager != null && guiManager.optionsMenu2 != null) {
			guiManager.optionsMenu2.Show(false, true);	
		}
		// Stops music when leaving page 2, where the music volume slider may have started it.
		StopMusic(2);
	}

	public void callbackOptionsMenu2TeamFormationDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Wraps over GBTeam.minFormation to maxFormation inclusive. ChangeTeamFormation runs only
		// when the value actually changed and a human team exists, so the setting can change
		// before any match is loaded.
		GBTeam.formations oldFormation = GBSettings.humanTeamFormation;
		int temp = (int)GBSettings.humanTeamFormation - 1;
		if(temp < GBTeam.minFormation) {
			temp = GBTeam.maxFormation;
		}
		GBSettings.humanTeamFormation = (GBTeam.formations)temp;
		if(oldFormation != GBSettings.humanTeamFormation) {
			if(humanTeam != null) {
				ChangeTeamFormation(humanTeam, GBSettings.humanTeamFormation);
			}
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu2TeamFormationIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		GBTeam.formations oldFormation = GBSettings.humanTeamFormation;
		int temp = (int)GBSettings.humanTeamFormation + 1;
		if(temp > GBTeam.maxFormation) {
			temp = GBTeam.minFormation;
		}
		GBSettings.humanTeamFormation = (GBTeam.formations)temp;
		if(oldFormation != GBSettings.humanTeamFormation) {
			if(humanTeam != null) {
				ChangeTeamFormation(humanTeam, GBSettings.humanTeamFormation);
			}
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu2BallsSpinnerDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// The setting itself is stepped and then wrapped into minBallResourceTypes to
		// maxBallResourceTypes inclusive.
		GBSettings.ballResourceType--;
		if(GBSettings.ballResourceType < minBallResourceTypes) {
			GBSettings.ballResourceType = maxBallResourceTypes;
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu2BallsSpinnerIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		GBSettings.ballResourceType++;
		if(GBSettings.ballResourceType > maxBallResourceTypes) {
			GBSettings.ballResourceType = minBallResourceTypes;
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu2FieldsSpinnerDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Same inclusive wrap as the ball spinner, over minFieldResourceTypes to
		// maxFieldResourceTypes.
		GBSettings.fieldResourceType--;
		if(GBSettings.fieldResourceType < minFieldResourceTypes) {
			GBSettings.fieldResourceType = maxFieldResourceTypes;
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu2FieldsSpinnerIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		GBSettings.fieldResourceType++;
		if(GBSettings.fieldResourceType > maxFieldResourceTypes) {
			GBSettings.fieldResourceType = minFieldResourceTypes;
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu2SfxVolume(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// The control is cast to GBSlider, so this must only be bound to a slider; a null control
		// skips the volume change but still refreshes the menu and marks settings dirty.
		if(control != null) {
			GBGuiManager.GBSlider slider = (GBGuiManager.GBSlider)control;
			float oldSfxVolume = GBSettings.sfxVolume;
			GBSettings.sfxVolume = Mathf.Clamp(slider.sliderValue, 0f, 1f);
			if(oldSfxVolume != GBSettings.sfxVolume) {
				SetSfxVolume(GBSettings.sfxVolume);
				// The test sound replays only after half its clip length has passed since the last
				// play; with a 1.2 s clip, dragging the slider plays it at most every 0.6 s. The
				// real-time clock is used so this is not affected by time scale.
				if(sfxVolume01 != null && sfxVolume01.clip != null
					&& Time.realtimeSinceStartup - sfxTestLastPlayedTime > sfxVolume01.clip.length / 2) {
					PlaySfx(sfxVolume01);
					sfxTestLastPlayedTime = Time.realtimeSinceStartup;
				}
			}
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackOptionsMenu2MusicVolume(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(control != null) {
			GBGuiManager.GBSlider slider = (GBGuiManager.GBSlider)control;
			float oldMusicVolume = GBSettings.musicVolume;
			GBSettings.musicVolume = Mathf.Clamp(slider.sliderValue, 0f, 1f);
			if(oldMusicVolume != GBSettings.musicVolume) {
				// A volume of 0 stops the music, a playing track just takes the new volume, and
				// music that is not playing is started. Dragging from 0 to 0.3, for example,
				// starts playback at 0.3.
				if(GBSettings.musicVolume <= 0f) {
					StopMusic(0.1f);
				}
				else if(IsMusicPlaying()) {
					SetMusicVolume(GBSettings.musicVolume);
				}
				else {
					PlayMusic(GBSettings.musicVolume, 0.1f);
				}
			}
		}
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}


	//callbackLanguageMenu -----------------------------------------------------
	public void callbackLanguageMenuBack(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// The new language is loaded only here on leaving the menu, and only if the index differs
		// from oldLanguageIndex, so stepping through languages does not reload the text each time.
		PlaySfx(sfxClick01);
		if(guiManager != null && guiManager.mainMenu != null) {
			guiManager.mainMenu.Show(true, true);
		}
		if(guiManager != null && guiManager.languageMenu != null) {
			guiManager.languageMenu.Show(false, true);
		}
		if(oldLanguageIndex != GBSettings.languageIndex) {
			localisation.Load(GBSettings.languageIndex);
		}
		if(GBSettings.settingsDirty) {
			GBSettings.SaveSettings();
		}
	}

	public void callbackLanguageMenuDecrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// The clamp after the wrap also pulls an index that was already at or above maxLanguages
		// back into range, which a single decrement would not do.
		GBSettings.languageIndex--;
		if(GBSettings.languageIndex < 0) {
			GBSettings.languageIndex = GBLocalisation.maxLanguages - 1;
		}
		GBSettings.languageIndex = Mathf.Clamp(GBSettings.languageIndex, 0, GBLocalisation.maxLanguages - 1);
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}

	public void callbackLanguageMenuIncrease(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		GBSettings.languageIndex++;
		if(GBSettings.languageIndex > GBLocalisation.maxLanguages - 1) {
			GBSettings.languageIndex = 0;
		}
		GBSettings.languageIndex = Mathf.Clamp(GBSettings.languageIndex, 0, GBLocalisation.maxLanguages - 1);
		UpdateOptionsMenu();
		GBSettings.settingsDirty = true;
	}


	//callbackHudPause ---------------------------------------------------------
	public void callbackHudPause(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Pauses and opens the pause menu that matches the match type. The third Show argument is
		// true only on the first opening, because the flag is cleared afterwards even when neither
		// menu exists.
		if(guiManager != null) {
			if(isSpectateMatch && guiManager.pauseMenuSpectate != null) {
				matchPaused = true;
				UpdateOptionsMenu();
				guiManager.pauseMenuSpectate.Show(true, true, showPauseMenuFirstTime);
			}
			else if(!isSpectateMatch && guiManager.pauseMenu != null) {
				matchPaused = true;
				UpdateOptionsMenu();
				guiManager.pauseMenu.Show(true, true, showPauseMenuFirstTime);
			}
			showPauseMenuFirstTime = false;
		}
	}


	//callbackPauseMenu --------------------------------------------------------
	public void callbackPauseMenuBack(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Resumes the match and hides the cursor. It saves settings here because options may have
		// been changed while paused.
		if(guiManager != null) {
			if(isSpectateMatch && guiManager.pauseMenuSpectate != null) {
				matchPaused = false;
				guiManager.pauseMenuSpectate.Show(false, false);
				guiManager.ShowCursor(false, false);
			}
			else if(!isSpectateMatch && guiManager.pauseMenu != null) {
				matchPaused = false;
				guiManager.pauseMenu.Show(false, false);
				guiManager.ShowCursor(false, false);
			}
			// Set to 2 on every resume, whichever pause menu was open.
			autoSwitchToJoystickDelay = 2;
		}
		if(GBSettings.settingsDirty) {
			GBSettings.SaveSettings();
		}
	}

	public void callbackPauseMenu1Next(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.pauseMenu2 != null) {
			guiManager.pauseMenu2.Show(true, true);
		}
		else {		//main menu in scene
			//overlays not used
		}
		if(guiManager != null && guiManager.pauseMenu != null) {
			guiManager.pauseMenu.Show(false, true);
		}
	}

	public void callbackPauseMenu2Back(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null && guiManager.pauseMenu != null) {
			guiManager.pauseMenu.Show(true, true);
		}
		if(guiManager != null && guiManager.pauseMenu2 != null) {
			guiManager.pauseMenu2.Show(false, true);
		}
	}

	/// <summary>
	/// Hides the pause menu and asks for confirmation with the text key RESTART_MATCH. The
	/// callbacks follow the button order: NO reopens the pause menu through callbackPauseMenuShow
	/// and YES goes to callbackPauseMenuRestartYes.
	/// </summary>
	public void callbackPauseMenuRestart(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null) {
			if(isSpectateMatch && guiManager.pauseMenuSpectate != null) {
				guiManager.pauseMenuSpectate.Show(false, false);
			}
			else if(!isSpectateMatch && guiManager.pauseMenu != null) {
				guiManager.pauseMenu.Show(false, false);
			}
			if(guiManager.msgBox != null) {
				guiManager.ShowMessageBox(true, false,
					new string[]{"RESTART_MATCH"},
					"NO", "YES",
					callbackPauseMenuShow, callbackPauseMenuRestartYes, null);
				// The popup sound plays only when the message box exists and was shown.
				PlaySfx(sfxMsgPopup01);
			}
		}
	}

	/// <summary>
	/// Reopens the pause menu without its transition flag; used as the NO answer of the
	/// confirmation boxes.
	/// </summary>
	public void callbackPauseMenuShow(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null) {
			if(isSpectateMatch && guiManager.pauseMenuSpectate != null) {
				guiManager.pauseMenuSpectate.Show(true, false);
			}
			else if(!isSpectateMatch && guiManager.pauseMenu != null) {
				guiManager.pauseMenu.Show(true, false);
			}
		}
	}

	/// <summary>
	/// A parameterless form of the restart confirmation; unlike callbackPauseMenuRestartYes it also
	/// stops all sound effects through SoundManager.StopSFX before starting the new match.
	/// </summary>
	public void callbackPauseMenuRestartYes2() {
		if(GBSettings.settingsDirty) {
			GBSettings.SaveSettings();
		}
		SoundManager.StopSFX();
		StopMusic(0);
		StartNewMatch(true);
	}

	/// <summary>
	/// Saves pending settings before StartNewMatch, then stops music with 0 as its argument before
	/// restarting.
	/// </summary>
	public void callbackPauseMenuRestartYes(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(GBSettings.settingsDirty) {
			GBSettings.SaveSettings();
		}
		StopMusic(0);
		StartNewMatch(true);
	}

	public void callbackPauseMenuQuit(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(guiManager != null) {
			if(isSpectateMatch && guiManager.pauseMenuSpectate != null) {
				guiManager.pauseMenuSpectate.Show(false, false);
			}
			else if(!isSpectateMatch && guiManager.pauseMenu != null) {
				guiManager.pauseMenu.Show(false, false);
			}
			// Same confirmation pattern as restart, with the text key QUIT_TO_MENU and
			// callbackPauseMenuQuitYes as the YES answer.
			if(guiManager.msgBox != null) {
				guiManager.ShowMessageBox(true, false,
					new string[]{"QUIT_TO_MENU"},
					"NO", "YES",
					callbackPauseMenuShow, callbackPauseMenuQuitYes, null);
				PlaySfx(sfxMsgPopup01);
			}
		}
	}

	public void callbackPauseMenuQuitYes(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		if(GBSettings.settingsDirty) {
			GBSettings.SaveSettings();
		}
		if(guiManager != null) {
			// loadingMainMenuState is set before the game state changes to
			// GSTATE_LOADING_MAIN_MENU.
			guiManager.loadingMainMenuState = GBGuiManager.loadingMainMenuStates.freeMatch;
		}
		SetGameState(gameStates.GSTATE_LOADING_MAIN_MENU);
		StopMusic(1);
	}


	//callbackMatchResults -----------------------------------------------------
	public void callbackMatchResultsPlayAgain(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Hides the results screen before StartNewMatch so it does not stay over the new match.
		if(guiManager != null && guiManager.matchResultsScreen != null) {
			guiManager.matchResultsScreen.Show(false, false);
		}
		StartNewMatch(true);
	}

	public void callbackMatchResultsMenu(GBGuiManager.GBControl control, int parameter1, int parameter2) {
		// Loads the scene named Exhibition by name instead of going through SetGameState.
		Application.LoadLevel("Exhibition");
	}


	//callbackEmpty ------------------------------------------------------------
	public void callbackEmpty(GBGuiManager.GBControl control, int parameter1, int parameter2) {
	}


	//callbackCalibrate --------------------------------------------------------
	public void callbackShowCalibrate(GBGuiManager.GBControl control, int parameter1, int parameter2) {	//calibrate button selected
		// Hides whichever screen is current, then shows a message box of text keys with no button
		// labels and callbackCalibrate as its only callback. The branches are checked in order:
		// first-run startup, main menu, spectate pause, normal pause.
		if(guiManager != null) {
			// At first-run startup nothing is hidden here; callbackCalibrate shows the menus
			// afterwards.
			if(firstTimeGameIsRun && showCalibrateAtStartUp) {
				//messageBox in calibrate callback
			}
			else if(gameState == gameStates.GSTATE_MAIN_MENU) {
				if(guiManager.optionsMenu1 != null) {
					guiManager.optionsMenu1.Show(false, false);
				}
			}
			else if(isSpectateMatch && guiManager.pauseMenuSpectate != null) {
				guiManager.pauseMenuSpectate.Show(false, false);
			}
			else if(!isSpectateMatch && guiManager.pauseMenu != null) {
				guiManager.pauseMenu.Show(false, false);
			}
			if(guiManager.msgBox != null) {	//use stock messagebox
				guiManager.ShowMessageBox(true, false,
					new string[]{"CALIBRATE", string.Empty,
						"CALIBRATION01", "CALIBRATION02",
						"CALIBRATION03", "CALIBRATION04",
						"CALIBRATION05"},
					null, null, null, null, callbackCalibrate);
			}
		}
	}

	public void callbackCalibrate(GBGuiManager.GBControl control, int parameter1, int parameter2) {	//messagebox "calibrate" selected
		// Uses the same branch order as callbackShowCalibrate, so the screen it hid is the one
		// shown again. At first-run startup it instead clears showCalibrateAtStartUp, which sends
		// later calls to the other branches, and shows the cursor and main menus.
		if(guiManager != null) {
			if(firstTimeGameIsRun && showCalibrateAtStartUp) {
				showCalibrateAtStartUp = false;
				if(guiManager.cursorMenu != null) {
					guiManager.cursorMenu.Show(true, false);
				}
				if(guiManager.mainMenu != null) {
					guiManager.mainMenu.Show(true, true, true);
				}
			}
			else if(gameState == gameStates.GSTATE_MAIN_MENU) {
				if(guiManager.optionsMenu1 != null) {
					guiManager.optionsMenu1.Show(true, false);
				}
			}
			else if(isSpectateMatch && guiManager.pauseMenuSpectate != null) {
				guiManager.pauseMenuSpectate.Show(true, false);
			}
			else if(!isSpectateMatch && guiManager.pauseMenu != null) {
				guiManager.pauseMenu.Show(true, false);
			}
		}
		// The calibration result is stored and marked dirty but not saved here; a later back or
		// confirm callback saves it.
		GBSettings.calibrate = FunkyCalibrate.Calibrate();
		GBSettings.settingsDirty = true;
	}
};
