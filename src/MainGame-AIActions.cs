/*
 * AI action routines for computer-controlled players: each takes one player sprite and decides
 * whether to pass, shoot, side-step, chase the loose ball or its carrier, mark an opponent or run
 * to an open spot. Most return true when the action was started or is still in progress, so the
 * caller can stop trying further actions that frame. Movement is issued through SetTargetPosition,
 * SetTargetSprite or MarkPlayer, and a per-player timer or flag is armed so the same choice is not
 * remade every frame. Team-level fields (ballPredator, ballerPredator, passPlayer, predictPass,
 * delayShootingTime) and game-level ones (ball, ballPlayer, controlPlayer, field) are shared
 * across these routines. Direction comes from team.playDirection: positive attacks toward +x, and
 * for the other side zone indices are mirrored using 8.
 */
using UnityEngine;

public partial class MainGame : MonoBehaviour
{
    void AiSelectSpotInGoalkeeperArea(GBSprite ai, Rect area)
    {
        Vector2 target;
        float maxDist = 50.0f;       // 50.0f
        float border = 60.0f;

        // The x coordinate is drawn uniformly across the whole area width and never depends on the
        // ball.
        target.x = Random.Range(area.x, area.x + area.width);

        // With a scale of 1 or more the goalkeeper follows the ball's y, clamped to stay border
        // units inside the area. Example: area.y=0, height=400, ball.y=20 gives target.y=60, then
        // the jitter below moves it anywhere in 10..110.
        if(ai.team.aiGoalieAreaCentreRadiusScale >= 1.0f)
        {
            if(ball.pos.y < area.y + border)
            {
                target.y = area.y + border;
            }
            else if(ball.pos.y > area.y + area.height - border)
            {
                target.y = area.y + area.height - border;
            }
            else
            {
                target.y = ball.pos.y;
            }
        }
        else
        {
            // With a smaller scale the keeper stays around the area's vertical centre. The allowed
            // range shrinks with the scale: height 400 and scale 0.5 give (200-60)*0.5=70, so the
            // ball's y is clamped to 130..270.
            target.y = area.y + area.height / 2;
            maxDist = (area.height / 2 - border) * ai.team.aiGoalieAreaCentreRadiusScale;

            if(ball.pos.y < target.y - maxDist)
            {
                target.y = target.y - maxDist;
            }
            else if(ball.pos.y > target.y + maxDist)
            {
                target.y = target.y + maxDist;
            }
            else
            {
                target.y = ball.pos.y;
            }

            // maxDist is reused as the jitter size, so this branch gets only ±5 of random y
            // offset, compared with ±50 in the ball-tracking branch.
            maxDist = 5.0f;
        }

        target.y += Random.Range(-maxDist, maxDist);

        ai.SetTargetPosition(true, target, 5.0f, 10.0f);
    }

    bool AiRunToOpenSpotBetweenZonesInRowIfOpponentClose(GBSprite ai, int zoneStart, int zoneEnd, int row)
    {
        // Once the flag has been set by a successful run, later calls report the action as ongoing
        // without searching again or checking opponents.
        if(ai.aiRunningToOpenSpotFromPredator == true) return true;

        GBSprite nearestOpponent = null;
        float oppDist = AiGetOpponentDistance(ai, true, out nearestOpponent);

        // When there is no marker and no opponent is found, the distance is the 10000 sentinel,
        // which only passes this test if markDistanceTooClose is that large.
        if(oppDist <= ai.team.markDistanceTooClose)
        {
            if(AiRunToOpenSpotBetweenZonesInRow(ai, zoneStart, zoneEnd, row) == true)
            {
                // The player's own marker is stopped so it does not simply follow the runner to
                // the new spot.
                if(ai.markedByPlayer != null)
                {
                    ai.markedByPlayer.targetSpriteUpdateDirectionTime = 1.0f;
                    ai.markedByPlayer.StopMoving(true, true, false);
                }

                ai.aiRunningToOpenSpotFromPredator = true;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the distance to the player's marker if it has one, which takes precedence over any
    /// nearer opponent. Otherwise, when asked, it returns the distance to the nearest opposing
    /// player. The out parameter is null and the result is 10000 when neither exists.
    /// </summary>
    float AiGetOpponentDistance(GBSprite ai, bool getNearestPlayerIfNotMarked, out GBSprite getNearestOpponent)
    {
        getNearestOpponent = null;

        float oppDist = 10000.0f;

        if(ai.markedByPlayer != null)
        {
            oppDist = ai.DistanceToSprite(ai.markedByPlayer);
            getNearestOpponent = ai.markedByPlayer;
        }
        else if(getNearestPlayerIfNotMarked == true)
        {
            GBSprite nearestOpponent = GetNearestSprite(ai.otherTeam.players, ai, null, null, -1.0f, false, -1, -1, null, false, false);

            if(nearestOpponent != null)
            {
                oppDist = ai.DistanceToSprite(nearestOpponent);
                getNearestOpponent = nearestOpponent;
            }
        }

        return oppDist;
    }

    bool AiPassIfOpponentClose(GBSprite ai)
    {
        // The player must have held the ball for at least aiHoldBallBeforePassTime before a
        // pressure pass is considered.
        if(ai.haveBallTime < ai.team.aiHoldBallBeforePassTime) return false;

        GBSprite nearestOpponent;
        float oppDist = AiGetOpponentDistance(ai, true, out nearestOpponent);

        if(oppDist <= ai.team.markDistanceTooClose)
        {
            // Against an AI opponent any close player triggers the pass. Against a
            // human-controlled team it fires only when the close opponent is the player the human
            // currently controls.
            if(ai.otherTeam.isHumanControlled == false || (nearestOpponent != null && nearestOpponent == controlPlayer))
            {
                return AiPass(ai, false, ai.team.ballerAlwaysPassesForward, true);
            }
        }

        return false;
    }

    bool AiPassIfRanLongDistance(GBSprite ai)
    {
        // This is a plain hold-time limit. It triggers a pass once haveBallTime exceeds
        // aiPassIfHadBallTooLongTime, whatever the distance run.
        if(ai.haveBallTime > ai.team.aiPassIfHadBallTooLongTime)
        {
            return AiPass(ai, false, ai.team.ballerAlwaysPassesForward, true);
        }

        return false;
    }

    bool AiPassIfOpponentSlides(GBSprite ai)
    {
        // Squared distances are compared to avoid a square root. A pass happens only after the
        // minimum hold time and while a sliding opponent is targeting this player within range.
        if(ai.haveBallTime >= ai.team.aiHoldBallBeforePassTime && ai.ballerSlideTarget != null && ai.DistanceToSpriteSquared(ai.ballerSlideTarget) < ai.team.aiPassIfOpponentSlideDistanceSquared)
        {
            return AiPass(ai, false, ai.team.ballerAlwaysPassesForward, true);
        }

        return false;
    }

    bool AiSideStep(GBSprite ai)
    {
        // A side-step in progress is reported as still active until sideStepTime runs out.
        if(ai.sideStepTime > 0.0f) return true;
        // After a side-step, delaySideStepTime acts as a cooldown during which no new one starts.
        if(ai.delaySideStepTime > 0.0f) return false;

        if(ai.ballerSlideTarget != null)
        {
            // The side-step happens only when the team's dynamic value does not exceed
            // chanceSideStep. A slide that began close doubles that value, which makes a dodge
            // less likely. Example: dynamic 30 and chance 50 side-steps, but a close start makes
            // it 60 > 50, so it does not.
            float dynChanceSideStep = ai.team.dynamicChanceSideStep;

            if(ai.ballerSlideTarget.slideSqrDistanceAtStart < sideStepReduceChanceSqrDistance)
            {
                dynChanceSideStep *= 2.0f;
            }

            if(dynChanceSideStep > ai.team.chanceSideStep) return false;

            // d points from the sliding opponent to this player, so the two rotations below give
            // escape directions angled 70 degrees to either side of straight away.
            Vector2 d = ai.pos - ai.ballerSlideTarget.pos;

            if(d.sqrMagnitude > 28900.0f * 28900.0f) return false;

            d.Normalize();

            Vector2 sd1 = GBUtils.RotateVector(d, -70.0f);
            Vector2 sd2 = GBUtils.RotateVector(d, 70.0f);

            // Near the lower or upper edge of the play area the rotation is picked from the sign
            // of d.x, and the two edges use opposite picks. This makes the choice depend on which
            // side the slider comes from.
            if(ai.pos.y <= field.playArea.y + sideStepDistance * 1.5f)
            {
                // close to bottom
                if(d.x > 0.0f)
                {
                    d = sd2;
                }
                else
                {
                    d = sd1;
                }
            }
            else if(ai.pos.y >= field.playArea.y + field.playArea.height - sideStepDistance * 1.5f)
            {
                // close to top
                if(d.x > 0.0f)
                {
                    d = sd1;
                }
                else
                {
                    d = sd2;
                }
            }
            else
            {
                // Away from the edges, 80% of the time the rotation is picked from d.y and the
                // team's play direction, with the mapping swapped for the other direction. The
                // other 20% is a coin flip between the two rotations.
                if(UnityEngine.Random.Range(0, 100) < 80)
                {
                    if(ai.team.playDirection > 0.0f)
                    {
                        if(d.y < 0.0f)
                        {
                            d = sd2;
                        }
                        else
                        {
                            d = sd1;
                        }
                    }
                    else
                    {
                        if(d.y < 0.0f)
                        {
                            d = sd1;
                        }
                        else
                        {
                            d = sd2;
                        }
                    }
                }
                else
                {
                    if(UnityEngine.Random.Range(0, 100) < 50)
                    {
                        d = sd1;
                    }
                    else
                    {
                        d = sd2;
                    }
                }
            }

            // The target is one sideStepDistance along the chosen unit direction. Both the active
            // time and the cooldown restart here.
            ai.SetTargetPosition(true, ai.pos + (d * sideStepDistance), 1.0f, 2.0f);
            ai.sideStepTime = sideStepTimeMax;
            ai.delaySideStepTime = delaySideStepTimeMax;
            return true;
        }

        return false;
    }

    bool AiPass(GBSprite ai, bool setControlPlayer, bool passForward, bool predictPass)
    {
        GBSprite potPasPlayer;

        // During open play, with aiPassToForemost set, the team's foremost player is preferred as
        // long as it is not the passer, is not in pain and is not falling. The second foremost is
        // the fallback under the same conditions.
        if(gameState == gameStates.GSTATE_PLAY && ai.aiPassToForemost == true &&
                 ai != ai.team.foremostPlayer &&
                 ai.team.foremostPlayer.painDelay <= 0.0f &&
                 ai.team.foremostPlayer.state != GBSprite.states.fall)
        {
            potPasPlayer = ai.team.foremostPlayer;
        }
        else if(gameState == gameStates.GSTATE_PLAY && ai.aiPassToForemost == true &&
                 ai != ai.team.secondForemostPlayer &&
                 ai.team.secondForemostPlayer != null &&
                 ai.team.secondForemostPlayer.painDelay <= 0.0f &&
                 ai.team.secondForemostPlayer.state != GBSprite.states.fall)
        {
            potPasPlayer = ai.team.secondForemostPlayer;
        }
        else
        {
            // Otherwise a receiver comes from GetPotentialPassPlayer, with the team goalkeeper
            // passed as an argument only at kick-off.
            potPasPlayer = GetPotentialPassPlayer(ai, gameState == gameStates.GSTATE_KICK_OFF ? ai.team.goalkeeper : null, null, -1.0f, passToMinLastTimeHadBall, passForward);
        }

        if(potPasPlayer != null)
        {
            // By default the pass goes to the receiver's current position. It is moved ahead only
            // if prediction applies below.
            Vector3 passPos = (Vector3)potPasPlayer.pos;
            bool passPosIsPredicted = false;

            if(predictPass == true && Random.Range(0.0f, 1.0f) < ai.team.chancePredictPass)
            {
                float dist = ai.DistanceToSprite(potPasPlayer);

                // Leading passes are only made by AI-controlled teams, beyond
                // predictPassValidDistance, and when passer and receiver are more than 60 units
                // apart vertically.
                if(ai.team.isHumanControlled == false && dist > predictPassValidDistance && Mathf.Abs(ai.pos.y - potPasPlayer.pos.y) > 60.0f)
                {
                    // The passer-receiver distance is remapped by GBUtils.Lerp with the 50..600
                    // and 100..350 ranges. The result is used as the forward lead along x.
                    dist = GBUtils.Lerp(dist, 50.0f, 600.0f, 100.0f, 350.0f);

                    // The lead is added in the attacking direction and clamped at
                    // maxPotentialPassX (or minPotentialPassX). Example: receiver x=300, lead 200,
                    // max 400 gives passPos.x=400. No lead is applied if the receiver is already
                    // at or past the limit.
                    if(ai.team.playDirection > 0.0f && potPasPlayer.pos.x < maxPotentialPassX)
                    {
                        passPos.x += dist;
                        if(passPos.x > maxPotentialPassX) passPos.x = maxPotentialPassX;
                        passPosIsPredicted = true;
                    }
                    else if(ai.team.playDirection <= 0.0f && potPasPlayer.pos.x > minPotentialPassX)
                    {
                        passPos.x -= dist;
                        if(passPos.x < minPotentialPassX) passPos.x = minPotentialPassX;
                        passPosIsPredicted = true;
                    }
                }
            }

            PassBall(ai, passPos, GBSprite.ballForces.kick_pass);
            // The receiver is recorded as the team's pass player.
            // AiWaitForPassedBallIfPlayerIsReceiver and AiPredictPassPreyOnBall both depend on
            // this.
            SetPassPlayer(ai.team, potPasPlayer, true);

            // When asked, control of the opposing side is handed to whichever of their players is
            // nearest the ball.
            if(setControlPlayer == true) MakeNearestPlayerToBallTheControlPlayer(ai.otherTeam);

            // For a leading pass the receiver is sent to the predicted point. team.predictPass is
            // set so AiPredictPassPreyOnBall lets that receiver chase the ball once it arrives.
            if(passPosIsPredicted == true)
            {
                potPasPlayer.SetTargetPosition(true, passPos, 1.0f, 2.0f);
                ai.team.predictPass = true;
            }

            return true;
        }

        return false;
    }

    bool AiShootIfCloseToGoal(GBSprite ai)
    {
        // A shot is tried only once the player is past the team's aiShootPastZone.
        if(PlayerPastZone(ai, ai.team.aiShootPastZone, null, false) == true)
        {
            return AiShoot(ai);
        }

        return false;
    }

    bool AiShoot(GBSprite ai)
    {
        if(ai.team.delayShootingTime > 0.0f) return false;

        // The shooting cooldown is re-armed before checking whether a shot is possible, so a
        // rejected attempt also delays the next one by a random aiShootDelayMin..aiShootDelayMax.
        ai.team.delayShootingTime = Random.Range(ai.team.aiShootDelayMin, ai.team.aiShootDelayMax);

        Vector2 target;
        GBSprite.ballForces f = CanShootToGoal(ai, out target, false, ai.team.aiIgnoreFacingAngleWhenShooting, false, false, false);

        if(f != GBSprite.ballForces.invalid)
        {
            ShootBall(ai, target, f);
            return true;
        }

        return false;
    }

    bool AiRunToOpenSpotBetweenZonesInRow(GBSprite ai, int zoneStart, int zoneEnd, int row)
    {
        // The 1-second timer set on success stops the search from rerunning every frame.
        if(ai.aiRunToOpenSpotBetweenZonesInRowTimer <= 0.0f)
        {
            Rect r = field.GetRowRect(row);
            Rect zr1, zr2;

            // For a team playing toward -x the zone range is mirrored and swapped, so zr1 stays
            // the leftmost zone. Example: zones 2..4 become 8-4-1=3 and 8-2-1=5.
            if(ai.team.playDirection > 0.0f)
            {
                zr1 = field.GetZoneRect(zoneStart);
                zr2 = field.GetZoneRect(zoneEnd);
            }
            else
            {
                zr1 = field.GetZoneRect(8 - zoneEnd - 1);
                zr2 = field.GetZoneRect(8 - zoneStart - 1);
            }

            // The row rectangle is narrowed horizontally to span from the left edge of zr1 to the
            // right edge of zr2.
            r.x = zr1.x;
            r.width = zr2.x + zr2.width - zr1.x;

            GBField.GBGridSearchData spotData = field.FindOpenGridInRect(r, 3, 3, 1, 2);

            // If no grid is found, or the found grid has a positive weight, the search is repeated
            // with the second and then the third parameter set. Only a grid with weight 0 or less
            // is accepted.
            if((spotData == null || spotData.grid == null || spotData.gridWeight > 0))
            {
                spotData = field.FindOpenGridInRect(r, 2, 2, 1, 1);

                if((spotData == null || spotData.grid == null || spotData.gridWeight > 0))
                {
                    spotData = field.FindOpenGridInRect(r, 1, 1, 1, 1);
                }
            }

            if(spotData != null && spotData.grid != null && spotData.gridWeight <= 0)
            {
                AiSelectPointInGrid(ai, spotData.grid, 0.0f);
                ai.aiRunToOpenSpotBetweenZonesInRowTimer = 1.0f;
                // The current ballChangePlayerCounter is stored on the player when the run starts.
                ai.aiTrackBallChangePlayerCounter = ballChangePlayerCounter;
                return true;
            }
        }

        return false;
    }

    bool AiRunToOpenSpotBetweenZonesInRowIfGoalkeeperHoldsBall(GBSprite ai, int zoneStart, int zoneEnd, int row)
    {
        // The player only repositions after the goalkeeper has held the ball for more than 0.1 s,
        // and only while it is standing still, so a run already underway is not replaced.
        if(IsGoalkeeperHoldingTheBall(ai) == true && ballPlayer.haveBallTime > 0.1f)
        {
            if(ai.IsMoving() == false)
            {
                if(AiRunToOpenSpotBetweenZonesInRow(ai, zoneStart, zoneEnd, row) == true)
                {
                    return true;
                }
            }
        }

        return false;
    }

    bool AiBallPredatorTakingTooLong(GBSprite ai)
    {
        if(ai.team.ballPredator == ai)
        {
            // only stop predator if more than one player can prey on the ball or prey time is exceeded
            if(ai.team.nearestUnhurtAiPlayerToBall != ai || ai.state == GBSprite.states.fall)
            {
                if(ai.team.ballPredatorTime > ai.team.switchBallPredatorTime ||
                    ball.speed < ballSlowSpeed * ai.team.scaleDetectSlowBall ||
                    ai.state == GBSprite.states.fall)
                {
                    StopBallPredator(ai.team);
                    // Clearing the delay lets AiPreyOnBall assign a new predator right away, since
                    // that method requires ballPredatorDelayTime to be zero or less.
                    ai.team.ballPredatorDelayTime = 0.0f;
                    return true;
                }
            }
        }

        return false;
    }

    bool AiPredictPassPreyOnBall(GBSprite ai)
    {
        // This applies only to the receiver of a predicted pass, and only after it has stopped
        // heading to its target position. If it is already chasing the ball, the action counts as
        // ongoing.
        if(ai.team.predictPass == false || ai != ai.team.passPlayer || ai.gotoTargetPos == true) return false;
        if(ai.targetSprite == ball) return true;
        return AiPreyOnBall(ai);
    }

    bool AiPreyOnBall(GBSprite ai)
    {
        // Chasing the loose ball needs no carrier, no current predator, an expired predator delay,
        // and this player being the team's nearest unhurt player to the ball.
        if(ballPlayer == null)
        {
            if(ai.team.ballPredator == null && ai.team.ballPredatorDelayTime <= 0.0f)
            {
                // if no predator on the ball and predator is not stunned

                if(ai.team.nearestUnhurtAiPlayerToBall == ai)
                {
                    // Any previous predator is cleared and this player's movement is reset before
                    // it is told to follow the ball sprite.
                    StopBallPredator(ai.team);
                    ai.StopMoving(true, true, true);
                    ai.team.ballPredator = ai;
                    ai.team.ballPredatorTime = 0.0f;
                    // A 2-second ballPredatorDelayTime is set when a new predator starts.
                    ai.team.ballPredatorDelayTime = 2.0f;
                    ai.SetTargetSprite(ball, 5.0f, 10.0f);
                    return true;
                }
            }
        }

        return false;
    }

    // only permit one ballerPredator to remain for some time
    bool AiBallerPredatorTakingTooLong(GBSprite ai)
    {
        if(ai.team.ballerPredator == ai)
        {
            // only stop predator if more than one player can prey on the ball or prey time is exceeded
            if(ai.team.nearestUnhurtAiPlayerToBall != ai || ai.state == GBSprite.states.fall)
            {
                // only stop predator if more than one player can prey on the ball or prey time is exceeded
                if(ai.team.ballerPredatorTime > ai.team.switchBallerPredatorTime ||
                    ai.state == GBSprite.states.fall)
                {
                    StopBallerPredator(ai.team);
                    // With the delay cleared, AiPreyOnBaller can pick a new chaser on the next
                    // check.
                    ai.team.ballerPredatorDelayTime = 0.0f;
                    return true;
                }
            }
        }

        return false;
    }

    bool AiPreyOnBaller(GBSprite ai)
    {
        if(ballPlayer != null)
        {
            if(ai.team.nearestUnhurtAiPlayerToBall == ai && ai.team.ballerPredatorDelayTime <= 0.0f)
            {
                // An existing chaser is replaced only once it has stopped moving. This keeps the
                // chase from switching between players while one is still running.
                if(ai.team.ballerPredator == null || ai.team.ballerPredator.IsMoving() == false)
                {
                    AiMakeBallerPredator(ai);
                    return true;
                }
            }
        }

        return false;
    }

    void AiMakeBallerPredator(GBSprite ai)
    {
        // Only a carrier from the other team is chased. Any player already marking the carrier is
        // released first, so this player becomes its only marker.
        if(ballPlayer != null && ballPlayer.team != ai.team)
        {
            StopBallerPredator(ai.team);
            ai.StopMoving(true, true, true);

            if(ballPlayer.markedByPlayer != null)
            {
                ballPlayer.markedByPlayer.MarkPlayer(null);
            }
            ai.MarkPlayer(ballPlayer, 100.0f, 150.0f);
            ai.team.ballerPredator = ai;
            ai.team.ballerPredatorTime = 0.0f;
            // The 1-second delay blocks AiPreyOnBaller from choosing another chaser straight away.
            ai.team.ballerPredatorDelayTime = 1.0f;
        }
    }

    bool AiWaitForPassedBallIfPlayerIsReceiver(GBSprite ai)
    {
        // Returning true while this player is the team's pass receiver keeps the caller from
        // giving it any other action while the ball travels.
        if(ai.team.passPlayer == ai)
        {
            return true;
        }

        return false;
    }

    bool AiBeforeHalfWay(GBSprite ai, bool immediate)
    {
        // Without a zone, or when an immediate answer is asked for, x=0 is used as the halfway
        // line. x exactly 0 counts as past halfway for a team playing toward +x. Otherwise zones
        // below 4 count as the team's own half.
        if(ai.zone == -1 || immediate == true)
        {
            if(ai.team.playDirection > 0.0f && ai.pos.x < 0.0f ||
            ai.team.playDirection < 0.0f && ai.pos.x >= 0.0f)
            {
                return true;
            }
        }
        else
        {
            if(ai.team.playDirection > 0.0f && ai.zone < 4 ||
            ai.team.playDirection < 0.0f && ai.zone >= 4)
            {
                return true;
            }
        }

        return false;
    }

    bool AiBallBeforeHalfWay(GBTeam team)
    {
        // Uses the same rule as AiBallPastHalfWay with the conditions inverted. For any nonzero
        // play direction exactly one of the two returns true. With a direction of 0 both return
        // false.
        if(ball.zone == -1)
        {
            if(team.playDirection > 0.0f && ball.pos.x < 0.0f ||
            team.playDirection < 0.0f && ball.pos.x >= 0.0f)
            {
                return true;
            }
        }
        else
        {
            if(team.playDirection > 0.0f && ball.zone < 4 ||
            team.playDirection < 0.0f && ball.zone >= 4)
            {
                return true;
            }
        }
        return false;
    }
    bool AiBallPastHalfWay(GBTeam team)
    {
        if(ball.zone == -1)
        {
            if(team.playDirection > 0.0f && ball.pos.x >= 0.0f ||
            team.playDirection < 0.0f && ball.pos.x < 0.0f)
            {
                return true;
            }
        }
        else
        {
            if(team.playDirection > 0.0f && ball.zone >= 4 ||
            team.playDirection < 0.0f && ball.zone < 4)
            {
                return true;
            }
        }
        return false;
    }

    bool AiBallPastZone(GBTeam team, int zone)
    {
        // The zone is converted by field.ConvertZone and then mirrored with 8 for a team playing
        // toward -x. Example: cz=6 means zone 6 or higher going right, or zone below 2 going left.
        int cz = field.ConvertZone(zone);

        if(team.playDirection > 0.0f && ball.zone >= cz ||
        team.playDirection < 0.0f && ball.zone < 8 - cz)
        {
            return true;
        }

        return false;
    }

    bool AiBallBeforeZone(GBTeam team, int zone)
    {
        // This is the complement of AiBallPastZone for the same converted zone and any nonzero
        // play direction.
        int cz = field.ConvertZone(zone);

        if(team.playDirection > 0.0f && ball.zone < cz ||
        team.playDirection < 0.0f && ball.zone >= 8 - cz)
        {
            return true;
        }

        return false;
    }

    bool AiRunUpDownToOpenSpotIfTooCloseToBaller(GBSprite ai)
    {
        GBTeam team = ai.team;

        // This runs only while someone carries the ball, the player is within
        // aiTooCloseToBallerDist of it, and the 3-second cooldown has expired.
        if(ballPlayer != null && ai.aiTooCloseToBallerTimer <= 0.0f && ai.DistanceToSprite(ball) < aiTooCloseToBallerDist)
        {
            GBField.GBGrid spotGrid;

            int directionY;
            int directionX;

            // The search steps one grid away from the ball vertically and then looks up to 10
            // grids further in that direction.
            if(ai.pos.y < ball.pos.y)
            {
                directionY = -1;
            }
            else
            {
                directionY = 1;
            }

            spotGrid = field.FindFirstOpenGridInColumn(field.GetGrid(ai.grid.x, ai.grid.y + directionY), directionY, 10);
            if(spotGrid != null)
            {
                AiSelectPointInGrid(ai, spotGrid, team.playDirection);
                ai.aiTooCloseToBallerTimer = 3.0f;
                return true;
            }

            // If nothing opens vertically, a horizontal search away from the ball looks up to 2
            // grids, and the point is picked with no direction preference.
            if(ai.pos.x < ball.pos.x)
            {
                directionX = -1;
            }
            else
            {
                directionX = 1;
            }

            spotGrid = field.FindFirstOpenGridInRow(field.GetGrid(ai.grid.x + directionX, ai.grid.y), directionX, 2);
            if(spotGrid != null)
            {
                AiSelectPointInGrid(ai, spotGrid, 0.0f);
                ai.aiTooCloseToBallerTimer = 3.0f;
                return true;
            }
        }

        return false;
    }

    bool AiFindOpenSpotAheadAndCloseToBall(GBSprite ai)
    {
        if(ai.aiForwardFindOpenSpotTimer <= 0.0f)
        {
            // The search looks forward from the ball's position within radii 250..500. On success
            // the next forward search waits a random 2.5..4.0 s.
            if(AiFindOpenSpotInDirection(ai, ai.team.playDirection, ball.pos, 250.0f, 500.0f, false))
            {
                ai.aiForwardFindOpenSpotTimer = 2.5f + UnityEngine.Random.Range(0.0f, 1.5f);
                ai.aiTrackBallChangePlayerCounter = ballChangePlayerCounter;
                return true;
            }
        }

        return false;
    }

    bool AiFindOpenSpotBehindAndCloseToBall(GBSprite ai)
    {
        if(ai.aiBackwardFindOpenSpotTimer <= 0.0f)
        {
            // This mirrors the forward search but looks backward with a larger 300 minimum radius.
            if(AiFindOpenSpotInDirection(ai, -ai.team.playDirection, ball.pos, 300.0f, 500.0f, false))
            {
                ai.aiBackwardFindOpenSpotTimer = 2.5f + UnityEngine.Random.Range(0.0f, 1.5f);
                ai.aiTrackBallChangePlayerCounter = ballChangePlayerCounter;
                return true;
            }
        }

        return false;
    }

    bool AiMarkNearestUnmarkedOpponentInZone(GBSprite ai, int beforeZone, int pastZone)
    {
        // Players on a team that cannot mark, or who are themselves being marked, never start or
        // keep a mark here.
        if(ai.team.canMarkPlayers == false || ai.markedByPlayer != null)
        {
            return false;
        }

        if(ai.markPlayer != null)
        {
            // An existing mark is kept, and true returned, while the marked opponent stays inside
            // the given zone bounds. A negative bound means no limit on that side.
            if(beforeZone >= 0 && pastZone >= 0)
            {
                if(PlayerBeforeZone(ai.markPlayer, beforeZone, ai.team, false) == true && PlayerPastZone(ai.markPlayer, pastZone, ai.team, false) == true)
                {
                    return true;
                }
            }
            else if(beforeZone >= 0)
            {
                if(PlayerBeforeZone(ai.markPlayer, beforeZone, ai.team, false) == true)
                {
                    return true;
                }
            }
            else if(pastZone >= 0 && PlayerPastZone(ai.markPlayer, pastZone, ai.team, false) == true)
            {
                return true;
            }

            // Once the marked opponent leaves the bounds, or both bounds are negative, the player
            // is stopped. A 0.1 s delay is set before the next mark search.
            ai.StopMoving(true, true, true);
            ai.aiDelayMarkTimer = 0.1f;
        }
        else if(ai.aiDelayMarkTimer <= 0.0f)
        {
            // find the nearest immediate player to mark (if any)

            GBSprite markPlayer = GetNearestSprite(ai.otherTeam.players, ai, controlPlayer, null, -1.0f, true, beforeZone, pastZone, ai.team, true, false);

            // A new mark is taken only if the candidate is closer than validMarkDistance.
            if(markPlayer != null && ai.DistanceToSprite(markPlayer) < validMarkDistance)
            {
                ai.StopMoving(true, true, true);
                ai.MarkPlayer(markPlayer);
                return true;
            }
        }

        return false;
    }

    bool AiRunBackwardIfPastZone(GBSprite ai, int zone)
    {
        if(ai.aiRunBackwardTimer <= 0.0f && PlayerPastZone(ai, zone, null, false) == true)
        {
            // The search runs backward from the player's own position within radii 200..350. It
            // uses the current-row priority while the other team's goalkeeper holds the ball.
            if(AiFindOpenSpotInDirection(ai, -ai.team.playDirection, ai.pos, 200.0f, 350.0f, IsOtherTeamGoalkeeperHoldingTheBall(ai)) == true)
            {
                ai.aiRunBackwardTimer = 1.0f;
                return true;
            }
        }

        return false;
    }

    bool AiRunStraightForwardIfInPenaltyArea(GBSprite ai)
    {
        // Once the run starts, the flag keeps this returning true without searching again.
        if(ai.aiRunningStraightForwards == false)
        {
            if(SpriteInPenaltyArea(ai, ai.team) == true)
            {
                GBField.GBGrid spotGrid = null;
                Vector2 spotPos;
                Rect r;
                int zone = 2;

                // The target is 10 units inside zone 2's left edge at the player's current y, or
                // the mirrored zone's edge when playing toward -x. With a zero play direction no
                // grid is chosen.
                if(ai.team.playDirection > 0.0f)
                {
                    r = field.GetZoneRect(zone);
                    spotPos.x = r.x + 10.0f;
                    spotPos.y = ai.pos.y;
                    spotGrid = field.GetGridAtPoint(spotPos, true);
                }
                else if(ai.team.playDirection < 0.0f)
                {
                    r = field.GetZoneRect(8 - zone);
                    spotPos.x = r.x - 10.0f;
                    spotPos.y = ai.pos.y;
                    spotGrid = field.GetGridAtPoint(spotPos, true);
                }

                if(spotGrid != null)
                {
                    AiSelectPointInGrid(ai, spotGrid, 0.0f);
                    ai.aiRunningStraightForwards = true;
                    return true;
                }
            }
        }

        return ai.aiRunningStraightForwards;
    }

    bool AiRunStraightBackwardIfPastZone(GBSprite ai, int zone)
    {
        if(ai.aiRunningStraightBackwards == false)
        {
            if(PlayerPastZone(ai, zone, null, false) == true)
            {
                GBField.GBGrid spotGrid = null;
                Vector2 spotPos;

                if(ai.team.playDirection > 0.0f)
                {
                    // The target is 10 units behind the given zone's left edge, or the mirrored
                    // equivalent, at the player's current y. A point in the rear part of the grid
                    // is preferred.
                    spotPos.x = field.GetZoneRect(zone).x - 10.0f;
                    spotPos.y = ai.pos.y;
                    spotGrid = field.GetGridAtPoint(spotPos, true);
                }
                else if(ai.team.playDirection < 0.0f)
                {
                    spotPos.x = field.GetZoneRect(8 - zone).x + 10.0f;
                    spotPos.y = ai.pos.y;
                    spotGrid = field.GetGridAtPoint(spotPos, true);
                }

                if(spotGrid != null)
                {
                    AiSelectPointInGrid(ai, spotGrid, -ai.team.playDirection);
                    ai.aiRunningStraightBackwards = true;
                    return true;
                }
            }
        }

        return ai.aiRunningStraightBackwards;
    }

    bool AiRunForward(GBSprite ai)
    {
        // This delegates to AiRunForwardIfBeforeZone with zone 8 as the limit.
        return AiRunForwardIfBeforeZone(ai, 8);
    }

    bool AiRunForwardIfBeforeZone(GBSprite ai, int zone)
    {
        if(ai.aiRunForwardTimer <= 0.0f && PlayerBeforeZone(ai, zone, null, false) == true)
        {
            // The row choice switches to the current row when the own goalkeeper holds the ball or
            // this player is the carrier.
            if(AiFindOpenSpotInDirection(ai, ai.team.playDirection, ai.pos, 200.0f, 500.0f, IsTeamGoalkeeperHoldingTheBall(ai) || ai == ballPlayer) == true)
            {
                ai.aiRunForwardTimer = 3.0f;
                return true;
            }
            else if(ai.IsMoving() == false)
            {
                // As a fallback for a standing player, it heads 200 units forward, clamped a
                // random 10..30 short of the far field edge. Example: x=900 and edge 1000 with an
                // offset of 20 give 1100, clamped to 980.
                Vector2 pos = new Vector2(ai.pos.x, ai.pos.y);
                if(ai.team.playDirection > 0.0f)
                {
                    pos.x += 200.0f;
                    float m = field.GetZoneRectRightEdge(7) - Random.Range(10.0f, 30.0f);
                    if(pos.x > m) pos.x = m;
                }
                else
                {
                    pos.x -= 200.0f;
                    float m = field.GetZoneRectLeftEdge(0) + Random.Range(10.0f, 30.0f);
                    if(pos.x < m) pos.x = m;
                }
                AiSelectPointInCircle(ai, pos, 50.0f);
                ai.aiRunForwardTimer = 3.0f;
                return true;
            }
        }

        return false;
    }

    bool AiFindOpenSpotInDirection(GBSprite ai, float playDirection, Vector2 startPos, float minRadius, float maxRadius, bool useCurrentRow)
    {
        GBField.GBGridSearchData gridData;
        int pr;
        // The row-priority table is chosen from preferredVerticalPos 0..4. The default table is
        // used for any other value unless useCurrentRow overrides it.
        int[] rowPriority = aiFosDefaultPriority;

        if(useCurrentRow)
        {
            rowPriority = aiFosCurrentRowPriority;
        }
        else if(ai.preferredVerticalPos == 0)
        {
            rowPriority = aiFosRow0Priority;
        }
        else if(ai.preferredVerticalPos == 1)
        {
            rowPriority = aiFosRow1Priority;
        }
        else if(ai.preferredVerticalPos == 2)
        {
            rowPriority = aiFosRow2Priority;
        }
        else if(ai.preferredVerticalPos == 3)
        {
            rowPriority = aiFosRow3Priority;
        }
        else if(ai.preferredVerticalPos == 4)
        {
            rowPriority = aiFosRow4Priority;
        }

        gridData = null;
        // Each of the 5 priorities indexes the start and end angles of an arc on the attacking
        // side. Only grids with no player weight are considered.
        for(pr = 0; pr < 5; pr++)
        {
            GBField.GBGridSearchData newGridData;

            if(playDirection > 0.0f)
            {
                newGridData = field.FindOpenGridInArc(startPos, aiFosStartAngleRight[rowPriority[pr]], aiFosEndAngleRight[rowPriority[pr]], minRadius, maxRadius, 2, 2, 1, 1);
            }
            else
            {
                newGridData = field.FindOpenGridInArc(startPos, aiFosStartAngleLeft[rowPriority[pr]], aiFosEndAngleLeft[rowPriority[pr]], minRadius, maxRadius, 2, 2, 1, 1);
            }

            if(newGridData.grid != null && newGridData.grid.playerWeight <= 0)
            {
                // A grid with weight 0 or less ends the search at once. Otherwise the
                // lowest-weight grid seen so far is kept as the result.
                if(newGridData.gridWeight <= 0)
                {
                    gridData = newGridData;
                    break;
                }
                else if(gridData == null || gridData.gridWeight > newGridData.gridWeight)
                {
                    gridData = newGridData;
                }
            }
        }

        if(gridData != null)
        {
            AiSelectPointInGrid(ai, gridData.grid, 0.0f);
            return true;
        }

        return false;
    }

    bool AiSelectPointInGrid(GBSprite ai, GBField.GBGrid grid, float preferDirection)
    {
        if(ai == null || grid == null) return false;

        Vector2 pos = new Vector2(Random.Range(grid.rect.x, grid.rect.x + grid.rect.width), Random.Range(grid.rect.y, grid.rect.y + grid.rect.height));

        // A negative preference picks x in the first 65% of the grid width. A positive one picks
        // between 35% and 65%. Example: a grid from x=0 with width 100 gives 0..65 or 35..65, and
        // y is always the full grid height.
        if(preferDirection < 0.0f)
        {
            pos.x = Random.Range(grid.rect.x, grid.rect.x + grid.rect.width * 0.65f);
        }
        else if(preferDirection > 0.0f)
        {
            pos.x = Random.Range(grid.rect.x + grid.rect.width * 0.35f, grid.rect.x + grid.rect.width * 0.65f);
        }

        ai.SetTargetPosition(true, pos, 1.0f, 2.0f);

        return true;
    }

    void AiSelectPointInCircle(GBSprite ai, Vector2 radiusCentre, float maxRadius)
    {
        // Each axis is offset independently by up to maxRadius, so the point falls within a square
        // around the centre.
        Vector2 pos = new Vector2(radiusCentre.x + Random.Range(-maxRadius, maxRadius),
                  radiusCentre.y + Random.Range(-maxRadius, maxRadius));

        ai.SetTargetPosition(true, pos, 1.0f, 2.0f);
    }

    bool AiBicycleKick(GBSprite player)
    {
        // The ball must be loose and high: above the rise threshold while going up, or above the
        // fall threshold while coming down.
        if(ballPlayer == null && ((ball.height > ballBicycleHeightRise && ball.moveHeight > 0.0f) || (ball.height > ballBicycleHeightFall && ball.moveHeight < 0.0f)))
        {
            if(player == player.team.passPlayer || player == controlPlayer)
            {
                // Only the pass receiver or the human-controlled player can attempt it. The ball
                // must also lie within the squared distance band for starting the kick.
                if(player.CanChangeState(GBSprite.states.bicycle) == true && player.DistanceToSpriteSquared(ball) >= minStartBicycleKickDistanceSquared && player.DistanceToSpriteSquared(ball) <= maxStartBicycleKickDistanceSquared)
                {
                    Vector2 target;
                    GBSprite.ballForces f;

                    // Human teams use a different CanShootToGoal argument set from AI teams, which
                    // depends partly on whether potentialPassPlayer is null.
                    if(player.team.isHumanControlled)
                    {
                        f = CanShootToGoal(player, out target, potentialPassPlayer == null, false, true, false, true);
                    }
                    else
                    {
                        f = CanShootToGoal(player, out target, false, player.team.aiIgnoreFacingAngleWhenShooting, false, false, false);
                    }

                    if(f != GBSprite.ballForces.invalid)
                    {
                        // The kick starts only if the ball is behind the player relative to the
                        // attack direction and the player's Direction is in the accepted set.
                        // Direction is then set to the middle value of that set.
                        if(player.team.playDirection > 0.0f && ball.pos.x < player.pos.x && (player.Direction == 5 || player.Direction == 6 || player.Direction == 7))
                        {
                            player.StopMoving(true, true, true);
                            player.Direction = 6;
                            player.SetState(GBSprite.states.bicycle);
                            player.Jump(jumpBicycleForce, jumpBicycleMaxHeight, jumpBicycleDelayGravity);

                            // The snap move vector is reset only for the player under human
                            // control.
                            if(player == controlPlayer) player.ResetSnapMoveVector(player.Direction);
                            return true;
                        }
                        else if(player.team.playDirection < 0.0f && ball.pos.x > player.pos.x && (player.Direction == 3 || player.Direction == 2 || player.Direction == 1))
                        {
                            player.StopMoving(true, true, true);
                            player.Direction = 2;
                            player.SetState(GBSprite.states.bicycle);
                            player.Jump(jumpBicycleForce, jumpBicycleMaxHeight, jumpBicycleDelayGravity);

                            if(player == controlPlayer) player.ResetSnapMoveVector(player.Direction);
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }
}
