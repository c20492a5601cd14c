/*
 * Sets sort depths, screen positions and visibility for the ball, players, goal posts, markers and
 * particles each frame, and places the control, ball and pass markers for a human-controlled team.
 * Moves the camera toward the ball or its holder using a dead zone, a distance-based speed and
 * field bounds, then copies it to the Unity camera. Bounces the ball off the goal-net planes and
 * outer walls, and slides other sprites along the net planes. Also decides goals, who the human
 * controls, goalkeeper holds, slide tackles, shots with randomised aim and the highlighted pass
 * target. Screen positions use whatever cameraPos holds when SortSprites runs, so they trail by a
 * frame if the camera moves afterwards.
 */
using System;
using UnityEngine;

using ArabicSupport;

public partial class MainGame : MonoBehaviour
{
	/// <summary>
	/// Every sprite passed to AddSpriteToSort gets its depth, game object update and screen
	/// position in that call. The team loop also rebuilds secondForemostPlayer from scratch. dt is
	/// only used for the kickoff flash of the ball marker.
	/// </summary>
	public void SortSprites(float dt)
	{
		//
		// Ball
		//

		if(ball != null)
		{
			AddSpriteToSort(ball, ball.height > field.topOfNetHeight ? addAboveNetSortZ : 0); // sprites higher than the goalnet get extra sort depth, so the ball depth will be between the sort values
		}

		for(int id = 0; id < 2; id++)
		{
			GBTeam team = teams[id];

			if(team.players != null && team.players.Count > 0)
			{
				// Cleared before the scan so the result reflects this frame. The foremost player
				// is skipped, so this ends as the most advanced of the rest: largest x when
				// playDirection is positive, smallest x when it is negative.
				team.secondForemostPlayer = null;

				foreach(GBSprite player in team.players)
				{
					AddSpriteToSort(player);

					if(player != team.foremostPlayer)
					{
						if(team.secondForemostPlayer == null || (team.playDirection > 0 && player.pos.x > team.secondForemostPlayer.pos.x) || (team.playDirection < 0 && player.pos.x < team.secondForemostPlayer.pos.x))
						{
							team.secondForemostPlayer = player;
						}
					}

					// At most one marker is placed per player. The player who both holds the ball
					// and is controlled gets the ball marker. Otherwise the controlled player gets
					// the control marker. Otherwise a pass target, or a goalkeeper holding the
					// ball, gets the pass marker.
					if(humanTeam != null && player.team.isHumanControlled)
					{
						if(ballPlayer == player && controlPlayer == player && markerBall != null) // Set maerker ball
						{
							markerBall.pos = ballPlayer.pos;
							markerBall.renderMe = true;

							if(gameState != gameStates.GSTATE_KICK_OFF)
							{
								markerBall.colour.a = 1.0f;
							}
							else
							{
								// make flash on and off

								kickoffBallFlashTime -= dt;

								// Once the countdown runs out the marker stays fully opaque.
								// Clamping to 0 keeps later frames on this branch.
								if(kickoffBallFlashTime <= 0)
								{
									kickoffBallFlashTime = 0;
									markerBall.colour.a = 1.0f;
								}
								else
								{
									// Milliseconds left, taken modulo a 500 ms cycle. For example,
									// 1.23 s gives 1230 % 500 = 230, which takes the first branch.
									// Values 300–499 take the second branch. As the timer counts
									// down, val falls through each cycle.
									int val = (int)(kickoffBallFlashTime * 1000) % (200 + 100 + 100 + 100);

									if(val <= (200 + 100 - 1))
									{
										markerBall.colour.a = GBUtils.Lerp(val, 0, 100, 0, 1);
									}
									else
									{
										markerBall.colour.a = GBUtils.Lerp(val, 200 + 100, 200 + 100 + 100, 1, 0);
									}
								}
							}
						}
						else if(controlPlayer == player && markerControl != null) // Set maerker control
						{
							markerControl.pos = controlPlayer.pos;
							markerControl.renderMe = true;
						}
						else if(markerPass != null) // Set markers passes
						{
							// Marks the team's pass player, the potential pass player chosen for
							// the human, or a goalkeeper holding the ball.
							if(player.team.passPlayer == player || potentialPassPlayer == player || (ballPlayer == player && player.type == GBSprite.types.goalkeeper))
							{
								markerPass.pos = player.pos;
								markerPass.renderMe = true;
							}
						}
					}
				}
			}
		}
		

		//
		// Goal posts
		//

		if(post != null)
		{
			// make sure al posts are in the sort list
			for(int i = 0; i < 6; i++)
			{
				// Reads exactly six entries, so post must hold at least six. Null entries are
				// ignored by AddSpriteToSort.
				AddSpriteToSort(post[i]);
			}
		}

		//
		// Markers
		//

		AddSpriteToSort(markerControl);
		AddSpriteToSort(markerBall);
		AddSpriteToSort(markerPass);
		// Because an offset is passed, this marker is depth-sorted by its position like other
		// sprites instead of getting the fixed markerSortZ.
		AddSpriteToSort(markerOut, markerOutAddSortHeight);


		//
		// Particle manager
		//

		if(particleManager != null)
		{
			if(particleManager.fireball != null)
			{
				AddSpriteToSort(particleManager.fireball, particleManager.fireball.height > field.topOfNetHeight ? addAboveNetSortZ : 0); // sprites higher than the goalnet get extra sort depth, so the ball depth will be between the sort values
			}

			// The count check skips walking the pool when no particle is live.
			if(particleManager.Pool != null && particleManager.ActiveParticlesCount > 0)
			{
				foreach(GBParticleManager.GBParticle particle in particleManager.Pool)
				{
					if(particle != null)
					{
						if(particle.isActive && particle.sprite != null)
						{
							// A particle's own addSortZ always applies. Above the net height,
							// addAboveNetSortZ is added on top.
							AddSpriteToSort(particle.sprite, particle.sprite.height > field.topOfNetHeight ? addAboveNetSortZ + particle.addSortZ : particle.addSortZ); // sprites higher than the goalnet get extra sort depth, so the ball depth will be between the sort values
						}
					}
				}
			}
		}
	} // SortSprites

	/// <summary>
	/// Depth is pos.y plus the offset, remapped from the field range −740..740 onto
	/// minSortZ..maxSortZ. For example, y = 0 with no offset lands midway. Markers keep markerSortZ
	/// unless given an offset. Other sprites also get a shadow depth from pos.y alone, and a
	/// reflection depth 0.1 below the shadow.
	/// </summary>
	private void AddSpriteToSort(GBSprite sprite, float addSortDepth = 0)
	{
		if(sprite == null)
		{
			return;
		}

		if(sprite.type == GBSprite.types.marker)
		{
			if(addSortDepth == 0)
			{
				sprite.sortDepth = markerSortZ;
			}
			else
			{
				sprite.sortDepth = GBUtils.Lerp(sprite.pos.y + addSortDepth, -740f, 740f, minSortZ, maxSortZ);
			}
		}
		else
		{
			sprite.sortDepth = GBUtils.Lerp(sprite.pos.y + addSortDepth, -740f, 740f, minSortZ, maxSortZ);
			sprite.shadowSortDepth = GBUtils.Lerp(sprite.pos.y, -740f, 740f, minShadowSortZ, maxShadowSortZ);
			sprite.reflectionSortDepth = sprite.shadowSortDepth - 0.1f;
		}
		
		// Runs after the depths are set, using the current cameraDrawScale and cameraPos.
		sprite.UpdateGameObject(cameraDrawScale);
		CalculateSpriteScreenPosition(sprite);
	} // AddSpriteToSort

	/// <summary>
	/// Follows the ballPlayer if one exists, otherwise the ball. With snap, the camera jumps
	/// straight to the target. Without snap, it moves toward the target and is then clamped to the
	/// bounds. The transform is updated even when there is no target.
	/// </summary>
	private void UpdateCamera(float dt, bool snap)
	{
		GBSprite target = ball;

		// set delay when scored and ball is still in net

		if(cameraUpdateDelay > 0)
		{
			// While more than 1 s of delay remains, the camera does not move. In the last second
			// dt is scaled down, e.g. a delay of 0.25 gives dt × 0.75, so the camera eases back
			// into motion. snap clears the delay at once.
			cameraUpdateDelay -= dt;

			if(cameraUpdateDelay <= 0 || snap == true)
			{
				cameraUpdateDelay = 0;
			}

			if(cameraUpdateDelay > 1)
			{
				return;
			}
			else if(cameraUpdateDelay > 0)
			{
				dt = dt * GBUtils.Lerp(cameraUpdateDelay, 0, 1, 1, 0);
			}
		}

		if(ballPlayer != null)
		{
			target = ballPlayer;
		}

		if(target != null)
		{
			Vector2 diff;
			Vector2 target_pos;
			
			
			// Above cameraMaxFollowHeight, only the excess height shifts the aim point. For
			// example, pos.y 200, height 150 and a cap of 100 give a target y of 150.
			if(target.height < cameraMaxFollowHeight)
			{
				target_pos = target.pos;
			}
			else // is high in the air
			{
				target_pos.x = target.pos.x;
				target_pos.y = target.pos.y - (target.height - cameraMaxFollowHeight);
			}


			if(snap)
			{
				cameraPos.x = target_pos.x;
				cameraPos.y = target_pos.y;

				cameraFollowTime = 0; // don't catch up
			}
			else
			{
				diff = target_pos - cameraPos;
	
				float diff_length = diff.magnitude;
	
				// Moves when the target is outside cameraDeadzone, or while a catch-up time set on
				// an earlier frame is still running.
				if(diff_length > cameraDeadzone || cameraFollowTime > 0)
				{
					cameraFollowTime -= dt;
					
					if(cameraFollowTime < 0)
					{
						cameraFollowTime = 0;
					}
	
					diff.Normalize();
					// Mathf.Lerp clamps t, so speed grows with distance up to 100 units. At 50
					// units it is 250.5 × camspeed; from 100 units on it is 500 × camspeed.
					float speed = Mathf.Lerp(1, 500, diff_length / 100f) * camspeed;
					
					cameraPos.x = cameraPos.x + (diff.x * speed * dt);
					cameraPos.y = cameraPos.y + (diff.y * speed * dt);
					
					diff = target_pos - cameraPos;
	
					// If the step leaves a bigger gap than before, it went far past the target, so
					// the camera lands exactly on it. Otherwise a gap over 10 units starts a 1 s
					// catch-up, so the camera keeps moving next frame even inside the dead zone.
					if(diff.magnitude > diff_length)
					{
						cameraPos = new Vector2(target_pos.x, target_pos.y);
					}
					else if(diff.magnitude > 10f)
					{
						cameraFollowTime = 1;
					}
				}
			}
			
			Rect bounds;
			
			// The throw-in bounds replace the normal bounds only during throw-ins and corners, and
			// only when ccp is true.
			if(gameState == gameStates.GSTATE_THROW_IN || gameState == gameStates.GSTATE_CORNER_KICK)
			{
				if (ccp == true)
				{
					bounds = field.cameraBoundsThrowIn;
				}
				else
				{
					bounds = field.cameraBounds;
				}
			}
			else
			{
				bounds = field.cameraBounds;
			}
			
			// Clamps each axis separately to the bounds rectangle.
			if(cameraPos.x < bounds.x) // left
			{
				cameraPos.x = bounds.x;
			}
			else if(cameraPos.x > bounds.x + bounds.width) // right
			{
				cameraPos.x = bounds.x + bounds.width;
			}
			
			if(cameraPos.y < bounds.y) // up
			{
				cameraPos.y = bounds.y;
			}
			else if(cameraPos.y > bounds.y + bounds.height) // down
			{
				cameraPos.y = bounds.y + bounds.height;
			}
		}

		if(mainCamera != null)
		{
			// Only x and y are scaled by CameraDrawScale. The camera keeps its current z.
			mainCamera.transform.position = new Vector3(cameraPos.x * CameraDrawScale, cameraPos.y * CameraDrawScale, mainCamera.transform.position.z);
		}
	} // UpdateCamera

	/// <summary>
	/// Offset from screenCentre is (world − camera) × cameraDrawScale, with height subtracted from
	/// y so airborne sprites draw higher. For example, centre x 480, pos.x 100, camera x 60 and
	/// scale 2 give 560. Only this anchor point is tested against the screen, so isVisible is
	/// simply the opposite of the off-screen flag.
	/// </summary>
	private void CalculateSpriteScreenPosition(GBSprite sprite)
	{
		if(sprite == null)
		{
			return;
		}

		// Calculate screen relative position and make sure it does not render if its totally outside the screen
		
		sprite.screenPos.x = screenCentre.x + (sprite.pos.x - cameraPos.x) * cameraDrawScale;
		sprite.screenPos.y = screenCentre.y + ((sprite.pos.y - sprite.height) - cameraPos.y) * cameraDrawScale;

		if(sprite.screenPos.x < 0 || sprite.screenPos.y < 0 || sprite.screenPos.x > Screen.width || sprite.screenPos.y > Screen.height)
		{
			sprite.isPartlyOrCompletelyOffScreen = true;
		}
		else
		{
			sprite.isPartlyOrCompletelyOffScreen = false;
		}
		
		sprite.isVisible = !sprite.isPartlyOrCompletelyOffScreen;
	} // CalculateSpriteScreenPosition

	/// <summary>
	/// Steers one off-ball runner, chosen by isolatePlayerIndex, away from the nearer of a teammate
	/// and an opponent found within the isolation angle and squared distance. It exits early for
	/// the ball holder, the controlled player, players running straight backwards, and players
	/// whose y lies outside ±isolatePlayerMaxY.
	/// </summary>
	void IsolatePlayer(GBSprite player, int playerIndex)
	{
		GBSprite p1, p2;

		if(playerIndex != isolatePlayerIndex || player.state != GBSprite.states.run || player == ballPlayer || player == controlPlayer || player.aiRunningStraightBackwards || player.pos.y < -isolatePlayerMaxY || player.pos.y > isolatePlayerMaxY)
		{
			return;
		}

		GBSprite target = null;
		Vector2 v;

		p1 = GetNearestSprite(player.team.players, player, null, null, MainGame.isolationAngle, false, -1, -1, null, false, false, -1f, MainGame.isolationDistanceSquared, false, true);
		p2 = GetNearestSprite(player.otherTeam.players, player, null, null, MainGame.isolationAngle, false, -1, -1, null, false, false, -1f, MainGame.isolationDistanceSquared, false, true);

		// An opponent who holds the ball is not steered away from.
		if(p2 == ballPlayer)
		{
			p2 = null;
		}

		if(p1 != null && p2 != null)
		{
			// A tie in distance picks the opponent, because the comparison is strict.
			if(player.DistanceToSpriteSquared(p1) < player.DistanceToSpriteSquared(p2))
			{
				target = p1;
			}
			else
			{
				target = p2;
			}
		}
		else if(p1 != null)
		{
			target = p1;
		}
		else if(p2 != null)
		{
			target = p2;
		}
		else
		{
			return;
		}

		// Points from the neighbour to this player, i.e. the direction away from the neighbour.
		v = player.pos - target.pos;

		// Turns 30% of the way per call; an angle of 40 gives a 12-degree turn.
		float diff = GBUtils.GetAngleBetween(player.moveVector, v) * 0.3f;
		player.moveVector = GBUtils.RotateVector(player.moveVector, diff);

		player.targetSpriteUpdateDirectionTime = 0.5f;
		player.targetPosUpdateDirectionTime = 0.5f;
	} // IsolatePlayer

	/// <summary>
	/// team is the side that scored. The other side gets the kickoff. The score is raised before
	/// the state switches to GSTATE_GOAL.
	/// </summary>
	void ScoreGoal(GBTeam team)
	{
		if(team == leftTeam)
		{
			kickoffTeam = rightTeam;
		}
		else
		{
			kickoffTeam = leftTeam;
		}

		team.score ++;

		if(guiManager != null)
		{
			guiManager.goalBgAnimateTime = 0.4f;
		}

		SetGameState(gameStates.GSTATE_GOAL);

		playGoalSounds();
		return;
	} // ScoreGoal

	/// <summary>
	/// Works in 3D as (x, height, y), so height is the vertical axis in the plane tests. Only the
	/// goal on the sprite's side is tested: id 0 below −netTestCollisionX, id 1 above
	/// +netTestCollisionX. Up to three passes each find the nearest hit among four net planes, move
	/// the sprite to it, and spend the rest of the segment in a new direction. Returns true if
	/// anything was hit.
	/// </summary>
	private bool DoSpriteNetCollide(GBSprite sprite, Vector2 oldPos, float oldHeight)
	{
		if(field == null)
		{
			return false;
		}

		int id = -1;
		int total_bounces = 0;
		
		if(sprite.pos.x < -field.netTestCollisionX)
		{
			id = 0; // near
		}
		else if(sprite.pos.x > field.netTestCollisionX)
		{
			id = 1; // far
		}

		if(id != -1)
		{
			Vector3 oldSpritePos = new Vector3(oldPos.x, oldHeight, oldPos.y);
			Vector3 spritePos = new Vector3(sprite.pos.x, sprite.height, sprite.pos.y);
			
			Vector3 dir = spritePos - oldSpritePos;
			float length = dir.magnitude;
			Vector3 hit, normDir, outDir, crossHit = Vector3.zero;
			
			float dist;
			float nearest_dist;
			Vector3 nearest_normal;
			Vector3 nearest_ownDir;
			
			const int maxBounces = 3;
			int i;
			
			// Starts as already played outside GSTATE_PLAY, so the post sound plays only during
			// play and at most once per call.
			bool slideSoundPlayed = gameState != gameStates.GSTATE_PLAY ? true : false;
			
			for(i = 0; i < maxBounces; i++)
			{
				dir = spritePos - oldSpritePos;
				length = dir.magnitude;
				
				// 10000 marks "no hit yet". Each plane test keeps the hit only if it is nearer.
				nearest_dist = 10000.0f;
				nearest_normal = Vector3.zero;
				nearest_ownDir = Vector3.zero;
				
				const bool doCrossBar = true;
				const bool doNetBottom = true;
				const bool doNetBack = true;
				const bool doNetRoof = true;
				
				if(doCrossBar)
				{
					if(field.goalTopNet[id].GetCollisionPlaneNormal(oldSpritePos, spritePos, out normDir, out dist, out crossHit))
					{
						if(nearest_dist > dist)
						{
							// Sprites other than the ball ignore planes whose normal has a y
							// component of exactly 1.
							if(sprite == ball || normDir.y != 1)
							{
								nearest_dist = dist;
								nearest_normal = normDir;
								nearest_ownDir = crossHit;
							}
						}
					}				
				}
				
				if(doNetBottom)
				{
					if(field.goalBottomNet[id].GetCollisionPlaneNormal(oldSpritePos, spritePos, out normDir, out dist, out crossHit))
					{
						if(nearest_dist > dist)
						{
							if(sprite == ball || normDir.y != 1)
							{
								nearest_dist = dist;
								nearest_normal = normDir;
								nearest_ownDir = crossHit;
							}
						}
					}
				}
				
				if(doNetBack)
				{
					if(field.goalBackNet[id].GetCollisionPlaneNormal(oldSpritePos, spritePos, out normDir, out dist, out crossHit))
					{
						if(nearest_dist > dist)
						{
							if(sprite == ball || normDir.y != 1)
							{
								nearest_dist = dist;
								nearest_normal = normDir;
								nearest_ownDir = crossHit;
							}
						}
					}
				}			
				
				if(doNetRoof)
				{
					if(field.goalRoofNet[id].GetCollisionPlaneNormal(oldSpritePos, spritePos, out normDir, out dist, out crossHit))
					{
						if(nearest_dist > dist)
						{
							if(sprite == ball || normDir.y != 1)
							{
								nearest_dist = dist;
								nearest_normal = normDir;
								nearest_ownDir = crossHit;
							}
						}
					}
				}
				
				if(nearest_dist != 10000.0f)
				{
					// The hit point on the original segment becomes the next start point, so the
					// next pass tests from the contact point.
					outDir = Vector3.Reflect(dir, nearest_normal);
					outDir.Normalize();
					
					dir.Normalize();
					
					hit = oldSpritePos + (dir * nearest_dist);
					
					oldSpritePos = hit;
					
					if(sprite == ball)
					{
						ballBounceOffNetOrGoalkeeper = true;

						// The ball spends the unused length along the reflected direction. A
						// 10-unit segment hitting at 4 moves 6 along outDir.
						hit = hit + (outDir * (length - nearest_dist));
						sprite.pos = new Vector2(hit.x, hit.z);
						sprite.height = hit.y;
						
						if(sprite.height < 0)
						{
							sprite.height = 0;
						}
						
						if(sprite.IsMoving())
						{
							sprite.moveVector = new Vector2(outDir.x, outDir.z);
						}
						
						// Vertical speed flips only when the bounce reverses its sign. A
						// bounceNetScale of 1 or more keeps its size. Below 1 it is damped, e.g.
						// moveHeight 8 with scale 0.5 becomes −4.
						if((sprite.moveHeight > 0 && outDir.y < 0) || (sprite.moveHeight < 0 && outDir.y > 0))
						{
							if(ballProperties.bounceNetScale >= 1)
							{
								sprite.moveHeight = -sprite.moveHeight;
							}
							else
							{					
								sprite.moveHeight = -sprite.moveHeight * ballProperties.bounceNetScale;
							}
						}
						
						// The speed factor is clamped between 0.1
						// and 1. A bounceNetScale of 1 gives 0.7.
						float bounceScaleSpeed = Mathf.Clamp(0.7f * ballProperties.bounceNetScale, 0.1f, 1);
						sprite.speed *= bounceScaleSpeed;

						// The fireball puff is tried only on the first bounce in a call.
						if(total_bounces == 0)
						{
							if(particleManager != null && particleManager.fireball != null && particleManager.fireball.renderMe == true)
							{
								if(particleManager.SpawnPuff(ballProperties.puffScale))
								{
									PlaySfx(sfxFireballPuff01);
								}
							}
						}

						if(slideSoundPlayed == false)
						{
							slideSoundPlayed = true;
							PlaySfx(sfxBouncePost01);
						}
					}
					else
					{
						// Other sprites are pulled back 0.0001 along their path so the next test
						// starts just off the plane. They then slide the remaining length along
						// dir projected onto the plane test's crossHit output. A zero projection
						// normalises to zero, leaving them at the contact point.
						hit = hit - (dir * 0.0001f);
						oldSpritePos = hit;
						hit = hit + (Vector3.Project(dir, nearest_ownDir).normalized * (length - nearest_dist));
						sprite.pos = new Vector2(hit.x, hit.z);
						sprite.height = hit.y;

						if(sprite.height < 0)
						{
							sprite.height = 0;
						}						
					}
					
					// The end point is rebuilt from the moved sprite so the next pass tests the
					// remaining path.
					spritePos = new Vector3(sprite.pos.x, sprite.height, sprite.pos.y);
					total_bounces ++;
				}
				else
				{
					break;
				}
			} // for i
		} // if(id != -1)
	
		return total_bounces > 0 ? true : false;
		
	} // DoSpriteNetCollide
	
	/// <summary>
	/// Clamps any sprite inside the walls on x and y separately. Only the ball has a velocity
	/// component reflected, and only when it is moving into that wall. A corner can flip both
	/// components, but damping and the puff happen once per call.
	/// </summary>
	private void DoSpriteWallCollide(GBSprite sprite)
	{
		bool playEffect = false;

		if(sprite.pos.x < field.wallLeftX)
		{
			sprite.pos.x = field.wallLeftX;
			
			if(sprite == ball && sprite.moveVector.x < 0)
			{
				playEffect = true;
				sprite.moveVector.x = -sprite.moveVector.x;
			}
		}
		else if(sprite.pos.x > field.wallRightX)
		{
			sprite.pos.x = field.wallRightX;
			
			if(sprite == ball && sprite.moveVector.x > 0)
			{
				playEffect = true;
				sprite.moveVector.x = -sprite.moveVector.x;
			}
		}
		
		if(sprite.pos.y < field.wallTopY) // top
		{
			sprite.pos.y = field.wallTopY;
			
			if(sprite == ball && sprite.moveVector.y < 0)
			{
				playEffect = true;
				sprite.moveVector.y = -sprite.moveVector.y;
			}
		}
		else if(sprite.pos.y > field.wallBottomY) // bottom
		{
			sprite.pos.y = field.wallBottomY;
			
			if(sprite == ball && sprite.moveVector.y > 0)
			{
				playEffect = true;
				sprite.moveVector.y = -sprite.moveVector.y;
			}
		}
		
		if(playEffect)
		{
			// Same factor as the net bounce. A bounceNetScale of 0.5 gives 0.35; the factor stays
			// between 0.1 and 1.
			float bounceScaleSpeed = Mathf.Clamp(0.7f * ballProperties.bounceNetScale, 0.1f, 1);
			sprite.speed *= bounceScaleSpeed;

			if(particleManager != null && particleManager.fireball != null && particleManager.fireball.renderMe == true)
			{
				if(particleManager.SpawnPuff(ballProperties.puffScale))
				{
					PlaySfx(sfxFireballPuff01);
				}
			}
		}
	} // DoSpriteWallCollide

	/// <summary>
	/// Enum values are compared as ints, so their order matters. If goalkeepers may be controlled,
	/// the nearest player takes control unless in pain or falling. If they may not, the nearest
	/// non-goalkeeper is used. With goalkeeper control allowed and the nearest player unavailable,
	/// control stays where it is.
	/// </summary>
	private void MakeNearestPlayerToBallTheControlPlayer(GBTeam team)
	{
		if(team.isHumanControlled && controlPlayer != team.nearestPlayerToBall && team.nearestPlayerToBall != null && team.nearestPlayerToBall.painDelay <= 0 && team.nearestPlayerToBall.state != GBSprite.states.fall && (team.nearestPlayerToBall.type != GBSprite.types.goalkeeper || (int)GBSettings.controlGoalkeeper >= (int)controlGoalkeeperTypes.CGOALKEEPER_YES))
		{
			SetControlPlayer(team.nearestPlayerToBall);
		}
		else if(team.isHumanControlled && controlPlayer != team.nearestNonGoalkeeperToBall && team.nearestNonGoalkeeperToBall != null && team.nearestNonGoalkeeperToBall.painDelay <= 0 && team.nearestNonGoalkeeperToBall.state != GBSprite.states.fall && (int)GBSettings.controlGoalkeeper < (int)controlGoalkeeperTypes.CGOALKEEPER_YES)
		{
			SetControlPlayer(team.nearestNonGoalkeeperToBall);
		}
	} // MakeNearestPlayerToBallTheControlPlayer
	
	/// <summary>
	/// The human keeps control of the goalkeeper unless the team is AI or the setting is
	/// CGOALKEEPER_NO. Both teams are then halted.
	/// </summary>
	private void SetGoalkeeperHoldBall(GBSprite player)
	{
		player.SetState(GBSprite.states.hold);

		if(player.team.isHumanControlled == false || (int)GBSettings.controlGoalkeeper == (int)controlGoalkeeperTypes.CGOALKEEPER_NO)
		{
			SetControlPlayer(null);
		}
		
		StopAllPlayers(teams[0]);
		StopAllPlayers(teams[1]);
	} // SetGoalkeeperHoldBall

	private void StopAllPlayers(GBTeam team)
	{
		foreach(GBSprite player in team.players)
		{
			// The ball holder and players mid slide, dive, fall or bicycle kick keep moving.
			if(player == ballPlayer || player.state == GBSprite.states.slide || player.state == GBSprite.states.dive || player.state == GBSprite.states.fall || player.state == GBSprite.states.bicycle)
			{
				continue;
			}
			else
			{
				player.StopMoving(true, true, true);
			}
		}
	} // StopAllPlayers

	public void MakeTheHoldPlayerTheControlPlayer(GBSprite player)
	{
		// Needs the setting at CGOALKEEPER_THROWS or higher, compared as enum ints.
		if(player.team.isHumanControlled && player.type == GBSprite.types.goalkeeper && controlPlayer != player && (int)GBSettings.controlGoalkeeper >= (int)controlGoalkeeperTypes.CGOALKEEPER_THROWS)
		{
			SetControlPlayer(player);
		}
	} // MakeTheHoldPlayerTheControlPlayer

	/// <summary>
	/// Returns true and fills slideVec when the player should start a slide tackle. The target is
	/// the ballPlayer, or, when nobody holds the ball and canSlideReceiver is set, the opposing
	/// pass player. On success it links slideTarget and ballerSlideTarget, and records the squared
	/// start distance.
	/// </summary>
	private bool CanSlide(GBSprite player, out Vector2 slideVec)
	{
		slideVec = Vector2.zero;

		if(player.hasSlideAnimation == false)
		{
			return false;
		}
		
		if(!player.CanChangeState(GBSprite.states.slide))
		{
			return false;
		}

		GBSprite target = ballPlayer;

		if(player.team.canSlideReceiver == true && target == null && player.otherTeam.passPlayer != null)
		{
			// AI players only target a receiver while visible and with the receiver within 0.6 of
			// the squared slide distance from the ball. That is about 0.77 of the linear distance.
			if(player.team.isHumanControlled || (player.isVisible == true && player.otherTeam.passPlayer.DistanceToSpriteSquared(ball) <= player.team.startSlideDistanceSquared * 0.6f))
			{
				target = player.otherTeam.passPlayer;
			}
		}
		
		// Gives up when GetBallTeam returns the player's own team, or when the target is the
		// player itself.
		if(target == null || GetBallTeam(player.team.isHumanControlled) == player.team || target == player)
		{
			return false;
		}
		
		Vector2 d, v;		
		float angle;
		bool slideInMoveIstruction = false;

		if(player.IsMoving()) // from move instruction
		{
			v = player.moveVector;
		}
		else
		{
			v = GetVectorFromDirection(player.Direction);
		}
		
		d = target.pos - player.pos;
		angle =  Vector2.Angle(v, d);
		
		// When the target lies outside validSlideAngle of the player's heading, the slide goes
		// along that heading instead of straight at the target.
		if(angle > player.team.validSlideAngle)
		{
			slideInMoveIstruction = true;
		}

		d = target.pos - player.pos;

		// AI only, early in the target's possession: no slide when the direction to the target
		// lies within isolationAngle of the target's own heading, i.e. from behind.
		if(player.team.isHumanControlled == false && target.haveBallTime < player.team.slideFromBehindDelay)
		{
			Vector2 d2;

			if(target.IsMoving())
			{
				d2 = target.moveVector;
			}
			else
			{
				d2 = GetVectorFromDirection(target.Direction);
			}
		
			angle = Vector2.Angle(d2, d);
			
			// If target are inside "isolation" field of vision dot not slide
			if(angle < MainGame.isolationAngle)
			{
				return false;
			}
		}
		
		// A player more than 1.5 times the nearest teammate's squared distance (about 1.22 times
		// the linear distance) leaves the tackle to that teammate.
		if(player.team.nearestPlayerToBall != null && player != player.team.nearestPlayerToBall)
		{
			if(player.DistanceToSpriteSquared(target) > player.team.nearestPlayerToBall.DistanceToSpriteSquared(target) * 1.5f)
			{
				return false;
			}
		}
		
		// The human team's nearest player may slide from any distance.
		if(d.sqrMagnitude <= player.team.startSlideDistanceSquared || (player.team.isHumanControlled && player == player.team.nearestPlayerToBall))
		{
			if(slideInMoveIstruction)
			{
				slideVec = v.normalized;
			}
			else
			{
				slideVec = d.normalized;
			}

			target.ballerSlideTarget = player;
			player.slideTarget = target;
			player.slideSqrDistanceAtStart = d.sqrMagnitude;

			// Rolls a fresh 0–1 value for the target's team whenever a slide starts.
			target.team.dynamicChanceSideStep = UnityEngine.Random.Range(0f, 1f);
			
			return true;
		}
		
		return false;
	} // CanSlide

	/// <summary>
	/// Shooting needs one of three things. The first is facing the attacked goal: within
	/// validFacingShootAngle of 90 when playDirection is positive, or of 270 when negative. The
	/// second is ignoreAngle together with being past zone 5.5. The third is being in the
	/// opponent's goalkeeper area. A shot chance is then compared with a 0–1 roll. On success it
	/// returns kick_shoot and the aim point; otherwise invalid.
	/// </summary>
	private GBSprite.ballForces CanShootToGoal(GBSprite player, out Vector2 getShootPos, bool forceShoot = false, bool ignoreAngle = false, bool shootIfAngleSmall = false, bool useLookVectorAngle = false, bool wantToBicycleKick = false)
	{
		float angle;
		Vector2 v;

		GBTeam team = player.team;
		
		getShootPos = Vector2.zero;

		float new_valid_pass_angle = 0f;
		bool facingGoal = false;
		bool isInGoalkeeperArea = SpriteInGoalkeeperArea(player, player.otherTeam);

		if(player.IsMoving()) // from move instruction
		{
			v = player.moveVector;
		}
		else
		{
			v = GetVectorFromDirection(player.Direction);
		}
		
		angle = GBUtils.GetAngleFromVector(v);

		if(wantToBicycleKick == true)
		{
			// Bicycle kicks go backwards, so facing is judged after a 180 turn wrapped into 0–360.
			// For example, 270 becomes 90.
			angle += 180;

			if(angle >= 360)
			{
				angle -= 360;
			}
		}
		
		if((team.playDirection > 0 && angle >= 90.0f - validFacingShootAngle && angle <= 90.0f + validFacingShootAngle) || (team.playDirection < 0 && angle >= 270.0f - validFacingShootAngle && angle <= 270.0f + validFacingShootAngle))
		{
			facingGoal = true;
		}
		else if(useLookVectorAngle == true)
		{
			angle = GBUtils.GetAngleFromVector(player.lookVector);
			
			if((team.playDirection > 0 && angle >= 90.0f - validFacingShootAngle && angle <= 90.0f + validFacingShootAngle) || (team.playDirection < 0 && angle >= 270.0f - validFacingShootAngle && angle <= 270.0f + validFacingShootAngle))
			{
				facingGoal = true;
			}
		}

		if(facingGoal == true || (ignoreAngle == true && PlayerPastZone(player, 5.5f, team) == true) || isInGoalkeeperArea == true)
		{
			float shot_chance;
			
			if(isInGoalkeeperArea == true)
			{
				shot_chance = 1000; // always shoot
			}
			else if(forceShoot && PlayerPastZone(player, 5, team, true) || shootIfAngleSmall && PlayerPastZone(player, 5.5f, team) && AiSpriteMovingToGoalpost(player.otherTeam, player, out v, false, true, useLookVectorAngle))
			{
				shot_chance = 1000; // always shoot
			}
			else if(player == team.foremostPlayer && team.canShootIfForemostPlayer == true && PlayerPastZone(player, 4, team, true))
			{
				// Only this branch gives the shooter a pass angle. The other branches store 0.
				new_valid_pass_angle = team.validPassAngle;
				shot_chance = 1000; // always shoot
			}
			else
			{
				shot_chance = -1;
				
				// Calc chance of shooting based on position
				
				if(team.playDirection > 0)
				{
					if(PlayerBeforeZone(player, 4, team, true))
					{
						if(halfTimeTimer > 5f)
						{
							// Applies only when halfTimeTimer exceeds 5. The chance grows from 0
							// at the own goal line (x = −size.x/2) toward chanceShootFromHalfway
							// at x = 0. On a field 1000 wide, x = −250 gives half of it.
							shot_chance = GBUtils.Lerp(player.pos.x, -(field.size.x / 2.0f), 0, 0, team.chanceShootFromHalfway);
						}
					}
					else if(PlayerBeforeZone(player, 6, team, true))
					{
						shot_chance = 1000;
					}
					else
					{
						shot_chance = 1000;
					}
				}
				else if(team.playDirection < 0)
				{
					if(PlayerBeforeZone(player, 4, team, true))
					{
						if(halfTimeTimer > 5f)
						{
							shot_chance = GBUtils.Lerp(player.pos.x, (field.size.x / 2.0f), 0, 0, team.chanceShootFromHalfway);
						}
					}
					else if(PlayerBeforeZone(player, 6, team, true))
					{
						shot_chance = 1000;
					}
					else
					{
						shot_chance = 1000;
					}
				}
			}
			
			// Because r is between 0 and 1, a chance of −1 never shoots and 1000 always does.
			float r = UnityEngine.Random.Range(0f, 1f);

			if(r <= shot_chance)
			{
				if(team.playDirection == 0)
				{
					return GBSprite.ballForces.invalid;
				}
						
				getShootPos = GetShootPos(player);
				player.validPassAngle = new_valid_pass_angle;
				return GBSprite.ballForces.kick_shoot;
			}
		}
		
		return GBSprite.ballForces.invalid;
	} // CanShootToGoal

	/// <summary>
	/// Aims at the goal rectangle the team attacks. AI shots sometimes aim anywhere in the
	/// rectangle plus goalBarSize margins, and always do so below normal difficulty. Otherwise AI
	/// shots aim at the 30% band of the rectangle's y range away from the keeper's side of y = 0.
	/// </summary>
	Vector2 GetShootPos(GBSprite player)
	{
		Rect goals;
		GBTeam team = player.team;
		
		if(team.playDirection > 0)
		{
			goals = field.goalArea[1];
		}
		else
		{
			goals = field.goalArea[0];
		}
		
		if(UnityEngine.Random.Range(0f, 1f) <= team.chanceRandomAimAtGoalArea && team.isHumanControlled == false)
		{
			return new Vector2
			(
				UnityEngine.Random.Range(goals.x, goals.x + goals.width),
				UnityEngine.Random.Range(goals.y - field.goalBarSize, goals.y + goals.height + field.goalBarSize * 2)
			);
		}
		else
		{
			if(team.isHumanControlled == false && (int)GBSettings.gameDifficulty < (int)gameDifficulties.GDIFF_NORMAL)
			{
				return new Vector2
				(
					UnityEngine.Random.Range(goals.x, goals.x + goals.width),
					UnityEngine.Random.Range(goals.y - field.goalBarSize, goals.y + goals.height + field.goalBarSize * 2)
				);
			}
			else
			{
				if(team.isHumanControlled == false)
				{
					if(player.otherTeam.goalkeeper.pos.y < 0)
					{
						return new Vector2
						(
							UnityEngine.Random.Range(goals.x, goals.x + goals.width),
							UnityEngine.Random.Range(goals.y + (goals.height * 0.7f), goals.y + goals.height)
						);
					} 
					else
					{
						return new Vector2
						(
							UnityEngine.Random.Range(goals.x, goals.x + goals.width),
							UnityEngine.Random.Range(goals.y, goals.y + (goals.height * 0.3f))
						);
					}					
				}

				// Spread for the human's shot: stat_shot_acc 1..5 maps to 1.0..0.0, and any other
				// value keeps 1.
				float l = 1.0f;

				if(stat_shot_acc == 1)
				{
					l = 1.00f;
				}
				else if(stat_shot_acc == 2)
				{
					l = 0.75f;
				}
				else if(stat_shot_acc == 3)
				{
					l = 0.50f;
				}
				else if(stat_shot_acc == 4)
				{
					l = 0.25f;
				}
				else if(stat_shot_acc == 5)
				{
					l = 0.0f;
				}
				
				// The lookVector's y picks a band. For example, height 100 with l 0.5 and looking
				// toward −y gives goals.y − 50 to goals.y + 45.
				if(player.lookVector.y < -0.25f)
				{
					return new Vector2
					(
						UnityEngine.Random.Range(goals.x, goals.x + goals.width),
						UnityEngine.Random.Range(goals.y - (goals.height / 1.0f * l), goals.y + (goals.height * 0.2f) + (goals.height / 2.0f * l))
					);			
				}
				else if(player.lookVector.y > 0.25f)
				{
					return new Vector2
					(
						UnityEngine.Random.Range(goals.x, goals.x + goals.width),
						UnityEngine.Random.Range(goals.y + (goals.height * 0.8f) - (goals.height / 2.0f * l), goals.y + goals.height + (goals.height / 1.0f * l))
					);
				}
				else
				{
					return new Vector2
					(
						UnityEngine.Random.Range(goals.x, goals.x + goals.width),
						UnityEngine.Random.Range(goals.y + (goals.height * 0.5f) - (goals.height / 1.0f * l), goals.y + (goals.height * 0.5f) + (goals.height / 1.0f * l))
					);					
				}
			}
		}	
	} // GetShootPos

	/// <summary>
	/// Set only while the human's controlled player holds the ball with a positive pass angle;
	/// otherwise cleared. During kickoff and corner kicks the own goalkeeper is excluded.
	/// </summary>
	private void UpdatePotentialPassPlayer()
	{
		if(controlPlayer != null && controlPlayer == ballPlayer && controlPlayer.team.isHumanControlled == true && controlPlayer.validPassAngle > 0)
		{
			potentialPassPlayer = GetPotentialPassPlayer(controlPlayer, (gameState == gameStates.GSTATE_KICK_OFF || gameState == gameStates.GSTATE_CORNER_KICK) ? controlPlayer.team.goalkeeper : null, null, controlPlayer.validPassAngle, passToMinLastTimeHadBall, false);
		}
		else
		{
			potentialPassPlayer = null;
		}
	} // UpdatePotentialPassPlayer

	/// <summary>
	/// Queries GetNearestSprite with a strict form (sixth argument true, using minLastTimeHadBall)
	/// and a loose form (false, −1). The strict result is kept if it exists and is unmarked;
	/// otherwise the loose one replaces it, even if null or marked. With passForward, this pair
	/// first runs with the fourteenth argument true. The pair with it false runs only if the result
	/// is still null.
	/// </summary>
	private GBSprite GetPotentialPassPlayer(GBSprite player, GBSprite ignoreSprite1, GBSprite ignoreSprite2, float validAngle, float minLastTimeHadBall, bool passForward)
	{
		if(player == null)
		{
			return null;
		}

		GBSprite result = null;

		if(passForward == true)
		{
			result = GetNearestSprite(player.team.players, player, ignoreSprite1, ignoreSprite2, validAngle, true, -1, -1, null, false, true, minLastTimeHadBall, -1f, true, true);
		
			if(result == null || result.markedByPlayer != null)
			{
				result = GetNearestSprite(player.team.players, player, ignoreSprite1, ignoreSprite2, validAngle, false, -1, -1, null, false, true, -1f, -1f, true, true);
			}
		}
			
		if(result == null)
		{
			result = GetNearestSprite(player.team.players, player, ignoreSprite1, ignoreSprite2, validAngle, true, -1, -1, null, false, true, minLastTimeHadBall, -1f, false, true);
			
			if(result == null || result.markedByPlayer != null)
			{
				result = GetNearestSprite(player.team.players, player, ignoreSprite1, ignoreSprite2, validAngle, false, -1, -1, null, false, true, -1f, -1f, false, true);
			}
		}

		return result;
	} // GetPotentialPassPlayer
}
