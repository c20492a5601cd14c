/*
 * Runs the game controller's per-frame loop. It first refreshes which human player is controlled
 * and the HUD elements: the shot bar, the stamina bar and the a/d/k object sets. It then caps the
 * frame time, waits on a pending asset unload, passes input to the GUI manager before the game,
 * advances timed state changes and branches on gameState. The loading states move one GBGuiManager
 * sub-state per frame, freeing resource groups before loading others. The public power-up methods
 * scale team speed, knock players down, raise a timed wall or fire a slow-motion shot, and
 * schedule their own undo through Invoke by method-name string, so those strings must match the
 * method names.
 */
using UnityEngine;

public partial class MainGame : MonoBehaviour 
{
    /// <summary>
    /// Unity calls this once per frame. The control-switch and HUD blocks come before the unload
    /// check, so they still run on frames that the early return below cuts short.
    /// </summary>
    void Update()
    {
        
		// Automatic switching happens only when no goalkeeper holds the ball and the controlled
		// player is not a goalkeeper, so a goalkeeper under control keeps control until one of
		// these changes.
		if(humanTeam != null && controlPlayer != null && GBSettings.switchtype == SwitchPlayerTypes.AUTOMATIC && !IsGoalkeeperHoldingTheBall() && controlPlayer.type != GBSprite.types.goalkeeper)
		{
			// The nearest player to the ball is taken if it is not already controlled and is not
			// in pain or fallen. It must also be an outfield player, unless goalkeeper control is
			// CGOALKEEPER_YES or higher; the enums are compared as integers.
			if((humanTeam.nearestPlayerToBall != controlPlayer) && (humanTeam.nearestPlayerToBall != null) && (humanTeam.nearestPlayerToBall.painDelay <= 0.0f) && (humanTeam.nearestPlayerToBall.state != GBSprite.states.fall) && ((humanTeam.nearestPlayerToBall.type != GBSprite.types.goalkeeper) || ((int)GBSettings.controlGoalkeeper >= (int)controlGoalkeeperTypes.CGOALKEEPER_YES)))
			{
	   			SetControlPlayer(humanTeam.nearestPlayerToBall);
			}
			else if((humanTeam.nearestNonGoalkeeperToBall != controlPlayer) && (humanTeam.nearestNonGoalkeeperToBall != null) && (humanTeam.nearestNonGoalkeeperToBall.painDelay <= 0.0f) && (humanTeam.nearestNonGoalkeeperToBall.state != GBSprite.states.fall) && ((int)GBSettings.controlGoalkeeper < (int)controlGoalkeeperTypes.CGOALKEEPER_YES))
			    {
			        // This fallback applies only when goalkeeper control is below CGOALKEEPER_YES:
			        // the nearest outfield player is chosen instead, with the same pain and fall
			        // checks.
			        SetControlPlayer(humanTeam.nearestNonGoalkeeperToBall);
			    }
		}
		
		// The HUD is hidden while either loading state or the title splash is active, and shown in
		// every other state.
		if(gameState == gameStates.GSTATE_LOADING_MATCH || gameState == gameStates.GSTATE_LOADING_MAIN_MENU || gameState == gameStates.GSTATE_TITLE_SPLASH)
		{
			HUD.SetActive(false);
		}
		else
		{
			HUD.SetActive(true);
		}

        // Only in these live-match states do the a/d/k sets follow lastBallPlayer. It is
        // dereferenced without a null check, so it must be set before any of these states is
        // entered.
        if(gameState == MainGame.gameStates.GSTATE_CORNER_KICK || gameState == MainGame.gameStates.GSTATE_GOAL_KICK || gameState == MainGame.gameStates.GSTATE_HALF_TIME || gameState == MainGame.gameStates.GSTATE_KICK_OFF || gameState == MainGame.gameStates.GSTATE_PLAY || gameState == MainGame.gameStates.GSTATE_THROW_IN)
        {
            if(lastBallPlayer.team.isHumanControlled)
            {
                // a1.activeSelf records which set is on, so the six SetActive calls run only when
                // the holding side changes, not every frame.
                if(!a1.activeSelf)
                {
                    a1.SetActive(true);
                    a2.SetActive(true);
                    k2.SetActive(true);
                    d1.SetActive(false);
                    d2.SetActive(false);
                    k1.SetActive(false);
                }
            }
            else
            {
                if(a1.activeSelf)
                {
                    d1.SetActive(true);
                    d2.SetActive(true);
                    k1.SetActive(true);
                    a1.SetActive(false);
                    a2.SetActive(false);
                    k2.SetActive(false);
                }
            }
        }

        // The shot bar shows only while charging during play. chargerate is clamped to 1 in place,
        // so volcanoShot's value of 3.0 appears as a full bar and is stored back as 1.0.
        if(chargerate > 0.01f && gameState == MainGame.gameStates.GSTATE_PLAY)
        {
            if(chargerate > 1.0f)
            {
                chargerate = 1.0f;
            }
            shotbar.value = chargerate;
            shotbar.gameObject.SetActive(true);
        }
        else
        {
            shotbar.gameObject.SetActive(false);
        }

        // Outside play the stamina bar is hidden. During play with no controlled player, it keeps
        // its previous visibility and value.
        if(gameState == MainGame.gameStates.GSTATE_PLAY)
        {
            if(controlPlayer != null)
            {
                staminabar.value = controlPlayer.stamina;
                staminabar.gameObject.SetActive(true);
            }
        }
        else
        {
            staminabar.gameObject.SetActive(false);
        }
        
		// The unscaled step dtU is capped at 0.2 s, so a 0.5 s hitch advances timers and play by
		// only 0.2 s.
		float dtU = Time.deltaTime;
		if(dtU > 0.2f) dtU = 0.2f;
		
		// Simulation step: with gameSpeed 1 and a 0.02 s frame, dtS = 0.02 × 1 × 0.9 = 0.018 s.
		// Only UpdatePlay receives dtS; the HUD, audio, input and state timers use dtU.
		float dtS = dtU * gameSpeed * 0.9f;
		
		if(asyncUnloadAssets != null)
		{
			// While the unload is unfinished and has waited less than maxWaitForUnLoadTime real
			// seconds, the frame ends here if the loading screen is visible. Once the unload is
			// done or the wait runs out, the handle is dropped and later frames run in full.
			if((!asyncUnloadAssets.isDone) && (Time.realtimeSinceStartup - asyncUnloadAssetsStartTime < maxWaitForUnLoadTime))
			{
				if(guiManager != null && guiManager.loadingScreen != null && guiManager.loadingScreen.IsVisible)
				{
					return;
				}
			}
			else
			{
				asyncUnloadAssets = null;
			}
		}
		
		bool touchHandled = false;
		
		ClearInput(false);
		
		// Counts down in unscaled time and calls RestoreScreenSleep once on reaching zero. The
		// delay is then set to 0, so the call does not repeat.
		if(restoreScreenSleepTimoutDelay > 0.0f)
		{
			restoreScreenSleepTimoutDelay -= dtU;
			if(restoreScreenSleepTimoutDelay <= 0.0f)
			{
				restoreScreenSleepTimoutDelay = 0.0f;
				RestoreScreenSleep();
			}
		}
		
		//User Input
		if(guiManager != null)
		{
			touchHandled = guiManager.Update(dtU);
		}
		
		// When the GUI manager handles a touch, game input is skipped for this frame. It is also
		// skipped while Time.timeScale is 0.
		if(!touchHandled && Time.timeScale > 0.0f)
		{
			UpdateInput(dtU);
			PostUpdateInput(dtU);
		}
		
		UpdateAudio(dtU);
		
		if(!matchPaused)
		{
			// A positive gameStateTimer counts down, and gameStateSwitchInNextUpdate forces the
			// switch whatever the timer reads. In both cases nextGameState is applied only if it
			// is not INVALID, and nothing advances while the match is paused.
			if(gameStateTimer > 0.0f || gameStateSwitchInNextUpdate)
			{
				gameStateTimer -= dtU;
				
				if(gameStateTimer <= 0.0f || gameStateSwitchInNextUpdate)
				{
					gameStateTimer = 0.0f;
					
					if(nextGameState != gameStates.GSTATE_INVALID)
					{
						SetGameState(nextGameState);
					}
				}
			}
		}
		
		// The switch value is read once, so when a handler calls SetGameState, the new state's
		// handler first runs on the next frame.
		switch(gameState)
		{
		case gameStates.GSTATE_INIT:
			if(!didInitScreen)
			{
				InitScreen();
			}
			
			// didInitScreen is checked again after InitScreen. If it is now true, the transition
			// happens this same frame; otherwise INIT repeats next frame.
			if(didInitScreen)
			{
				// Entering the splash loads music, sound and three resource groups at once. The
				// splash's startLoadingResources step loads the same ones again.
				SetGameState(gameStates.GSTATE_TITLE_SPLASH);
				LoadMusicAndMenuSoundEffects();
				
				guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.common, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
				guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.outsideMatch, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
				guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.teamPreviews, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);

                callbackTeamSelectStart2();
			}
			
			break;
		case gameStates.GSTATE_TITLE_SPLASH:
			// Without a GUI manager or splash screen, the game goes straight to loading the main
			// menu.
			if(guiManager == null || guiManager.titleSplash == null)
			{
				SetGameState(gameStates.GSTATE_LOADING_MAIN_MENU);
			}
			else
			{
				// Each step waits until the splash has rendered more than twice, then moves
				// startLoadingResources → loadingResources → waitForTap, one step per frame. The
				// tap button and labels are enabled the frame after loading starts.
				if(guiManager != null && guiManager.titleSplash != null && guiManager.titleSplash.renderCount > 2)
				{
					if(guiManager.titleSplashState == GBGuiManager.titleSplashStates.startLoadingResources)
					{
						LoadMusicAndMenuSoundEffects();
						guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.common, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
						guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.outsideMatch, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
						guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.teamPreviews, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
						guiManager.titleSplashState = GBGuiManager.titleSplashStates.loadingResources;
					}
					else if(guiManager.titleSplashState == GBGuiManager.titleSplashStates.loadingResources)
					{
						guiManager.titleSplash.ActivateControl(true, guiManager.titleSplashButton);
						guiManager.titleSplash.ShowControl(true, guiManager.titleSplashLabel, 0.3f);
						guiManager.titleSplash.ShowControl(true, guiManager.titleSplashCopyrightLabel, 0.3f);
						guiManager.titleSplash.ShowControl(true, guiManager.titleNameImage, 0.3f);
						guiManager.titleSplash.ShowControl(true, guiManager.titleSplashLiteVersionLabel, 0.3f);
						guiManager.titleSplashState = GBGuiManager.titleSplashStates.waitForTap;
					}
				}
			}
			
			break;
		case gameStates.GSTATE_LOADING_MAIN_MENU:
			// Work begins only after the loading screen has rendered more than twice. With no GUI
			// manager or no loading screen, this gate is open at once.
			if(guiManager == null || guiManager.loadingScreen == null || (guiManager != null && guiManager.loadingScreen != null && guiManager.loadingScreen.renderCount > 2))
			{
				if(guiManager != null)
				{
					// The sub-states advance one per frame. Coming from the title, the splash
					// group is freed, then done. Coming from a match, the match resources and
					// group are freed, menus are loaded on the next frame, then done.
					if(guiManager.loadingMainMenuState == GBGuiManager.loadingMainMenuStates.freeTitle)
					{
						guiManager.FreeResourceGroup(GBGuiManager.resourceGroup.titleSplash);
						guiManager.loadingMainMenuState = GBGuiManager.loadingMainMenuStates.done;
					}
					else if(guiManager.loadingMainMenuState == GBGuiManager.loadingMainMenuStates.freeMatch)
					{
						FreeMatchResources();
						guiManager.FreeResourceGroup(GBGuiManager.resourceGroup.match);
						guiManager.loadingMainMenuState = GBGuiManager.loadingMainMenuStates.loadMenus;
					}
					else if(guiManager.loadingMainMenuState == GBGuiManager.loadingMainMenuStates.loadMenus)
					{
						guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.outsideMatch, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
						guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.teamPreviews, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
						guiManager.loadingMainMenuState = GBGuiManager.loadingMainMenuStates.done;
					}
					else if(guiManager.loadingMainMenuState == GBGuiManager.loadingMainMenuStates.done)
					{
						// On the first run of a mobile build, the calibrate screen is shown once
						// instead of the main menu. didShowCalibrateAtStartUp stops it showing on
						// later visits to this step.
						if(mobileBuild && firstTimeGameIsRun && (!didShowCalibrateAtStartUp))
						{
							didShowCalibrateAtStartUp = true;
							showCalibrateAtStartUp = false;
							{
								callbackShowCalibrate(null, -1, -1);
								SetGameState(gameStates.GSTATE_MAIN_MENU);
							}
						}
						else if(guiManager.mainMenu != null)
						{
							if(guiManager.cursorMenu != null)
							{
								guiManager.cursorMenu.Show(true, false);
							}
							
							guiManager.mainMenu.Show(true, true, true);
							SetGameState(gameStates.GSTATE_MAIN_MENU);
						}
						
						// The loading screen is hidden even if neither branch above changed the
						// state. In that case the done step repeats next frame.
						if(guiManager.loadingScreen != null)
						{
							guiManager.loadingScreen.Show(false, false);
						}
					}
				}
			}
			
			break;
		case gameStates.GSTATE_LOADING_MATCH:
			// This uses the same render gate as the menu load. Menus and previews are freed first,
			// and the match group is loaded on the next frame. Without a GUI manager, the match
			// starts here directly.
			if(guiManager == null || guiManager.loadingScreen == null || (guiManager != null && guiManager.loadingScreen != null && guiManager.loadingScreen.renderCount > 2))
			{
				if(guiManager != null)
				{
					if(guiManager.loadingMatchState == GBGuiManager.loadingMatchStates.freeMenus)
					{
						guiManager.FreeResourceGroup(GBGuiManager.resourceGroup.outsideMatch);
						guiManager.FreeResourceGroup(GBGuiManager.resourceGroup.teamPreviews);
						guiManager.loadingMatchState = GBGuiManager.loadingMatchStates.loadMatch;
					}
					else if(guiManager.loadingMatchState == GBGuiManager.loadingMatchStates.loadMatch)
					{
						guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.match, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
						guiManager.loadingMatchState = GBGuiManager.loadingMatchStates.done;
					}
					else if(guiManager.loadingMatchState == GBGuiManager.loadingMatchStates.done)
					{
						// The sub-state stays done, so this step repeats every frame until
						// gameState leaves LOADING_MATCH.
						LoadMatchResources();
						StartNewMatch(false);
					}
				}
				else
				{
					LoadMatchResources();
					StartNewMatch(false);
				}
			}
			break;
		case gameStates.GSTATE_KICK_OFF:
		case gameStates.GSTATE_PLAY:
		case gameStates.GSTATE_THROW_IN:
		case gameStates.GSTATE_PRE_THROW_IN:
		case gameStates.GSTATE_PRE_CORNER_KICK:
		case gameStates.GSTATE_CORNER_KICK:
		case gameStates.GSTATE_GOAL:
		case gameStates.GSTATE_GOAL_KICK:
			// All in-match states share one update: play gets the speed-scaled dtS and the HUD
			// gets dtU. HALF_TIME and PRE_MATCH_RESULTS do nothing here, so they move on only
			// through the state timer above.
			UpdatePlay(dtS, dtU);
            UpdateHud(dtU);
			break;
		case gameStates.GSTATE_HALF_TIME:
			break;
		case gameStates.GSTATE_PRE_MATCH_RESULTS:
			break;
		}
    }

    /// <summary>
    /// Returns false when nobody holds the ball, and true only when the holder is the human's
    /// controlled player.
    /// </summary>
    public bool humanHasBall()
    {
        return ballPlayer != null && ballPlayer == controlPlayer;
    }

    /// <summary>
    /// Sets every player's stamina to 1 on teams[0] if it is human-controlled, otherwise on
    /// teams[1].
    /// </summary>
    public void fillStamina()
    {
        GBTeam team;
        if(teams[0].isHumanControlled)
        {
            team = teams[0];
        }
        else
        {
            team = teams[1];
        }
        foreach(GBSprite gbs in team.players)
        {
            gbs.stamina = 1;
        }
    }

    public void chili()
    {
        GBTeam team;
        if(teams[0].isHumanControlled)
        {
            team = teams[0];
        }
        else
        {
            team = teams[1];
        }
        // The undo divides rather than restoring a saved value, so overlapping uses stack: two
        // calls give ×4 until both timers bring it back to ×1.
        team.parentTeam.speedScale = team.parentTeam.speedScale * 2;
        if(speciallvl1)
        {
            Invoke("retchili", 20.0f);
        }
        else
        {
            // The boost lasts 20 s with speciallvl1 and 10 seconds otherwise.
            Invoke("retchili", 10.0f);
        }
    }

    void retchili()
    {
        GBTeam team;
        if(teams[0].isHumanControlled)
        {
            team = teams[0];
        }
        else
        {
            team = teams[1];
        }
        team.parentTeam.speedScale = team.parentTeam.speedScale / 2;
    }

    /// <summary>
    /// Opponent-side counterpart of chili: halves the speedScale, for example 1 → 0.5, and retgoo
    /// doubles it back after 20 s with speciallvl1 or 10 s otherwise.
    /// </summary>
    public void goo()
    {
        GBTeam team;
        if(!teams[0].isHumanControlled)
        {
            team = teams[0];
        }
        else
        {
            team = teams[1];
        }
        team.parentTeam.speedScale = team.parentTeam.speedScale / 2;
        if(speciallvl1)
        {
            Invoke("retgoo", 20.0f);
        }
        else
        {
            Invoke("retgoo", 10.0f);
        }
    }

    void retgoo()
    {
        GBTeam team;
        if(!teams[0].isHumanControlled)
        {
            team = teams[0];
        }
        else
        {
            team = teams[1];
        }
        team.parentTeam.speedScale = team.parentTeam.speedScale * 2;
    }

    public void forceField()
    {
        // Any field already present is removed along with its pending check before a new one is
        // placed on the human side.
        SoundManager.PlaySFX(new GameObject(), "zap", false, 0, float.MaxValue, float.MaxValue, null);
        if(fieldd)
        {
            CancelInvoke("retForce");
            Destroy(fieldd.gameObject);
            fieldd = null;
        }
        Vector2 location;
        if(leftTeam.isHumanControlled)
        {
            // x is ±715 on a 540-pixel-high screen and scales with height, so a 1080-pixel screen
            // gives ±1430. Only the wall on the human side is moved.
            location = new Vector2(-715.0f * Screen.height / 540, -50);
            field.wallLeftX = -1000;
        }
        else
        {
            location = new Vector2(715.0f * Screen.height / 540, -50);
            field.wallRightX = 920;
        }
        fieldd = Instantiate(fieldPart, location, Quaternion.EulerAngles(0, Mathf.PI / 2, Mathf.PI / 2)) as Transform;
        field.hasWalls = true;
        // retForce checks once per second. tar is the halfTimeTimer value at which the field
        // expires, and halfbef is the value at placement; for example, 30 gives tar 45 without
        // speciallvl1.
        Invoke("retForce", 1);
        if(speciallvl1)
        {
            tar = halfTimeTimer + 25;
        }
        else
        {
            tar = halfTimeTimer + 15;
        }
        halfbef = halfTimeTimer;
    }

    void retForce()
    {
        CancelInvoke("retForce");
        // The field is removed when halfTimeTimer reaches tar or drops below halfbef; otherwise it
        // is checked again in 1 s. With halfbef 30 and tar 45, a reading of 46 or 5 removes it.
        if(halfTimeTimer >= tar || halfTimeTimer < halfbef)
        {
            field.hasWalls = false;
            Destroy(fieldd.gameObject);
            fieldd = null;
        }
        else
        {
            Invoke("retForce", 1);
        }
    }

    /// <summary>
    /// Knocks down every opponent, drops control if the controlled player is among them, and spawns
    /// a LightningBeam at each player at z 99. painDelay is 5–10 s with speciallvl1 or 2–4 s
    /// otherwise; while it is positive, Update's automatic switch skips that player.
    /// </summary>
    public void lightning()
    {
        SoundManager.PlaySFX(new GameObject(), "clap", false, 0, float.MaxValue, float.MaxValue, null);
        GBTeam team;
        if(!teams[0].isHumanControlled)
        {
            team = teams[0];
        }
        else
        {
            team = teams[1];
        }
        foreach(GBSprite gbs in team.players)
        {
            if(gbs == controlPlayer)
            {
                SetControlPlayer(null);
            }
            gbs.SetState(GBSprite.states.fall);
            Instantiate(LightningBeam, new Vector3(gbs.gameObjectPosition.x, gbs.gameObjectPosition.y, 99), Quaternion.identity);
            if(speciallvl1)
            {
                gbs.painDelay = 5 + Random.Range(0.0f, 5.0f);
            }
            else
            {
                gbs.painDelay = 2 + Random.Range(0.0f, 2.0f);
            }
        }
    }

    public void volcanoShot()
    {
        SoundManager.PlaySFX(new GameObject(), "explo", false, 0, float.MaxValue, float.MaxValue, null);
        foreach(GBSprite gbs in teams[0].players)
        {
            gbs.SetState(GBSprite.states.fall);
            gbs.painDelay = 2;
        }
        foreach(GBSprite gbs in teams[1].players)
        {
            gbs.SetState(GBSprite.states.fall);
            gbs.painDelay = 2;
        }
        // Both teams fall with painDelay 2. The shot follows only if a human-team player holds the
        // ball; tallp keeps that player and its scale is doubled.
        if(ballPlayer == null || !ballPlayer.team.isHumanControlled)
        {
            return;
        }
        tallp = ballPlayer;
        ballPlayer.scale = ballPlayer.scale * 2;
        chargerate = 3.0f;
        Invoke("resetcharge", 0.25f);
        // Invoke uses scaled time, so at 0.2 the 0.25 s resetcharge runs after 1.25 real seconds
        // and retvolcano after 10. A fixedDeltaTime of 0.2 × 0.02 = 0.004 keeps physics stepping
        // at 50 per real second.
        Time.timeScale = 0.2f;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
        ShootBall(ballPlayer, new Vector2(ballPlayer.team.playDirection * 1000.0f, 0.0f), GBSprite.ballForces.kick_shoot);
        camspeed = 10;
        Invoke("retvolcano", 2);
        didvolc = true;
    }

    /// <summary>
    /// Ends the volcano effect by clearing didvolc and returning camspeed to 1.
    /// </summary>
    void retvolcano()
    {
        didvolc = false;
        CancelInvoke("retvolcano");
        camspeed = 1;
    }

    void UpdateAudio(float dtU)
    {
        // A fade runs while audioMusicFadeTimeMax is positive. The volume comes from the ratio
        // audioMusicFadeTime/audioMusicFadeTimeMax between the start and end volumes; with a 2 s
        // maximum, the ratio at 0.5 s is 0.25.
        if(audioMusicFadeTimeMax > 0.0f)
        {
            audioMusicFadeTime += dtU;
            if(audioSourceBgMusic != null && audioSourceBgMusic.clip != null)
            {
                audioSourceBgMusic.volume = GBUtils.Lerp(audioMusicFadeTime/audioMusicFadeTimeMax, 0.0f, 1.0f, audioMusicFadeStartVolume, audioMusicFadeEndVolume);
            }
            
            // When the time reaches the maximum, both values are zeroed, which ends the fade.
            // Playback stops if audioMusicFadeStopWhenDone is set.
            if(audioMusicFadeTime >= audioMusicFadeTimeMax)
            {
                audioMusicFadeTime = 0.0f;
                audioMusicFadeTimeMax = 0.0f;
                if(audioMusicFadeStopWhenDone)
                {
                    audioSourceBgMusic.Stop();
                }
            }
        }
    }
}
