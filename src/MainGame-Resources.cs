using UnityEngine;
using System.Collections;

public partial class MainGame : MonoBehaviour
{
	/// <summary>
	/// Builds everything a match needs: the field, both teams with their players, the shadow, the
	/// ball, the goal posts, the markers, the particles and the match sounds. Texture atlases come
	/// from resourcePath, the animations and properties from common/. The shared shadow and field
	/// must exist before any sprite is spawned, and ballProperties before the ball.
	/// </summary>
	private void LoadMatchResources()
	{
		// Field: its properties pick the goal posts, and the pitch geometry is laid out on its
		// 512x512 atlas.
		string index = string.Format("{0:00}", GBSettings.fieldResourceType);
		field = new GBField("common/fields/field" + index + "_properties", GBUtils.LoadTexture(resourcePath + "fields/field" + index), new Vector2(fieldWorldWidth, fieldWorldHeight));
		field.spriteManagerField = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
		field.spriteGameObjectField = Instantiate(spriteGameObjectPrefab, new Vector3(0f, 0f, fieldZ), Quaternion.identity) as GameObject;
		field.smSpriteField = GBUtils.AddSpriteToSpriteManager(field.spriteManagerField, field.spriteGameObjectField);
		if (field.smSpriteField != null)
		{
			// The whole atlas is one quad centred on the pitch, unflipped as GBSprite maps it.
			field.spriteManagerField.material.mainTexture = field.texture;
			field.smSpriteField.SetSizeXY(field.textureWorldSize.x * cameraDrawScale, field.textureWorldSize.y * cameraDrawScale);
			field.smSpriteField.uvDimensions = new Vector2(1f, -1f);
			field.smSpriteField.lowerLeftUV = new Vector2(0f, 1f);
			field.spriteManagerField.UpdateBounds();
		}

		// One shadow manager and animation set serve every sprite that has a shadow.
		index = string.Format("{0:00}", shadowResourceType);
		shadowAnimaManager = new GBAnimaManager("common/shadows/shadow" + index + "_anima", resourcePath + "shadows/shadow" + index, resourcePath + "shadows/shadow" + index);
		shadowProperties = NewAtlasProperties(shadowAnimaManager);
		shadowSpriteManager = GBUtils.CopySpriteManager(GBTeam.maxPlayersPerTeam * GBTeam.maxTeams + 1, spriteManagerPrefab, spriteMaterialPrefab);
		if (shadowSpriteManager != null)
		{
			shadowSpriteManager.material.mainTexture = shadowProperties.GetTexture();
		}

		// Teams: index 0 plays to the right. Spectating sets humanTeamIndex to -1, so no side is
		// human then.
		parentTeams = new GBTeam.GBParentTeam[GBTeam.maxTeams];
		teams = new GBTeam[GBTeam.maxTeams];
		for (int i = 0; i < GBTeam.maxTeams; i++)
		{
			bool isHuman = (i == humanTeamIndex);
			parentTeams[i] = new GBTeam.GBParentTeam(teamResourceType[i], resourcePath, cameraDrawScale, field.hasReflections, spriteManagerPrefab, spriteMaterialPrefab);
			teams[i] = new GBTeam(i, (i == 0) ? 1f : -1f, isHuman, isHuman ? GBSettings.humanTeamFormation : (GBTeam.formations)Random.Range(0, GBTeam.maxFormations));
			teams[i].parentTeam = parentTeams[i];
			SpawnTeamPlayers(teams[i]);
		}
		// A coin toss decides who kicks off the first half.
		originalKickoffTeam = teams[Random.Range(0, GBTeam.maxTeams)];

		// Ball: spin and idle animations for each of the eight directions.
		string[] directionNames = { "u", "ur", "r", "dr", "d", "dl", "l", "ul" };
		index = string.Format("{0:00}", GBSettings.ballResourceType);
		ballAnimaManager = new GBAnimaManager("common/balls/ball" + index + "_anima", resourcePath + "balls/ball" + index, null);
		ballProperties = new GBSprite.GBSpriteProperties();
		ballProperties.Load(resourcePath + "balls/ball" + index, "common/balls/ball" + index + "_properties", cameraDrawScale);
		ballSpinAnimaIndex = new int[maxDirections];
		ballIdleAnimaIndex = new int[maxDirections];
		for (int i = 0; i < maxDirections; i++)
		{
			ballSpinAnimaIndex[i] = ballAnimaManager.GetAnimationIndex("spin_" + directionNames[i]);
			ballIdleAnimaIndex[i] = ballAnimaManager.GetAnimationIndex("idle_" + directionNames[i]);
		}
		ballHasIdleAnimation = (ballIdleAnimaIndex[0] >= 0);
		ball = SpawnSprite(null, GBSprite.types.ball, GBSprite.states.idle, Vector2.zero, DIR_R, 0, true, ballAnimaManager, ballProperties, field.hasReflections, field.ballReflectionColour, null, null, null);

		// Posts: three parts per goal, in the order of POST_MID, POST_BACK and POST_FRONT; each
		// animation has frame 0 for the left goal and frame 1 for the right one.
		postResourceType = Mathf.Clamp(field.postResourceType, minPostResourceTypes, maxPostResourceTypes);
		index = string.Format("{0:00}", postResourceType);
		postAnimaManager = new GBAnimaManager("common/posts/post" + index + "_anima", resourcePath + "posts/post" + index, resourcePath + "posts/post" + index);
		postProperties = NewAtlasProperties(postAnimaManager);
		postAnimaIndex = new int[3];
		postAnimaIndex[POST_MID] = postAnimaManager.GetAnimationIndex("mid");
		postAnimaIndex[POST_BACK] = postAnimaManager.GetAnimationIndex("back");
		postAnimaIndex[POST_FRONT] = postAnimaManager.GetAnimationIndex("front");
		GBSprite.types[] postTypes = { GBSprite.types.post_mid, GBSprite.types.post_back, GBSprite.types.post_front };
		post = new GBSprite[6];
		for (int i = 0; i < post.Length; i++)
		{
			post[i] = SpawnSprite(null, postTypes[i % 3], GBSprite.states.idle, Vector2.zero, 0, 0, false, postAnimaManager, postProperties, field.hasReflections, field.reflectionsColour, null, null, null);
		}

		// Markers under the controlled player, the ball carrier, the pass receiver and where the
		// ball went out.
		GBAnimaManager markerAnimaManager = new GBAnimaManager("common/markers/markers_anima01", resourcePath + "markers/markers01", resourcePath + "markers/markers01");
		markerProperties = NewAtlasProperties(markerAnimaManager);
		markerControl = SpawnEffectSprite(GBSprite.types.marker, false, markerAnimaManager, markerProperties, "control");
		markerBall = SpawnEffectSprite(GBSprite.types.marker, false, markerAnimaManager, markerProperties, "ball");
		markerPass = SpawnEffectSprite(GBSprite.types.marker, false, markerAnimaManager, markerProperties, "pass");
		markerOut = SpawnEffectSprite(GBSprite.types.marker, false, markerAnimaManager, markerProperties, "out");

		// Particles: the fireball that replaces a shot ball, then each pooled type in one run, as
		// the pool's type ranges require, each sprite showing the animation named after its type.
		particleManager = new GBParticleManager(this);
		particleManager.fireball = SpawnEffectSprite(GBSprite.types.particle, true, particleManager.animaManager, particleManager.fireballProperties, "fireball");
		AddParticlesToPool(GBParticleManager.particleTypes.fireballTrail, GBParticleManager.maxFireballTrailParticles, particleManager.fireballProperties, true, 0f);
		AddParticlesToPool(GBParticleManager.particleTypes.slide, GBParticleManager.maxSlideParticles, particleManager.slideProperties, false, 0f);
		AddParticlesToPool(GBParticleManager.particleTypes.puff, GBParticleManager.maxPuffParticles, particleManager.puffProperties, false, 0f);
		AddParticlesToPool(GBParticleManager.particleTypes.ball_bounce, GBParticleManager.maxBallBounceParticles, particleManager.ballBounceProperties, true, 0f);
		AddParticlesToPool(GBParticleManager.particleTypes.explosion, GBParticleManager.maxExplosionParticles, particleManager.explosionProperties, true, GBParticleManager.explosionAddSortZ);

		// A predicted pass is led no further than the edge of the opponents' penalty area.
		maxPotentialPassX = field.penaltyArea[1].x;
		minPotentialPassX = field.penaltyArea[0].x + field.penaltyArea[0].width;

		// Match sounds; a clip that is not in the resources loads as null.
		sfxMatch = new ArrayList();
		sfxBallOut01 = AddMatchSfx("common/audio/ball_out01", 10);
		sfxBounce01 = AddMatchSfx("common/audio/bounce01", 10);
		sfxGoal01 = AddMatchSfx("common/audio/goal01", 10);
		sfxPassNear01 = AddMatchSfx("common/audio/pass_near01", 10);
		sfxPassMedium01 = AddMatchSfx("common/audio/pass_medium01", 10);
		sfxPassFar01 = AddMatchSfx("common/audio/pass_far01", 10);
		sfxPunch01 = AddMatchSfx("common/audio/punch01", 10);
		sfxShoot01 = AddMatchSfx("common/audio/shoot01", 10);
		sfxFireballPuff01 = AddMatchSfx("common/audio/fireball_puff01", 10);
		sfxSlide01 = AddMatchSfx("common/audio/slide01", 10);
		sfxFullTime01 = AddMatchSfx("common/audio/full_time01", 10);
		sfxResults01 = AddMatchSfx("common/audio/results01", 10);
		sfxBouncePost01 = AddMatchSfx("common/audio/bounce_post01", 10);
		sfxCatch01 = AddMatchSfx("common/audio/catch01", 10);
		sfxHeader01 = AddMatchSfx("common/audio/header01", 10);
		sfxExplosion01 = AddMatchSfx("common/audio/explosion01", 10);
		sfxExplodeWarning01 = AddMatchSfx("common/audio/explode_warning01", 10);
		SetSfxVolume(GBSettings.sfxVolume);
	}

	/// <summary>
	/// Undoes LoadMatchResources. Sprites go first: each removes its quads and clears the
	/// properties and shadow data it shares, and the last one out destroys a shared manager.
	/// </summary>
	private void FreeMatchResources()
	{
		for (int i = 0; i < GBTeam.maxTeams; i++)
		{
			teams[i].CleanUp();
			parentTeams[i].CleanUp();
		}
		ball.CleanUp();
		foreach (GBSprite sprite in post)
		{
			sprite.CleanUp();
		}
		markerControl.CleanUp();
		markerBall.CleanUp();
		markerPass.CleanUp();
		markerOut.CleanUp();
		particleManager.CleanUp();
		field.CleanUp();
		ballAnimaManager.CleanUp();
		postAnimaManager.CleanUp();

		teams = null;
		parentTeams = null;
		humanTeam = null;
		kickoffTeam = null;
		originalKickoffTeam = null;
		halfTimeKickoffTeam = null;
		leftTeam = null;
		rightTeam = null;
		ballTeam = null;
		controlPlayer = null;
		prevControlPlayer = null;
		ballPlayer = null;
		prevBallPlayer = null;
		lastBallPlayer = null;
		potentialPassPlayer = null;
		ball = null;
		ballProperties = null;
		ballAnimaManager = null;
		ballSpinAnimaIndex = null;
		ballIdleAnimaIndex = null;
		post = null;
		postProperties = null;
		postAnimaManager = null;
		postAnimaIndex = null;
		markerControl = null;
		markerBall = null;
		markerPass = null;
		markerOut = null;
		markerProperties = null;
		shadowProperties = null;
		shadowSpriteManager = null;
		shadowAnimaManager = null;
		particleManager = null;
		field = null;

		foreach (AudioSource sfx in sfxMatch)
		{
			Destroy(sfx);
		}
		sfxMatch = null;

		UnloadUnusedAssets();
	}

	/// <summary>
	/// Properties for sprites that take everything from their atlas: its texture at the camera's
	/// draw scale.
	/// </summary>
	private GBSprite.GBSpriteProperties NewAtlasProperties(GBAnimaManager animaManager)
	{
		GBSprite.GBSpriteProperties properties = new GBSprite.GBSpriteProperties();
		properties.SetTexture(animaManager.GetTexture());
		properties.SetDrawScale(cameraDrawScale);
		return properties;
	}

	/// <summary>
	/// A marker or particle sprite on its own animation, hidden until the match shows it.
	/// </summary>
	private GBSprite SpawnEffectSprite(GBSprite.types type, bool hasShadow, GBAnimaManager animaManager, GBSprite.GBSpriteProperties properties, string animation)
	{
		GBSprite sprite = SpawnSprite(null, type, GBSprite.states.idle, Vector2.zero, 0, 0, hasShadow, animaManager, properties, false, Color.white, null, null, null);
		sprite.animaManager.SetAnimation(animation);
		sprite.renderMe = false;
		return sprite;
	}

	private void AddParticlesToPool(GBParticleManager.particleTypes type, int count, GBSprite.GBSpriteProperties properties, bool hasShadow, float addSortZ)
	{
		for (int i = 0; i < count; i++)
		{
			particleManager.AddParticleToPool(type, SpawnEffectSprite(GBSprite.types.particle, hasShadow, particleManager.animaManager, properties, type.ToString()), addSortZ);
		}
	}

	AudioSource AddMatchSfx(string path, int priority)
	{
		return AddSfx(sfxMatch, path, priority);
	}
}
