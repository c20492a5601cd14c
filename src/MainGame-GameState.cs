/*
 * Runs the match state machine and swaps team sides at half time. SetGameState first does exit
 * work for the old state, then records the new state, resets its timer and does entry work for it.
 * Entry work positions teams, freezes time behind the goal, half-time or end panels, queues a
 * follow-up in nextGameState, and picks who takes a throw-in or corner. Interstitial ads are shown
 * at half time and before results while character 5 of "unlock_features" is '0'. SwitchTeamSides
 * runs when half time ends and the match has not just started.
 */
using UnityEngine;
using AdmobAdLib;

public partial class MainGame : MonoBehaviour
{
    void SetGameState(gameStates newGameState)
    {
        // These checks still read the old gameState because the new value is only assigned further
        // down. Leaving a throw-in or corner holds the camera for 1.5 s, and leaving half time
        // swaps sides unless matchJustStarted is set.
        if (gameState == gameStates.GSTATE_THROW_IN || gameState == gameStates.GSTATE_CORNER_KICK)
            cameraUpdateDelay = 1.5f;
        else if (gameState == gameStates.GSTATE_HALF_TIME && !matchJustStarted)
            SwitchTeamSides();

        // Only the branches below that set a follow-up leave one queued, so a stale target cannot
        // carry over.
        nextGameState = gameStates.GSTATE_INVALID;

        gameState = newGameState;
        // Zero is the default; the goal, half-time, result, throw-in and corner branches overwrite
        // it with their own duration.
        gameStateTimer = 0;
        gameStateSwitchInNextUpdate = false;

        if (gameState == gameStates.GSTATE_KICK_OFF)
        {
            SetTeamsStartPositions(kickoffTeam, gameStates.GSTATE_KICK_OFF);
        }
        else if (gameState == gameStates.GSTATE_GOAL)
        {
            gameStateTimer = 1f;
            if (didvolc)
            {
                // Invoke counts scaled time and timeScale is set to 0 just below, so retvolcano
                // fires only once time runs again. Clearing didvolc makes it fire at most once per
                // goal.
                Invoke("retvolcano", gameStateTimer);
                didvolc = false;
            }
            Time.timeScale = 0;
            matchPaused = true;
            GameObject.Find("Panel_goal").GetComponent<Animator>().Play("PauseDown");
            GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeOutHalf");
            nextGameState = gameStates.GSTATE_KICK_OFF;
        }
        else if (gameState == gameStates.GSTATE_HALF_TIME)
        {
            gameStateTimer = 0.1f;
            Time.timeScale = 0;
            GameObject.Find("Panel_half").GetComponent<Animator>().Play("PauseDown");
            matchPaused = true;
            GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeOutHalf");
            nextGameState = gameStates.GSTATE_KICK_OFF;
            // The default has seven characters, so index 5 exists; a shorter stored string would
            // throw here.
            string unlock = PlayerPrefs.GetString("unlock_features", "0000000");
            if (unlock.ToCharArray()[5] == '0')
            {
                AdmobAd.Instance().ShowInterstitialAd();
                // inhalf records that an ad was shown for this half-time break.
                Invoke("loadInterstitial", 0.5f);
                AdmobAd.Instance().LoadInterstitialAd(true);
                inhalf = true;
            }
        }
        else if (gameState == gameStates.GSTATE_PRE_MATCH_RESULTS)
        {
            string unlock = PlayerPrefs.GetString("unlock_features", "0000000");
            if (unlock.ToCharArray()[5] == '0')
            {
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
            }
            gameStateTimer = 0.1f;
            Time.timeScale = 0;
            matchPaused = true;
            GameObject.Find("Panel_end").GetComponent<Animator>().Play("PauseDown");
            GameObject.Find("Fader2").GetComponent<Animator>().Play("FadeOutHalf");
            nextGameState = gameStates.GSTATE_MATCH_RESULTS;
            // Besides the ad and the panel, the match is closed with doend and the music is faded
            // over 2 s before the results state follows.
            doend();
            StopMusic(2f);
        }
        else if (gameState == gameStates.GSTATE_PRE_THROW_IN)
        {
            gameStateTimer = 0.5f;
            nextGameState = gameStates.GSTATE_THROW_IN;
            // Ball-out detection is held off for 1 s so the ball just sent out is not tested again
            // while the throw-in is set up.
            delayBallOutTestTime = 1f;
        }
        else if (gameState == gameStates.GSTATE_PRE_CORNER_KICK)
        {
            gameStateTimer = 0.6f;
            nextGameState = gameStates.GSTATE_CORNER_KICK;
            delayBallOutTestTime = 1f;
        }
        else if (gameState == gameStates.GSTATE_THROW_IN || gameState == gameStates.GSTATE_CORNER_KICK)
        {
            // The taker is found from lastBallPlayer, then ballPlayer, and the restart goes to
            // that player's otherTeam. With no player at all, a corner goes by side and a throw-in
            // goes to kickoffTeam or a random team.
            GBSprite closestPlayer = lastBallPlayer;
            GBTeam newBallTeam = null;
            bool changePlayDirection = false;

            if (closestPlayer == null)
            {
                closestPlayer = ballPlayer;
                if (closestPlayer == null)
                {
                    if (gameState == gameStates.GSTATE_CORNER_KICK)
                    {
                        changePlayDirection = true;
                        if (ballOutPosition.x < 0)
                            newBallTeam = leftTeam;
                        else
                            newBallTeam = rightTeam;
                    }
                    else if (kickoffTeam != null)
                        newBallTeam = kickoffTeam;
                    else
                    {
                        // do a draw
                        newBallTeam = teams[Random.Range(0, 2)];
                    }
                }
            }

            if (newBallTeam == null && closestPlayer != null)
            {
                if (gameState == gameStates.GSTATE_CORNER_KICK)
                {
                    // change play direction ball is in that players team possesion
                    if ((ballOutPosition.x < 0 && closestPlayer.team == rightTeam) ||
                        (ballOutPosition.x > 0 && closestPlayer.team == leftTeam))
                        changePlayDirection = true;
                }
                newBallTeam = closestPlayer.otherTeam;
            }

            if (newBallTeam != null)
            {
                if (changePlayDirection)
                    gameState = gameStates.GSTATE_GOAL_KICK;

                SetTeamsStartPositions(newBallTeam, gameState);
            }
            else
            {
                // With no team resolved, the next update moves straight into open play.
                gameStateSwitchInNextUpdate = true;
                nextGameState = gameStates.GSTATE_PLAY;
            }
            if (gameState == gameStates.GSTATE_CORNER_KICK)
            {
                // The team not taking the restart has its AI held back, for 1 s on a corner and
                // 0.5 s on a throw-in below.
                if (newBallTeam == teams[0])
                {
                    teams[1].delayAiUpdateTime = 1.0f;
                }
                else
                {
                    teams[0].delayAiUpdateTime = 1.0f;
                }
            }
            else if (gameState == gameStates.GSTATE_THROW_IN)
            {
                if (newBallTeam == teams[0])
                {
                    teams[1].delayAiUpdateTime = 0.5f;
                }
                else
                {
                    teams[0].delayAiUpdateTime = 0.5f;
                }
            }
        }
        else if (gameState == gameStates.GSTATE_TITLE_SPLASH)
        {
            if (guiManager != null && guiManager.titleSplash != null)
                guiManager.titleSplash.Show(false, false);
        }
        else if (gameState == gameStates.GSTATE_LOADING_MAIN_MENU || gameState == gameStates.GSTATE_LOADING_MATCH)
        {
            // Both loading states hide the d-pad and the title splash and show the menu background
            // and loading screen. Only the main-menu load hides the HUD.
            EnableDpad(false);
            if (guiManager != null)
            {
                if (guiManager.backgroundMenu != null)
                    guiManager.backgroundMenu.Show(true, false);
                if (guiManager.loadingScreen != null)
                    guiManager.loadingScreen.Show(true, false);
                if (guiManager.titleSplash != null)
                    guiManager.titleSplash.Show(false, false);
                if (gameState == gameStates.GSTATE_LOADING_MAIN_MENU)
                {
                    if (guiManager.hud != null)
                        guiManager.hud.Show(false, false);
                }
                else if (gameState == gameStates.GSTATE_LOADING_MATCH)
                    guiManager.loadingMatchState = GBGuiManager.loadingMatchStates.freeMenus;
            }
        }
        else if (gameState == gameStates.GSTATE_MATCH_RESULTS)
        {
            // Returning here skips the matchJustStarted reset at the end.
            return;
        }

        // Every other path clears this flag, so the next exit from half time swaps sides.
        matchJustStarted = false;
    }
    void SwitchTeamSides()
    {
        // The second half starts with the team stored in halfTimeKickoffTeam.
        kickoffTeam = halfTimeKickoffTeam;
        matchHalf = 1;
        halfTimeTimer = 0;

        // Negating each playDirection reverses the way both teams attack. The leftTeam and
        // rightTeam references are swapped below so they match the new sides.
        teams[0].playDirection = -teams[0].playDirection;
        teams[1].playDirection = -teams[1].playDirection;

        if (leftTeam == teams[0])
        {
            leftTeam = teams[1];
            rightTeam = teams[0];
        }
        else
        {
            leftTeam = teams[0];
            rightTeam = teams[1];
        }
        for (int i = 0; i < 2; i++)
        {
            GBTeam team = teams[i];
            foreach (GBSprite player in team.players)
            {
                // Each player gets +0.5 stamina; no upper limit is applied here.
                player.stamina = player.stamina + 0.5f;
            }
        }
        // With isHome 0, flag_home shows the myhomekit flag and flag_away the opponent flag;
        // otherwise the two are reversed. A non-zero gender shifts the kit index by 9, e.g. kit 5
        // uses flags[14].
        if (PlayerPrefs.GetInt("isHome", 1) == 0)
        {
            if (PlayerPrefs.GetInt("gender", 0) == 0)
            {
                GameObject.Find("flag_home").GetComponent<UnityEngine.UI.Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit", 5)];
            }
            else
            {
                GameObject.Find("flag_home").GetComponent<UnityEngine.UI.Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit", 5)+9];
            }
            GameObject.Find("flag_away").GetComponent<UnityEngine.UI.Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("opponent", 0)];
        }
        else
        {
            if (PlayerPrefs.GetInt("gender", 0) == 0)
            {
                GameObject.Find("flag_away").GetComponent<UnityEngine.UI.Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit", 5)];
            }
            else
            {
                GameObject.Find("flag_away").GetComponent<UnityEngine.UI.Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit", 5)+9];
            }
            GameObject.Find("flag_home").GetComponent<UnityEngine.UI.Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("opponent", 0)];
        }
    }
}
