/*
 * Football AI and geometry helpers for MainGame. The core is UpdateAI, a per-player decision tree
 * that branches on the game state, on whether a goalkeeper holds the ball, and on which team has
 * the ball, then on the player's role. It tries Ai* behaviours in priority order, and the first
 * one that returns true ends that player's turn. GetNearestSprite picks pass and marking targets
 * with cone, mark, zone and area filters. The remaining helpers convert between vectors and 8- or
 * 16-way direction indices, test collisions, pick random team indices and drive goalkeeper dives
 * and positioning.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public partial class MainGame : MonoBehaviour
{
	#region Private methods
	/// <summary>
	/// Convenience overload that forwards every argument and passes ignoreInPain as false, so
	/// fallen or hurt candidates stay eligible.
	/// </summary>
	private GBSprite GetNearestSprite(ArrayList list, GBSprite nearThisSprite, GBSprite ignoreSprite1 = null, GBSprite ignoreSprite2 = null, float validAngle = -1f, bool unmarkedOnly = false, int beforeZone = -1, int pastZone = -1, GBTeam teamZone = null, bool wantToMark = false, bool wantToPass = false, float minLastTimeHadBall = -1f, float validDistanceSquared = -1f, bool forwardOnly = false)
	{
		return this.GetNearestSprite(list, nearThisSprite, ignoreSprite1, ignoreSprite2, validAngle, unmarkedOnly, beforeZone, pastZone, teamZone, wantToMark, wantToPass, minLastTimeHadBall, validDistanceSquared, forwardOnly, false);
	}

	/// <summary>
	/// Returns the best candidate in list relative to nearThisSprite, or null if none passes the
	/// filters. Negative numeric arguments turn their filter off. When validAngle is negative the
	/// score is plain distance. Otherwise the score is either the angle alone or a
	/// distance-plus-deviation sum, and the lowest score wins. Because the comparisons are strict,
	/// ties keep the earlier list entry.
	/// </summary>
	private GBSprite GetNearestSprite(ArrayList list, GBSprite nearThisSprite, GBSprite ignoreSprite1, GBSprite ignoreSprite2, float validAngle, bool unmarkedOnly, int beforeZone, int pastZone, GBTeam teamZone, bool wantToMark, bool wantToPass, float minLastTimeHadBall, float validDistanceSquared, bool forwardOnly, bool ignoreInPain)
	{
		if (nearThisSprite == null || list == null || list.Count <= 0)
		{
			return null;
		}
		GBSprite result = null;
		float nearestValue = float.MaxValue;
		// On mobile the human-controlled sprite aims with its snapped run vector and an averaged
		// look vector, which smooths jittery touch input.
		Vector2 moveVector = nearThisSprite.moveVector;
		float candidateValue = 0f;
		Vector2 lookVector = nearThisSprite.lookVector;
		bool stopMarker = false;
		if (nearThisSprite == this.controlPlayer && MainGame.mobileBuild)
		{
			if (nearThisSprite.state == GBSprite.states.run)
			{
				moveVector = nearThisSprite.SnapMoveBallVector;
			}
			lookVector = this.controlLookVectorAverage;
		}
		foreach (GBSprite candidate in list)
		{
			// The reference sprite and up to two explicitly ignored sprites can never be returned.
			if (!(candidate == nearThisSprite) && !(candidate == ignoreSprite1) && !(candidate == ignoreSprite2))
			{
				Vector2 offset = candidate.pos - nearThisSprite.pos;
				// Squared lengths are compared so that no square root is needed. A negative
				// validDistanceSquared accepts any range.
				if (validDistanceSquared < 0f || offset.sqrMagnitude <= validDistanceSquared)
				{
					if (0f <= validAngle)
					{
						bool useAngleOnly = false;
						Vector2 checkVector;
						// A sprite that holds the ball, or a ball player at a set piece or in a
						// pre-action, aims with its look vector. Outside the pre-action case only
						// the angle is scored, so the candidate best lined up with the aim wins
						// regardless of distance.
						if (nearThisSprite.state == GBSprite.states.hold || (nearThisSprite == this.ballPlayer && (this.gameState == MainGame.gameStates.GSTATE_KICK_OFF || this.gameState == MainGame.gameStates.GSTATE_THROW_IN || this.gameState == MainGame.gameStates.GSTATE_CORNER_KICK || this.gameState == MainGame.gameStates.GSTATE_GOAL_KICK || (this.inputPreActionDo && this.inputPreActionPlayer == nearThisSprite))))
						{
							checkVector = lookVector;
							if (!this.inputPreActionDo || this.inputPreActionPlayer != nearThisSprite)
							{
								useAngleOnly = true;
							}
						}
						else if (nearThisSprite.IsMoving())
						{
							checkVector = moveVector;
						}
						else
						{
							// A stationary sprite falls back to its 8-way facing direction.
							checkVector = MainGame.GetVectorFromDirection(nearThisSprite.Direction);
						}
						float angle = Vector2.Angle(checkVector, offset);
						// Candidates outside the cone of half-angle validAngle degrees around the
						// aim vector are skipped entirely.
						if (angle > validAngle)
						{
							continue;
						}
						if (useAngleOnly)
						{
							candidateValue = angle;
						}
						else
						{
							// The aim vector is scaled to the candidate's distance, and the gap
							// between that point and the candidate is added as a penalty. At
							// distance 10 straight ahead the score is 10+0=10. At distance 10 and
							// 90 degrees off, the score is 10+14.14=24.14, so targets in front are
							// preferred.
							float magnitude = offset.magnitude;
							checkVector.Normalize();
							checkVector.x *= magnitude;
							checkVector.y *= magnitude;
							Vector2 deviation = checkVector - offset;
							candidateValue = magnitude + deviation.magnitude;
						}
					}
					// With forwardOnly set, the empty branch drops candidates behind the sprite
					// along the team's playDirection on the x axis.
					if (forwardOnly && nearThisSprite.team != null && ((nearThisSprite.team.playDirection > 0f && candidate.pos.x < nearThisSprite.pos.x) || (nearThisSprite.team.playDirection < 0f && candidate.pos.x > nearThisSprite.pos.x)))
					{
					}
					else if (!ignoreInPain || (candidate.painDelay <= 0f && candidate.state != GBSprite.states.fall))
					{
						// Pass targets outside the playArea rectangle are rejected. The left and
						// top edges are inclusive and the right and bottom edges exclusive.
						if (wantToPass && (candidate.pos.x < this.field.playArea.x || candidate.pos.x >= this.field.playArea.x + (float)this.field.playArea.width || candidate.pos.y < this.field.playArea.y || candidate.pos.y >= this.field.playArea.y + (float)this.field.playArea.height))
						{
						}
						else
						{
							// In unmarkedOnly mode a candidate that is marked, or is itself
							// marking someone, is rejected unless one of the following exceptions
							// accepts it.
							if (unmarkedOnly && (candidate.markedByPlayer != null || candidate.markPlayer != null))
							{
								bool acceptMarked = false;
								// For passes, a player who is marking but not marked counts as
								// open.
								if (wantToPass && candidate.markedByPlayer == null && candidate.markPlayer != null)
								{
									acceptMarked = true;
								}
								else if (wantToPass && candidate.markedByPlayer != null && candidate.DistanceToSprite(candidate.markedByPlayer) > candidate.team.markSafePassDistance)
								{
									acceptMarked = true;
								}
								else if (wantToMark && candidate.markedByPlayer != null && candidate.markedByPlayer != nearThisSprite)
								{
									Vector2 markerOffset = candidate.pos - candidate.markedByPlayer.pos;
									if (offset.sqrMagnitude < markerOffset.sqrMagnitude)
									{
										acceptMarked = true;
										stopMarker = true;
									}
								}
								if (!acceptMarked)
								{
									continue;
								}
							}
							// Zone filters use teamZone, and a negative zone disables the test.
							if (pastZone < 0 || this.PlayerPastZone(candidate, pastZone, teamZone, false))
							{
								if (beforeZone < 0 || this.PlayerBeforeZone(candidate, beforeZone, teamZone, false))
								{
									if (minLastTimeHadBall < 0f || candidate.lastTimeHadBall >= minLastTimeHadBall)
									{
										// Scored mode compares candidateValue. Otherwise
										// candidateValue is unused and Euclidean distance decides.
										if (validAngle >= 0f)
										{
											if (result == null || nearestValue > candidateValue)
											{
												result = candidate;
												nearestValue = candidateValue;
											}
										}
										else if (result == null || nearestValue > offset.magnitude)
										{
											result = candidate;
											nearestValue = offset.magnitude;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// When a mark was taken over, the result's current marker is stopped and a short mark
		// delay of 0.1 seconds is set on the result.
		if (stopMarker && result != null && result.markedByPlayer != null)
		{
			result.markedByPlayer.StopMoving(true, true, true);
			result.aiDelayMarkTimer = 0.1f;
		}
		return result;
	}

	/// <summary>
	/// Maps an 8-way index to a unit vector (sin(k*45deg), -cos(k*45deg)): 0 is (0,-1), 2 is (1,0),
	/// 4 is (0,1) and 6 is (-1,0). Any other value, including out-of-range input, yields (0,-1).
	/// </summary>
	public static Vector2 GetVectorFromDirection(int direction)
	{
		Vector2 result = new Vector2(0f, -1f);
		if (direction == 1)
		{
			result = new Vector2(Mathf.Sin(0.7853982f), -Mathf.Cos(0.7853982f));
		}
		else if (direction == 2)
		{
			result = new Vector2(1f, 0f);
		}
		else if (direction == 3)
		{
			result = new Vector2(Mathf.Sin(2.3561945f), -Mathf.Cos(2.3561945f));
		}
		else if (direction == 4)
		{
			result = new Vector2(0f, 1f);
		}
		else if (direction == 5)
		{
			result = new Vector2(Mathf.Sin(3.9269907f), -Mathf.Cos(3.9269907f));
		}
		else if (direction == 6)
		{
			result = new Vector2(-1f, 0f);
		}
		else if (direction == 7)
		{
			result = new Vector2(Mathf.Sin(5.497787f), -Mathf.Cos(5.497787f));
		}
		return result;
	}

	/// <summary>
	/// 16-way version of the same convention, in 22.5-degree steps; the constant converts degrees
	/// to radians. Direction 4 gives (1,0).
	/// </summary>
	public static Vector2 GetVectorFromDirection16(int direction)
	{
		float angle = direction * 22.5f;
		return new Vector2(Mathf.Sin(angle * 0.017453292f), -Mathf.Cos(angle * 0.017453292f));
	}

	/// <summary>
	/// Inverse of GetVectorFromDirection, using 45-degree sectors centred on multiples of 45. For
	/// example, an angle of 100 falls below 112.5 and returns 2. Angles from 337.5 upward wrap to
	/// 0.
	/// </summary>
	public static int GetDirectionFromVector(Vector2 vec)
	{
		float angle = GBUtils.GetAngleFromVector(vec);
		if (angle >= 337.5f || angle < 22.5f)
		{
			return 0;
		}
		if (angle < 67.5f)
		{
			return 1;
		}
		if (angle < 112.5f)
		{
			return 2;
		}
		if (angle < 157.5f)
		{
			return 3;
		}
		if (angle < 202.5f)
		{
			return 4;
		}
		if (angle < 247.5f)
		{
			return 5;
		}
		if (angle < 292.5f)
		{
			return 6;
		}
		return 7;
	}

	/// <summary>
	/// Same sector mapping as the overload above, but it also returns the raw angle so that callers
	/// can measure the offset within the sector.
	/// </summary>
	public static int GetDirectionFromVector(Vector2 vec, out float angle)
	{
		angle = GBUtils.GetAngleFromVector(vec);
		if (angle >= 337.5f || angle < 22.5f)
		{
			return 0;
		}
		if (angle < 67.5f)
		{
			return 1;
		}
		if (angle < 112.5f)
		{
			return 2;
		}
		if (angle < 157.5f)
		{
			return 3;
		}
		if (angle < 202.5f)
		{
			return 4;
		}
		if (angle < 247.5f)
		{
			return 5;
		}
		if (angle < 292.5f)
		{
			return 6;
		}
		return 7;
	}

	/// <summary>
	/// Rounds the angle to the nearest 22.5-degree step. For example, 350/22.5 = 15.56 rounds to
	/// 16, which wraps to 0.
	/// </summary>
	public static int GetDirection16FromVector(Vector2 vec)
	{
		float angle = GBUtils.GetAngleFromVector(vec);
		int direction = (int)GBUtils.Round(angle / 22.5f);
		if (direction >= 16)
		{
			direction = 0;
		}
		return direction;
	}

	/// <summary>
	/// Opposite 8-way direction, computed as (direction + 4) mod 8. For example, 6 gives 10, which
	/// becomes 2. Input is expected in 0..7.
	/// </summary>
	public static int InvertDirection(int direction)
	{
		int result = direction + 4;
		if (result > 7)
		{
			result -= 8;
		}
		return result;
	}

	/// <summary>
	/// Turns a slide vector into a particle rotation relative to the base of its sector. The
	/// Vector3 argument is converted to Vector2, dropping z.
	/// </summary>
	public static float GetSlideParticleAngle(Vector3 vec)
	{
		float angle;
		int direction = MainGame.GetDirectionFromVector(vec, out angle);
		if (direction == 0)
		{
			// For direction 0 the angle is wrapped into the signed range, so 350 becomes -10 and
			// then -25 after the 15-degree offset.
			if (angle > 180f)
			{
				angle -= 360f;
			}
			angle -= 15f;
		}
		else if (direction == 1)
		{
			// Directions 1 to 3 are measured from 90 degrees, so 100 becomes 10. Direction 4 is
			// measured from 180 and directions 5 to 7 from 270.
			angle -= 90f;
		}
		else if (direction == 2)
		{
			angle -= 90f;
		}
		else if (direction == 3)
		{
			angle -= 90f;
		}
		else if (direction == 4)
		{
			angle -= 180f;
		}
		else if (direction == 5)
		{
			angle -= 270f;
		}
		else if (direction == 6)
		{
			angle -= 270f;
		}
		else if (direction == 7)
		{
			angle -= 270f;
		}
		return angle;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// When the ball is involved, the ball uses its human-ball box and the other sprite its
	/// ball-contact box. Between two players, only sprite1's team decides whether both use the
	/// larger AI boxes or the human boxes.
	/// </summary>
	public bool DoSpritesCollide(GBSprite sprite1, GBSprite sprite2)
	{
		Bounds bounds1;
		Bounds bounds2;
		if (sprite2 == this.ball)
		{
			bounds2 = sprite2.GetBoundsBpHuman();
			bounds1 = sprite1.GetBoundsBp();
		}
		else if (sprite1 == this.ball)
		{
			bounds1 = sprite1.GetBoundsBpHuman();
			bounds2 = sprite2.GetBoundsBp();
		}
		else if (sprite1.team.isHumanControlled || sprite1.team.aiUseBigCollisionWhenSliding)
		{
			bounds1 = sprite1.GetBoundsPpAi();
			bounds2 = sprite2.GetBoundsPpAi();
		}
		else
		{
			bounds1 = sprite1.GetBoundsPpHuman();
			bounds2 = sprite2.GetBoundsPpHuman();
		}
		return bounds1.Intersects(bounds2);
	}

	/// <summary>
	/// Axis-aligned overlap test of two rectangles offset by their positions. Touching edges count
	/// as a collision.
	/// </summary>
	public bool DoObjectsCollide(Vector2 pos1, Rect rect1, Vector2 pos2, Rect rect2)
	{
		return pos1.x + rect1.x + rect1.width >= pos2.x + rect2.x && pos1.x + rect1.x <= pos2.x + rect2.x + rect2.width && pos1.y + rect1.y + rect1.height >= pos2.y + rect2.y && pos1.y + rect1.y <= pos2.y + rect2.y + rect2.height;
	}

	#region AI general methods

	/// <summary>
	/// True when the last player force on the ball was one of the three shot kinds.
	/// </summary>
	private bool WasBallShotAtGoal()
	{
		return this.ballLastPlayerForce == GBSprite.ballForces.kick_shoot || this.ballLastPlayerForce == GBSprite.ballForces.bicycle_kick_shoot || this.ballLastPlayerForce == GBSprite.ballForces.header_shoot;
	}
	#endregion

	/// <summary>
	/// Single-exclusion overload; -1 for the second exclusion matches no team index.
	/// </summary>
	public int GetRandomTeam(int excludeTeam)
	{
		return this.GetRandomTeam(excludeTeam, -1);
	}

	/// <summary>
	/// Picks a random team resource index in [minTeam, maxTeamResourceTypes]. Index 0 is skipped
	/// when it is the minimum, and Range's exclusive upper bound is offset by +1.
	/// </summary>
	public int GetRandomTeam(int excludeTeam, int excludeTeam2)
	{
		int attempts = 0;
		int minTeam;
		if (MainGame.minTeamResourceTypes == 0)
		{
			minTeam = MainGame.minTeamResourceTypes + 1;
		}
		else
		{
			minTeam = MainGame.minTeamResourceTypes;
		}
		int team = UnityEngine.Random.Range(minTeam, MainGame.maxTeamResourceTypes + 1);
		// Redraws at most 21 times. If the cap is hit while still on excludeTeam, the next index
		// is taken, wrapping to minTeam. For example, with range 1..3 and excludeTeam 3 the
		// fallback becomes 1.
		while (team == excludeTeam || team == excludeTeam2)
		{
			team = UnityEngine.Random.Range(minTeam, MainGame.maxTeamResourceTypes + 1);
			attempts++;
			if (attempts > 20)
			{
				break;
			}
		}
		if (team == excludeTeam)
		{
			team = excludeTeam + 1;
			if (team > MainGame.maxTeamResourceTypes)
			{
				team = minTeam;
			}
		}
		return team;
	}

	public string GetTeamName(int teamResourceIndex)
	{
		// Two-digit index builds the localisation key, so 7 becomes TEAM07.
		string format = string.Format("{0:00}", teamResourceIndex);
		return this.Localise("TEAM" + format);
	}

	public string GetTeamWinString(int teamResourceIndex)
	{
		// Same zero-padded key scheme with the TEAM_WIN prefix.
		string format = string.Format("{0:00}", teamResourceIndex);
		return this.Localise("TEAM_WIN" + format);
	}

	/// <summary>
	/// Every branch is an else-if chain, so exactly one situation handles the player each frame. In
	/// a set-piece state, a handler that returns false leaves the player with no other action.
	/// </summary>
	private void UpdateAI(GBSprite ai, float dt, float dtU)
	{
		GBTeam team = ai.team;
		if (this.gameState == MainGame.gameStates.GSTATE_KICK_OFF)
		{
			if (this.AiKickOff(ai))
			{
				return;
			}
		}
		else if (this.gameState == MainGame.gameStates.GSTATE_THROW_IN)
		{
			if (this.AiThrowIn(ai))
			{
				return;
			}
		}
		else if (this.gameState == MainGame.gameStates.GSTATE_CORNER_KICK)
		{
			if (this.AiCornerKick(ai))
			{
				return;
			}
		}
		else if (this.gameState == MainGame.gameStates.GSTATE_GOAL_KICK)
		{
			if (this.AiGoalKick(ai))
			{
				return;
			}
		}
		else if (this.IsTeamGoalkeeperHoldingTheBall(ai))
		{
			if (ai.type == GBSprite.types.forward)
			{
				if (this.AiRunStraightForwardIfInPenaltyArea(ai))
				{
					return;
				}
				if (this.AiRunForwardIfBeforeZone(ai, 2))
				{
					return;
				}
				if (this.AiRunToOpenSpotBetweenZonesInRowIfGoalkeeperHoldsBall(ai, 2, 4, ai.preferredVerticalPos))
				{
					return;
				}
			}
			else if (ai.type == GBSprite.types.defence)
			{
				if (this.AiRunStraightForwardIfInPenaltyArea(ai))
				{
					return;
				}
				if (this.AiRunForwardIfBeforeZone(ai, 1))
				{
					return;
				}
				if (this.AiRunToOpenSpotBetweenZonesInRowIfGoalkeeperHoldsBall(ai, 1, 2, ai.preferredVerticalPos))
				{
					return;
				}
			}
			else if (ai.type == GBSprite.types.goalkeeper)
			{
				if (this.AiHoldBall(ai))
				{
					return;
				}
				// The keeper only releases with a pass while it is still in the hold state.
				if (this.ballPlayer.state == GBSprite.states.hold && this.AiPass(ai, true, false, false))
				{
					return;
				}
			}
		}
		else if (this.IsOtherTeamGoalkeeperHoldingTheBall(ai))
		{
			if (ai.type == GBSprite.types.forward)
			{
				if (this.AiRunStraightBackwardIfPastZone(ai, 4))
				{
					return;
				}
				if (this.AiRunToOpenSpotBetweenZonesInRowIfGoalkeeperHoldsBall(ai, 3, 4, ai.preferredVerticalPos))
				{
					return;
				}
			}
			else if (ai.type == GBSprite.types.defence)
			{
				if (this.AiRunStraightBackwardIfPastZone(ai, 3))
				{
					return;
				}
				if (this.AiRunToOpenSpotBetweenZonesInRowIfGoalkeeperHoldsBall(ai, 2, 4, ai.preferredVerticalPos))
				{
					return;
				}
			}
			else if (ai.type == GBSprite.types.goalkeeper && this.AiRunStraightBackwardIfPastZone(ai, 3))
			{
				return;
			}
		}
		else if (this.ballTeam == team)
		{
			// For the ball carrier, shooting and the zone-7 retreat are considered only past half
			// way. After that come passing under pressure, passing after a long run,
			// side-stepping, passing when an opponent slides, and finally running forward.
			if (this.ballPlayer == ai)
			{
				if (this.AiBallPastHalfWay(team))
				{
					if (this.AiShootIfCloseToGoal(ai))
					{
						return;
					}
					if (this.AiRunBackwardIfPastZone(ai, 7))
					{
						return;
					}
				}
				if (this.AiPassIfOpponentClose(ai))
				{
					return;
				}
				if (this.AiPassIfRanLongDistance(ai))
				{
					return;
				}
				if (this.AiSideStep(ai))
				{
					return;
				}
				if (this.AiPassIfOpponentSlides(ai))
				{
					return;
				}
				if (this.AiRunForward(ai))
				{
					return;
				}
			}
			else if (ai.type == GBSprite.types.forward)
			{
				if (this.AiPredictPassPreyOnBall(ai))
				{
					return;
				}
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 2, -1))
					{
						return;
					}
					if (this.AiRunUpDownToOpenSpotIfTooCloseToBaller(ai))
					{
						return;
					}
					if (this.AiFindOpenSpotAheadAndCloseToBall(ai))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRowIfOpponentClose(ai, 0, 4, ai.preferredVerticalPos))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team))
				{
					if (this.AiRunToOpenSpotBetweenZonesInRowIfOpponentClose(ai, 4, 7, ai.preferredVerticalPos))
					{
						return;
					}
					if (this.AiRunBackwardIfPastZone(ai, 7))
					{
						return;
					}
					if (this.AiRunUpDownToOpenSpotIfTooCloseToBaller(ai))
					{
						return;
					}
					if (this.AiRunForward(ai))
					{
						return;
					}
				}
			}
			else if (ai.type == GBSprite.types.defence)
			{
				if (this.AiPredictPassPreyOnBall(ai))
				{
					return;
				}
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 4, -1))
					{
						return;
					}
					if (this.AiRunUpDownToOpenSpotIfTooCloseToBaller(ai))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRowIfOpponentClose(ai, 0, 3, ai.preferredVerticalPos))
					{
						return;
					}
					if (this.AiFindOpenSpotBehindAndCloseToBall(ai))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team))
				{
					if (this.AiRunToOpenSpotBetweenZonesInRowIfOpponentClose(ai, 3, 4, ai.preferredVerticalPos))
					{
						return;
					}
					if (this.AiRunBackwardIfPastZone(ai, 7))
					{
						return;
					}
					if (this.AiRunUpDownToOpenSpotIfTooCloseToBaller(ai))
					{
						return;
					}
					if (this.AiRunForwardIfBeforeZone(ai, 5))
					{
						return;
					}
				}
			}
			else if (ai.type == GBSprite.types.goalkeeper)
			{
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				if (this.AiDiveToBallIfBeforeZone(ai, 2))
				{
					return;
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiFollowBallVerticallyAndStayInGoalkeeperArea(ai))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team) && this.AiStandStillInGoalkeeperArea(ai))
				{
					return;
				}
			}
		}
		else if (this.ballTeam != null)
		{
			// Opponent has the ball: outfielders first try to tackle, then chase the carrier, then
			// wait for a pass aimed at them.
			if (ai.type == GBSprite.types.forward || ai.type == GBSprite.types.defence)
			{
				if (this.AiTackleBaller(ai))
				{
					return;
				}
				if (this.AiPreyOnBaller(ai))
				{
					return;
				}
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
			}
			// The team's designated chaser only checks whether its chase is taking too long. Its
			// role-specific positioning below is skipped.
			if (ai == team.ballerPredator)
			{
				if (this.AiBallerPredatorTakingTooLong(ai))
				{
					return;
				}
			}
			else if (ai.type == GBSprite.types.forward)
			{
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 5, -1))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 0, 4, ai.preferredVerticalPos))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 5, 3))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 4, 8, ai.preferredVerticalPos))
					{
						return;
					}
				}
			}
			else if (ai.type == GBSprite.types.defence)
			{
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				// Defenders switch behaviour at zone 6 rather than at half way.
				if (this.AiBallBeforeZone(team, 6))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 4, -1))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 0, 3, ai.preferredVerticalPos))
					{
						return;
					}
				}
				else if (this.AiBallPastZone(team, 6))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 5, 2))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 2, 4, ai.preferredVerticalPos))
					{
						return;
					}
				}
			}
			else if (ai.type == GBSprite.types.goalkeeper)
			{
				if (this.AiDiveToBallIfBeforeZone(ai, 2))
				{
					return;
				}
				if (this.AiDiveAtOpponentInPenaltyArea(ai))
				{
					return;
				}
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				if (this.SpriteInPenaltyArea(this.ball, ai.team))
				{
					if (this.AiPreyOnBall(ai))
					{
						return;
					}
				}
				if (ai == team.ballerPredator && this.AiBallerPredatorTakingTooLong(ai))
				{
					return;
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiFollowBallVerticallyAndStayInGoalkeeperArea(ai))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team) && this.AiStandStillInGoalkeeperArea(ai))
				{
					return;
				}
			}
		}
		else
		{
			if (ai.type == GBSprite.types.forward || ai.type == GBSprite.types.defence)
			{
				if (this.AiPreyOnBall(ai))
				{
					return;
				}
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
			}
			if (ai == team.ballPredator)
			{
				if (this.AiBallPredatorTakingTooLong(ai))
				{
					return;
				}
			}
			else if (ai.type == GBSprite.types.forward)
			{
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 2, -1))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 3, 4, ai.preferredVerticalPos))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team))
				{
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 4, 6, ai.preferredVerticalPos))
					{
						return;
					}
					if (this.AiRunBackwardIfPastZone(ai, 7))
					{
						return;
					}
					if (this.AiRunForward(ai))
					{
						return;
					}
				}
			}
			else if (ai.type == GBSprite.types.defence)
			{
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 4, -1))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 1, 3, ai.preferredVerticalPos))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team))
				{
					if (this.AiMarkNearestUnmarkedOpponentInZone(ai, 4, -1))
					{
						return;
					}
					if (this.AiRunToOpenSpotBetweenZonesInRow(ai, 3, 5, ai.preferredVerticalPos))
					{
						return;
					}
					if (this.AiRunBackwardIfPastZone(ai, 7))
					{
						return;
					}
					if (this.AiRunForwardIfBeforeZone(ai, 5))
					{
						return;
					}
				}
			}
			else if (ai.type == GBSprite.types.goalkeeper)
			{
				if (this.AiDiveToBallIfBeforeZone(ai, 2))
				{
					return;
				}
				if (this.AiWaitForPassedBallIfPlayerIsReceiver(ai))
				{
					return;
				}
				// The keeper leaves its area to chase only when the ball is inside its own penalty
				// area.
				if (this.SpriteInPenaltyArea(this.ball, ai.team))
				{
					if (this.AiPreyOnBall(ai))
					{
						return;
					}
				}
				if (this.AiBallBeforeHalfWay(team))
				{
					if (this.AiFollowBallVerticallyAndStayInGoalkeeperArea(ai))
					{
						return;
					}
				}
				else if (this.AiBallPastHalfWay(team) && this.AiStandStillInGoalkeeperArea(ai))
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Set-piece handlers act only for the ball player and only after a delay: 1.5 seconds for
	/// kick-off and 0.5 seconds for the other restarts.
	/// </summary>
	private bool AiKickOff(GBSprite ai)
	{
		return ai == this.ballPlayer && ai.haveBallTime > 1.5f && this.AiPass(ai, true, false, false);
	}

	private bool AiThrowIn(GBSprite ai)
	{
		return ai == this.ballPlayer && ai.haveBallTime > 0.5f && this.AiPass(ai, true, false, false);
	}

	private bool AiCornerKick(GBSprite ai)
	{
		return ai == this.ballPlayer && ai.haveBallTime > 0.5f && this.AiPass(ai, true, false, false);
	}

	private bool AiGoalKick(GBSprite ai)
	{
		return ai == this.ballPlayer && ai.haveBallTime > 0.5f && this.AiPass(ai, true, false, false);
	}

	/// <summary>
	/// True means keep holding: either the throw delay is still running, or the keeper is waiting
	/// while the opponents' foremost player remains past zone 4.
	/// </summary>
	private bool AiHoldBall(GBSprite ai)
	{
		return (ai.state == GBSprite.states.hold && ai.delayThrowBallTime > 0f) || (ai.delayWaitForOtherTeamToRunBackTime > 0f && ai.otherTeam.foremostPlayer != null && this.PlayerPastZone(ai.otherTeam.foremostPlayer, 4, null, true));
	}

	/// <summary>
	/// Dives only for a loose ball, off cooldown, grounded, not already diving or falling, with the
	/// ball inside the team's first zones.
	/// </summary>
	private bool AiDiveToBallIfBeforeZone(GBSprite ai, int zone)
	{
		Vector2 target = this.ball.pos;
		bool shouldDive = false;
		if (this.ballPlayer == null && ai.delayDiveTime <= 0f && ai.state != GBSprite.states.dive && ai.state != GBSprite.states.fall && ai.height <= 0f && this.AiBallBeforeZone(ai.team, zone))
		{
			// The target becomes the point where the ball's path crosses the goal area, with x
			// moved to the middle of the goalkeeper area.
			shouldDive = (this.SpriteInPenaltyArea(ai, ai.team) && this.AiSpriteMovingToGoalpost(ai.team, this.ball, out target, true, false, false));
			// A human-controlled keeper dives at any ball in its penalty area.
			if (!shouldDive && ai == this.controlPlayer && this.SpriteInPenaltyArea(this.ball, ai.team))
			{
				shouldDive = true;
				target = this.ball.pos;
			}
		}
		if (shouldDive)
		{
			Vector2 predictedPos;
			float jumpForce;
			// A predicted interception point overrides the target. jumpForce is an out value, so
			// it is set whether or not the prediction succeeds.
			if (this.PredictBallFuturePosition(ai, this.speedScaleDive * ai.team.parentTeam.speedScale * ai.team.diveSpeedScale, out predictedPos, out jumpForce))
			{
				target = predictedPos;
			}
			Vector2 diveVector = target - (Vector2)ai.pos;
			float spriteHeight = ai.GetBoundsBp().size.y;
			ai.StopMoving(true, true, true);
			ai.SetState(GBSprite.states.dive, new Vector2?(diveVector));
			// Only the part of the jump above the sprite's own height is applied, capped at
			// maxGoalkeeperJumpForce. For example, a force of 30 with a height of 20 jumps 10.
			if (jumpForce > spriteHeight)
			{
				jumpForce -= spriteHeight;
				if (jumpForce > maxGoalkeeperJumpForce)
				{
					jumpForce = maxGoalkeeperJumpForce;
				}
				ai.Jump(jumpForce, this.maxBallHeight, this.delayGravityAffect);
			}
			return true;
		}
		return false;
	}

	private bool AiDiveAtOpponentInPenaltyArea(GBSprite ai)
	{
		// Dives straight at the carrier when it is inside this team's penalty area and within
		// startDiveAtOpponentDistance. divingAtBaller marks this kind of dive.
		if (this.ballPlayer != null && ai.delayDiveTime <= 0f && ai.DistanceToSprite(this.ballPlayer) < ai.team.startDiveAtOpponentDistance && this.SpriteInPenaltyArea(this.ballPlayer, ai.team))
		{
			Vector2 vec = this.ballPlayer.pos - (Vector2)ai.pos;
			ai.SetState(GBSprite.states.dive, new Vector2?(vec));
			ai.divingAtBaller = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Casts a 10000-unit ray along the sprite's direction toward this team's own goal and reports
	/// where it crosses the goal area. The direction is the move vector if moving, otherwise the
	/// facing when useDirection is set, otherwise the look vector when allowed. If none applies it
	/// returns false.
	/// </summary>
	private bool AiSpriteMovingToGoalpost(GBTeam team, GBSprite sprite, out Vector2 intersectPoint, bool wantToDive, bool useDirection, bool useLookVectorAngle)
	{
		int passes;
		if (useLookVectorAngle)
		{
			// With useLookVectorAngle set, a second pass retries with the look vector after the
			// move or facing vector misses.
			passes = 2;
		}
		else
		{
			passes = 1;
		}
		intersectPoint = Vector2.zero;
		Vector2 direction;
		if (sprite.IsMoving())
		{
			direction = sprite.moveVector;
		}
		else if (useDirection)
		{
			direction = MainGame.GetVectorFromDirection(sprite.Direction);
		}
		else
		{
			if (!useLookVectorAngle)
			{
				return false;
			}
			direction = sprite.lookVector;
			passes = 1;
		}
		for (int i = 0; i < passes; i++)
		{
			if (i == 1)
			{
				direction = sprite.lookVector;
			}
			Vector2 end = (Vector2)sprite.pos + direction * 10000f;
			if (team.playDirection > 0f)
			{
				// A team playing toward +x defends goal 0, so only leftward motion is tested,
				// against one edge of the big goal area. The mirrored test covers the other goal.
				// A playDirection of 0 never matches.
				if (direction.x < 0f && GBUtils.LineSegmentIntersection(sprite.pos, end, this.field.goalAreaCornersBig[0, 1], this.field.goalAreaCornersBig[0, 2], out intersectPoint))
				{
					if (wantToDive)
					{
						intersectPoint.x = this.field.goalkeeperArea[0].x + this.field.goalkeeperArea[0].width / 2f;
					}
					return true;
				}
			}
			else if (team.playDirection < 0f && direction.x > 0f && GBUtils.LineSegmentIntersection(sprite.pos, end, this.field.goalAreaCornersBig[1, 0], this.field.goalAreaCornersBig[1, 3], out intersectPoint))
			{
				if (wantToDive)
				{
					intersectPoint.x = this.field.goalkeeperArea[1].x + this.field.goalkeeperArea[1].width / 2f;
				}
				return true;
			}
		}
		return false;
	}

	private bool AiTackleBaller(GBSprite ai)
	{
		// Human teams never auto-tackle. AI teams slide once opponents have passed more than
		// aiForceSlideAfterPasses times since the last slide, or when both the team and player
		// slide delays have elapsed.
		if (!ai.team.isHumanControlled && (ai.team.opponentPassesSinceLastSlide > ai.team.aiForceSlideAfterPasses || (ai.team.GetDelaySlidingTime() <= 0f && ai.delaySlidingTime <= 0f)))
		{
			Vector2 slideVector;
			if (this.CanSlide(ai, out slideVector))
			{
				this.their_tackles_made++;
				ai.SetState(GBSprite.states.slide, new Vector2?(slideVector));
				// After a slide, the team cooldown and pass counter restart so that teammates do
				// not slide in a chain.
				ai.team.SetDelaySlidingTime(ai.team.aiSlideIntervals, false);
				ai.team.opponentPassesSinceLastSlide = 0;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Always returns true: it stands still inside the area, otherwise it picks a spot once and
	/// keeps running toward it while the flag stays set.
	/// </summary>
	private bool AiStandStillInGoalkeeperArea(GBSprite ai)
	{
		Rect area;
		if (ai.team.playDirection > 0f)
		{
			area = this.field.goalkeeperArea[0];
		}
		else
		{
			area = this.field.goalkeeperArea[1];
		}
		if (area.Contains((Vector2)ai.pos))
		{
			return true;
		}
		if (!ai.aiRunningToGoalkeeperArea)
		{
			this.AiSelectSpotInGoalkeeperArea(ai, area);
			ai.aiRunningToGoalkeeperArea = true;
		}
		return ai.aiRunningToGoalkeeperArea;
	}

	private bool AiFollowBallVerticallyAndStayInGoalkeeperArea(GBSprite ai)
	{
		// Re-aims only when the follow timer has run out. While the timer is positive it returns
		// false, and the caller takes no other action.
		if (ai.aiGoalkeeperFollowBallInGoalkeeperArea <= 0f)
		{
			Rect area;
			if (ai.team.playDirection > 0f)
			{
				area = this.field.goalkeeperArea[0];
			}
			else
			{
				area = this.field.goalkeeperArea[1];
			}
			if (area.Contains((Vector2)ai.pos))
			{
				this.AiSelectSpotInGoalkeeperArea(ai, area);
				// After a spot is picked inside the area, the timer restarts at the team's casual
				// follow delay, which throttles how often the keeper shifts.
				ai.aiGoalkeeperFollowBallInGoalkeeperArea = ai.team.aiGoalkeeperCasualFollowBallDelay;
				return true;
			}
			return this.AiStandStillInGoalkeeperArea(ai);
		}
		return false;
	}
	#endregion
}
