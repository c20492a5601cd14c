using System.Collections;
using System.Xml.Schema;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using AdmobAdLib;        // For Android & iOS AdMob
using SmartIAPLib;

public partial class MainGame : MonoBehaviour {

	/// <summary>
	/// Called per frame for the human control player; it turns the tap or pre-action input into a
	/// move, shot, pass, slide or control switch, then clears the input at the end.
	/// </summary>
	void UpdateHuman( GBSprite player, float dt, float dtU ) {
		// What control the control player do when the human player has the ball
		GBSprite.ballForces ballForce;
		Vector2 targetPos = Vector2.zero;
		Vector2 vel = Vector2.zero;
		Vector2 passPos;
		GBSprite nextControlPlayer;

		GBTeam team = player.team;

		//
		// ----------------------------------------------------------------------------
		// Control playing state
		// ----------------------------------------------------------------------------
		//

		if( gameState == gameStates.GSTATE_PLAY ||
			gameState == gameStates.GSTATE_PRE_THROW_IN ||
			gameState == gameStates.GSTATE_PRE_CORNER_KICK ||
			gameState == gameStates.GSTATE_GOAL ) {

			// A player held in inputPreActionFreezePlayer keeps its last move vector so a chosen
			// pass receiver is not pulled off its run by touch input.
			if( player.CanHumanMove() && 
				player != inputPreActionFreezePlayer ) {
				// user controlled speed ( released touch vector )
				player.moveVector = inputVector.normalized * inputSpeed;
				// The snap vectors are kept the same as the live vectors so a later
				// ResetSnapMoveVector starts from what was actually applied.
				player.SnapMoveVector = player.moveVector;
			}
		}
		
		// Core system look-vector-fromraw-input
		player.lookVector = inputVector.normalized;
		player.SnapLookVector = player.lookVector;

		// ------------------------------------------------------------------------
		// Trial fix for bug 2019/07/31 line-up switch player by double tap
		// ------------------------------------------------------------------------
		controlLookVectorTotal += player.lookVector;
		// The running average is built over up to 11 samples; then the sum and count are reset, so
		// the average restarts from one sample on the next frame.
		controlLookVectorCount++;

		// controlLookVectorCount has just been incremented, so it is at least 1 here and the
		// division cannot be by zero.
		controlLookVectorAverage.x = controlLookVectorTotal.x / (float)controlLookVectorCount;
		controlLookVectorAverage.y = controlLookVectorTotal.y / (float)controlLookVectorCount;

		if( controlLookVectorCount > 10 ) {
			controlLookVectorCount = 0;
			controlLookVectorTotal = Vector2.zero;
		}
		// ------------------------------------------------------------------------

		//
		// ----------------------------------------------------------------------------
		// Control ball player
		// ----------------------------------------------------------------------------
		//

		if( player == ballPlayer && 
			player.state != GBSprite.states.slide &&
			player.state != GBSprite.states.dive ) {
			if( gameState == gameStates.GSTATE_PLAY ||
				gameState == gameStates.GSTATE_KICK_OFF ||
				gameState == gameStates.GSTATE_THROW_IN ||
				gameState == gameStates.GSTATE_CORNER_KICK ||
				gameState == gameStates.GSTATE_GOAL_KICK ) {

			    // check if player can shoot ball at goal
				if( inputActionTap ||
					( inputPreActionDo && inputPreActionPlayer == player ) ) {

					// Shoot
					if( gameState == gameStates.GSTATE_PLAY &&
						player.state != GBSprite.states.hold ) { 
						// Can goal shot
						if( inputActionTapType == 1 &&
							gameState != gameStates.GSTATE_KICK_OFF ) {

							// A pre-action (a player chosen by tap and then reached by the ball)
							// is passed so the shot check can respond to the queued action.
							ballForce = CanShootToGoal( player, out targetPos, true, false, true, 
														( inputPreActionDo && inputPreActionPlayer == player ), false ); 
						// Not goal shot
						} else {
							// ballForce is always assigned before the pass test below reads it;
							// invalid means no goal shot is possible.
							ballForce = GBSprite.ballForces.invalid;
						}
					} else {
						ballForce = GBSprite.ballForces.invalid;
					}

					// Pass
					if( potentialPassPlayer == null || 							// Not before kick-off or if player can get the ball back within delay time
						ballForce != GBSprite.ballForces.invalid ||				// Can shoot goal
						( inputPreActionDo && inputPreActionPlayer == player ) ) { // After inputPreAction trigger, player has stop update to wait for cause
						// The receiver is chosen again only when there is none, a shot is
						// possible, or a pre-action fired, so it does not keep changing while the
						// player moves.
						UpdatePotentialPassPlayer(); // The best receiver under line-up
					}

					// And validate the receiver
					// For Pass, the best matched receiver will not keep change with user control move
					// Until the receiver be truely shoot in PassBall() function
					if( potentialPassPlayer != null &&
						( inputActionTapType == 2 &&
						  gameState == gameStates.GSTATE_PLAY ||
						  gameState != gameStates.GSTATE_PLAY ) ) {
						// Outside GSTATE_PLAY (kick-off, throw-in, corner, goal kick) any tap
						// passes to the chosen receiver, because the grouping reads (type 2 and
						// PLAY) or not PLAY.
						PassBall( player, potentialPassPlayer.pos, GBSprite.ballForces.kick_pass );
						// SetPassPlayer resets selectReceiverAfterPass, so that flag has to be set
						// again after it, as is done below.
						SetPassPlayer( player.team, potentialPassPlayer, true );
						// Can set receiver to control player if not goalkeeper
						if( potentialPassPlayer.type != GBSprite.types.goalkeeper ||
							GBSettings.controlGoalkeeper >= controlGoalkeeperTypes.CGOALKEEPER_THROWS ) {
							// The next tap of type 4 then takes control of this receiver rather
							// than of the player nearest the ball.
							selectReceiverAfterPass = true;
						}
					}
					// Not passing
					else if( ballForce != GBSprite.ballForces.invalid &&
						gameState == gameStates.GSTATE_PLAY ) {
						// Could goal-shot
						ShootBall( player, targetPos, ballForce );
					}
					// Bicycle tap... Don't pass to anyone
					else if( inputActionTapType == 1 ) {
						// Bicycle - goal if player is before 4th zone
						if( PlayerBeforeZone( player, 4, team, true ) ) {
							// Before zone 4 the target is 1000 units straight along the play
							// direction on the y = 0 line.
							ShootBall( player, new Vector2( player.team.playDirection * 1000, 0 ), GBSprite.ballForces.kick_shoot );
						} else {
							ShootBall( player, GetShootPos( player ), GBSprite.ballForces.kick_shoot );
						}
					} 
					// Pass to except any player ( pass empty pass, there is no one in position )
					else if( inputActionTapType == 2 &&
						gameState != gameStates.GSTATE_KICK_OFF &&
						player.state != GBSprite.states.hold ) {
						// The ball is released without a team because no receiver is meant to get
						// it.
						SetBallTeam( null, false );
						// inputPreActionDo Trap --------------------------------------------------------------------
						if( inputPreActionDo && inputPreActionPlayer == player ) {
							vel = player.lookVector;
						} else {
							vel = GetVectorFromDirection( player.Direction );
						}
						// The no-receiver pass lands a fixed 340 units along the chosen direction.
						passPos = new Vector2( player.pos.x + vel.x * 340f, player.pos.y + vel.y * 340f );
						PassBall( player, passPos, GBSprite.ballForces.kick_pass_no_one );
					}

					// The pre-action is used up once it is acted on, whatever the result, so it
					// cannot fire again on a later frame.
					inputPreActionDo = false;
					inputPreActionPlayer = null;
					inputPreActionFreezePlayer = null;
				}
			}
		}

		//
		// ----------------------------------------------------------------------------
		// Change control player
		// ----------------------------------------------------------------------------
		//

		else if( gameState == gameStates.GSTATE_PLAY &&
			player != ballPlayer ) {
			if( inputActionTap ) {

				// Tackle-off or Switch-to-Goalkeep
				if( inputActionTapType == 3 ) {
					// Sliding tackle...
					if( CanSlide( player, out targetPos ) ) {
						// Tackle counts are only kept for the human team.
						if( player.team.isHumanControlled ) {
							// Manual dive(slide) update statistic
							tackles_made++;
						}
						player.SetState( GBSprite.states.slide, targetPos );
					}
					// Get blocking the ball for goalkeeper
					else if( player.type == GBSprite.types.goalkeeper &&
							 AiDiveToBallIfBeforeZone( player, 2 ) ) {
						// A successful goalkeeper dive cancels any queued pre-action so it cannot
						// go to the keeper.
						inputPreActionDo = false;
						inputPreActionPlayer = null;
						inputPreActionFreezePlayer = null;
					}
					// Bicycle-micro-function
					else if( AiBicycleKick( player ) )  { }
				}
				// Move to different person -- strategy `SelectPlayer` defined here
				else if( inputActionTapType == 4 ) {
					// Select the pass receiver when a pass is on its way
					if( selectReceiverAfterPass && player.team.passPlayer != null && 
						player.team.passPlayer.isVisible ) {
						nextControlPlayer = player.team.passPlayer;
						selectReceiverAfterPass = false;
					// Other situation select the player nearest to the ball as control player ------------------------
					} else {
						GBSprite goalkeeper = team.goalkeeper;
						// The current player is passed so it can be left out of the nearest
						// search; the goalkeeper is passed as well.
						nextControlPlayer = GetNearestSprite( team.players, ball, player, goalkeeper, -1, false, -1, -1, null, false, false, -1, -1, false, true );
					}

					//-----------------------------------------------------------------------

					if( nextControlPlayer != null ) {
						// After pass if receiver is not currently control player, then inputPreActionDo
						// Either way setControlPlayer( nextControlPlayer ), where nextControlPlayer is receiver
						if( GetBallTeam( true ) == player.team ) {
							// Freezing only the pass receiver keeps it on its path to the ball
							// after the switch.
							if( nextControlPlayer == player.team.passPlayer ) {
								inputPreActionFreezePlayer = nextControlPlayer;
							}
							// This gives a 0.5 s window; if the chosen player takes the ball
							// inside it, SetBallPlayer sets inputPreActionDo.
							inputPreActionTime = maxInputPreActionTime;
							inputPreActionPlayer = nextControlPlayer;
						}
						// Fire event SelectPlayer
						SetControlPlayer( nextControlPlayer );
					}
				}
				// Switch-goalkeep-sw2keeper
				else if( inputActionTapType == 5 ) {
					sw2keeper();
				}

			// Before select player to change control player, update with bicycle if pre-tap bicycle available
			} else if( inputPreActionPlayer == player ) {
				// A pending pre-action can start a bicycle kick without a new tap; the charge is
				// fixed at full for 0.25 s.
				if( AiBicycleKick( player ) ) {
					chargerate = 1f;
					Invoke( "resetcharge", 0.25f );
					inputPreActionDo = false;
					inputPreActionPlayer = null;
					inputPreActionFreezePlayer = null;
				}
			}
		}

		// Input is cleared every frame so one tap is acted on only once.
		ClearInput( false );
	}

	/// <summary>
	/// Dive counts as holding as well as hold, since a diving keeper that has the ball is in the
	/// dive state.
	/// </summary>
	bool IsGoalkeeperHoldingTheBall() {
		if( ballPlayer != null &&
			ballPlayer.type == GBSprite.types.goalkeeper ) {
			if( ballPlayer.state == GBSprite.states.dive ||
				ballPlayer.state == GBSprite.states.hold ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when either goalkeeper has the ball, seen from the given player's side.
	/// </summary>
	bool IsGoalkeeperHoldingTheBall( GBSprite player ) {
		if( IsTeamGoalkeeperHoldingTheBall( player ) ||
			IsOtherTeamGoalkeeperHoldingTheBall( player ) ) {
			return true;
		}
		return false;
	}

	bool IsTeamGoalkeeperHoldingTheBall( GBSprite player ) {
		if( ballTeam == player.team &&
			ballPlayer != null &&
			ballPlayer.type == GBSprite.types.goalkeeper ) {
			if( ballPlayer.state == GBSprite.states.dive ||
				ballPlayer.state == GBSprite.states.hold ) {
				return true;
			}
		}
		return false;
	}

	bool IsOtherTeamGoalkeeperHoldingTheBall( GBSprite player ) {
		if( ballTeam == player.otherTeam &&
			ballPlayer != null &&
			ballPlayer.type == GBSprite.types.goalkeeper ) {
			if( ballPlayer.state == GBSprite.states.dive ||
				ballPlayer.state == GBSprite.states.hold ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A team null uses the sprite's team. Direction &gt; 0 uses area 0 and &lt; 0 uses area 1, and
	/// direction 0 always gives false.
	/// </summary>
	bool SpriteInPenaltyArea( GBSprite sprite, GBTeam teamToUse = null ) {
		GBTeam team = teamToUse;
		if( team == null ) { team = sprite.team; }
		if( team.playDirection > 0 ) {
			return field.penaltyArea[ 0 ].Contains( sprite.pos );
		} else if( team.playDirection < 0 ) {
			return field.penaltyArea[ 1 ].Contains( sprite.pos );
		}
		return false;
	}

	/// <summary>
	/// Area indices follow the same rule as SpriteInPenaltyArea.
	/// </summary>
	bool SpriteInGoalkeeperArea( GBSprite sprite, GBTeam teamToUse ) {
		GBTeam team = teamToUse;
		if( team == null ) { team = sprite.team; }
		if( team.playDirection > 0 ) {
			return field.goalkeeperArea[ 0 ].Contains( sprite.pos );
		} else if( team.playDirection < 0 ) {
			return field.goalkeeperArea[ 1 ].Contains( sprite.pos );
		}
		return false;
	}

	// Calculates at which point player to kick ball given current ball possition?
	// location of intersection of two vectors
	bool PredictBallFuturePosition( GBSprite player, float playerSpeedScale, out Vector2 intersectPoint, out float jumpForce ) {
		float playerSpeed = runSpeed * playerSpeedScale;
		float ballSpeed = ball.speed;
		Vector2 ballVelocity = ball.moveVector * ballSpeed;
		Vector2 D = ball.pos - player.pos;
		
		float t = 0;

		bool intersect = false;
		intersectPoint = Vector2.zero;

		// Intercept time solves |D + ballVelocity*t| = playerSpeed*t, giving a*t^2 + b*t + c = 0
		// with a = |v|^2 - s^2, b = 2*dot(v, D), c = |D|^2. Example: ball at rest (a = -s^2), D
		// length 100, s = 50 gives t = 2.
		float a = ballVelocity.sqrMagnitude - playerSpeed * playerSpeed;
		float b = 2 * Vector2.Dot( ballVelocity, D );
		float c = D.sqrMagnitude;
		// A negative discriminant makes d NaN, so both roots are NaN; every comparison with NaN is
		// false, so such roots fall through the branches below and no interception is reported.
		float d = Mathf.Sqrt( b * b - 4 * a * c );
		float t1 = ( -b + d ) / ( 2 * a );
		float t2 = ( -b - d ) / ( 2 * a );

		// Any comparison with float.NaN using == is false, so these two lines never change t1 or
		// t2; the >= 0 tests below are what discard NaN roots.
		if( t1 == float.NaN ) { t1 = -1; }
		if( t2 == float.NaN ) { t2 = -1; }

		// Calc which interception point is a lot closer.
		// if a time is negative than ignore it
		if( t1 >= 0 && t2 >= 0 ) {
			if( t2 < t1 ) { 
				intersectPoint = new Vector2( ball.pos.x + ball.moveVector.x * ballSpeed * t2,
					ball.pos.y + ball.moveVector.y * ballSpeed * t2 );
				t = t2;
			} else {
				intersectPoint = new Vector2( ball.pos.x + ball.moveVector.x * ballSpeed * t1,
					ball.pos.y + ball.moveVector.y * ballSpeed * t1 );
				t = t1;
			}
			intersect = true;
		} else if( t2 >= 0 ) {
			intersectPoint = new Vector2( ball.pos.x + ball.moveVector.x * ballSpeed * t2,
				ball.pos.y + ball.moveVector.y * ballSpeed * t2 );
			t = t2;
			intersect = true;
		} else if( t1 >= 0 ) {
			intersectPoint = new Vector2( ball.pos.x + ball.moveVector.x * ballSpeed * t1,
				ball.pos.y + ball.moveVector.y * ballSpeed * t1 );
			t = t1;
			intersect = true;
		}

		// jumpForce stays 0 for a ball on the ground or one held to it by stickToGround.
		jumpForce = 0;
		if( ball.moveHeight != 0 && ball.stickToGround == false ) {
			// jump force - to use player will need jump force that be heigher than
			// bollHeight at the time of interception
			float ballMoveHeightAtTimeOfInterception = ball.moveHeight;
			if( ballMoveHeightAtTimeOfInterception > 0f ) {
				// t is still 0 when no root was accepted, so the jump force is then randomised
				// between 50% and 100% of the current bounce force.
				if( t == 0f ) {
					jumpForce = Mathf.Abs( ball.bounceForce ) * UnityEngine.Random.Range( 0.5f, 1 );
				} else {
					// Example: moveHeight 300, gravity*gravityScale 600, t 0.25 leaves 150, which
					// is still rising, so the full bounce force is used.
					ballMoveHeightAtTimeOfInterception = ball.moveHeight - gravity * ballProperties.gravityScale * t;
					if( ballMoveHeightAtTimeOfInterception > 0 ) {
						jumpForce = Mathf.Abs( ball.bounceForce );
					}
				}
			}
			// Fall case, first bounce are different scale, because it doesn't affected by gravity
			if( jumpForce == 0f && ballMoveHeightAtTimeOfInterception < 0f ) {
				ballMoveHeightAtTimeOfInterception = ball.moveHeight;
				if( t == 0 ) {
					// Fix for 2018/12/28
					jumpForce = Mathf.Abs( ball.bounceForce * dynamicBallBounceForceDescreaseScale ) * UnityEngine.Random.Range( 0.5f, 1 );
				} else {
					// Fix for 2018/12/28, the height variable not under gravity affect
					float height = ball.height + ballMoveHeightAtTimeOfInterception * t;

					if( height <= 0 ) {
						// Assume free gravity velocity is constant
						// First, acceleration time to make move height equal to 0
						float time = Mathf.Abs( ball.height / ballMoveHeightAtTimeOfInterception );

						height *= 0.5f; // Half distance for (abs(height) -> 0) + (0 -> abs(height))

						// Without this guard t - time could be 0 or negative, which would divide
						// by zero or give a backward bounce.
						if( t - time > 0 ) {
							jumpForce = Mathf.Abs( height / ( t - time ) * dynamicBallBounceForceDescreaseScale );
						}
					} else {
						jumpForce = height / t;
					}
				}
			}
		}

		return intersect;
	}

	// team = null --> player.team
	// immediateForHuman = true --> human control player is analog to intended zone
	bool PlayerPastZone( GBSprite player, int zone, GBTeam team, bool immediateForHuman ) {
		// The zone is converted once for direction; a team playing toward negative x mirrors it as
		// 8 - zone2, so the field is taken as zones 0 to 8.
		int zone2 = field.ConvertZone( zone );
		int playerZone = player.zone;
		if( team == null ) { team = player.team; }
		// Only the control player with immediateForHuman counts a pending zone as current, so
		// human input reacts before the 0.2 s zone delay has run out.
		if( immediateForHuman && ( player == controlPlayer ) ) {
			// Player in the same zone as intended with this player's position
			if( player.zonePending == -1 ) {
				playerZone = player.zone;
			} else {
				playerZone = player.zonePending;
			}
		}
		
		// Playing direction 0 matches neither side, so the result is false.
		if( team.playDirection > 0 && playerZone >= zone2 ||
			team.playDirection < 0 && playerZone < ( 8 - zone2 ) ) { 
			return true; 
		}
		return false;
	}

	bool PlayerPastZone( GBSprite player, float zone, GBTeam team ) {
		if( team == null ) { team = player.team; }
		Rect r;
		// The fractional part moves the threshold inside the zone. Example: zone 3.5 sets the line
		// halfway across zone 3, measured from the edge the team is heading from.
		float s = zone - (int)zone; // Fractrion use to sub-tune in zone
		float dest;
		if( team.playDirection > 0 ) {
			r = field.GetZoneRect( (int)zone );
			dest = r.x + field.ZoneSize.x * s;
			if( player.pos.x > dest ) { return true; }
		} else if( team.playDirection < 0 ) {
			r = field.GetZoneRect( 8 - (int)zone );
			dest = r.x - field.ZoneSize.x * s;
			if( player.pos.x < dest ) { return true; }
		}
		return false;
	}

	bool PlayerBeforeZone( GBSprite player, int zone, GBTeam team, bool immediateForHuman ) {
		int zone2 = field.ConvertZone( zone );
		int playerZone = player.zone;
		if( team == null ) { team = player.team; }
		if( immediateForHuman && ( player == controlPlayer ) ) {
			if( player.zonePending == -1 ) {
				playerZone = player.zone;
			} else {
				playerZone = player.zonePending;
			}
		}

		// This is the strict opposite of PlayerPastZone with the same arguments for a team with
		// nonzero direction; both are false when the direction is 0.
		if( team.playDirection > 0 && playerZone < zone2 ||
			team.playDirection < 0 && playerZone >= ( 8 - zone2 ) ) { 
			return true; 
		}
		return false;
	}

	/// <summary>
	/// Releases the ball from all owners and stops the chasing players before launching it, so
	/// nobody keeps the ball through the kick.
	/// </summary>
	void ShootBall( GBSprite player, Vector2 targetPos, GBSprite.ballForces ballForceType ) {
		// Update statistic, need to test with team.isHumanControlled
		// To confirm this function fire happens with user manual input
		if( player.team.isHumanControlled ) {
			shots_taken++;
		}

		int r;

		SetBallTeam( null, false );
		SetBallPlayer( null );

		StopBallerPredator( null );

		Vector2 vel = new Vector2( targetPos.x - ball.pos.x, targetPos.y - ball.pos.y );
		// r is drawn before the charge values are set; 0 to 100 inclusive is compared with
		// shootAccRating.
		r = UnityEngine.Random.Range( 0, 101 );
		ball.StartMoving( vel );

		// AI set charge rate to 25% as a const, and reset 0.25f sec after
		if( !player.team.isHumanControlled ) {
			// AI shots always use 25% charge; resetcharge runs 0.25 s later.
			chargerate = 0.25f;
			Invoke( "resetcharge", 0.25f );
		}

		float statMod = 1f;
		if( player.team.isHumanControlled ) {
			if( stat_shot_pow == 1 ) { statMod = 0.5f; }
			if( stat_shot_pow == 2 ) { statMod = 0.6f; }
			if( stat_shot_pow == 3 ) { statMod = 0.65f; }
			if( stat_shot_pow == 4 ) { statMod = 0.725f; }
			if( stat_shot_pow == 5 ) { statMod = 0.85f; }
		}
		// Example: charge 0.25 and no stat scaling give 550 * 1.0 = 550; a human with full charge
		// and stat 5 gives 550 * 1.75 * 0.85 ≈ 818.
		ballShootSpeedMax = 550 * ( 0.75f + chargerate * 1f ) * statMod;

		// lerp is just a fraction no more than 1
		ball.speed = Mathf.Lerp( ballShootSpeedMin, ballShootSpeedMax, vel.magnitude / 800 );

		int shootAccRating = 50;
		if( player.team.isHumanControlled ) {
			// A lower stat gives a higher rating, and a higher rating means the shot is more
			// likely to get the off-target bounce below; stat 5 at -1 never does.
			if( stat_shot_acc == 1 ) { shootAccRating = 80; } // Reverse definition
			if( stat_shot_acc == 2 ) { shootAccRating = 60; }
			if( stat_shot_acc == 3 ) { shootAccRating = 40; }
			if( stat_shot_acc == 4 ) { shootAccRating = 20; }
			if( stat_shot_acc == 5 ) { shootAccRating = -1; }
		}
		if( ballForceType == GBSprite.ballForces.kick_shoot &&
			r < shootAccRating &&
			Time.timeScale > 0.5f ) {
			// The random part is multiplied by 1500, so the factor is almost always above 1 and
			// Lerp clamps it, giving about the maximum pass bounce force.
			ball.bounceForce = Mathf.Lerp( ballPassBounceForceMin, ballPassBounceForceMax, vel.magnitude / 800 +
				UnityEngine.Random.Range( 0f, shootAccRating - 50f ) * 1500 );
		} else {
			ball.bounceForce = Mathf.Lerp( ballShootBounceForceMin, ballShootBounceForceMax, vel.magnitude / 800 );
		}
		ball.moveHeight = ball.bounceForce;
		ball.maxHeight = vel.magnitude;
		// maxHeight follows the kick length but is capped at maxBallHeight.
		if( ball.maxHeight > maxBallHeight ) { ball.maxHeight = maxBallHeight; }
		ball.gravityTime = delayGravityAffect;
		ball.startPos = new Vector2( ball.pos.x, ball.pos.y );
		ballLastPlayerForce = ballForceType;

		if( player != null ) {
			// individual player has own bicycle flow
			if( player.state != GBSprite.states.bicycle ) {
				// Above 60 units of ball height the kick is played as a header with a jump.
				if( ball.height > ballHeaderHeight ) {
					// AI needs to head the ball
					player.SetState( GBSprite.states.header, null );
					player.Jump( jumpHeaderForce, jumpHeaderMaxHeight, 0 );
				} else {
					player.SetState( GBSprite.states.kick, null );
				}
			}

			// individual player has own bicycle flow
			if( player.state != GBSprite.states.bicycle ) {
				player.Direction = GetDirectionFromVector( ball.moveVector );
				if( player == controlPlayer ) {
					player.ResetSnapMoveVector( player.Direction );
				}
			}

			player.team.lastInterceptTestOpponent = null;
			player.team.lastInterceptTestSelf = null;
			player.ballerSlideTarget = null;
			player.sideStepTime = 0; // cancel side step, even if target not set
		}
		PlaySfx( sfxShoot01 );
	}

	/// <summary>
	/// The ball is released from its holder first; the team owner is kept so passes stay with the
	/// same team.
	/// </summary>
	void PassBall( GBSprite player, Vector2 targetPos, GBSprite.ballForces ballForceType ) {
		// Update statistic, need to test with team.isHumanControlled
		// To confirm this function fire happens with user manual input
		if( player.team.isHumanControlled ) {
			passes_taken++;
		}
		SetBallPlayer( null );

		StopBallerPredator( null );
		
		// kicking target direction by line subtraction
		Vector2 vel = new Vector2( targetPos.x - ball.pos.x, targetPos.y - ball.pos.y );
		float dist = vel.magnitude;
		ball.StartMoving( vel );

		// speed by distance from draging circle
		ball.speed = Mathf.Lerp( ballPassSpeedMin, ballPassSpeedMax, dist / 800 );
		ball.bounceForce = Mathf.Lerp( ballPassBounceForceMin, ballPassBounceForceMax, dist / 800 );

		// central logic for can Pass low
		if( ball.height > 70f && dist < 500 ) {
			ball.bounceForce *= 0.5f;
		}
		
		ball.moveHeight = ball.bounceForce;
		ball.maxHeight = dist;
		if( ball.maxHeight > maxBallHeight ) { ball.maxHeight = maxBallHeight; }
		ball.gravityTime = delayGravityAffect;
		ball.startPos = new Vector2( ball.pos.x, ball.pos.y );
		ballLastPlayerForce = ballForceType;

		if( player != null ) {
			// State not changed, but need to be able to test forward slide logic
			if( player.state == GBSprite.states.bicycle ) {
				if( dist > distancePlayPassFarSfx ) {
					PlaySfx( sfxPassFar01 );
				} else if( dist > 200 ) {
					PlaySfx( sfxPassMedium01 );
				} else {
					PlaySfx( sfxPassNear01 );
				}
			}

			else if( player.state == GBSprite.states.hold ) {
				if( player.hasThrowBallAnimation ) {
					player.SetState( GBSprite.states.throw_ball, null );
				} else {
					player.SetState( GBSprite.states.kick, null );
				}

				PlaySfx( sfxPassNear01 );
			}

			else if( player.state == GBSprite.states.throw_in ) {
				if( player.animaManager != null ) {
					player.animaManager.SetFrame( 1 );
				} else {
					player.SetState( GBSprite.states.kick, null );
				}
				// For a throw-in the ball is lined up with the thrower on y.
				ball.pos.y = player.pos.y; // Adjustment for fire pass

				PlaySfx( sfxPassNear01 );
			}
			else {
				// Pass can be high enough to be header
				if( ball.height > ballHeaderHeight ) {
					// AI needs to head the ball
					player.SetState( GBSprite.states.header, null );

					player.Jump( jumpHeaderForce, jumpHeaderMaxHeight, 0 );
					PlaySfx( sfxHeader01 );
				} else {
					player.SetState( GBSprite.states.kick, null );
					// Play sound
					if( dist > distancePlayPassFarSfx ) {
						PlaySfx( sfxPassFar01 );
					} else if( dist > 200 ) {
						PlaySfx( sfxPassMedium01 );
					} else {
						PlaySfx( sfxPassNear01 );
					}
				}
			}

			if( player.state != GBSprite.states.bicycle &&
				player.state != GBSprite.states.throw_ball ) {
				player.Direction = GetDirectionFromVector( ball.moveVector );
				if( player == controlPlayer ) {
					player.ResetSnapMoveVector( player.Direction );
				}
			}

			player.team.lastInterceptTestOpponent = null;
			player.team.lastInterceptTestSelf = null;
			player.ballerSlideTarget = null;
			player.sideStepTime = 0;
		}

		// On pass fire event Gameplay
		if( gameState == gameStates.GSTATE_KICK_OFF ||
			gameState == gameStates.GSTATE_THROW_IN ||
			gameState == gameStates.GSTATE_CORNER_KICK ||
			gameState == gameStates.GSTATE_GOAL_KICK ) {
			SetGameState( gameStates.GSTATE_PLAY );
		}
	}

	/// <summary>
	/// Only a diving goalkeeper can punch. Returns false when the random roll gives no punch, and
	/// the ball is then left unchanged.
	/// </summary>
	bool PunchBall( GBSprite player ) {
		if( player == null ||
			player.type != GBSprite.types.goalkeeper ||
			player.state != GBSprite.states.dive ) {
			return false;
		}

		//-----------------------------------------------------------------------

		bool punchBack;
		float r = UnityEngine.Random.Range( 0f, 1f );
		// A single roll r is used for both chances, so the forward chance only matters when it is
		// larger than what the back-punch test allows.
		if( r < player.team.chanceGoalkeeperPunchBack &&
			ball.height > goalkeeperPunchBackBallHeight &&
			( ( player.team.playDirection > 0 && player.pos.x < goalkeeperPunchBackMinX ) ||
			  ( player.team.playDirection < 0 && player.pos.x > goalkeeperPunchBackMinX ) ) ) {
			punchBack = true;
		} else if( r < player.team.chanceGoalkeeperPunchForward ) {
			punchBack = false;
		} else {
			return false;
		}

		//-----------------------------------------------------------------------

		SetBallPlayer( null );
		// SetBallTeam does not use its immediate argument, so true behaves the same as false here.
		SetBallTeam( null, true );
		Vector2 ballVelocity;
		if( punchBack ) {
			if( player.team.playDirection > 0 ) {
				// Angle ranges are in degrees; back and forward use opposite ranges for each play
				// direction.
				ballVelocity = GBUtils.GetVectorFromAngle( UnityEngine.Random.Range( 225f, 315f ) ) * 350f;
			} else {
				ballVelocity = GBUtils.GetVectorFromAngle( UnityEngine.Random.Range( 45f, 135f ) ) * 350f;
			}
		} else {
			if( player.team.playDirection > 0 ) {
				ballVelocity = GBUtils.GetVectorFromAngle( UnityEngine.Random.Range( 45f, 135f ) ) * 300f;
			} else {
				ballVelocity = GBUtils.GetVectorFromAngle( UnityEngine.Random.Range( 225f, 315f ) ) * 300f;
			}
		}
		ball.StartMoving( ballVelocity );
		ball.speed = Mathf.Lerp( ballPassSpeedMin, ballPassSpeedMax, ballVelocity.magnitude / 800 );
		ball.bounceForce = Mathf.Lerp( ballPassBounceForceMin, ballPassBounceForceMax, ballVelocity.magnitude / 800 );
		ball.moveHeight = ball.bounceForce;
		ball.maxHeight = ballVelocity.magnitude;
		if( ball.maxHeight > maxBallHeight ) { ball.maxHeight = maxBallHeight; }
		ball.gravityTime = delayGravityAffect;
		ball.startPos = new Vector2( ball.pos.x, ball.pos.y );
		ballLastPlayerForce = GBSprite.ballForces.punch;

		if( player != null ) {
			player.team.lastInterceptTestOpponent = null;
			player.team.lastInterceptTestSelf = null;
			player.sideStepTime = 0;
		}

		// Set after SetBallPlayer, which clears it, so the punched flight stays marked until the
		// next contact.
		ballBounceOffNetOrGoalkeeper = true;
		PlaySfx( sfxPunch01 );
		return true;
	}

	/// <summary>
	/// When not immediate, a zone change waits 0.2 s in zonePending before becoming zone.
	/// </summary>
	void UpdatePlayerZone( GBSprite player, bool immediate, float dtU ) {
		int playerZone = field.GetZoneAtPoint( player.pos );
		bool playerZoneTimerPassed = true;

		// Zone is given immediately for players after certain touch
		if( immediate ) {
			player.zone = playerZone;
			player.zonePending = -1;
			player.zonePendingTimer = 0;
		} else {
			// Dynamic zone updating, once player change to zone need sometime to waiting before zone status finally changed
			if( player.zone != playerZone &&
				player.zonePending != playerZone ) {
				// Only a new pending zone restarts the timer, so staying in the same next zone
				// does not keep delaying the change.
				player.zonePending = playerZone;
				player.zonePendingTimer = 0.2f;
				playerZoneTimerPassed = false;
			}
		}

		if( playerZoneTimerPassed && !immediate && player.zonePendingTimer > 0 ) {
			player.zonePendingTimer -= dtU;
			if( player.zonePendingTimer <= 0 ) {
				player.zonePendingTimer = 0;
				if( player.zone != player.zonePending ) {
					// The zone where the player is when the timer ends is committed, which may
					// differ from the pending zone.
					player.zone = playerZone;
					player.zonePending = -1;
				}
			}
		}

		// The grid is updated every call, even while a zone change is still pending.
		field.UpdateGrid( player );
	}

	/// <summary>
	/// Any change of owner clears both teams' lastPassPlayer; immediate is not used.
	/// </summary>
	void SetBallTeam( GBTeam team, bool immediate = false ) {
		ballTeam = team;

		if( teams != null ) {
			if( teams[ 0 ] != null ) { teams[ 0 ].lastPassPlayer = null; }
			if( teams[ 1 ] != null ) { teams[ 1 ].lastPassPlayer = null; }
		}
	}

	GBTeam GetBallTeam( bool immediate ) {
		return ballTeam;
	}

	// Team null cancel both team predator
	void StopBallPredator( GBTeam team ) {
		if( teams == null ) { return; }
		if( team != null ) {
			if( team.ballPredator != null ) {
				team.ballPredator.StopMoving( false, true, true );
				team.ballPredator = null;
				team.ballPredatorTime = 0;
			}
		 } else {
			if( teams[ 0 ] != null && teams[ 0 ].ballPredator != null ) {
				teams[ 0 ].ballPredator.StopMoving( false, true, true );
				teams[ 0 ].ballPredator = null;
				teams[ 0 ].ballPredatorTime = 0;
			}
			if( teams[ 1 ] != null && teams[ 1 ].ballPredator != null ) {
				teams[ 1 ].ballPredator.StopMoving( false, true, true );
				teams[ 1 ].ballPredator = null;
				teams[ 1 ].ballPredatorTime = 0;
			}
		}
	}

	// null cancel both team predator
	void StopBallerPredator( GBTeam team ) {
		if( teams == null ) { return; }
		if( team != null ) {
			if( team.ballerPredator != null ) {
				team.ballerPredator.StopMoving( false, true, true );
				team.ballerPredator = null;
				team.ballerPredatorTime = 0;
				team.ballerPredatorDelayTime = 0;
			}
		} else {
			if( teams[ 0 ] != null && teams[ 0 ].ballerPredator != null ) {
				teams[ 0 ].ballerPredator.StopMoving( false, true, true );
				teams[ 0 ].ballerPredator = null;
				teams[ 0 ].ballerPredatorTime = 0;
				teams[ 0 ].ballerPredatorDelayTime = 0;
			}
			if( teams[ 1 ] != null && teams[ 1 ].ballerPredator != null ) {
				teams[ 1 ].ballerPredator.StopMoving( false, true, true );
				teams[ 1 ].ballerPredator = null;
				teams[ 1 ].ballerPredatorTime = 0;
				teams[ 1 ].ballerPredatorDelayTime = 0;
			}
		}
	}

	// Controls update by ball Contact -------------------------------------
	void SetBallPlayer( GBSprite player ) {
		// For goalkeeper hold ball, fire sound control in order as down below
		bool ballShotAtGoal = WasBallShotAtGoal();

		ballLastPlayerForce = GBSprite.ballForces.invalid;
		// The stick time reset takes the value 10000.
		ballStickTime = 10000f;
		ballStickDistance = minBallStickDistance;

		dynamicBallStickDistanceMax = 0;	// enable auto-stick
		dynamicBallStickHeightMax = 0;

		ballBounceOffNetOrGoalkeeper = false; // False until Punch

		//
		// ------------------------------------------------------------------------
		// Ball Contact with player
		// ------------------------------------------------------------------------
		//

		// Contact with new player
		if( player != null ) {

			// All player can access
			lastBallPlayer = player;

			// All chasing players are stopped at any contact so no one keeps running for a ball
			// that now has an owner.
			StopBallPredator( null );
			StopBallerPredator( null );

			SetBallTeam( player.team, false );
			player.ClearTargets( true, true, true );

			if( player.state != GBSprite.states.hold &&
				player.state != GBSprite.states.dive &&
				player.state != GBSprite.states.bicycle &&
				ball.IsMoving() ) { // ball is moving
				// The receiver turns to face where the ball came from.
				player.Direction = GetDirectionFromVector( -ball.moveVector );
				if( player == controlPlayer ) {
					player.ResetSnapMoveVector( player.Direction );
				}
			}
			

			// Human team interation
			if( player.team.isHumanControlled ) {

				inputPreActionDo = false;

				if( player.type != GBSprite.types.goalkeeper ||
					GBSettings.controlGoalkeeper >= controlGoalkeeperTypes.CGOALKEEPER_THROWS ) {

					// Human contact moves control to the receiver unless it is a goalkeeper the
					// settings keep out of human control.
					SetControlPlayer( player );

					// inputPreAction triggered by SelectPlayer?
					if( inputPreActionTime > 0 && player == inputPreActionPlayer ) {
						// Clearing the time lets the pre-action fire only once for each selection.
						inputPreActionTime = 0; // prevent repeat
						inputPreActionDo = true;
					}
				}

				// Decide game sliding time for next opponent slideing
				if( !player.otherTeam.isHumanControlled ) {
					player.otherTeam.SetDelaySlidingTime( player.otherTeam.aiDelaySlidingWhenOpponentGetsBall, false );

					if( GBSettings.gameDifficulty > gameDifficulties.GDIFF_EASY ) {
						// Above easy, each human touch adds to the count the AI uses to decide on
						// sliding.
						player.otherTeam.opponentPassesSinceLastSlide++;
					}
				}
			} else {
				// Select team and contact the AI way
				player.team.opponentPassesSinceLastSlide = 0;
				player.team.delayShootingTime = UnityEngine.Random.Range( player.team.aiShootDelayMin, player.team.aiShootDelayMax );
				player.aiPassToForemost = UnityEngine.Random.Range( 0f, 1f ) < player.team.chancePassToForemostPlayer;
				player.aiRunForwardTimer = 0;

				player.sideStepTime = 0;
			}

			player.gravityTime = 0;

			// Goalkeeper can dive to ball not for others
			if( player.state == GBSprite.states.dive ) {
				// A diving catcher is limited to a small downward speed so the dive ends quickly.
				if( player.moveHeight > -( gravity * 0.2f ) ) {
					player.moveHeight = -( gravity * 0.2f );
				}
				if( !ballShotAtGoal ) {
					PlaySfx( sfxCatch01 );
				}
			} else if( player.moveHeight > 0 ) {
				player.moveHeight = 0;
			}

			// Spawn fireball particle
			if( particleManager != null &&
				particleManager.fireball != null &&
				particleManager.fireball.renderMe ) {
				if( particleManager.SpawnPuff( ballProperties.puffScale ) ) {
					PlaySfx( sfxFireballPuff01 );
				}
			}

			ballBombIsActive = true;

		}

		//
		// ------------------------------------------------------------------------
		// Change predator
		// ------------------------------------------------------------------------
		//

		// Change player handled
		if( teams[ 0 ].passPlayer != null ) { SetPassPlayer( teams[ 0 ], null, true ); }
		if( teams[ 1 ].passPlayer != null ) { SetPassPlayer( teams[ 1 ], null, true ); }

		if( prevBallPlayer != null ) {
			prevBallPlayer.lastTimeHadBall = 0f;
			prevBallPlayer.haveBallTime = 0f;
			prevBallPlayer.ballerSlideTarget = null; // No more chance to break knee
		}

		// Only a real change to a non-null player is counted.
		if( ballPlayer != player && player != null ) {
			ballChangePlayerCounter++;
		}

		prevBallPlayer = ballPlayer;
		ballPlayer = player;

		// Cancel pass-requiring attack either way
		selectReceiverAfterPass = false;

		//
		// ------------------------------------------------------------------------
		// Set ball move vector
		// ------------------------------------------------------------------------
		//

		ball.moveVector = Vector2.zero;
		ball.gravityTime = 0;
		// Upward movement is cancelled but downward movement is kept, so a dropped ball still
		// falls.
		if( ball.moveHeight > 0 ) { ball.moveHeight = 0; } // Increasing move height drop to 0
		ball.StopMoving( true, true, true );

		//
		// ------------------------------------------------------------------------
		// Bicycle kick shot
		// ------------------------------------------------------------------------
		//

		if( player != null ) {
			player.lastTimeHadBall = 0;
			player.haveBallTime = 0;

			// bicycleKickFrame 0 to 1 makes the second-part shot happen only once per bicycle
			// kick; ShootBall then calls back here with null.
			if( player.state == GBSprite.states.bicycle &&
				player.bicycleKickFrame == 0 ) { // Contact for bicycle kick second part
				player.bicycleKickFrame = 1;
				if( player.animaManager != null ) {
					player.animaManager.SetFrame( 1 );
				}

				Debug.Log( "SHOT2" );
				ShootBall( player, GetShootPos( player ), GBSprite.ballForces.bicycle_kick_shoot );
			}
		}

	}

	/// <summary>
	/// Switching control stops both the new and the old player and clears the old one's AI timers
	/// so neither carries on moving.
	/// </summary>
	void SetControlPlayer( GBSprite player ) {
		prevControlPlayer = controlPlayer;
		controlPlayer = player;

		// Cancel pass-requiring attack either way
		selectReceiverAfterPass = false;

		// After pass clear humanTeam.passPlayer only if human receiver has set control player
		if( humanTeam != null && humanTeam.passPlayer == player ) {
			SetPassPlayer( humanTeam, null, false );
		}

		if( player != null ) {
			player.StopMoving( true, true, true );

			if( player != ballPlayer ) {
				// Guarantees a newly selected player that does not have the ball at least 0.5 for
				// lastTimeHadBall.
				player.lastTimeHadBall = Mathf.Max( player.lastTimeHadBall, 0.5f );
			}
			inputMousePlayerChanged = true; // == Instant change without animator
			player.ResetSnapMoveVector( player.Direction );
		}

		if( prevControlPlayer != null ) {
			prevControlPlayer.StopMoving( true, true, true );
			prevControlPlayer.ClearAiTimers();
		}
	}

	/// <summary>
	/// With clearPrevPassPlayer false the old receiver is kept in prevPassPlayer; with true the
	/// history is cleared.
	/// </summary>
	void SetPassPlayer( GBTeam team, GBSprite player, bool clearPrevPassPlayer ) {
		if( clearPrevPassPlayer ) {
			team.prevPassPlayer = null;
		} else if( team.passPlayer != null ) {
			team.prevPassPlayer = team.passPlayer;
		}
		team.passPlayer = player;

		// Cancel pass-requiring attack either way
		selectReceiverAfterPass = false;
		team.predictPass = false;

		if( player != null ) {
			player.StopMoving( true, true, true );
			player.TurnTowardsSprite( ball, false );
			player.cannotTouchBallTimer = 0;

			team.lastPassPlayer = player;

			// Stores the starting squared distance to the ball, for comparing later distances.
			team.passPlayerMinBallDistanceSquared = new Vector2( player.pos.x - ball.pos.x, player.pos.y - ball.pos.y ).sqrMagnitude;
			team.passPlayerBallDistanceIncreaseTime = 0;
		}
	}

	/// <summary>
	/// Counts sprites within the radius, edge included, using squared distances so no square root
	/// is taken. A null or empty list gives 0.
	/// </summary>
	public int GetNumberOfPlayersInRadius( ArrayList list, Vector2 centre, float radius ) {
		if( list == null || list.Count <= 0 ) { return 0; }
		float rr = radius * radius;
		int num = 0;
		Vector2 distFromCentre;
		foreach( GBSprite player in list ) {
			distFromCentre = player.pos - centre;
			if( distFromCentre.sqrMagnitude <= rr ) {
				num++;
			}
		}
		return num;
	}

}
