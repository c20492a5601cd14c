/*
 * Advances one frame of match play. First it runs the half clock and the shared, per-team and
 * per-player countdown timers. Then, for each of the two teams, it walks every player: it hands
 * control to UpdateHuman or UpdateAI, resolves ball pickups, tackles and dives, moves the player
 * at a speed built from state, stat and stamina multipliers, applies height and gravity, steps
 * animations and steers toward targets. After both teams it refreshes the potential pass player
 * and moves the ball through the bomb countdown, carrier attachment or free flight, bounces, spin
 * animation, goal and out-of-bounds tests, and the fireball effect. It ends with the out marker,
 * particles, camera and sprite sorting. Shared fields such as ballPlayer, controlPlayer and
 * gameState change along the way, so each later step sees what earlier steps did in the same call.
 */
using UnityEngine;
using System;
using System.Linq;
using Random = UnityEngine.Random;

public partial class MainGame : MonoBehaviour
{
    /// <summary>
    /// Takes two frame times. dt drives movement, gravity, animation and the AI pacing timers. dtU
    /// drives the match clock, the ball-contact and action cooldowns, predator timers and the bomb
    /// countdown. Nothing at all happens, and every timer stays frozen, when there is no field, the
    /// match is paused or a visible message box is up.
    /// </summary>
    private void UpdatePlay(float dt, float dtU)
    {
        int i;
        // j is used only near the end, as the next frame index of the ball's spin or idle
        // animation.
        int j = 0;
        int k;
        // Despite its name, this ends up holding the player furthest along the team's play
        // direction, and it is stored as team.foremostPlayer after the player loop.
        GBSprite nearestPlayerSoFar;

        GBSprite targetSprite;
        Vector2 targetPosDiff;
        float targetDistSqrd;
        GBTeam team;

        // prevBallPos and prevBallHeight are reused: first for each player's position before it
        // moves this frame, then for the ball's. DoSpriteNetCollide compares the old and new
        // positions.
        Vector2 prevBallPos;
        float prevBallHeight;
        bool doBallStick;
        Vector2 fromVector;
        float dist;
        bool validBallSprite;
        bool ballStuckToPlayer;
        float ballSpeedScale;
        bool isSizeAdjusting;
        bool inLeftGoalNetXYArea;
        bool inRightGoalNetXYArea;
        Vector3 ballNetPos;

        if (field == null || matchPaused || (guiManager != null && guiManager.msgBox != null && guiManager.msgBox.IsVisible == true))
            return;

        // The half clock advances only in open play, and it stops while any goalkeeper holds the
        // ball, so holding time never counts toward the half.
        if (gameState == gameStates.GSTATE_PLAY && IsGoalkeeperHoldingTheBall() == false)
        {
            // The clock runs at 0.7 of scaled time. Example: with gameSpeed 1 and dtU of 1/60,
            // each frame adds about 0.0117, so one second of frames adds 0.7.
            halfTimeTimer += dtU * gameSpeed * 0.7f;

            // The half ends only when ccp is true. While ccp is false the timer keeps growing past
            // maxHalfTime and the state does not change.
            if (halfTimeTimer > maxHalfTime && ccp == true)
            {
                halfTimeTimer = maxHalfTime;

                // A matchHalf of 0 leads to half time. Any other value ends the match by moving to
                // the pre-results state.
                if (matchHalf == 0)
                {
                    SetGameState(gameStates.GSTATE_HALF_TIME);
                    SoundManager.PlaySFX(new GameObject(), "Whistle - final 2", false);
                }
                else
                {
                    SoundManager.PlaySFX(new GameObject(), "Whistle - final 1", false);
                    SetGameState(gameStates.GSTATE_PRE_MATCH_RESULTS);
                }
            }
        }

        // delayBallOutTestTime holds off the out-of-bounds test near the end of this method until
        // it reaches zero. It does not count down during throw-ins, corner kicks, goal kicks or
        // their listed pre-states.
        if (gameState != gameStates.GSTATE_THROW_IN &&
            gameState != gameStates.GSTATE_PRE_THROW_IN &&
            gameState != gameStates.GSTATE_CORNER_KICK &&
            gameState != gameStates.GSTATE_PRE_CORNER_KICK &&
            gameState != gameStates.GSTATE_GOAL_KICK &&
            delayBallOutTestTime > 0.0f)
        {
            delayBallOutTestTime -= dtU;

            if (delayBallOutTestTime <= 0.0f)
            {
                delayBallOutTestTime = 0.0f;
            }
        }

        // When the pending pre-action window runs out, both players tied to it are cleared. A
        // slide tackle below also clears them early if the tackled carrier is one of those
        // players.
        if (inputPreActionTime > 0.0f)
        {
            inputPreActionTime -= dtU;

            if (inputPreActionTime <= 0.0f)
            {
                inputPreActionTime = 0.0f;
                inputPreActionPlayer = null;
                inputPreActionFreezePlayer = null;
            }
        }

        // Cycles isolatePlayerIndex through 0 to maxIsolatePlayerIndex, stepping at most once per
        // call. Example: with dt of 1/60 the 0.001 threshold is passed on every frame, so the
        // index moves by one each frame and wraps to 0 after the maximum.
        isolateTime += dt;

        if (isolateTime > 0.001f)
        {
            isolateTime = 0.0f;
            isolatePlayerIndex++;

            if (isolatePlayerIndex > maxIsolatePlayerIndex)
                isolatePlayerIndex = 0;
        }

        // Disable the markers, in case they don't get turned on later.
        if (markerControl != null)
            markerControl.renderMe = false;

        if (markerBall != null)
            markerBall.renderMe = false;

        if (markerPass != null)
            markerPass.renderMe = false;

        // Exactly two teams are processed. The index i also builds each player's global slot, i ×
        // maxPlayersPerTeam + k, for IsolatePlayer.
        for (i = 0; i < 2; i++)
        {
            // Find the team.
            team = teams[i];

            if (team == null || team.players == null)
                continue;

            // The team-wide AI delay counts down only in open play. While it is positive, UpdateAI
            // is skipped for every non-control player on the team.
            if (gameState == gameStates.GSTATE_PLAY && team.delayAiUpdateTime > 0.0f)
            {
                team.delayAiUpdateTime -= dtU;

                if (team.delayAiUpdateTime < 0.0f)
                {
                    team.delayAiUpdateTime = 0.0f;
                }
            }

            // While the team has no ball predator, its delay counts down to zero. While one
            // exists, ballPredatorTime accumulates how long the current chase has lasted.
            if (team.ballPredator == null)
            {
                if (team.ballPredatorDelayTime > 0.0f)
                {
                    team.ballPredatorDelayTime -= dtU;

                    if (team.ballPredatorDelayTime < 0.0f)
                    {
                        team.ballPredatorDelayTime = 0.0f;
                    }
                }
            }
            else
            {
                team.ballPredatorTime += dtU;
            }

            // The baller-predator pair works the same way as the ball-predator timers just above.
            if (team.ballerPredator == null)
            {
                if (team.ballerPredatorDelayTime > 0.0f)
                {
                    team.ballerPredatorDelayTime -= dtU;

                    if (team.ballerPredatorDelayTime < 0.0f)
                    {
                        team.ballerPredatorDelayTime = 0.0f;
                    }
                }
            }
            else
            {
                team.ballerPredatorTime += dtU;
            }

            // The team sliding delay is read and written only through its accessor, here with true
            // as the second argument, and it is clamped at zero like the other timers.
            if (team.GetDelaySlidingTime() > 0.0f)
            {
                team.SetDelaySlidingTime(team.GetDelaySlidingTime() - dtU, true);

                if (team.GetDelaySlidingTime() < 0.0f)
                {
                    team.SetDelaySlidingTime(0.0f, true);
                }
            }

            if (team.delayShootingTime > 0.0f)
            {
                team.delayShootingTime -= dtU;

                if (team.delayShootingTime < 0.0f)
                {
                    team.delayShootingTime = 0.0f;
                }
            }

            // Reset per team so the foremost search starts fresh. k starts at -1 so the first
            // increment gives index 0.
            nearestPlayerSoFar = null;

            k = -1;
            // Run checks on each player that depend on other sprites.
            foreach (GBSprite player in team.players)
            {
                // Count this player on the team.
                k++;

                // Note that because we will be changing the position of each sprite, we need special variables
                // to remember the old position and height during this loop.
                prevBallPos = player.pos;
                // Saved before UpdateHuman, UpdateAI or movement can change them, so
                // DoSpriteNetCollide at the end of the iteration sees this frame's start position.
                prevBallHeight = player.height;

                // Find out which team member is closest to our side.  Do this before we stop the player in case
                // the player is too close.
                if (nearestPlayerSoFar == null ||
                    (team.playDirection > 0 && player.pos.x > nearestPlayerSoFar.pos.x) ||
                    (team.playDirection < 0 && player.pos.x < nearestPlayerSoFar.pos.x))
                {
                    // Example: with playDirection +1 and players at x 100, 250 and 180, the player
                    // at 250 ends up as the foremost.
                    nearestPlayerSoFar = player;
                }

                // Every player except the carrier accumulates lastTimeHadBall. The pickup test
                // below requires it to be at least 0.5 before a loose ball can be taken.
                if (player != ballPlayer)
                    player.lastTimeHadBall += dtU;
                else
                    player.haveBallTime += dtU;

                // Each of these per-player timers counts down and clamps at zero. The AI pacing
                // timers use dt, while the ball-contact and action cooldowns further down use dtU.
                if (player.aiForceDelayUpdateTime > 0.0f)
                {
                    player.aiForceDelayUpdateTime -= dt;

                    if (player.aiForceDelayUpdateTime < 0.0f)
                    {
                        player.aiForceDelayUpdateTime = 0.0f;
                    }
                }

                if (player.aiTooCloseToBallerTimer > 0.0f)
                {
                    player.aiTooCloseToBallerTimer -= dt;

                    if (player.aiTooCloseToBallerTimer < 0.0f)
                    {
                        player.aiTooCloseToBallerTimer = 0.0f;
                    }
                }

                // Backward and forward run timers are exclusive: the forward timer counts down
                // only after the backward one has reached zero.
                if (player.aiRunBackwardTimer > 0.0f)
                {
                    player.aiRunBackwardTimer -= dt;

                    if (player.aiRunBackwardTimer < 0.0f)
                    {
                        player.aiRunBackwardTimer = 0.0f;
                    }
                }
                else if (player.aiRunForwardTimer > 0.0f)
                {
                    player.aiRunForwardTimer -= dt;

                    if (player.aiRunForwardTimer < 0.0f)
                    {
                        player.aiRunForwardTimer = 0.0f;
                    }
                }

                if (player.aiDelayMarkTimer > 0.0f)
                {
                    player.aiDelayMarkTimer -= dtU;

                    if (player.aiDelayMarkTimer < 0.0f)
                    {
                        player.aiDelayMarkTimer = 0.0f;
                    }
                }

                // While positive, this blocks the pickup test. A tackle or a diving steal sets it
                // to 2.0 on the player who loses the ball.
                if (player.cannotTouchBallTimer > 0.0f)
                {
                    player.cannotTouchBallTimer -= dtU;

                    if (player.cannotTouchBallTimer < 0.0f)
                    {
                        player.cannotTouchBallTimer = 0.0f;
                    }
                }

                if (player.delaySlidingTime > 0.0f)
                {
                    player.delaySlidingTime -= dtU;

                    if (player.delaySlidingTime < 0.0f)
                    {
                        player.delaySlidingTime = 0.0f;
                    }
                }

                if (player.delayDiveTime > 0.0f)
                {
                    player.delayDiveTime -= dtU;

                    if (player.delayDiveTime < 0.0f)
                    {
                        player.delayDiveTime = 0.0f;
                    }
                }

                if (player.delayThrowBallTime > 0.0f)
                {
                    player.delayThrowBallTime -= dtU;

                    if (player.delayThrowBallTime < 0.0f)
                    {
                        player.delayThrowBallTime = 0.0f;
                    }
                }

                if (player.delayWaitForOtherTeamToRunBackTime > 0.0f)
                {
                    player.delayWaitForOtherTeamToRunBackTime -= dtU;

                    if (player.delayWaitForOtherTeamToRunBackTime < 0.0f)
                    {
                        player.delayWaitForOtherTeamToRunBackTime = 0.0f;
                    }
                }

                if (player.delaySlideChangeDirection > 0.0f)
                {
                    player.delaySlideChangeDirection -= dt;

                    if (player.delaySlideChangeDirection < 0.0f)
                    {
                        player.delaySlideChangeDirection = 0.0f;
                    }
                }

                // Side stepping is staged: delaySideStepTime counts down only once sideStepTime
                // has expired. An active side step raises the speed scale to 1.2 and shields the
                // carrier from slide tackles.
                if (player.sideStepTime > 0.0f)
                {
                    player.sideStepTime -= dt;

                    if (player.sideStepTime < 0.0f)
                    {
                        player.sideStepTime = 0.0f;
                    }
                }
                else if (player.delaySideStepTime > 0.0f)
                {
                    player.delaySideStepTime -= dt;

                    if (player.delaySideStepTime < 0.0f)
                    {
                        player.delaySideStepTime = 0.0f;
                    }
                }

                // When the ball has changed hands since this player last tracked it (the counters
                // differ), the three open-spot timers are cleared at once.
                if (player.aiTrackBallChangePlayerCounter != ballChangePlayerCounter)
                {
                    player.aiForwardFindOpenSpotTimer = 0.0f;
                    player.aiBackwardFindOpenSpotTimer = 0.0f;
                    player.aiRunToOpenSpotBetweenZonesInRowTimer = 0.0f;
                }

                // The open-spot timers and the goalkeeper follow timer count down only while the
                // player is standing still. A moving player keeps them frozen.
                if (player.IsMoving() == false)
                {
                    if (player.aiForwardFindOpenSpotTimer > 0.0f)
                    {
                        player.aiForwardFindOpenSpotTimer -= dt;

                        if (player.aiForwardFindOpenSpotTimer < 0.0f)
                        {
                            player.aiForwardFindOpenSpotTimer = 0.0f;
                        }
                    }

                    if (player.aiBackwardFindOpenSpotTimer > 0.0f)
                    {
                        player.aiBackwardFindOpenSpotTimer -= dt;

                        if (player.aiBackwardFindOpenSpotTimer < 0.0f)
                        {
                            player.aiBackwardFindOpenSpotTimer = 0.0f;
                        }
                    }

                    if (player.aiRunToOpenSpotBetweenZonesInRowTimer > 0.0f)
                    {
                        player.aiRunToOpenSpotBetweenZonesInRowTimer -= dt;

                        if (player.aiRunToOpenSpotBetweenZonesInRowTimer < 0.0f)
                        {
                            player.aiRunToOpenSpotBetweenZonesInRowTimer = 0.0f;
                        }
                    }

                    if (player.aiGoalkeeperFollowBallInGoalkeeperArea > 0.0f)
                    {
                        player.aiGoalkeeperFollowBallInGoalkeeperArea -= dt;

                        if (player.aiGoalkeeperFollowBallInGoalkeeperArea < 0.0f)
                        {
                            player.aiGoalkeeperFollowBallInGoalkeeperArea = 0.0f;
                        }
                    }
                }

                // Kick-offs, throw-ins, corner kicks, goal kicks and a held ball allow a pass in
                // any direction (360). Otherwise the team's pass cone applies.
                if (IsGoalkeeperHoldingTheBall() ||
                    gameState == gameStates.GSTATE_KICK_OFF ||
                    gameState == gameStates.GSTATE_THROW_IN ||
                    gameState == gameStates.GSTATE_CORNER_KICK ||
                    gameState == gameStates.GSTATE_GOAL_KICK)
                {
                    player.validPassAngle = 360.0f;
                }
                else
                {
                    player.validPassAngle = player.team.validPassAngle;
                }

                // The control player is always driven by UpdateHuman. Any other player gets
                // UpdateAI only when it is not in a slide, fall, dive, bicycle or throw_ball state
                // and neither its own nor its team's AI delay is pending. Otherwise it continues
                // its current motion unchanged this frame.
                if (player == controlPlayer)
                {
                    UpdateHuman(player, dt, dtU);
                }
                else if (player.state != GBSprite.states.slide &&
                         player.state != GBSprite.states.fall &&
                         player.state != GBSprite.states.dive &&
                         player.state != GBSprite.states.bicycle &&
                         player.state != GBSprite.states.throw_ball &&
                         player.aiForceDelayUpdateTime <= 0.0f &&
                         team.delayAiUpdateTime <= 0.0f)
                {
                    UpdateAI(player, dt, dtU);
                }

                // Test to see if this player will grab the ball.
                if (gameState == gameStates.GSTATE_PLAY &&
                    player.cannotTouchBallTimer <= 0.0f &&
                    player.state != GBSprite.states.fall &&
                    player.painDelay <= 0.0f)
                {
                    // A sliding player may take a loose ball only when the team's
                    // canGetBallWhileSliding flag allows it.
                    if (player.state != GBSprite.states.slide || player.team.canGetBallWhileSliding == true)
                    {
                        // A pickup needs a loose ball, at least 0.5 seconds since this player last
                        // had it, and a collision between the player and the ball.
                        if (ballPlayer == null && player.lastTimeHadBall >= 0.5f && DoSpritesCollide(player, ball) == true)
                        {
                            // The branches are checked in order and the first match decides. An
                            // automatic take covers the pass receiver, the control player, a slow
                            // ball, a predator on a slow ball that was not shot, or a rebound. A
                            // diving goalkeeper follows the team's interceptDive. Otherwise a
                            // random roll depends on who last had the ball. With no previous
                            // carrier and no earlier match, the ball is not taken.
                            bool doIntercept = false;
                            // Because && binds tighter than ||, the ball-predator clause is one
                            // combined condition: the player is the predator, the ball was not
                            // shot at goal, and its speed is below ballSlowSpeed ×
                            // scaleDetectSlowBall.
                            if (player == player.team.passPlayer || player == controlPlayer ||
                                ball.speed < ballSlowSpeed ||
                                player == player.team.ballPredator && WasBallShotAtGoal() == false && ball.speed < ballSlowSpeed * player.team.scaleDetectSlowBall ||
                                ballBounceOffNetOrGoalkeeper == true)
                            {
                                doIntercept = true;
                            }
                            else if (player.type == GBSprite.types.goalkeeper &&
                                     player.state == GBSprite.states.dive)
                            {
                                if (player.team.interceptDive == true)
                                {
                                    doIntercept = true;
                                }
                            }
                            else if (prevBallPlayer != null)
                            {
                                if (prevBallPlayer.team == player.team)
                                {
                                    // A goalkeeper always takes a ball last played by its own
                                    // team.
                                    if (player.type == GBSprite.types.goalkeeper)
                                    {
                                        doIntercept = true;
                                    }
                                    else if (player.team.lastInterceptTestSelf != player)
                                    {
                                        // The roll is made once per player. lastInterceptTestSelf
                                        // remembers who was rolled for, so a teammate touching the
                                        // ball over several frames keeps the same interceptSelf
                                        // result. Example: with chanceInterceptSelfPass 0.3, a
                                        // teammate other than the pass receiver takes a pass on
                                        // about 30% of first contacts.
                                        player.team.lastInterceptTestSelf = player;

                                        if (WasBallShotAtGoal() == true)
                                        {
                                            player.team.interceptSelf = (Random.Range(0.0f, 1.0f) < player.team.chanceInterceptSelfShoot) ? true : false;
                                        }
                                        else
                                        {
                                            player.team.interceptSelf = (Random.Range(0.0f, 1.0f) < player.team.chanceInterceptSelfPass) ? true : false;
                                        }
                                    }

                                    doIntercept = player.team.interceptSelf;
                                }
                                else
                                {
                                    if (player.team.lastInterceptTestOpponent != player)
                                    {
                                        // Same one-roll-per-player rule as for teammates, tracked
                                        // separately through lastInterceptTestOpponent and
                                        // interceptOpponent, with separate chances for shots and
                                        // passes.
                                        player.team.lastInterceptTestOpponent = player;

                                        if (WasBallShotAtGoal() == true)
                                        {
                                            player.team.interceptOpponent = (Random.Range(0.0f, 1.0f) < player.team.chanceInterceptOpponentShoot) ? true : false;
                                        }
                                        else
                                        {
                                            player.team.interceptOpponent = (Random.Range(0.0f, 1.0f) < player.team.chanceInterceptOpponentPass) ? true : false;
                                            // passes_intercepted increments whenever this pass
                                            // roll is taken for a team that is not
                                            // human-controlled.
                                            if (!player.team.isHumanControlled)
                                            {
                                                passes_intercepted++;
                                            }

                                        }
                                    }

                                    doIntercept = player.team.interceptOpponent;
                                }
                            }

                            if (doIntercept == true)
                            {
                                // The new carrier is set first. With automatic switching (any
                                // switchtype above MANUAL), the other team's nearest player to
                                // this carrier is then made its control player.
                                SetBallPlayer(player);
                                if (GBSettings.switchtype > SwitchPlayerTypes.MANUAL)
                                    MakeNearestPlayerToBallTheControlPlayer(player.otherTeam);

                                // A false return from PunchBall leaves the ball with the player. A
                                // non-sliding, non-diving goalkeeper inside the penalty area then
                                // holds it, and a slider returns to idle.
                                if (PunchBall(player) == false)
                                {
                                    // Only allow goalkeepers to catch the goal when they're not
                                    // sliding or diving as well as only in the penalty area.
                                    if (player.type == GBSprite.types.goalkeeper &&
                                        player.state != GBSprite.states.slide &&
                                        player.state != GBSprite.states.dive &&
                                        SpriteInPenaltyArea(player) == true)
                                    {
                                        if (WasBallShotAtGoal() == false)
                                        {
                                            // The catch sound plays only when the ball was not a
                                            // shot at goal.
                                            PlaySfx(sfxCatch01);
                                        }

                                        SetGoalkeeperHoldBall(player);
                                    }
                                    else if (player.state == GBSprite.states.slide)
                                    {
                                        player.SetState(GBSprite.states.idle);
                                    }
                                }
                            }
                        }
                    }
                }

                // Speed up the goalie if he dives for the ball.  This code also handles the
                // behavior of slide tackling, only it has variables for that.
                ballSpeedScale = 1.0f;

                // Movement runs only for a moving player that is not kicking, heading, doing a
                // bicycle kick or throwing. The scale starts at 1, and the first matching case
                // below replaces it.
                if (player.state != GBSprite.states.kick &&
                    player.state != GBSprite.states.header &&
                    player.state != GBSprite.states.bicycle &&
                    player.state != GBSprite.states.throw_in &&
                    player.state != GBSprite.states.throw_ball &&
                    player.IsMoving())
                {
                    // Set the state to running, because it's default state for now.
                    if (player.state != GBSprite.states.fall)
                    {
                        // Fallen players are skipped. The slot passed is the team index ×
                        // maxPlayersPerTeam + the index within the team, so both teams share one
                        // numbering.
                        IsolatePlayer(player, i * GBTeam.maxPlayersPerTeam + k);
                    }

                    if (player.state == GBSprite.states.idle)
                        player.SetState(GBSprite.states.run);

                    if (player.state != GBSprite.states.dive && player.isSpinning == false)
                    {
                        // On mobile builds a running human control player faces along the snapped
                        // move vector. Every other player faces along the raw move vector.
                        if (player == controlPlayer && player.state == GBSprite.states.run && mobileBuild)
                        {
                            player.Direction = GetDirectionFromVector(player.SnapMoveVector);
                        }
                        else
                        {
                            player.Direction = GetDirectionFromVector(player.moveVector);
                        }
                    }

                    // lookVector follows movement every frame the player moves, including during
                    // falls and dives.
                    player.lookVector = player.moveVector;

                    if (player.state == GBSprite.states.fall)
                    {
                        // A fall slides the player up to 200 × slideScale. Speed fades from full
                        // at 150 × slideScale to zero at 200 × slideScale, then the
                        // player stops. Halfway between the two, the scale is 0.5.
                        if (player.moveDistance > 200.0f * field.slideScale)
                        {
                            player.StopMoving(clearTargetPos: true, clearTargetSprite: true, clearMarkPlayer: true);
                            ballSpeedScale = 0.0f;
                        }
                        else if (player.moveDistance > 150.0f * field.slideScale)
                        {
                            ballSpeedScale = GBUtils.Lerp(player.moveDistance, 150.0f * field.slideScale, 200.0f * field.slideScale, 1.0f, 0.0f);
                        }
                    }
                    else if (player.state == GBSprite.states.slide)
                    {
                        // A slide keeps the full boost of 1.34 × slideSpeedScale until
                        // slideDistance × slideDistanceSlowDownPercent × slideScale, then lerps to
                        // 1.0 × slideSpeedScale at slideDistance. Example: with slideDistance 200,
                        // percent 0.5 and slideScale 1, the boost lasts until 100, and at 150 the
                        // scale is 1.17 × slideSpeedScale.
                        if (player.moveDistance < player.team.slideDistance * slideDistanceSlowDownPercent * field.slideScale)
                        {
                            ballSpeedScale = 1.34f * player.team.slideSpeedScale;
                        }
                        else
                        {
                            ballSpeedScale = GBUtils.Lerp(player.moveDistance, player.team.slideDistance * slideDistanceSlowDownPercent * field.slideScale, player.team.slideDistance, 1.34f * player.team.slideSpeedScale, 1.0f * player.team.slideSpeedScale);
                        }
                    }
                    else if (player == player.team.ballerPredator && player.markPlayer == ballPlayer && player.DistanceToSpriteSquared(player.markPlayer) <= player.team.startSlideDistanceSquared / 3.0f)
                    {
                        // The baller predator slows to 0.7 once its mark, the carrier, is within a
                        // third of the start-slide squared distance.
                        ballSpeedScale = 0.7f;
                    }
                    else if (player.state == GBSprite.states.dive && player == ballPlayer)
                    {
                        // A diving player who already holds the ball moves at half speed.
                        ballSpeedScale = 0.5f;
                    }
                    else if (player.state == GBSprite.states.dive)
                    {
                        // A dive aimed at an opposing carrier adds a further 1.3 on top of
                        // speedScaleDive and the team's diveSpeedScale.
                        if (player.divingAtBaller == true && ballPlayer != null && ballPlayer.team != player.team)
                        {
                            ballSpeedScale = speedScaleDive * 1.3f * team.diveSpeedScale;
                        }
                        else
                        {
                            ballSpeedScale = speedScaleDive * team.diveSpeedScale;
                        }
                    }
                    else if (player == player.team.ballPredator &&
                             player != controlPlayer &&
                             ball.speed < ballSlowSpeed * player.team.scaleDetectSlowBall)
                    {
                        // The AI ball predator on a slow ball gets 1.5 only when there is no human
                        // control player, that player is off screen, or it is more than twice as
                        // far from the ball as the predator.
                        if (controlPlayer == null || controlPlayer.isVisible == false || controlPlayer.DistanceToSprite(ball) > player.DistanceToSprite(ball) * 2.0f)
                        {
                            ballSpeedScale = 1.5f;
                        }
                    }
                    else if (player.aiRunningStraightBackwards == true &&
                             IsOtherTeamGoalkeeperHoldingTheBall(player))
                    {
                        // A player running straight back while the opposing goalkeeper holds the
                        // ball moves at 3×. A player running straight forward while its own
                        // goalkeeper holds the ball moves at 2×.
                        ballSpeedScale = 3.0f;
                    }
                    else if (player.aiRunningStraightForwards == true &&
                             IsTeamGoalkeeperHoldingTheBall(player))
                    {
                        ballSpeedScale = 2.0f;
                    }
                    else if (player.isVisible == false && player.state == GBSprite.states.run)
                    {
                        // Off-screen runners move at 1.5×.
                        ballSpeedScale = 1.5f;
                    }

                    // Calculate the ball speed so that it's a little bit slower or a little
                    // faster than the player (don't apply this to ball owners descisions).
                    if (ballSpeedScale == 1.0f && player.state != GBSprite.states.slide)
                    {
                        if (player.type == GBSprite.types.goalkeeper && player.aiRunningToGoalkeeperArea == true)
                        {
                            ballSpeedScale = 1.3f;
                        }
                        else if (GetBallTeam(true) == player.team && player != ballPlayer)
                        {
                            ballSpeedScale = 1.1f;
                        }
                        else if (player.aiRunningToOpenSpotFromPredator == true)
                        {
                            ballSpeedScale = 1.1f;
                        }
                        else if (player.sideStepTime > 0.0f)
                        {
                            ballSpeedScale = 1.2f;
                        }
                        else if (player == ballPlayer && player.state == GBSprite.states.run && player.haveBallTime < 1.2f)
                        {
                            // A new carrier gets a burst: 1.2 for the first 0.4 seconds, then a
                            // linear fall to 1.0 at 1.2 seconds. Example: at haveBallTime 0.8 the
                            // scale is 1.1.
                            if (player.haveBallTime < 0.4f)
                            {
                                ballSpeedScale = 1.2f;
                            }
                            else
                            {
                                // Transition over time.
                                ballSpeedScale = GBUtils.Lerp(player.haveBallTime, 0.4f, 1.2f, 1.2f, 1.0f);
                            }
                        }
                        else if (player == player.team.ballerPredator && player != controlPlayer && ballPlayer != null &&
                                 player.team != ballPlayer.team && ballPlayer.haveBallTime > player.team.aiSpeedUpOpponentBallTime)
                        {
                            // The AI chaser speeds up to 1.1 once the opposing carrier has held
                            // the ball longer than aiSpeedUpOpponentBallTime.
                            ballSpeedScale = 1.1f;
                        }
                    }

                    // The parent team's speed multiplier is applied last, on top of whichever case
                    // was chosen.
                    ballSpeedScale *= player.team.parentTeam.speedScale;

                    // runSpeed is a shared field, reset for each moving player before the branch
                    // below sets it.
                    runSpeed = 0.0f;

                    float playerspeedmodifier = 0;

                    // stat_speed is one game-wide value, not per player. Values 1 to 5 map to
                    // 0.75, 0.9, 1.0, 1.1 and 1.25. Any other value leaves the modifier at 0, and
                    // every run speed multiplied by it becomes 0.
                    if (stat_speed == 1)
                    {
                        playerspeedmodifier = 0.75f;
                    }
                    if (stat_speed == 2)
                    {
                        playerspeedmodifier = 0.9f;
                    }
                    if (stat_speed == 3)
                    {
                        playerspeedmodifier = 1.0f;
                    }
                    if (stat_speed == 4)
                    {
                        playerspeedmodifier = 1.1f;
                    }
                    if (stat_speed == 5)
                    {
                        playerspeedmodifier = 1.25f;
                    }


                    float playerstaminamodifier = 0;

                    // Example: a stamina stat of 5 gives a multiplier of 1, and a stat of 1 gives
                    // 5, so a lower stat drains stamina up to five times faster.
                    playerstaminamodifier = (6 - stat_stamina);

                    // distance_ran and their_distance_ran count frames of moving with the ball,
                    // not distance. Only a human team's carrier also fills the special slider.
                    if (player == ballPlayer)
                    {
                        if (player.team.isHumanControlled == true)
                        {
                            distance_ran++; //GET/SAVE DATA

                            if (chargelvl1)
                            {

                                // Uses Time.deltaTime directly rather than the dt or dtU
                                // parameters. Example: with matchTime 180 and no chargelvl1, the
                                // slider gains 0.025 × 6 / 180 ≈ 0.00083 per second of carrying,
                                // and twice that with chargelvl1.
                                specsli.value += (Time.deltaTime * 0.05f) * 2f / GBSettings.matchTime * 3f;
                            }
                            else
                            {
                                specsli.value += (Time.deltaTime * 0.025f) * 2f / GBSettings.matchTime * 3f;
                            }

                        }
                        else
                        {
                            their_distance_ran++;
                        }
                    }

                    // Sprinting needs a human carrier under direct control with stamina left.
                    // Sprint speed is 300 × the speed modifier. The sprint level picks
                    // a drain rate of 0.01, 0.35 or 1 per normalised second, times the stamina
                    // multiplier.
                    if (player.team.isHumanControlled == true && player == ballPlayer && player == controlPlayer &&
                        sprint == true && player.stamina > 0f)
                    {
                        // bonus distance based on speed stat
                        runSpeed = 300f * playerspeedmodifier;

                        if (sprintlvl3)
                        {  // minimal stamina consumption
                            // Example: with matchTime 180, a stamina multiplier of 3 and neither
                            // sprint level set, stamina drops by 1 × 2 / 180 × 3 ≈ 0.033 per
                            // second of sprinting.
                            player.stamina -= Time.deltaTime * 0.01f * 2 / GBSettings.matchTime * playerstaminamodifier;
                        }
                        else if (sprintlvl2)
                        {  // some stamina consumption
                            player.stamina -= Time.deltaTime * 0.35f * 2 / GBSettings.matchTime * playerstaminamodifier;
                        }
                        else
                        {  // heavy stamina consumption
                            player.stamina -= Time.deltaTime * 1f * 2 / GBSettings.matchTime * playerstaminamodifier;
                        }
                    }
                    else if (player.team.isHumanControlled == false)
                    {
                        // Computer-controlled players always run at 200, whatever the speed stat.
                        // They drain stamina slowly, but their speed here does not depend on it.
                        player.stamina -= Time.deltaTime * 0.01f * 2 / GBSettings.matchTime;

                        runSpeed = 200f;
                    }
                    else if (player.stamina <= 0f)
                    {
                        // An exhausted human player drops to 150 × the speed modifier and no
                        // longer drains stamina.
                        runSpeed = 150f * playerspeedmodifier;
                    }
                    else
                    {
                        // A non-sprinting human carrier drains stamina at the base rate. Teammates
                        // without the ball drain at 80% of it. Both run at 200 × the speed
                        // modifier.
                        if (player == ballPlayer)
                        {
                            player.stamina -= Time.deltaTime * 0.01f * 2 / GBSettings.matchTime * playerstaminamodifier;
                        }
                        else
                        {
                            player.stamina -= Time.deltaTime * 0.01f * 2 / GBSettings.matchTime * playerstaminamodifier * 0.8f;
                        }

                        runSpeed = 200f * playerspeedmodifier;
                    }


                    // Example: a human carrier sprinting with stat_speed 4, 0.2 seconds into
                    // possession, with parent speedScale 1, moves at 300 × 1.1 × 1.2 = 396.
                    player.speed = runSpeed * ballSpeedScale;

                    // Position is integrated straight along the unit moveVector. Net and wall
                    // collisions correct it later in this iteration.
                    player.pos.x += player.moveVector.x * player.speed * dt;
                    player.pos.y += player.moveVector.y * player.speed * dt;

                    if (player.state == GBSprite.states.slide)
                    {
                        // Slide distance accumulates from actual speed. Once it passes
                        // slideSpinDistance (when that is positive), the player spins, stepping
                        // the facing by one direction every 0.2 seconds.
                        player.moveDistance += player.speed * dt;

                        if (player.slideSpinDistance > 0.0f && player.moveDistance > player.slideSpinDistance && player.isSpinning == false)
                        {
                            player.isSpinning = true;
                        }

                        if (player.isSpinning == true)
                        {
                            player.slideSpinTime += dt;

                            if (player.slideSpinTime >= 0.2f)
                            {
                                player.slideSpinTime = 0.0f;
                                player.AddDirection(1);
                            }
                        }

                        // A slide ends at slideDistance × slideScale, or at a third of that once
                        // the slider has the ball, so a slide that wins the ball finishes early.
                        if (player.moveDistance > (player.team.slideDistance * field.slideScale) ||
                            (player == ballPlayer && player.moveDistance > (player.team.slideDistance * field.slideScale) / 3.0f))
                        {
                            player.SetState(GBSprite.states.idle);

                            // If a sprite was playing slide defense when sliding, restart playing defense when the slide is finished.
                            if (player == player.team.ballerPredator && player.team.aiBallerPredatorChaseAfterSliding == true)
                            {
                                AiMakeBallerPredator(player);
                            }
                        }
                        else
                        {
                            // Sliding into the ball player takes the ball away from them.
                            if (gameState == gameStates.GSTATE_PLAY && ballPlayer != null && ballPlayer.team != player.team && ballPlayer != player && ballPlayer.sideStepTime <= 0.0f && (ballPlayer.IsMoving() == false || ballPlayer.delaySideStepTime <= 0.0f) && DoSpritesCollide(player, ballPlayer) == true)
                            {
                                // A tackle needs open play, an opposing carrier that is not side
                                // stepping and is either standing or has no side-step delay left,
                                // and a collision. The victim cannot touch the ball for 2 seconds,
                                // stops unless the pitch is slippery, and falls. Pending
                                // pre-actions on the victim are cancelled, the tackle is counted
                                // for the slider's side, and the slider becomes carrier.
                                ballPlayer.cannotTouchBallTimer = 2.0f;

                                if (field.isSlippery == false)
                                {
                                    ballPlayer.StopMoving(clearTargetPos: true, clearTargetSprite: true, clearMarkPlayer: true);
                                }

                                ballPlayer.SetState(GBSprite.states.fall);

                                if (inputPreActionFreezePlayer == ballPlayer || inputPreActionPlayer == ballPlayer)
                                {
                                    inputPreActionDo = false;
                                    inputPreActionPlayer = null;
                                    inputPreActionFreezePlayer = null;
                                }

                                if (player.team.isHumanControlled)
                                {
                                    tackles_intercepted++;
                                }
                                else
                                {
                                    their_tackles_intercepted++;
                                }


                                SetBallPlayer(player);
                            }
                            // Change the slide direction to track the slide target.
                            // Note that sometimes it causes it to slide off track, which can cause you to actually miss the guy.  This is more of a problem
                            // if players can't move as fast as they can when they're sliding.
                            else if (player.isSpinning == false && player.team.canChangeSlideDirection == true && player.slideTarget != null)
                            {
                                // A slide re-aims only at the current carrier or the opponent's
                                // pass receiver, and at most once per
                                // maxDelaySlideChangeDirection.
                                if (player.slideTarget == ballPlayer || player.slideTarget == player.otherTeam.passPlayer)
                                {
                                    if (player.delaySlideChangeDirection <= 0.0f)
                                    {
                                        player.delaySlideChangeDirection = maxDelaySlideChangeDirection;
                                        player.moveVector = player.slideTarget.pos - player.pos;
                                        player.moveVector.Normalize();
                                    }
                                }
                            }
                        }
                    }
                    else if (player.state == GBSprite.states.dive)
                    {
                        // Dive distance accumulates from actual speed in the same way as a slide.
                        player.moveDistance += player.speed * dt;

                        // Change the dive direction to track the ball if we are diving to steal the ball.
                        if (player.divingAtBaller == true && ballPlayer != null && ballPlayer.team != player.team)
                        {
                            player.moveVector = ballPlayer.pos - player.pos;
                            player.moveVector.Normalize();
                        }

                        // A dive ends only once the diver is grounded and past diveDistance, or a
                        // third of that when holding the ball. A holder inside the penalty area
                        // then holds the ball, and a human team counts a save. Any other diver
                        // returns to idle.
                        if (player.height <= 0.0f &&
                            (player.moveDistance > diveDistance || (player == ballPlayer && player.moveDistance > diveDistance / 3.0f)))
                        {
                            // Only allow goalkeepers to catch the goal when they're not
                            // sliding or diving as well as only in the penalty area.
                            if (player == ballPlayer && SpriteInPenaltyArea(player) == true)
                            {
                                if (player.team.isHumanControlled)
                                {
                                    shots_saved++;
                                }

                                SetGoalkeeperHoldBall(player);
                            }
                            else
                            {
                                player.SetState(GBSprite.states.idle);
                            }
                        }
                        else if (gameState == gameStates.GSTATE_PLAY && ballPlayer != null && ballPlayer.team != player.team && ballPlayer != player && DoSpritesCollide(player, ballPlayer) == true)
                        {
                            // Diving into an opposing carrier steals the ball: the carrier cannot
                            // touch it for 2 seconds and is stopped, and the diver takes the ball
                            // and holds it at once.
                            if (WasBallShotAtGoal() == false)
                            {
                                PlaySfx(sfxCatch01);
                            }

                            ballPlayer.cannotTouchBallTimer = 2.0f;
                            ballPlayer.StopMoving(clearTargetPos: true, clearTargetSprite: true, clearMarkPlayer: true);
                            SetBallPlayer(player);

                            SetGoalkeeperHoldBall(player);
                        }
                    }
                    else if (player.state == GBSprite.states.fall)
                    {
                        // Falling players accumulate moveDistance, which feeds the fall slowdown
                        // worked out near the start of this block.
                        player.moveDistance += player.speed * dt;
                    }

                    if (player.state != GBSprite.states.run)
                    {
                        ballSpeedScale = 1.0f * player.team.parentTeam.speedScale;
                    }
                }
                else if (player.state == GBSprite.states.run)
                {
                    // A run state with no movement reverts to idle. A bicycle kick ends only once
                    // the player has landed with no vertical speed.
                    player.SetState(GBSprite.states.idle);
                }
                else if (player.state == GBSprite.states.bicycle)
                {
                    if (player.height <= 0.0f && player.moveHeight == 0.0f)
                        player.SetState(GBSprite.states.idle);
                }

                // Allow the player to turn to face the ball when throwing in, because otherwise, they look weird.
                if (player.state == GBSprite.states.throw_in && player == ballPlayer && player == controlPlayer)
                {
                    // With pos.y below zero, facings 1 and 2, and 0 with a positive-x look, snap
                    // to 3, while 7, 6 and the remaining 0 snap to 5. On the other side, 3 and 2,
                    // and 4 with a positive-x look, snap to 1, while 5, 6 and the remaining 4 snap
                    // to 7.
                    player.Direction = GetDirectionFromVector(controlLookVectorAverage);

                    // If the players are on the sideline, then don't allow them to throw
                    // the ball back into the field.  They can't throw it the way  the direction
                    // they are facing, but they'll keep facing that way.  We correct that by
                    // snapping to an acceptable direction.
                    if (player.pos.y < 0.0f)
                    {
                        if (player.Direction == 1 || player.Direction == 2 ||
                            (player.Direction == 0 && controlLookVectorAverage.x > 0.0f))
                        {
                            player.Direction = 3;
                        }
                        else if (player.Direction == 7 || player.Direction == 6 || player.Direction == 0)
                        {
                            player.Direction = 5;
                        }
                    }
                    else
                    {
                        if (player.Direction == 3 || player.Direction == 2 ||
                            (player.Direction == 4 && controlLookVectorAverage.x > 0.0f))
                        {
                            player.Direction = 1;
                        }
                        else if (player.Direction == 5 || player.Direction == 6 || player.Direction == 4)
                        {
                            player.Direction = 7;
                        }
                    }

                    if (player == controlPlayer)
                    {
                        // Keeps the snapped move vector consistent with the facing forced just
                        // above.
                        player.ResetSnapMoveVector(player.Direction);
                    }

                }

                // Make sure euler forces are updated.
                if (player.moveHeight != 0.0f || player.height != 0.0f)
                {
                    // Vertical motion integrates moveHeight. Gravity starts only once gravityTime
                    // has run out, which gives a short hang at the start of a jump.
                    player.height += player.moveHeight * dt;
                    player.gravityTime -= dt;

                    if (player.gravityTime <= 0.0f)
                    {
                        player.gravityTime = 0.0f;

                        if (player.moveHeight < 0.0f && player != ballPlayer && player.state == GBSprite.states.dive)
                        {
                            // Make the goalkeepers drop faster when they are diving, so that you can score a chip shot.
                            player.moveHeight -= gravity * 2.0f * dt;
                        }
                        else
                        {
                            player.moveHeight -= gravity * dt;
                        }
                    }

                    // Reaching maxHeight clamps the height and cancels upward speed. Landing
                    // zeroes both height and vertical speed, which ends this block on later
                    // frames.
                    if (player.height > player.maxHeight)
                    {
                        player.height = player.maxHeight;
                        player.gravityTime = 0.0f;

                        if (player.moveHeight > 0.0f)
                            player.moveHeight = 0.0f;
                    }
                    else if (player.height <= 0.0f)
                    {
                        player.height = 0.0f;
                        player.moveHeight = 0.0f;
                    }
                }

                // Make sure that we update the animations for any movable object.
                if (player.animaManager != null)
                {
                    if (player.state == GBSprite.states.run)
                    {
                        // A running player's animation clock gets dt × the speed scale, so the 0.2
                        // FrameTime threshold is measured against scaled time. Frames advance one
                        // at a time and wrap to 0 after the last one.
                        player.animaManager.Update(dt * ballSpeedScale);

                        if (player.animaManager.FrameTime >= 0.2f)
                        {
                            if (player.animaManager.CurFrameIndex >= player.animaManager.CurAnima.frames.Count - 1)
                            {
                                player.animaManager.SetFrame(0);
                            }
                            else
                            {
                                player.animaManager.SetFrame(player.animaManager.CurFrameIndex + 1);
                            }
                        }
                    }
                    else
                    {
                        player.animaManager.Update(dt);

                        if (player.state == GBSprite.states.kick)
                        {
                            // Kick timing is frame 0 for 0.1 s, frame 1 for
                            // 0.3 s, then the last frame for 0.1 s before
                            // returning to idle.
                            if (player.animaManager.CurFrameIndex == 0 && player.animaManager.FrameTime >= 0.1f)
                            {
                                player.animaManager.SetFrame(1);
                            }
                            else if (player.animaManager.CurFrameIndex == 1 && player.animaManager.FrameTime >= 0.3f)
                            {
                                player.animaManager.SetFrame(2);
                            }
                            else if (player.animaManager.CurFrameIndex >= 2 && player.animaManager.FrameTime >= 0.1f)
                            {
                                player.SetState(GBSprite.states.idle);
                            }
                        }
                        else if (player.state == GBSprite.states.fall)
                        {
                            // A fall shows frame 0 for 0.4 seconds, then after 0.6 seconds on
                            // frame 1 painDelay counts down. The player stands up only when it
                            // reaches zero. The bomb sets painDelay to 2.9 to 3.2.
                            if (player.animaManager.CurFrameIndex == 0 && player.animaManager.FrameTime >= 0.4f)
                            {
                                player.animaManager.SetFrame(1);
                            }
                            else if (player.animaManager.CurFrameIndex >= 1 && player.animaManager.FrameTime >= 0.6f)
                            {
                                player.painDelay -= dt;

                                if (player.painDelay <= 0.0f)
                                {
                                    player.painDelay = 0.0f;
                                    player.SetState(GBSprite.states.idle);
                                }
                            }
                        }
                        else if (player.state == GBSprite.states.header)
                        {
                            // A header ends after 0.5 seconds of animation, and only once the
                            // player has landed.
                            if (player.animaManager.AnimaTime > 0.5f && player.height <= 0.0f && player.moveHeight == 0.0f)
                            {
                                player.SetState(GBSprite.states.idle);
                            }
                        }
                        else if (player.state == GBSprite.states.throw_in && player != ballPlayer)
                        {
                            // The throw-in animation ends by itself only for a player who no
                            // longer holds the ball. The thrower stays in the state.
                            if (player.animaManager.CurFrameIndex >= 1 && player.animaManager.FrameTime >= 0.5f)
                            {
                                player.SetState(GBSprite.states.idle);
                            }
                        }
                        else if (player.state == GBSprite.states.throw_ball)
                        {
                            if (player.animaManager.CurFrameIndex == 0 && player.animaManager.FrameTime >= 0.1f)
                            {
                                player.animaManager.SetFrame(1);
                            }
                            else if (player.animaManager.CurFrameIndex >= 1 && player.animaManager.FrameTime >= 0.3f)
                            {
                                player.SetState(GBSprite.states.idle);
                            }
                        }
                    }
                }

                // A mark player overrides the target sprite as the thing to steer toward.
                targetSprite = player.targetSprite;

                if (player.markPlayer != null)
                {
                    targetSprite = player.markPlayer;
                }

                if (targetSprite != null)
                {
                    targetPosDiff = targetSprite.pos - player.pos;
                    targetDistSqrd = targetPosDiff.sqrMagnitude;

                    // A moving player stops when inside targetSpriteRadiusSquared. The exception
                    // is a computer-controlled team's baller predator, which keeps pressing.
                    // Setting the update time to the team's delay postpones re-aiming by that
                    // long.
                    if (targetDistSqrd <= player.targetSpriteRadiusSquared && player.IsMoving() == true &&
                        (player.team.isHumanControlled == true || player != player.team.ballerPredator))
                    {
                        // Limit the amount of time we'll pause to a small value.
                        player.targetSpriteUpdateDirectionTime = player.team.delayMovementWhenCloseToTargetPlayer;
                        // Movement and targets are cleared but the mark is kept, so a marker
                        // resumes once the target moves away.
                        player.StopMoving(clearTargetPos: true, clearTargetSprite: true, clearMarkPlayer: false);
                    }
                    else
                    {
                        // Remember the old value.
                        player.prevTargetSpriteDistance = targetDistSqrd;

                        // The steering timer counts down with dt. When it passes below zero it is
                        // reset to 0.1, and the direction is recomputed at most then.
                        player.targetSpriteUpdateDirectionTime -= dt;

                        // Re-aiming towards the target is throttled to once per
                        // 0.1 s, which avoids jitter.
                        if (player.targetSpriteUpdateDirectionTime < 0.0f)
                        {
                            player.targetSpriteUpdateDirectionTime = 0.1f;

                            // A standing player re-aims only toward the ball or beyond
                            // targetSpriteRadiusSquaredMax. A standing player between the stop
                            // radius and the max radius stays put, so it does not jitter around
                            // the target.
                            if (player.state != GBSprite.states.slide &&
                                (targetSprite == ball || player.IsMoving() == true ||
                                (player.IsMoving() == false && targetDistSqrd > player.targetSpriteRadiusSquaredMax)))
                            {
                                player.moveVector = new Vector2(targetPosDiff.x, targetPosDiff.y);
                                player.prevTargetSpriteDistance = player.moveVector.magnitude;

                                player.moveVector.Normalize();
                            }
                        }
                    }
                }
                else
                {
                    // If the player has a target, go to it.  This is used for automatically running audible plays.
                    if (player.gotoTargetPos == true)
                    {
                        // The walk to targetPos stops inside targetPosRadius or as soon as the
                        // distance grows compared with last frame, which catches overshooting the
                        // point.
                        targetPosDiff = player.targetPos - player.pos;
                        dist = targetPosDiff.magnitude;

                        // Check the old distance as well as the target distance.  This causes the stop sometimes instead of the loop sometimes.
                        if (dist <= player.targetPosRadius || dist > player.prevTargetPosDistance)
                        {
                            // For a human team whose goalkeeper holds the ball, an arriving
                            // player's AI is held off for 3 seconds. Straight runners on other
                            // teams pause for 0.1 seconds.
                            if (player.team.isHumanControlled == true && IsTeamGoalkeeperHoldingTheBall(player))
                            {
                                player.aiForceDelayUpdateTime = 3.0f;
                            }
                            else
                            {
                                if (player.aiRunningStraightBackwards == true || player.aiRunningStraightForwards == true)
                                {
                                    player.aiForceDelayUpdateTime = 0.1f;
                                }
                            }

                            // Only the target position is cleared. The target sprite and mark are
                            // kept.
                            player.StopMoving(clearTargetPos: true, clearTargetSprite: false, clearMarkPlayer: false);
                        }
                        else
                        {
                            player.prevTargetPosDistance = dist;

                            player.targetPosUpdateDirectionTime -= dt;

                            // The direction is refreshed only once per second. Between refreshes
                            // moveVector stays fixed, and the overshoot test above stops the
                            // player once it passes the point.
                            if (player.targetPosUpdateDirectionTime < 0.0f)
                            {
                                player.targetPosUpdateDirectionTime = 1.0f;
                                player.moveVector = new Vector2(targetPosDiff.x, targetPosDiff.y);
                                player.prevTargetPosDistance = player.moveVector.magnitude;
                                player.moveVector.Normalize();
                            }
                        }
                    }
                }

                // Net collision uses the position saved at the top of the iteration, before this
                // frame's movement.
                DoSpriteNetCollide(player, prevBallPos, prevBallHeight);

                if (field.hasWalls == true)
                    DoSpriteWallCollide(player);

                // Idle bystanders with no target turn to face the ball. Carriers, the control
                // player and players in committed action states keep their facing.
                if (player != ballPlayer && player != controlPlayer &&
                    player.IsMoving() == false && player.targetSprite == null &&
                    player.state != GBSprite.states.slide && player.state != GBSprite.states.kick &&
                    player.state != GBSprite.states.dive && player.state != GBSprite.states.header &&
                    player.state != GBSprite.states.bicycle && player.state != GBSprite.states.fall &&
                    player.state != GBSprite.states.throw_ball)
                {
                    player.TurnTowardsSprite(ball);
                }

                // Example: at height 50 the shadow is 0.8 × the sprite's shadowScale, falling from
                // 1.0 on the ground to 0.6 at height 100.
                player.shadowScale = GBUtils.Lerp(player.height, 0.0f, 100.0f, 1.0f, 0.6f) * player.Properties.shadowScale;

                // Updates the player's zone every iteration, with false as the second argument and
                // the dtU frame time.
                UpdatePlayerZone(player, false, dtU);
            }

            // Recalculate team orientated player positions only.  We stored them above in the other loop.
            team.foremostPlayer = nearestPlayerSoFar;

            // Find the nearest player to the ball on this team.
            team.nearestPlayerToBall = GetNearestSprite(team.players, ball);
            // nearestAiPlayerToBall excludes the control player by passing it to GetNearestSprite
            // as the third argument when the control player is nearest overall.
            if (team.nearestPlayerToBall != controlPlayer)
            {
                team.nearestAiPlayerToBall = team.nearestPlayerToBall;
            }
            else
            {
                team.nearestAiPlayerToBall = GetNearestSprite(team.players, ball, controlPlayer);
            }

            // nearestNonGoalkeeperToBall falls back to a search that excludes the team's
            // goalkeeper.
            if (team.nearestPlayerToBall.type != GBSprite.types.goalkeeper)
            {
                team.nearestNonGoalkeeperToBall = team.nearestPlayerToBall;
            }
            else
            {
                team.nearestNonGoalkeeperToBall = GetNearestSprite(team.players, ball, team.goalkeeper);
            }

            // If the nearest AI player is missing, fallen or in pain, a fuller GetNearestSprite
            // search with its many optional arguments picks the replacement.
            if (team.nearestAiPlayerToBall != null && team.nearestAiPlayerToBall.state != GBSprite.states.fall && team.nearestAiPlayerToBall.painDelay <= 0.0f)
            {
                team.nearestUnhurtAiPlayerToBall = team.nearestAiPlayerToBall;
            }
            else
            {
                team.nearestUnhurtAiPlayerToBall = GetNearestSprite(team.players, ball, null, null, -1.0f, false, -1, -1, null, false, false, -1.0f, -1.0f, false, true);
            }
        }

        // Runs after both teams have updated, so it sees this frame's final player positions and
        // roles.
        UpdatePotentialPassPlayer();

        if (ball != null)
        {
            validBallSprite = false;
            ballStuckToPlayer = false;
            doBallStick = false;
            ballSpeedScale = 1.0f;

            // Goal-area membership is captured before the ball moves. A goal counts only when the
            // ball enters the area during this frame.
            inLeftGoalNetXYArea = field.goalArea[0].Contains(ball.pos);
            inRightGoalNetXYArea = field.goalArea[1].Contains(ball.pos);

            // Saved before the ball moves so DoSpriteNetCollide can compare old and new positions.
            prevBallPos = ball.pos;
            prevBallHeight = ball.height;

            // Count down the bomb ball and blow up the players around it.
            if (ballProperties.isBomb && ballBombIsActive && gameState == gameStates.GSTATE_PLAY)
            {
                // The bomb timer runs only while the bomb is active and in open play. It resets to
                // zero and deactivates at each blast.
                ballBombTime += dtU;

                // At the blast, every player within the squared plane radius and within
                // bombBlastRadius in height is hit. A hit player drops its predator and pass
                // roles, falls, stops unless the pitch is slippery, loses human control and gets
                // 2.9 to 3.2 seconds of pain. Any other player stops and has its AI and steering
                // timers zeroed, so it re-decides on the next frame.
                if (ballBombTime >= ballProperties.bombBlastIntervals)
                {
                    ballBombTime = 0.0f;
                    ballBombIsActive = false;
                    ballBombDidPlayWarningSound = false;
                    ball.scale = 1.0f;

                    bool blastHitBallPlayer = false;

                    for (i = 0; i < 2; i++)
                    {
                        team = teams[i];

                        if (team == null || team.players == null)
                            continue;

                        foreach (GBSprite player in team.players)
                        {
                            if (player != null && ball.DistanceToSpriteSquared(player) <= ballBombBlastRadiusSquared && Mathf.Abs(player.height - ball.height) <= ballProperties.bombBlastRadius)
                            {
                                if (player == ballPlayer)
                                {
                                    blastHitBallPlayer = true;
                                }

                                if (player == team.ballPredator)
                                {
                                    StopBallPredator(team);
                                    team.ballPredatorDelayTime = 0.0f;
                                }

                                if (player == team.ballerPredator)
                                {
                                    StopBallerPredator(team);
                                    team.ballerPredatorDelayTime = 0.0f;
                                }

                                if (player == team.passPlayer)
                                {
                                    SetPassPlayer(team, null, false);
                                }

                                player.SetState(GBSprite.states.fall);

                                if (field.isSlippery == false)
                                {
                                    player.StopMoving(clearTargetPos: true, clearTargetSprite: true, clearMarkPlayer: true);
                                }

                                if (player == controlPlayer)
                                {
                                    SetControlPlayer(null);
                                }

                                player.painDelay = 2.9f + Random.Range(0.0f, 0.3f);
                            }
                            else if (player != null)
                            {
                                player.StopMoving(clearTargetPos: true, clearTargetSprite: true, clearMarkPlayer: true);
                                player.aiForceDelayUpdateTime = 0.0f;
                                player.targetSpriteUpdateDirectionTime = 0.0f;
                                player.targetPosUpdateDirectionTime = 0.0f;
                            }
                        }
                    }

                    // If the carrier was hit, the ball team is cleared and the carrier released.
                    // The ball's direction, speed and distance are saved around
                    // SetBallPlayer(null) and restored, so the released ball keeps moving as
                    // before.
                    if (blastHitBallPlayer == true)
                    {
                        SetBallTeam(null);

                        // Keep the ball moving the way it was when it leaves the player.
                        Vector2 savedMoveVector = ball.moveVector;
                        float savedSpeed = ball.speed;
                        float savedMoveDistance = ball.moveDistance;

                        SetBallPlayer(null);

                        ball.moveVector = savedMoveVector;
                        ball.speed = savedSpeed;
                        ball.moveDistance = savedMoveDistance;
                    }

                    // If the blast took away human control, the nearest eligible player on the
                    // human team, found with the same fuller search, becomes the control player.
                    if (humanTeam != null && controlPlayer == null)
                    {
                        GBSprite nearestHumanPlayer = GetNearestSprite(humanTeam.players, ball, null, null, -1.0f, false, -1, -1, null, false, false, -1.0f, -1.0f, false, true);

                        if (nearestHumanPlayer != null)
                        {
                            SetControlPlayer(nearestHumanPlayer);
                        }
                    }

                    // The exploding ball is launched upward with 500 toward maxBallHeight.
                    ball.Jump(500.0f, maxBallHeight, 0.0f);
                    PlaySfx(sfxExplosion01);
                }
                else if (ballBombTime >= ballProperties.bombBlastIntervals - 2.0f)
                {
                    // Pulse the ball before it explodes.
                    if (ballBombTime >= ballProperties.bombBlastIntervals - 0.4f)
                    {
                        // Over the last 2 seconds before the blast the ball pulses in five
                        // 0.4-second windows. Growing windows QuadEaseOut from bombScaleMin by 0.6
                        // and play the warning sound once. Shrinking windows ease linearly from
                        // bombScaleMax by -0.6 and rearm the sound. Example: with
                        // bombBlastIntervals 10, growth runs 8 to 8.4, 8.8 to 9.2 and 9.6 to 10,
                        // and shrinking fills the gaps.
                        ball.scale = GBTween.QuadEaseOut(ballBombTime - (ballProperties.bombBlastIntervals - 0.4f), bombScaleMin, 0.6f, bombTimePerScale);

                        if (ballBombDidPlayWarningSound == false)
                        {
                            ballBombDidPlayWarningSound = true;
                            PlaySfx(sfxExplodeWarning01);
                        }
                    }
                    else if (ballBombTime >= ballProperties.bombBlastIntervals - 0.8f)
                    {
                        ball.scale = GBTween.LinearEaseNone(ballBombTime - (ballProperties.bombBlastIntervals - 0.8f), bombScaleMax, -0.6f, bombTimePerScale);
                        ballBombDidPlayWarningSound = false;
                    }
                    else if (ballBombTime >= ballProperties.bombBlastIntervals - 1.2f)
                    {
                        ball.scale = GBTween.QuadEaseOut(ballBombTime - (ballProperties.bombBlastIntervals - 1.2f), bombScaleMin, 0.6f, bombTimePerScale);

                        if (ballBombDidPlayWarningSound == false)
                        {
                            ballBombDidPlayWarningSound = true;
                            PlaySfx(sfxExplodeWarning01);
                        }
                    }
                    else if (ballBombTime >= ballProperties.bombBlastIntervals - 1.6f)
                    {
                        ball.scale = GBTween.LinearEaseNone(ballBombTime - (ballProperties.bombBlastIntervals - 1.6f), bombScaleMax, -0.6f, bombTimePerScale);
                        ballBombDidPlayWarningSound = false;
                    }
                    else
                    {
                        ball.scale = GBTween.QuadEaseOut(ballBombTime - (ballProperties.bombBlastIntervals - 2.0f), bombScaleMin, 0.6f, bombTimePerScale);

                        if (ballBombDidPlayWarningSound == false)
                        {
                            ballBombDidPlayWarningSound = true;
                            PlaySfx(sfxExplodeWarning01);
                        }
                    }
                }
                else if (ball.scale != 1.0f)
                {
                    // Outside the pulse window the scale is restored so a pulse cannot linger.
                    ball.scale = 1.0f;
                }
            }
            else if (ballProperties.isBomb)
            {
                // An inactive bomb ball, or one outside open play, clears the warning flag and
                // restores the normal scale.
                ballBombDidPlayWarningSound = false;

                if (ball.scale != 1.0f)
                {
                    ball.scale = 1.0f;
                }
            }

            if (ballPlayer != null)
            {
                // A carried ball copies the carrier's facing. Its animation speed scale starts at
                // 2.
                ball.Direction = ballPlayer.Direction;
                ballSpeedScale = 2.0f;

                // A diving or holding goalkeeper places the ball from its team's per-direction
                // offset table, used only for directions 0 to 7. An out-of-range direction falls
                // through to the later branches.
                if (ballPlayer.type == GBSprite.types.goalkeeper && ballPlayer.state == GBSprite.states.dive &&
                    ballPlayer.Direction >= 0 && ballPlayer.Direction < 8)
                {
                    ball.pos.x = ballPlayer.pos.x + ballPlayer.team.parentTeam.goalieHoldBallDive[ballPlayer.Direction].x;
                    ball.pos.y = ballPlayer.pos.y + ballPlayer.team.parentTeam.goalieHoldBallDive[ballPlayer.Direction].y;
                    ball.height = ballPlayer.height;

                    validBallSprite = true;
                }
                else if (ballPlayer.type == GBSprite.types.goalkeeper && ballPlayer.state == GBSprite.states.hold &&
                         ballPlayer.Direction >= 0 && ballPlayer.Direction < 8)
                {
                    // Position the ball at the goalkeeper's feet.
                    ball.pos.x = ballPlayer.pos.x + ballPlayer.team.parentTeam.goalieHoldBallStand[ballPlayer.Direction].x;

                    // A standing goalkeeper nudges the ball 1 unit back in y for directions 0 and
                    // 1 and 1 unit forward otherwise. The table's y offset, negated, becomes the
                    // ball's height.
                    if (ballPlayer.Direction == 0 || ballPlayer.Direction == 1)
                    {
                        ball.pos.y = ballPlayer.pos.y - 1.0f;
                    }
                    else
                    {
                        ball.pos.y = ballPlayer.pos.y + 1.0f;
                    }

                    ball.height = -ballPlayer.team.parentTeam.goalieHoldBallStand[ballPlayer.Direction].y;

                    validBallSprite = true;
                }
                else if (ballPlayer.state == GBSprite.states.throw_in &&
                         ballPlayer.Direction >= 0 && ballPlayer.Direction < 8)
                {
                    // Position the ball in the thrower's hands.
                    ball.pos.x = ballPlayer.pos.x + ballPlayer.team.parentTeam.playerThrowInBallStand[ballPlayer.Direction].x;
                    // The ball sits 1 unit further toward the touchline the thrower stands on,
                    // with its height taken from the negated table y offset.
                    if (ballPlayer.pos.y < 0.0f)
                    {
                        ball.pos.y = ballPlayer.pos.y - 1.0f;
                    }
                    else
                    {
                        ball.pos.y = ballPlayer.pos.y + 1.0f;
                    }

                    ball.height = -ballPlayer.team.parentTeam.playerThrowInBallStand[ballPlayer.Direction].y;
                    validBallSprite = true;
                }
                else if (gameState == gameStates.GSTATE_PLAY || gameState == gameStates.GSTATE_PRE_THROW_IN ||
                         gameState == gameStates.GSTATE_PRE_CORNER_KICK)
                {
                    // Dribbling runs in cycles. For maxBallStickTime the stick distance follows a
                    // bell-curve interpolation from minBallStickDistance to a random maximum
                    // between 60 and maxBallStickDistance, chosen once per cycle. During the first
                    // 0.08 seconds the ball also pops to a random height of 10 to 15.
                    ballStuckToPlayer = true;
                    ballStickTime += dt;

                    if (ballStickTime < maxBallStickTime)
                    {
                        if (dynamicBallStickDistanceMax <= 0.0f)
                        {
                            dynamicBallStickDistanceMax = Random.Range(60.0f, maxBallStickDistance);
                        }

                        ballStickDistance = GBUtils.BellCurveInterpolate(ballStickTime / maxBallStickTime);
                        ballStickDistance = GBUtils.Lerp(ballStickDistance, 0.0f, 1.0f, minBallStickDistance, dynamicBallStickDistanceMax);

                        var delayTimeHeight = 0.08f;

                        if (ballStickTime < delayTimeHeight)
                        {
                            if (dynamicBallStickHeightMax <= 0.0f)
                            {
                                dynamicBallStickHeightMax = Random.Range(10.0f, 15.0f);
                            }

                            ball.height = GBUtils.BellCurveInterpolate(ballStickTime / delayTimeHeight);
                            ball.height = GBUtils.Lerp(ball.height, 0.0f, 1.0f, 0.0f, dynamicBallStickHeightMax);
                            ball.gravityTime = 0.0f;

                            // NOTE: Artificially spring up.
                            ball.moveHeight = -40.0f;
                            // Restoring maxBallHeight keeps the pop-up from being clamped by a
                            // lower limit left from earlier play.
                            ball.maxHeight = maxBallHeight;
                        }
                    }
                    else if (ball.height <= 0.0f)
                    {
                        // After the cycle, once the ball has landed, it closes in at half the
                        // carrier's speed. Example: a carrier at 200 pulls it in by 100 per
                        // second. At minBallStickDistance on the ground the cycle resets and fresh
                        // random maxima are chosen.
                        ballStickDistance -= ballPlayer.speed * 0.5f * dt;

                        if (ballStickDistance <= minBallStickDistance)
                        {
                            ballStickDistance = minBallStickDistance;

                            if (ball.height <= 0.0f)
                            {
                                // Reset the stick time to zero unless it ended up midair somehow.
                                ballStickTime = 0;
                                dynamicBallStickDistanceMax = 0.0f;
                                dynamicBallStickHeightMax = 0.0f;
                            }
                        }

                        doBallStick = true;
                    }

                    // The ball sits ahead along the carrier's movement, using the snapped ball
                    // vector for a running mobile control player. When the carrier stands still,
                    // it sits along the facing direction.
                    if (ballPlayer.IsMoving() == true)
                    {
                        if (ballPlayer == controlPlayer && ballPlayer.state == GBSprite.states.run && mobileBuild)
                        {
                            fromVector = ballPlayer.SnapMoveBallVector.normalized;
                        }
                        else
                        {
                            fromVector = ballPlayer.moveVector.normalized;
                        }
                    }
                    else
                    {
                        fromVector = GetVectorFromDirection(ballPlayer.Direction);
                    }

                    ball.pos.x = ballPlayer.pos.x + fromVector.x * ballStickDistance;
                    ball.pos.y = ballPlayer.pos.y + fromVector.y * ballStickDistance;
                }
            }

            if (validBallSprite == false && ballStuckToPlayer == false)
            {
                // Make sure that we have more euler effects now that things have been changed.
                if (ball.IsMoving() == true)
                {
                    if (ball.stickToGround == true)
                    {
                        // A ball that is sticking to the ground is drawn facing opposite to its
                        // movement.
                        ball.Direction = GetDirectionFromVector(-ball.moveVector);
                    }
                    else
                    {
                        ball.Direction = GetDirectionFromVector(ball.moveVector);
                    }

                    ball.pos.x += ball.moveVector.x * ball.speed * dt;
                    ball.pos.y += ball.moveVector.y * ball.speed * dt;

                    // Below twice ballSlowSpeed the animation scale rises from 1 to 4 as the ball
                    // slows. Example: at exactly ballSlowSpeed it is 2.5, which later stretches
                    // the time between spin frames.
                    if (ball.speed < ballSlowSpeed * 2.0f)
                        ballSpeedScale = GBUtils.Lerp(ball.speed, 0.0f, ballSlowSpeed * 2.0f, 4.0f, 1.0f);

                    // Shots at goal use their own slowdown distance and rate instead of the pass
                    // values.
                    float slowdownPassDistance = ballSlowdownPassDistance;
                    float slowdownPassRate = ballSlowdownPassRate;

                    if (WasBallShotAtGoal() == true)
                    {
                        slowdownPassDistance = ballSlowdownShootDistance;
                        slowdownPassRate = ballSlowdownShootRate;
                    }

                    ball.moveDistance += ball.speed * dt;

                    // Deceleration starts only after the ball has travelled the slowdown distance.
                    // Example: a pass at 600 with a rate of 300 stops 2 seconds after passing that
                    // distance.
                    if (ball.moveDistance >= slowdownPassDistance)
                    {
                        ball.speed -= slowdownPassRate * dt;

                        if (ball.speed <= 0.0f)
                        {
                            ball.StopMoving(clearTargetPos: true, clearTargetSprite: true, clearMarkPlayer: true);

                            // When the ball comes to rest, both teams' pass players are cleared,
                            // and so is the ball team if nobody carries the ball.
                            SetPassPlayer(teams[0], null, true);
                            SetPassPlayer(teams[1], null, true);

                            if (ballPlayer == null)
                                SetBallTeam(null);

                            // With automatic switching, an off-screen human control player that is
                            // not a goalkeeper hands control to the human team's nearest healthy
                            // player. That player may be a goalkeeper only when controlGoalkeeper
                            // is CGOALKEEPER_YES or higher. Otherwise the nearest non-goalkeeper
                            // takes control when goalkeeper control is below that level.
                            if (humanTeam != null && controlPlayer != null && controlPlayer.isVisible == false &&
                                GBSettings.switchtype > SwitchPlayerTypes.MANUAL && controlPlayer.type != GBSprite.types.goalkeeper)
                            {
                                if (humanTeam.nearestPlayerToBall != controlPlayer && humanTeam.nearestPlayerToBall != null &&
                                    humanTeam.nearestPlayerToBall.painDelay <= 0.0f && humanTeam.nearestPlayerToBall.state != GBSprite.states.fall &&
                                    (humanTeam.nearestPlayerToBall.type != GBSprite.types.goalkeeper || GBSettings.controlGoalkeeper >= controlGoalkeeperTypes.CGOALKEEPER_YES))
                                {
                                    SetControlPlayer(humanTeam.nearestPlayerToBall);
                                }
                                else if (humanTeam.nearestNonGoalkeeperToBall != controlPlayer && humanTeam.nearestNonGoalkeeperToBall != null &&
                                         humanTeam.nearestNonGoalkeeperToBall.painDelay <= 0.0f && humanTeam.nearestNonGoalkeeperToBall.state != GBSprite.states.fall &&
                                         GBSettings.controlGoalkeeper < controlGoalkeeperTypes.CGOALKEEPER_YES)
                                {
                                    SetControlPlayer(humanTeam.nearestNonGoalkeeperToBall);
                                }
                            }
                        }
                        else
                        {
                            // We could have sniped the pass over the defense and not have the ball hit by anyone.
                            // In this case, we have to cancel the team's pass player if the distance between the receiving
                            // player and the ball starts getting bigger after the ball passes it.  The only downfall to this
                            // system is that if the receiving player turns too fast, then this won't work.
                            if (ballPlayer == null && ballTeam != null && ballTeam.lastPassPlayer != null)
                            {
                                // Tracks the smallest squared distance between the last pass
                                // receiver and the ball. Once the distance exceeds that minimum,
                                // time accumulates, and at 0.3 seconds the ball team is cleared so
                                // nobody keeps waiting for an unreached pass.
                                var diff2 = new Vector2(ballTeam.lastPassPlayer.pos.x - ball.pos.x, ballTeam.lastPassPlayer.pos.y - ball.pos.y);
                                var dist2Sqrd = diff2.sqrMagnitude;

                                if (ballTeam.passPlayerMinBallDistanceSquared < dist2Sqrd)
                                {
                                    ballTeam.passPlayerBallDistanceIncreaseTime += dt;

                                    if (ballTeam.passPlayerBallDistanceIncreaseTime >= 0.3f)
                                    {
                                        // NOTE: Added ballTeam.lastPassPlayer != null since it was null once, but the ball changed teams (from red to yellow), so we didn't catch it in time.
                                        // NOTE: Changed parameter from ballTeam.lastPassPlayer to true to clear the pass player regardless of team.  The only way ballTeam.lastPassPlayer 
                                        // could be non-null would be if the pass play sniped by a player of the other team.
                                        SetBallTeam(null, true);
                                    }
                                }
                                else if (ballTeam.passPlayerMinBallDistanceSquared > dist2Sqrd)
                                {
                                    ballTeam.passPlayerMinBallDistanceSquared = dist2Sqrd;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A loose ball at rest counts as sticking, which keeps the spin animation
                    // branch below from running.
                    doBallStick = true;
                }
            }

            if (validBallSprite == false)
            {
                // Make sure that we update the bounce height as well as adjust for gravity.
                if (ball.moveHeight != 0.0f || ball.height != 0.0f)
                {
                    // A ball held in a goalkeeper's or thrower's hands skips gravity entirely.
                    // Otherwise height integrates like a player's, with gravity scaled by the
                    // ball's gravityScale after any hang time.
                    ball.height += ball.moveHeight * dt;
                    ball.gravityTime -= dt;

                    if (ball.gravityTime <= 0.0f)
                    {
                        ball.gravityTime = 0.0f;
                        ball.moveHeight -= gravity * ballProperties.gravityScale * dt;
                    }

                    // ballMaxHeightReached records the peak of the current flight and resets to 0
                    // on each landing.
                    if (ballMaxHeightReached < ball.height)
                        ballMaxHeightReached = ball.height;

                    if (ball.height > ball.maxHeight)
                    {
                        ball.height = ball.maxHeight;
                        ball.gravityTime = 0.0f;

                        if (ball.moveHeight > 0.0f)
                            ball.moveHeight = 0.0f;

                        // Hitting maxHeight restarts the bounce delay and cancels ground sticking.
                        ball.delayBounceTime = ballProperties.delayBounceMax;
                        ball.stickToGround = false;
                    }
                    else if (ball.height <= 0.0f)
                    {
                        // On landing a moving ball may start to stick to the ground, with a chance
                        // of ballStickToGroundChance per landing while it is not already sticking.
                        if (field.ballStickToGroundChance > 0.0f && ball.stickToGround == false && ball.IsMoving() == true)
                        {
                            ball.stickToGround = Random.Range(0.0f, 1.0f) < field.ballStickToGroundChance;
                        }

                        ball.height = 0.0f;

                        // Stop bouncing.  Only do this if a player holds the ball (since only they can hold it).
                        if (ballPlayer != null)
                        {
                            ball.moveHeight = 0.0f;
                        }
                        else if (ball.stickToGround == false)
                        {
                            // If the ball has bounced enough, then stop trying to bounce it any higher.
                            if (ball.delayBounceTime > 0.0f)
                            {
                                ball.delayBounceTime -= dt;
                            }
                            else
                            {
                                ball.bounceForce *= dynamicBallBounceForceDescreaseScale;
                                ball.moveHeight = ball.bounceForce;
                            }
                        }

                        ballMaxHeightReached = 0.0f;
                    }
                    else if (ball.moveHeight > 0.0f)
                    {
                        // A rising ball restarts the bounce delay and cancels ground sticking.
                        ball.delayBounceTime = ballProperties.delayBounceMax;
                        ball.stickToGround = false;
                    }
                }
            }

            // Test against other permanent objects.
            DoSpriteNetCollide(ball, prevBallPos, prevBallHeight);

            // Walls are tested only on fields that have them, after the net test.
            if (field.hasWalls == true)
            {
                DoSpriteWallCollide(ball);
            }

            // Make sure that we update the animations for any movable object.
            if (ball.animaManager != null)
            {
                // Make sure that the ball is spinning and showing the right direction when it is moving.
                isSizeAdjusting = false;

                // A stationary loose ball switches to the idle animation for its direction. The
                // animation is swapped only when the direction or state changes, and FrameTime is
                // kept across the swap.
                if (ballHasIdleAnimation == true && ballStuckToPlayer == false && ball.IsMoving() == false)
                {
                    isSizeAdjusting = true;

                    if (ballAnimaDirection != ball.Direction || ball.state != GBSprite.states.idle)
                    {
                        var time = ball.animaManager.FrameTime;

                        ballAnimaDirection = ball.Direction;
                        ball.animaManager.SetAnimation(ballIdleAnimaIndex[ballAnimaDirection]);

                        ball.animaManager.FrameTime = time;

                        // Change the state because we are now considered idle.
                        ball.state = GBSprite.states.idle;
                    }
                }
                else if (validBallSprite == false &&
                         doBallStick == false && validBallSprite == false &&
                         gameState != gameStates.GSTATE_KICK_OFF &&
                         gameState != gameStates.GSTATE_CORNER_KICK)
                {
                    // A moving ball, or a carried ball outside its stick phase, uses the spin
                    // animation, except during kick-offs and corner kicks. CurFrameIndex is passed
                    // so the spin keeps its frame across a direction change.
                    isSizeAdjusting = true;

                    if (ballAnimaDirection != ball.Direction || ball.state != GBSprite.states.run)
                    {
                        var time = ball.animaManager.FrameTime;

                        ballAnimaDirection = ball.Direction;
                        ball.animaManager.SetAnimation(ballSpinAnimaIndex[ballAnimaDirection], ball.animaManager.CurFrameIndex);

                        ball.animaManager.FrameTime = time;

                        // Change the state because we left the idle status.
                        ball.state = GBSprite.states.run;
                    }
                }

                if (isSizeAdjusting == true)
                {
                    // The spin animation runs on dt with the spin slowdown applied. The idle
                    // animation runs on dtU, and the idle slowdown replaces the speed scale.
                    if (ball.state == GBSprite.states.run || ballHasIdleAnimation == false)
                    {
                        ball.animaManager.Update(dt);
                        ballSpeedScale *= ballProperties.animationSpinSlowdownScale;
                    }
                    else
                    {
                        ball.animaManager.Update(dtU);
                        ballSpeedScale = ballProperties.animationIdleSlowdownScale;
                    }

                    // Example: a carried ball at scale 2 with a spin slowdown of 1 advances a
                    // frame once FrameTime passes 0.04. The index wraps to 0 after the last frame.
                    if (ball.animaManager.FrameTime > 0.02f * ballSpeedScale)
                    {
                        j = ball.animaManager.CurFrameIndex;
                        j++;

                        if (j >= ball.animaManager.CurAnimaFrameCount)
                        {
                            j = 0;
                            ball.animaManager.SetFrame(j);
                        }
                        else
                        {
                            ball.animaManager.SetFrame(j);
                        }
                    }
                }
            }

            // Test to see if we went into the goal.
            ballNetPos = new Vector3(ball.pos.x, ball.height, ball.pos.y);

            // A goal needs open play, a ball that entered the goal area this frame, and a 3D
            // position (x, height, y) inside the goal bounds. The left area scores for rightTeam
            // and the right area for leftTeam.
            if (field.goalArea[0].Contains(ball.pos) == true)
            {
                if (gameState == gameStates.GSTATE_PLAY && inLeftGoalNetXYArea == false && field.goalAreaBounds[0].Contains(ballNetPos) == true)
                {
                    ScoreGoal(rightTeam);
                }
            }
            else if (field.goalArea[1].Contains(ball.pos) == true)
            {
                if (gameState == gameStates.GSTATE_PLAY && inRightGoalNetXYArea == false && field.goalAreaBounds[1].Contains(ballNetPos) == true)
                {
                    ScoreGoal(leftTeam);
                }
            }

            // Test to see if the ball went out of bounds.
            if (gameState == gameStates.GSTATE_PLAY && delayBallOutTestTime <= 0.0f)
            {
                // Leaving the play area in x leads to a corner-kick setup, unless a diving player
                // holds the ball. Leaving in y leads to a throw-in. The playArea x and y edges
                // count as inside, and the far edges as outside.
                if (field.playArea.Contains(ball.pos) == false)
                {
                    ballOutPosition = ball.pos;
                    ballOutMarkerPosition = ballOutPosition;
                    ballOutMarkerHeight = 0.0f;

                    if (ball.pos.x < field.playArea.x || ball.pos.x >= field.playArea.x + field.playArea.width)
                    {
                        if (ballPlayer == null || ballPlayer.state != GBSprite.states.dive)
                        {
                            // The marker is clamped to the goal line. If the ball went out inside
                            // a goal area, the marker is raised to the top of the net.
                            if (ballOutMarkerPosition.x < field.playArea.x)
                            {
                                ballOutMarkerPosition.x = field.playArea.x;
                                if (field.goalArea[0].Contains(ballOutPosition) == true)
                                {
                                    ballOutMarkerHeight = field.topOfNetHeight;
                                }
                            }
                            else if (ballOutMarkerPosition.x >= field.playArea.x + field.playArea.width)
                            {
                                ballOutMarkerPosition.x = field.playArea.x + field.playArea.width;

                                if (field.goalArea[1].Contains(ballOutPosition) == true)
                                {
                                    ballOutMarkerHeight = field.topOfNetHeight;
                                }
                            }

                            SetGameState(gameStates.GSTATE_PRE_CORNER_KICK);
                          
                            if (ccp == true)
                            {
                                SoundManager.PlaySFX(new GameObject(), "Whistle - foul", false);
                            }
                        }
                    }
                    else
                    {
                        // The marker is clamped to the touchline the ball crossed.
                        if (ballOutMarkerPosition.y < field.playArea.y)
                        {
                            ballOutMarkerPosition.y = field.playArea.y;
                        }
                        else if (ballOutMarkerPosition.y >= field.playArea.y + field.playArea.height)
                        {
                            ballOutMarkerPosition.y = field.playArea.y + field.playArea.height;
                        }

                        SetGameState(gameStates.GSTATE_PRE_THROW_IN);

                        if (ccp == true)
                        {
                            SoundManager.PlaySFX(new GameObject(), "Whistle - foul", false);
                        }
                    }
                }
            }

            // The ball shadow shrinks from 0.6 on the ground to 0.36 at 150 height.
            ball.shadowScale = GBUtils.Lerp(ball.height, 0.0f, 150.0f, 0.6f, 0.36f) * ballProperties.shadowScale;
            // Updates the ball's zone, in the same way as each player's zone at the end of the
            // player loop.
            UpdatePlayerZone(ball, false, dtU);

            if (particleManager != null && particleManager.fireball != null)
            {
                // The fireball shows only for a shot at goal still faster than ballSlowSpeed that
                // has not bounced off the net or a goalkeeper. It is placed at the ball sprite's
                // centre using Size and Pivot[0], and it hides the normal ball.
                if (ball.speed > ballSlowSpeed && ballBounceOffNetOrGoalkeeper == false && WasBallShotAtGoal() == true)
                {
                    particleManager.fireball.pos.x = ball.pos.x + (ballProperties.Size.x / 2.0f) - ballProperties.Pivot[0].x;
                    particleManager.fireball.pos.y = ball.pos.y + (ballProperties.Size.y / 2.0f) - ballProperties.Pivot[0].y;
                    particleManager.fireball.height = ball.height;
                    particleManager.fireball.angle = GBUtils.GetAngleFromVector(ball.moveVector);

                    if (particleManager.fireball.animaManager != null)
                    {
                        if (particleManager.fireball.animaManager.IsPlaying == false)
                        {
                            particleManager.fireball.animaManager.Play(0.1f, 0);
                        }

                        particleManager.fireball.animaManager.Update(dtU);
                    }

                    particleManager.fireball.renderMe = true;
                    ball.renderMe = false;

                    particleManager.fireball.scale = ballProperties.fireballScale * ball.scale;

                    // Trail particles spawn only when delayFireballTrail has run out, and a
                    // successful spawn resets it to 0.08.
                    if (particleManager.delayFireballTrail <= 0.0f)
                    {
                        var particle = particleManager.SpawnParticle(
                            GBParticleManager.particleTypes.fireballTrail,
                            true,
                            particleManager.fireball.pos,
                            particleManager.fireball.height,
                            particleManager.fireball.angle,
                            ballBounceOffNetOrGoalkeeper == true ? 0.0f : GBParticleManager.fireballTrailLifeSpan,
                            1.0f * ballProperties.fireballScale * ball.scale,
                            0.2f * ballProperties.fireballScale * ball.scale,
                            0.2f,
                            0.3f,
                            Color.white);

                        if (particle != null)
                        {
                            if (particle.sprite != null && particle.sprite.animaManager != null)
                            {
                                // The trail animation is played with fireballTrailLifeSpan divided
                                // by its frame count, so the whole animation fits the particle's
                                // lifespan.
                                particle.sprite.animaManager.Play(GBParticleManager.fireballTrailLifeSpan / particle.sprite.animaManager.CurAnima.frames.Count, -1);
                            }

                            particleManager.delayFireballTrail = 0.08f;
                        }
                    }
                }
                else
                {
                    // Otherwise the fireball is hidden and stopped, and the ball is drawn again.
                    if (particleManager.fireball.animaManager != null)
                    {
                        particleManager.fireball.animaManager.Stop();
                    }

                    particleManager.fireball.renderMe = false;
                    ball.renderMe = true;
                }
            }
        }

        // Do the updates of objects that we did not previously do.
        if (markerOut != null)
        {
            // The out marker shows only in the pre-corner and pre-throw-in states. A marker raised
            // to the net top gets the extra addAboveNetSortZ sort height.
            if ((gameState == gameStates.GSTATE_PRE_CORNER_KICK || gameState == gameStates.GSTATE_PRE_THROW_IN) && ballOutMarkerHeight <= 0.0f)
            {
                markerOut.pos = ballOutMarkerPosition;
                markerOut.height = ballOutMarkerHeight;
                markerOutAddSortHeight = 0.0f;
                markerOut.renderMe = true;
            }
            else if ((gameState == gameStates.GSTATE_PRE_CORNER_KICK || gameState == gameStates.GSTATE_PRE_THROW_IN) && ballOutMarkerHeight > 0.0f)
            {
                markerOut.pos = ballOutMarkerPosition;
                markerOut.height = ballOutMarkerHeight;
                markerOutAddSortHeight = addAboveNetSortZ;
                markerOut.renderMe = true;
            }
            else
            {
                markerOutAddSortHeight = 0.0f;
                markerOut.renderMe = false;
            }
        }

        if (particleManager != null)
            particleManager.Update(dtU, dt);

        // The camera follows only when ccp is true.
        if (ccp == true)
            UpdateCamera(dt, false);

        // Sorting runs last, so draw order reflects every position and height change made in this
        // call.
        SortSprites(dtU);
    }
}
