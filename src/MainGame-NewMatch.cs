/*
 * Resets and configures a match before kick-off. It first refreshes scene buttons and sound and
 * removes any leftover fieldd object. It then clears per-match timers and the ball, camera and
 * control fields, resets both teams' formations and players, and decides which team kicks off in
 * each half. A second pass over both teams writes AI and rule settings. The human team's settings
 * come from the tackle and keeper stats. Computer teams take theirs from four-value difficulty
 * helpers in exhibition matches or from stage-based formulas in story matches, and
 * parentSpeedScaleBase keeps each parent team's first speed so repeated matches do not compound
 * it. Finally it places the ball and posts, enters the kick-off state, refreshes the HUD and
 * counts the match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SmartIAPLib;

using Rand = UnityEngine.Random;

using ArabicSupport;

using AdmobAdLib;


public partial class MainGame : MonoBehaviour
{
    // Speed scale each computer parent team had before a league or story match scaled it.
    private Dictionary<GBTeam.GBParentTeam, float> parentSpeedScaleBase = new Dictionary<GBTeam.GBParentTeam, float>();
    /// <summary>
    /// Reads field, teams[0], teams[1] and gameSpeedScales without null checks on several paths, so
    /// these must be set up before the call.
    /// </summary>
    public void StartNewMatch(bool restart)
    {
        // Requests an interstitial ad load at the start of every match setup.
        AdmobAd.Instance().LoadInterstitialAd();





        // Calls Start by hand on each buttonvisible in the scene so each re-runs its setup for the
        // new match, since Unity itself calls Start only once per component.
        buttonvisible[] bt = FindObjectsOfType<buttonvisible>();
        foreach (buttonvisible it in bt)
        {
            it.Start();
        }
        specsli.value = 0;

        // Re-enables the six buttons under the first child of Button Special. The object is looked
        // up by name on each pass, and the loop does nothing when the scene has no such object.
        for (int i = 0; i < 6; i++)
        {
            if (GameObject.Find("Button Special"))
            {
                GameObject.Find("Button Special").transform.GetChild(0).GetChild(i).GetComponent<UnityEngine.UI.Button>().interactable = true;
            }

        }

        // Re-enables the Buttoncodoub button; unlike Button Special, this lookup expects the
        // object to exist in the scene.
        GameObject.Find("Buttoncodoub").GetComponent<UnityEngine.UI.Button>().interactable = true;

        // Schedules setSandstorm to run on this component one second later rather than now.
        Invoke("setSandstorm", 1);

        // In the Play scene, plays the Play connection sound, and starts the stadium ambience loop
        // only the first time on this instance. doesloop then stays true, so later matches do not
        // start a second loop.
        if (Application.loadedLevelName == "Play")
        {
            SoundManager.PlayConnection("Play", false);

            if (!doesloop)
            {
                SoundManager.PlaySFXLoop(gameObject, "Stadium Ambience 2", true, float.MaxValue, float.MaxValue, 0, null);
            }

            doesloop = true;
        }

        if (Application.loadedLevelName == "Play")
        {
            // The Play scene always uses a field without walls; other scenes keep whatever
            // hasWalls was already set to.
            field.hasWalls = false;
        }

        // A leftover fieldd from the last match is removed. Pending retForce invokes on this
        // component are cancelled first, then its GameObject is destroyed and the reference
        // nulled, so this branch is skipped on the next call.
        if (fieldd)
        {
            CancelInvoke("retForce");

            Destroy(fieldd.gameObject);
            fieldd = null;
        }


        // Match statistics are cleared and matchJustStarted is raised before any team is touched.
        reset_stats();
        matchJustStarted = true;


        int i2;
        GBTeam team;
        GBTeam.formations randomFormation;
        // Set to true in the first team loop when either team is human controlled. At the end it
        // decides whether humanMatchCount or aiMatchCount grows.
        bool isHumanControlled = false;


        // reset game
        ClearInput(true);

        // Clears the state-machine bookkeeping so no pending switch from the last match carries
        // into the SetGameState(GSTATE_KICK_OFF) call further down.
        gameStateTimer = 0.0f;
        gameStateSwitchInNextUpdate = false;
        nextGameState = gameStates.GSTATE_INVALID;

        matchHalf = 0;
        // Converts matchTime in minutes into seconds per half; a 6 minute match gives (6 / 2) * 60
        // = 180 seconds.
        maxHalfTime = (GBSettings.matchTime / 2.0f) * 60.0f;
        halfTimeTimer = 0.0f;

        // Clamps the stored speed setting to 0..4 before it indexes gameSpeedScales, and writes
        // the clamped value back, so a stored 7 becomes 4. The resulting gameSpeed later divides
        // the computer slide-from-behind delay.
        GBSettings.gameSpeed = (gameSpeeds)Mathf.Clamp((int)GBSettings.gameSpeed, 0, 4);
        gameSpeed = gameSpeedScales[(int)GBSettings.gameSpeed];

        // The camera starts at the field origin with no follow or update delay.
        cameraPos = Vector2.zero;
        cameraFollowTime = 0.0f;
        cameraUpdateDelay = 0.0f;

        // Clears the out-of-bounds test delay and the marker shown where the ball left play.
        delayBallOutTestTime = 0;
        ballOutPosition = Vector2.zero;
        ballOutMarkerPosition = Vector2.zero;
        ballOutMarkerHeight = 0.0f;

        // humanTeam is reassigned in the team configuration loop below; it stays null when neither
        // team is human.
        humanTeam = null;
        ballTeam = null;

        ballLastPlayerForce = GBSprite.ballForces.invalid;
        // ballStickTime is set to 10000, not to zero.
        ballStickTime = 10000f;
        ballStickDistance = 0.0f;
        dynamicBallStickDistanceMax = 0.0f;
        dynamicBallStickHeightMax = 0.0f;
        ballBounceOffNetOrGoalkeeper = false;

        ballBombTime = 0.0f;
        ballBombIsActive = false;
        ballBombDidPlayWarningSound = false;
        // The blast radius is squared once here so distance checks can compare squared lengths; a
        // radius of 150 gives 22500. Without ballProperties, the previous squared value stays.
        if (ballProperties != null)
            ballBombBlastRadiusSquared = ballProperties.bombBlastRadius * ballProperties.bombBlastRadius;


        // Drops any queued input pre-action and the players it referred to.
        inputPreActionTime = 0;
        inputPreActionDo = false;
        inputPreActionPlayer = null;
        inputPreActionFreezePlayer = null;


        // Control, ball-holding and pass-target player references all start empty, and
        // ballChangePlayerCounter restarts at zero.
        controlPlayer = null;
        prevControlPlayer = null;


        ballPlayer = null;
        prevBallPlayer = null;
        lastBallPlayer = null;
        ballChangePlayerCounter = 0;

        potentialPassPlayer = null;
        selectReceiverAfterPass = false;

        // Starts at Defenders are being in most close to your Goal and goes to Forward.
        isolateTime = 0.0f;
        // The index runs over the players of both teams, so the last valid index is twice
        // maxPlayersPerTeam minus one; with 5 players per team that is 9.
        isolatePlayerIndex = 0;
        maxIsolatePlayerIndex = (GBTeam.maxPlayersPerTeam * 2) - 1;

        // Highest y an isolated player may use: half the play area height less half a row, which
        // keeps a whole row inside the field. With height 600 and row height 100 that is 300 - 50
        // = 250.
        isolatePlayerMaxY = (field.playArea.height / 2.0f) - (field.RowSize.y / 2.0f);


        kickoffTeam = originalKickoffTeam; // choose team to kick off based on start setup.

        // setup teams

        for (i2 = 0; i2 < 2; i2++)
        {
            // reposition teams

            if (teams[i2] != null)
            {
                // A human team plays the formation chosen in settings, and a computer team draws
                // one at random. Random.Range with int arguments excludes the upper bound, so the
                // draw is 0 to maxFormations - 1.
                if (teams[i2].isHumanControlled)
                {
                    isHumanControlled = true;
                    randomFormation = GBSettings.humanTeamFormation;
                }
                else
                {
                    randomFormation = (GBTeam.formations)UnityEngine.Random.Range(0, GBTeam.maxFormations);
                }


                // Reset takes originalPlayDirection rather than the current playDirection, which
                // puts each team back on its starting side.
                teams[i2].Reset(randomFormation, teams[i2].originalPlayDirection);

                // Zero score if human controled - if both teams are playable zero both teams

                if (teams[i2].isHumanControlled)
                {
                    teams[i2].score = 0;
                }

                // reposition all the players

                ResetTeamPlayers(teams[i2]);

                // store the players on this team to calc other useful values

                if (teams[i2].playDirection > 0.0f)
                {
                    // playDirection is read after Reset, so leftTeam is the team whose direction
                    // is positive. A team with a direction of exactly 0 would be stored as
                    // rightTeam.
                    leftTeam = teams[i2];
                }
                else
                {
                    rightTeam = teams[i2];
                }
            }
        }

        // If kickoffTeam == null then we are in a Kickout - computer choice just use the first team

        if (kickoffTeam == null)
            kickoffTeam = teams[0];

        // The team that did not take the first kick-off takes the second-half kick-off; when
        // kickoffTeam is teams[1], teams[0] gets it.
        if (kickoffTeam == teams[0])
            halfTimeKickoffTeam = teams[1];
        else
            halfTimeKickoffTeam = teams[0];




        // ------------------------------------------------------


        float factor = 1.0f;

        // Human tackle stats 1..5 map to a slide factor of 0.75, 0.875, 1.0, 1.25 or 1.5, and any
        // other value leaves 1.0. The factor scales the human team's slide range and slide speed
        // below.
        if (stat_tackle == 1)
            factor = 0.75f;

        if (stat_tackle == 2)
            factor = 0.875f;

        if (stat_tackle == 3)
            factor = 1.0f;

        if (stat_tackle == 4)
            factor = 1.25f;

        if (stat_tackle == 5)
            factor = 1.5f;

        // Keeper stats 1..5 map to 0.75, 0.9, 1.0, 1.25 or 1.5 in the same way, with 1.0 for
        // values outside that range. It scales the human dive speed and dive interception chance.
        float factor_goalkeeper = 1.0f;

        if (stat_keeper == 1)
            factor_goalkeeper = 0.75f;

        if (stat_keeper == 2)
            factor_goalkeeper = 0.9f;

        if (stat_keeper == 3)
            factor_goalkeeper = 1.0f;

        if (stat_keeper == 4)
            factor_goalkeeper = 1.25f;

        if (stat_keeper == 5)
            factor_goalkeeper = 1.5f;


        bool isExhibition = false;
        // The key defaults to 1, so a device that never stored isExhibition plays under exhibition
        // rules.
        if (PlayerPrefs.GetInt("isExhibition", 1) == 1)
        {
            isExhibition = true;
        }

        // The saved stage gets 0, 1 or 2 added, since int Random.Range excludes 3, and is then
        // capped at 20. A saved stage of 19 therefore becomes 19, 20 or 20. Level 6 combined with
        // stages 5, 12 and 20 triggers the special cases further down.
        float storyPlayerStage = PlayerPrefs.GetInt("storyStage", 1);
        int storyPlayerLevel = PlayerPrefs.GetInt("storyLevel", 1);
        storyPlayerStage += UnityEngine.Random.Range(0, 3);
        storyPlayerStage = Mathf.Min(20, storyPlayerStage);

        // Turns the keeper stat into the human dive interception chance: stat 5 gives 0.53 + 1.5 /
        // 5 = 0.83, and stat 1 gives 0.53 + 0.15 = 0.68.
        humanChanceInterceptDive = 0.53f + (factor_goalkeeper / 5.0f);

        // Change player/team attributes to reflect Tournament Play and skill levels
        // It is not practical to change most attributes because they are in terms of field size
        // eg. max force players can throw the ball.

        /// ------------ COMPUTER VALUES ------------------------------------------------

        for (i2 = 0; i2 < 2; i2++)
        {
            // A missing team or player list skips both the settings and the shared player reset
            // for that slot.
            team = teams[i2];

            if (team == null || team.players == null)
                continue;

            // Human team: its rules come from stat_tackle, with some values copied from the parent
            // team. Only the opponent interception chances differ between exhibition and story
            // matches.
            if (team.isHumanControlled)
            {
                humanTeam = team;

                // Winning the ball mid-slide is allowed from tackle stat 3 upward. Stats outside
                // 1..5 keep the team's previous value.
                if (stat_tackle == 1)
                    team.canGetBallWhileSliding = false;

                if (stat_tackle == 2)
                {
                    team.canGetBallWhileSliding = false;
                }

                if (stat_tackle == 3)
                    team.canGetBallWhileSliding = true;

                if (stat_tackle == 4)
                    team.canGetBallWhileSliding = true;

                if (stat_tackle == 5)
                    team.canGetBallWhileSliding = true;

                // In advanced allow flaing dive. Normal and novice No


                if (stat_tackle == 1)
                    team.canSlideReceiver = false;

                // canSlideReceiver is false only at stat 1; stats 2 to 5 all allow it.
                if (stat_tackle == 2)
                {
                    team.canSlideReceiver = true;
                }

                if (stat_tackle == 3)
                    team.canSlideReceiver = true;

                if (stat_tackle == 4)
                    team.canSlideReceiver = true;

                if (stat_tackle == 5)
                    team.canSlideReceiver = true;


                // The human team may always shoot when it is the foremost player.
                team.canShootIfForemostPlayer = true;

                // The parent team's canChangeSlideDirection survives only when stat_tackle lies
                // outside 1..5. Stats 1 to 3 turn it off, and stats 4 and 5 turn it on.
                team.canChangeSlideDirection = team.parentTeam.canChangeSlideDirection;

                if (stat_tackle == 1)
                    team.canChangeSlideDirection = false;

                if (stat_tackle == 2)
                {
                    team.canChangeSlideDirection = false;
                }

                if (stat_tackle == 3)
                    team.canChangeSlideDirection = false;

                if (stat_tackle == 4)
                    team.canChangeSlideDirection = true;

                if (stat_tackle == 5)
                    team.canChangeSlideDirection = true;


                // Marking follows the parent team regardless of the stats.
                team.canMarkPlayers = team.parentTeam.canMarkPlayers;


                // Human passes within 45 degrees are valid. The slide angle widens with the tackle
                // stat, from 0 at stat 1 to a full 360 at stat 5.
                team.validPassAngle = 45.0f;

                if (stat_tackle == 1)
                    team.validSlideAngle = 0; // just yourself

                if (stat_tackle == 2)
                {
                    team.validSlideAngle = 30.0f; // behind you
                }

                if (stat_tackle == 3)
                    team.validSlideAngle = 90.0f; // in front

                if (stat_tackle == 4)
                    team.validSlideAngle = 150.0f; // all areas

                if (stat_tackle == 5)
                    team.validSlideAngle = 360.0f; // all areas

                // The squared start distance is multiplied by the plain factor, so the actual
                // distance grows by the square root of the factor. Factor 1.5 gives about 1.22
                // times the default distance, while slideDistance grows by the full 1.5.
                team.startSlideDistanceSquared = startSlideDistanceSquared * factor; // dist from com to determin to dive or don't dive
                team.slideDistance = defaultSlideDistance * factor; // dive even if ball just to side (cancel move if closer)
                // Parent slide and dive speeds are clamped to the min and max limits before the
                // stat factor is applied, so the result can pass those limits. A parent at the
                // maximum with factor 1.5 ends at 1.5 times the maximum.
                team.slideSpeedScale = Mathf.Clamp(team.parentTeam.slideSpeedScale, minSlideSpeedScale, maxSlideSpeedScale) * factor; // team stat for slide speed
                team.diveSpeedScale = Mathf.Clamp(team.parentTeam.diveSpeedScale, minDiveSpeedScale, maxDiveSpeedScale) * factor_goalkeeper; // team stat for dive speed

                // Human marking distances are constants, and tighter than the computer values of
                // 200, 300 and 350 set in the other branch.
                team.markDistanceMin = 100;
                team.markDistanceMax = 200;
                team.markDistanceTooClose = 250; // Dont get closer than this
                team.markSafePassDistance = 50.0f; // if they are here DON'T kick the ball to him.

                // Java gives these % of chance to be taken as percentages

                team.chanceShootFromHalfway = 0.02f;
                team.chanceShootFromZone6 = 0.05f;
                team.chanceShootBeforeZone8 = 0.2f;
                team.chanceRandomAimAtGoalArea = -0.1f;

                // For the human side, opponent pass interception drops with the story stage: 0.8
                // at stage 1 and 0.8 - 19 * 0.02 = 0.42 at stage 20. In exhibition matches it
                // comes from the helper's choices, 0.8 down to 0.4.
                if (isExhibition)
                {
                    team.chanceInterceptOpponentPass = SetDifficultyFloat(0.8f, 0.6f, 0.5f, 0.4f);
                }
                else
                {
                    team.chanceInterceptOpponentPass = 0.8f - ((storyPlayerStage - 1) * 0.02f);

                    // At story level 6 on stages 5, 12 and 20, the formula acts as if the stage
                    // were five higher. Stage 5 then gives 0.8 - 9 * 0.02 = 0.62 instead of 0.72.
                    // A similar step, usually of five stages, recurs through the computer settings
                    // below.
                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentPass = 0.8f - ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentPass = 0.8f - ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentPass = 0.8f - ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                }

                // For the human side, opponent shot interception falls by 0.015 per stage: 0.9 at
                // stage 1 and 0.615 at stage 20.
                if (isExhibition)
                {
                    team.chanceInterceptOpponentShoot = SetDifficultyFloat(0.9f, 0.8f, 0.7f, 0.6f);
                }
                else
                {
                    team.chanceInterceptOpponentShoot = 0.9f - ((storyPlayerStage - 1) * 0.015f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.9f - ((storyPlayerStage + 5 - 1) * 0.015f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.9f - ((storyPlayerStage + 5 - 1) * 0.015f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.9f - ((storyPlayerStage + 5 - 1) * 0.015f);
                    }
                }


                // The self-interception and keeper punch chances are constants for the human side,
                // and the dive chance is the keeper-derived value computed before the loop.
                team.chanceInterceptSelfPass = 0.6f;
                team.chanceInterceptSelfShoot = 0.4f;
                team.chanceInterceptDive = humanChanceInterceptDive;
                team.chanceGoalkeeperPunchBack = 0.1f;
                team.chanceGoalkeeperPunchForward = 0.1f;
                team.chanceSideStep = 10.0f;
                team.chancePredictPass = -10;



                // The human goalkeeper's follow delay is a constant, and the goalie area scale is
                // copied unchanged from the parent team.
                team.aiGoalkeeperCasualFollowBallDelay = 0.3f;
                team.aiGoalieAreaCentreRadiusScale = team.parentTeam.aiGoalieAreaCentreRadiusScale;
            }
            else
            {
                // Computer team: story matches first rescale the parent team's speed from its
                // cached base, while exhibition matches leave speedScale as it is.
                if (isExhibition == false)
                {
                    // This scales the parent team's first-seen speed, so it does not build up
                    // across matches on the same parent team. Stage 1 replaces it with a flat 0.75
                    // instead.
                    float baseSpeedScale;
                    // The first time a parent team is seen, its current speedScale is stored, and
                    // later matches scale from that stored value. Stage 11 gives base * (10 *
                    // 0.005 + 0.9) = base * 0.95, and stage 20 gives base * 0.995.
                    if (!parentSpeedScaleBase.TryGetValue(team.parentTeam, out baseSpeedScale))
                    {
                        baseSpeedScale = team.parentTeam.speedScale;
                        parentSpeedScaleBase[team.parentTeam] = baseSpeedScale;
                    }
                    team.parentTeam.speedScale = baseSpeedScale * (((storyPlayerStage - 1) * 0.005f) + 0.9f);

                    if (storyPlayerStage == 1)
                    {
                        team.parentTeam.speedScale = 0.75f;
                    }
                }

                // In Java they are using 90% likely not 100%

                team.canGetBallWhileSliding = SetDifficultyBool(false, false, false, true);
                // Boolean rules come from the four-value SetDifficultyBool helper. canMarkPlayers
                // passes the parent team's setting as the last two choices, so the first two
                // choices can only turn it off.
                team.canSlideReceiver = SetDifficultyBool(false, false, true, true);


                team.canShootIfForemostPlayer = SetDifficultyBool(false, false, true, true);
                team.canChangeFormationAtKickOff = SetDifficultyBool(false, false, true, true);	// normal

                team.canPassIfOpponentSlides = SetDifficultyBool(false, true, true, true);


                team.canMarkPlayers = SetDifficultyBool(false, false, team.parentTeam.canMarkPlayers, team.parentTeam.canMarkPlayers);
                team.canChangeSlideDirection = SetDifficultyBool(false, false, false, true);
                team.ballerAlwaysPassesForward = SetDifficultyBool(false, false, true, true);



                // Computer teams use the shared validPassAngle field and may slide in any
                // direction. Their start distance is a constant 200, stored squared as 40000.
                team.validPassAngle = validPassAngle;
                team.validSlideAngle = 360.0f; // all directions





                team.startSlideDistanceSquared = (200.0f * 200.0f); // dist from com to determin to dive or don't dive
                // Slide distance is 1.0 to 1.3 times defaultSlideDistance, depending on the
                // helper's choice.
                team.slideDistance = SetDifficultyFloat(1.0f, 1.1f, 1.2f, 1.3f) * defaultSlideDistance;



                if (isExhibition)
                {
                    // The delay is divided by gameSpeed, so a faster game shortens it in seconds.
                    // Before that division, story mode runs from 3.0 at stage 1 to 3.0 - 19 *
                    // 0.075 = 1.575 at stage 20; at gameSpeed 1.5, stage 1 waits 2 seconds.
                    team.slideFromBehindDelay = SetDifficultyFloat(3.0f, 2.5f, 2.0f, 1.5f) * (1.0f / gameSpeed);
                }
                else
                {
                    team.slideFromBehindDelay = (3.0f - ((storyPlayerStage - 1) * 0.075f)) * (1.0f / gameSpeed);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.slideFromBehindDelay = (3.0f - ((storyPlayerStage + 5 - 1) * 0.075f)) * (1.0f / gameSpeed);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.slideFromBehindDelay = (3.0f - ((storyPlayerStage + 5 - 1) * 0.075f)) * (1.0f / gameSpeed);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.slideFromBehindDelay = (3.0f - ((storyPlayerStage + 5 - 1) * 0.075f)) * (1.0f / gameSpeed);
                    }
                }


                if (isExhibition)
                {
                    // Exhibition scales the parent slide speed by the helper value. Story mode
                    // computes 1 + (stage - 1) * 0.01 * parent, because multiplication binds
                    // first, so stage 11 with a parent of 1.2 gives 1 + 10 * 0.01 * 1.2 = 1.12.
                    // Both results are clamped to 0.5..1.5.
                    team.slideSpeedScale = Mathf.Clamp(SetDifficultyFloat(1.0f, 1.1f, 1.15f, 1.2f) * team.parentTeam.slideSpeedScale, 0.5f, 1.5f);
                }
                else
                {
                    team.slideSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage - 1) * 0.01f) * team.parentTeam.slideSpeedScale, 0.5f, 1.5f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.slideSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage + 5 - 1) * 0.01f) * team.parentTeam.slideSpeedScale, 0.5f, 1.5f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.slideSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage + 5 - 1) * 0.01f) * team.parentTeam.slideSpeedScale, 0.5f, 1.5f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.slideSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage + 5 - 1) * 0.01f) * team.parentTeam.slideSpeedScale, 0.5f, 1.5f);
                    }
                }


                if (isExhibition)
                {
                    // Dive speed follows the same pattern at 0.005 per stage: stage 20 with a
                    // parent of 1.0 gives 1 + 19 * 0.005 = 1.095.
                    team.diveSpeedScale = Mathf.Clamp(SetDifficultyFloat(1.0f, 1.0f, 1.05f, 1.1f) * team.parentTeam.diveSpeedScale, 0.5f, 1.5f);
                }
                else
                {
                    team.diveSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage - 1) * 0.005f) * team.parentTeam.diveSpeedScale, 0.5f, 1.5f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.diveSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage + 5 - 1) * 0.005f) * team.parentTeam.diveSpeedScale, 0.5f, 1.5f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.diveSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage + 5 - 1) * 0.005f) * team.parentTeam.diveSpeedScale, 0.5f, 1.5f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.diveSpeedScale = Mathf.Clamp(1.0f + ((storyPlayerStage + 5 - 1) * 0.005f) * team.parentTeam.diveSpeedScale, 0.5f, 1.5f);
                    }
                }


                if (isExhibition)
                {
                    // The opponent distance at which a dive starts grows by 7.5 per stage: 100 at
                    // stage 1 and 242.5 at stage 20.
                    team.startDiveAtOpponentDistance = SetDifficultyFloat(100.0f, 200.0f, 220.0f, 250.0f);
                }
                else
                {
                     team.startDiveAtOpponentDistance = 100.0f + ((storyPlayerStage - 1) * 7.5f);
                    
                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.startDiveAtOpponentDistance = 100.0f + ((storyPlayerStage + 5 - 1) * 7.5f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.startDiveAtOpponentDistance = 100.0f + ((storyPlayerStage + 5 - 1) * 7.5f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.startDiveAtOpponentDistance = 100.0f + ((storyPlayerStage + 5 - 1) * 7.5f);
                    }
                }




                if (isExhibition)
                {
                    // The slow-ball detection scale grows by 0.1 per stage: 1.0 at stage 1 and 2.9
                    // at stage 20.
                    team.scaleDetectSlowBall = SetDifficultyFloat(1.0f, 1.0f, 2.0f, 3.0f); // Java told off for only partial action as required.
                }
                else
                {
                    team.scaleDetectSlowBall = 1.0f + ((storyPlayerStage - 1) * 0.1f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.scaleDetectSlowBall = 1.0f + ((storyPlayerStage + 5 - 1) * 0.1f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.scaleDetectSlowBall = 1.0f + ((storyPlayerStage + 5 - 1) * 0.1f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.scaleDetectSlowBall = 1.0f + ((storyPlayerStage + 5 - 1) * 0.1f);
                    }
                }

                // When there are 2 computer teams games pace at 0.1 worked well but not with 1 human . 

                // How long does Predator wait for ball to slow down before moving to ball
                if (isExhibition)
                {
                    // The predator wait shrinks by 0.09 per stage from 2.0: stage 11 gives 1.1 and
                    // stage 20 gives 0.29. At level 6, stage 20 adds three stages rather than
                    // five, giving 2 - 22 * 0.09 = 0.02.
                    team.switchBallPredatorTime = SetDifficultyFloat(2.0f, 1.6f, 0.8f, 0.2f); // 0.3 org
                }
                else
                {
                    team.switchBallPredatorTime = 2f - ((storyPlayerStage - 1) * 0.09f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.switchBallPredatorTime = 2f - ((storyPlayerStage + 5 - 1) * 0.09f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.switchBallPredatorTime = 2f - ((storyPlayerStage + 5 - 1) * 0.09f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.switchBallPredatorTime = 2f - ((storyPlayerStage + 3 - 1) * 0.09f);
                    }
                }


                if (isExhibition)
                {
                    // The baller predator wait uses the same numbers as the ball predator wait
                    // above.
                    team.switchBallerPredatorTime = SetDifficultyFloat(2.0f, 1.6f, 0.8f, 0.2f); // 0.4 org
                }
                else
                {
                    team.switchBallerPredatorTime = 2f - ((storyPlayerStage - 1) * 0.09f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.switchBallerPredatorTime = 2f - ((storyPlayerStage + 5 - 1) * 0.09f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.switchBallerPredatorTime = 2f - ((storyPlayerStage + 5 - 1) * 0.09f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.switchBallerPredatorTime = 2f - ((storyPlayerStage + 3 - 1) * 0.09f);
                    }
                }


                // This killed the Training Methos AI but is OK for the advanced ones.

                if (isExhibition)
                {
                    // The movement delay near the target player drops by 0.045 per stage from 1.0,
                    // reaching 0.145 at stage 20.
                    team.delayMovementWhenCloseToTargetPlayer = SetDifficultyFloat(1.0f, 0.9f, 0.4f, 0.1f); // 0.5 org
                }
                else
                {
                    team.delayMovementWhenCloseToTargetPlayer = 1f - ((storyPlayerStage - 1) * 0.045f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.delayMovementWhenCloseToTargetPlayer = 1f - ((storyPlayerStage + 5 - 1) * 0.045f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.delayMovementWhenCloseToTargetPlayer = 1f - ((storyPlayerStage + 5 - 1) * 0.045f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.delayMovementWhenCloseToTargetPlayer = 1f - ((storyPlayerStage + 3 - 1) * 0.045f);
                    }
                }




                // Computer marking distances are constants except the too-close limit, which the
                // helper sets between 250 and 150.
                team.markDistanceMin = 200;
                team.markDistanceMax = 300.0f;
                team.markDistanceTooClose = SetDifficultyFloat(250.0f, 250.0f, 200.0f, 150.0f);
                team.markSafePassDistance = 350.0f; // if they are here DON'T kick the ball to him.

                // Java gives these % of chance to be taken as percentages

                if (isExhibition)
                {
                    // Shot chances rise with the stage. The halfway chance reaches 0.07 + 19 *
                    // 0.0115 = 0.2885 at stage 20, and the zone 6 chance runs from 0.1 to 0.385.
                    team.chanceShootFromHalfway = SetDifficultyFloat(0.07f, 0.1f, 0.2f, 0.3f);
                }
                else
                {
                    team.chanceShootFromHalfway = 0.07f + ((storyPlayerStage - 1) * 0.0115f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceShootFromHalfway = 0.07f + ((storyPlayerStage + 5 - 1) * 0.0115f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceShootFromHalfway = 0.07f + ((storyPlayerStage + 5 - 1) * 0.0115f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceShootFromHalfway = 0.07f + ((storyPlayerStage + 5 - 1) * 0.0115f);
                    }
                }


                if (isExhibition)
                {
                    team.chanceShootFromZone6 = SetDifficultyFloat(0.1f, 0.2f, 0.3f, 0.4f);
                }
                else
                {
                    team.chanceShootFromZone6 = 0.1f + ((storyPlayerStage - 1) * 0.015f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceShootFromZone6 = 0.1f + ((storyPlayerStage + 5 - 1) * 0.015f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceShootFromZone6 = 0.1f + ((storyPlayerStage + 5 - 1) * 0.015f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceShootFromZone6 = 0.1f + ((storyPlayerStage + 5 - 1) * 0.015f);
                    }
                }


                if (isExhibition)
                {
                    // Unlike the other chances, this value goes past 1: 1.0 at stage 1, 1 + 19 *
                    // 0.45 = 9.55 at stage 20, and up to 10 in exhibition matches.
                    team.chanceShootBeforeZone8 = SetDifficultyFloat(1.0f, 1.5f, 4.0f, 10.0f);
                }
                else
                {
                    team.chanceShootBeforeZone8 = 1f + ((storyPlayerStage - 1) * 0.45f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceShootBeforeZone8 = 1f + ((storyPlayerStage + 5 - 1) * 0.45f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceShootBeforeZone8 = 1f + ((storyPlayerStage + 5 - 1) * 0.45f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceShootBeforeZone8 = 1f + ((storyPlayerStage + 5 - 1) * 0.45f);
                    }
                }


                if (isExhibition)
                {
                    // The chance to aim at the goal area falls from 0.2 at stage 1 to 0.2 - 19 *
                    // 0.0075 = 0.0575 at stage 20.
                    team.chanceRandomAimAtGoalArea = SetDifficultyFloat(0.2f, 0.1f, 0.1f, 0.05f);	//	how often to aim behind goallie 
                }
                else
                {
                    team.chanceRandomAimAtGoalArea = 0.2f - ((storyPlayerStage - 1) * 0.0075f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceRandomAimAtGoalArea = 0.2f - ((storyPlayerStage + 5 - 1) * 0.0075f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceRandomAimAtGoalArea = 0.2f - ((storyPlayerStage + 5 - 1) * 0.0075f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceRandomAimAtGoalArea = 0.2f - ((storyPlayerStage + 5 - 1) * 0.0075f);
                    }
                }


                if (isExhibition)
                {
                    // Computer interception of opponent passes climbs by 0.02 per stage, from 0.1
                    // at stage 1 to 0.48 at stage 20. This is the opposite slope to the human side
                    // above.
                    team.chanceInterceptOpponentPass = SetDifficultyFloat(0.1f, 0.2f, 0.4f, 0.5f);
                }
                else
                {
                    team.chanceInterceptOpponentPass = 0.1f + ((storyPlayerStage - 1) * 0.02f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentPass = 0.1f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentPass = 0.1f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentPass = 0.1f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                }


                if (isExhibition)
                {
                    // Computer shot interception starts at 0.2 and reaches 0.58 at stage 20.
                    team.chanceInterceptOpponentShoot = SetDifficultyFloat(0.2f, 0.3f, 0.5f, 0.6f); // 0.7 org
                }
                else
                {
                    team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage - 1) * 0.02f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                }


                if (isExhibition)
                {
                    team.chanceInterceptOpponentShoot = SetDifficultyFloat(0.2f, 0.3f, 0.5f, 0.6f); // 0.7 org
                }
                else
                {
                    team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage - 1) * 0.02f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptOpponentShoot = 0.2f + ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                }

                // Self-pass and self-shot interception depend only on the helper's choice, not on
                // the story stage.
                team.chanceInterceptSelfPass = SetDifficultyFloat(0.6f, 0.6f, 0.55f, 0.5f);
                team.chanceInterceptSelfShoot = SetDifficultyFloat(0.4f, 0.4f, 0.35f, 0.3f);




                if (isExhibition)
                {
                    // Dive interception rises by 0.0194 per stage from 0.6, to about 0.969 at
                    // stage 20. Stage 20 at level 6 is set straight to 0.98.
                    team.chanceInterceptDive = SetDifficultyFloat(0.65f, 0.75f, 0.85f, 0.97f); // 0.95 org
                }
                else
                {
                    team.chanceInterceptDive = 0.6f + ((storyPlayerStage - 1) * 0.0194f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptDive = 0.6f + ((storyPlayerStage + 5 - 1) * 0.0194f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptDive = 0.6f + ((storyPlayerStage + 5 - 1) * 0.0194f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceInterceptDive = 0.98f;
                    }
                }


                // Both keeper punch chances come from the helper's descending values.
                team.chanceGoalkeeperPunchBack = SetDifficultyFloat(0.5f, 0.4f, 0.3f, 0.2f);
                team.chanceGoalkeeperPunchForward = SetDifficultyFloat(0.2f, 0.175f, 0.15f, 0.1f);


                if (isExhibition)
                {
                    // The chance to pass to the foremost player is zero at stage 1 and 19 * 0.02 =
                    // 0.38 at stage 20.
                    team.chancePassToForemostPlayer = SetDifficultyFloat(0.0f, 0.2f, 0.3f, 0.4f); // non jumper players pass to tallest 
                }
                else
                {
                    team.chancePassToForemostPlayer = ((storyPlayerStage - 1) * 0.02f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chancePassToForemostPlayer = ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chancePassToForemostPlayer = ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chancePassToForemostPlayer = ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                }


                if (isExhibition)
                {
                    team.chancePassToForemostPlayer = SetDifficultyFloat(0.0f, 0.2f, 0.3f, 0.4f); // non jumper players pass to tallest 
                }
                else
                {
                    team.chancePassToForemostPlayer = ((storyPlayerStage - 1) * 0.02f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chancePassToForemostPlayer = ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chancePassToForemostPlayer = ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chancePassToForemostPlayer = ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                }


                if (isExhibition)
                {
                    // The side-step chance rises by 0.03 per stage, from 0.3 to 0.87 at stage 20.
                    team.chanceSideStep = SetDifficultyFloat(0.3f, 0.6f, 0.75f, 0.9f);
                }
                else
                {
                    team.chanceSideStep = 0.3f + ((storyPlayerStage - 1) * 0.03f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chanceSideStep = 0.3f + ((storyPlayerStage + 5 - 1) * 0.03f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chanceSideStep = 0.3f + ((storyPlayerStage + 5 - 1) * 0.03f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chanceSideStep = 0.3f + ((storyPlayerStage + 3 - 1) * 0.03f);
                    }
                }


                if (isExhibition)
                {
                    // Pass prediction rises by only 0.0075 per stage from 0.6, but the level 6
                    // stages use 0.0175 per stage. Stage 5 at level 6 gives 0.6 + 9 * 0.0175 =
                    // 0.7575, against 0.63 normally.
                    team.chancePredictPass = SetDifficultyFloat(0.6f, 0.8f, 0.9f, 0.95f);
                }
                else
                {
                    team.chancePredictPass = 0.6f + ((storyPlayerStage - 1) * 0.0075f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.chancePredictPass = 0.6f + ((storyPlayerStage + 5 - 1) * 0.0175f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.chancePredictPass = 0.6f + ((storyPlayerStage + 5 - 1) * 0.0175f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.chancePredictPass = 0.6f + ((storyPlayerStage + 3 - 1) * 0.0175f);
                    }
                }


                // new AI

                team.aiShootPastZone = SetDifficultyInt(6, 6, 6, 5); // which zone they STOP coming forward to shoot - tend to panic after that
                // The shot delay window is a constant 0.1 to 0.8 whatever the difficulty.
                team.aiShootDelayMin = 0.1f;
                team.aiShootDelayMax = 0.8f;



                if (isExhibition)
                {
                    // The slide interval falls by 0.02 per stage, from 1.0 to 0.62 at stage 20.
                    team.aiSlideIntervals = SetDifficultyFloat(1.0f, 1.0f, 0.8f, 0.6f);
                }
                else
                {
                    team.aiSlideIntervals = 1f - ((storyPlayerStage - 1) * 0.02f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.aiSlideIntervals = 1f - ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.aiSlideIntervals = 1f - ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.aiSlideIntervals = 1f - ((storyPlayerStage + 5 - 1) * 0.02f);
                    }
                }


                if (isExhibition)
                {
                    // The sliding delay after the opponent gains the ball falls by 0.035 per
                    // stage, from 1.2 to 0.535 at stage 20.
                    team.aiDelaySlidingWhenOpponentGetsBall = SetDifficultyFloat(1.2f, 0.9f, 0.7f, 0.5f);
                }
                else
                {
                    team.aiDelaySlidingWhenOpponentGetsBall = 1.2f - ((storyPlayerStage - 1) * 0.035f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.aiDelaySlidingWhenOpponentGetsBall = 1.2f - ((storyPlayerStage + 5 - 1) * 0.035f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.aiDelaySlidingWhenOpponentGetsBall = 1.2f - ((storyPlayerStage + 5 - 1) * 0.035f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.aiDelaySlidingWhenOpponentGetsBall = 1.2f - ((storyPlayerStage + 5 - 1) * 0.035f);
                    }
                }


                if (isExhibition)
                {
                    // The hold time before a pass falls by 0.025 per stage, from 1.2 to 0.725 at
                    // stage 20.
                    team.aiHoldBallBeforePassTime = SetDifficultyFloat(1.2f, 1.0f, 0.8f, 0.7f);
                }
                else
                {
                    team.aiHoldBallBeforePassTime = 1.2f - ((storyPlayerStage - 1) * 0.025f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.aiHoldBallBeforePassTime = 1.2f - ((storyPlayerStage + 5 - 1) * 0.025f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.aiHoldBallBeforePassTime = 1.2f - ((storyPlayerStage + 5 - 1) * 0.025f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.aiHoldBallBeforePassTime = 1.2f - ((storyPlayerStage + 5 - 1) * 0.025f);
                    }
                }


                // All four choices are 5, so the too-long hold time is 5 whatever the difficulty.
                team.aiPassIfHadBallTooLongTime = SetDifficultyFloat(5.0f, 5.0f, 5.0f, 5.0f);



                // The helper yields a distance, which the next line squares in place: 300 becomes
                // 90000. Code that reads it must compare it with squared distances.
                team.aiPassIfOpponentSlideDistanceSquared = SetDifficultyFloat(50.0f, 300.0f, 250.0f, 200.0f);
                team.aiPassIfOpponentSlideDistanceSquared *= team.aiPassIfOpponentSlideDistanceSquared; // squared value


                team.aiGoalkeeperCasualFollowBallDelay = SetDifficultyFloat(0.3f, 0.3f, 0.2f, 0.1f);

                team.aiForceSlideAfterPasses = SetDifficultyInt(4, 3, 2, 1);

                team.aiIgnoreFacingAngleWhenShooting = SetDifficultyBool(false, true, true, true); // if true then they'll try to shoot even when not specifically facing 100% at the goal

                team.aiUseBigCollisionWhenSliding = SetDifficultyBool(false, false, true, true);

                // Taking the minimum means the parent team's scale can only lower the helper
                // value. A parent at 0.9 with a helper value of 1.0 gives 0.9, but with a helper
                // value of 0.7 the result stays 0.7.
                team.aiGoalieAreaCentreRadiusScale = Mathf.Min(SetDifficultyFloat(1.0f, 1.0f, 0.8f, 0.7f), team.parentTeam.aiGoalieAreaCentreRadiusScale);

                team.aiBallerPredatorChaseAfterSliding = SetDifficultyBool(false, true, true, true);


                if (isExhibition)
                {
                    // The speed-up time against the opponent's ball falls by 0.1 per stage, from
                    // 5.0 to 3.1 at stage 20.
                    team.aiSpeedUpOpponentBallTime = SetDifficultyFloat(5.0f, 5.0f, 4.0f, 3.0f);
                }
                else
                {
                    team.aiSpeedUpOpponentBallTime = 5f - ((storyPlayerStage - 1) * 0.1f);

                    if (storyPlayerStage == 5 && storyPlayerLevel == 6)
                    {
                        team.aiSpeedUpOpponentBallTime = 5f - ((storyPlayerStage + 5 - 1) * 0.1f);
                    }
                    if (storyPlayerStage == 12 && storyPlayerLevel == 6)
                    {
                        team.aiSpeedUpOpponentBallTime = 5f - ((storyPlayerStage + 5 - 1) * 0.1f);
                    }
                    if (storyPlayerStage == 20 && storyPlayerLevel == 6)
                    {
                        team.aiSpeedUpOpponentBallTime = 5f - ((storyPlayerStage + 5 - 1) * 0.1f);
                    }
                }
            }

            // Universal stuff

            foreach (GBSprite s in team.players)
            {
                // Each player's otherTeam is the team in the other slot: teams[1] for slot 0 and
                // teams[0] for slot 1.
                if (i2 == 0)
                    s.otherTeam = teams[1];
                else
                    s.otherTeam = teams[0];

                // Reset stamina on all players
                s.stamina = 1.0f;

                // Each player on both teams, human or computer, gets the same 1.2 scale after
                // stamina is restored to full.
                s.scale = 1.2f; // 1.2 - 1.3 base on height 
            }
        }

        // ------------ GENERAL --------------------------------------------


        if (ball != null)
        {
            // The ball starts just off the centre spot, on the side facing away from the kick-off
            // team's play direction. It is offset by 0.1 along x.
            ball.Reset(GBSprite.states.idle, new Vector2(-kickoffTeam.playDirection * 0.1f, 0), 2, -1, -1);
            // The ball's scale returns to 1. If the ball has an idle animation, the entry matching
            // its current Direction is set.
            ball.scale = 1.0f;

            if (ballHasIdleAnimation && ball.animaManager != null)
            {
                ball.animaManager.SetAnimation(ballIdleAnimaIndex[ball.Direction]);
            }
        }


        // Places six posts, three at x = -1005 and three at x = 1000. postAnimaIndex[i2 % 3] gives
        // posts 0 and 3, 1 and 4, and 2 and 5 the same animation, and the last argument is 0 for
        // the first three posts and 1 for the rest. Null entries are skipped, but i2 still
        // advances.
        if (post != null)
        {
            i2 = 0;

            if (post[i2] != null) { post[i2].Reset(GBSprite.states.idle, new Vector2(-1005.0f, 220.0f), 2, postAnimaIndex[i2 % 3], i2 < 3 ? 0 : 1); } i2++;
            if (post[i2] != null) { post[i2].Reset(GBSprite.states.idle, new Vector2(-1005.0f, -210.0f), 2, postAnimaIndex[i2 % 3], i2 < 3 ? 0 : 1); } i2++;
            if (post[i2] != null) { post[i2].Reset(GBSprite.states.idle, new Vector2(-1005.0f, 220.01f), 2, postAnimaIndex[i2 % 3], i2 < 3 ? 0 : 1); } i2++;

            if (post[i2] != null) { post[i2].Reset(GBSprite.states.idle, new Vector2(1000.0f, 220.0f), 6, postAnimaIndex[i2 % 3], i2 < 3 ? 0 : 1); } i2++;
            if (post[i2] != null) { post[i2].Reset(GBSprite.states.idle, new Vector2(1000.0f, -210.0f), 6, postAnimaIndex[i2 % 3], i2 < 3 ? 0 : 1); } i2++;
            if (post[i2] != null) { post[i2].Reset(GBSprite.states.idle, new Vector2(1000.0f, 220.01f), 6, postAnimaIndex[i2 % 3], i2 < 3 ? 0 : 1); } i2++;
        }

        // The kick-off state is set before the HUD refresh and the zero-time UpdatePlay below, so
        // both run against kick-off.
        SetGameState(gameStates.GSTATE_KICK_OFF);

        // ---------------- HUD -----------------------------

        if (guiManager != null)
        {
            if (guiManager.hud != null)
            {
                // The HUD is shown and then drawn once with zero elapsed time.
                guiManager.hud.Show(true, true);

                UpdateHud(0.0f);
            }

            // Input is cleared again with false, and one zero-time UpdatePlay runs before the
            // loading screen and background menu are hidden.
            matchPaused = false;
            ClearInput(false);
            UpdatePlay(0.0f, 0.0f);

            if (guiManager.loadingScreen != null)
            {
                guiManager.loadingScreen.Show(false, false);
            }

            if (guiManager.backgroundMenu != null)
            {
                guiManager.backgroundMenu.Show(false, false);
            }



            // Gamepad presence is checked only when the match is not spectated and gamepad input
            // is selected.
            if ((isSpectateMatch == false) && (GBSettings.inputType == inputTypeGamepad))
            {
                CheckIfJoystickIsAttached(true);
            }

        }

        // humanMatchCount counts matches where either team was human, and matches with only
        // computer teams go to aiMatchCount.
        if (isHumanControlled)
        {
            GBSettings.humanMatchCount++;
        }
        else
        {
            GBSettings.aiMatchCount++;
        }

        // matchPaused is cleared here as well, which covers the case where guiManager is null and
        // the branch above was skipped.
        matchPaused = false;
    }
}
