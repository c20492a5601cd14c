/*
 * Holds one side's match state and AI tuning, plus the resources its team type shares. GBTeam's
 * constructor runs Init, which runs Reset to clear the per-match fields and then sets tuning
 * defaults. The constructor then overwrites index, direction, control and formation. The static
 * formation tables describe six player slots for each of four layouts. The nested GBParentTeam
 * reads a team properties XML first, because the texture indices it loads decide the paths used to
 * build the animation managers, sprite properties and optional reflection sprite managers. CleanUp
 * on either class releases what it holds and then re-runs its Init.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

using UnityEngine;

using Random = UnityEngine.Random;

public class GBTeam
{
	/// <summary>
	/// Init and CleanUp set this to null, and nothing in this class assigns it.
	/// </summary>
	public GBParentTeam parentTeam;

	public int index;

	public bool isHumanControlled;

	/// <summary>
	/// Reset overwrites this, and the parameterless Reset sets it to 0. Use originalPlayDirection
	/// when the constructor's value is needed.
	/// </summary>
	public float playDirection;
	/// <summary>
	/// Only the constructor assigns this, so it keeps the value passed there through every Reset
	/// and CleanUp.
	/// </summary>
	public float originalPlayDirection;

	public int score;

	/// <summary>
	/// Parameterless Reset sets this to a random formation. The constructor then overwrites it with
	/// the value it was given.
	/// </summary>
	public formations formation;
	
	/// <summary>
	/// CleanUp sets this list to null and Init does not recreate it. After CleanUp, code reading
	/// players gets null rather than an empty list.
	/// </summary>
	public ArrayList players = new ArrayList();
	
	/// <summary>
	/// Init clears this but Reset does not, so the goalkeeper reference survives a Reset between
	/// matches.
	/// </summary>
	public GBSprite goalkeeper;

	/// <summary>
	/// This field and the three after it are set to null by every Reset. This class only ever
	/// clears them.
	/// </summary>
	public GBSprite nearestPlayerToBall;
	
	public GBSprite nearestAiPlayerToBall;
	public GBSprite nearestUnhurtAiPlayerToBall;
	public GBSprite nearestNonGoalkeeperToBall;
	
	/// <summary>
	/// Reset clears all three pass references together with the two pass-distance values below.
	/// </summary>
	public GBSprite passPlayer;
	public GBSprite prevPassPlayer;
	public GBSprite lastPassPlayer;

	public float passPlayerMinBallDistanceSquared;
	public float passPlayerBallDistanceIncreaseTime;

	public bool predictPass;
	
	/// <summary>
	/// Kept apart from chanceSideStep: Reset zeroes this value each match, while Init zeroes
	/// chanceSideStep.
	/// </summary>
	public float dynamicChanceSideStep;

	/// <summary>
	/// Reset sets the predator to null and zeroes its timer and delay. The baller predator fields
	/// below are cleared the same way.
	/// </summary>
	public GBSprite ballPredator;
	
	public float ballPredatorTime;

	public float ballPredatorDelayTime;

	public GBSprite ballerPredator;
	
	public float ballerPredatorTime;

	public float ballerPredatorDelayTime;

	/// <summary>
	/// Init sets these to 50, 100, 150 and 200. Reset leaves them alone.
	/// </summary>
	public float markDistanceMin;
	public float markDistanceMax;
	public float markDistanceTooClose;
	public float markSafePassDistance;

	// AI:

	public float delayAiUpdateTime;

	/// <summary>
	/// Neither Init nor Reset sets these two angles, so they stay at the float default of 0 unless
	/// assigned from outside.
	/// </summary>
	public float validPassAngle;
	public float validSlideAngle;
	
	/// <summary>
	/// Init sets this to 1. GBParentTeam has its own slideSpeedScale, and this class never copies
	/// one into the other.
	/// </summary>
	public float slideSpeedScale;

	public float slideDistance;
	
	public float diveSpeedScale;

	/// <summary>
	/// Private so that every write goes through SetDelaySlidingTime. Reset zeroes it directly.
	/// </summary>
	private float delaySlidingTime; // to be the longest delay, not the last/most recent delay
	/// <summary>
	/// Reset sets this back to 0. Nothing in this class increments it.
	/// </summary>
	public int opponentPassesSinceLastSlide;

	public float delayShootingTime;

	/// <summary>
	/// Squared, so it compares against squared distances without a square root. Init sets it to 0.
	/// </summary>
	public float startSlideDistanceSquared;
	public float slideFromBehindDelay;

	public float startDiveAtOpponentDistance;

	/// <summary>
	/// Reset clears the three intercept flags and the two last-tested players below.
	/// </summary>
	public bool interceptOpponent;
	public bool interceptSelf;
	
	public bool interceptDive;
	
	public GBSprite lastInterceptTestOpponent;
	public GBSprite lastInterceptTestSelf;

	public GBSprite foremostPlayer;
	public GBSprite secondForemostPlayer;
	
	public float scaleDetectSlowBall;

	/// <summary>
	/// Init sets both switch times to 2.0, and Reset does not touch them.
	/// </summary>
	public float switchBallPredatorTime;
	public float switchBallerPredatorTime;

	public float delayMovementWhenCloseToTargetPlayer;

	/// <summary>
	/// Init sets every can* flag here to false. GBParentTeam.Init starts its canMarkPlayers at true
	/// instead, and nothing in this class copies that value across.
	/// </summary>
	public bool ballerAlwaysPassesForward;

	public bool canGetBallWhileSliding;

	public bool canSlideReceiver;
	
	public bool canShootIfForemostPlayer;

	public bool canChangeFormationAtKickOff;

	public bool canPassIfOpponentSlides;

	public bool canMarkPlayers;
	
	public bool canChangeSlideDirection;

	/// <summary>
	/// All the shoot chances below start at 0 in Init.
	/// </summary>
	public float chanceShootFromHalfway;
	
	public float chanceShootFromZone6;
	
	public float chanceShootBeforeZone8;

	public float chanceRandomAimAtGoalArea;

	/// <summary>
	/// The intercept and dive chances start at 1 in Init. The goalkeeper, pass and side-step
	/// chances start at 0.
	/// </summary>
	public float chanceInterceptOpponentPass;
	public float chanceInterceptOpponentShoot;

	public float chanceInterceptSelfPass;
	public float chanceInterceptSelfShoot;

	public float chanceInterceptDive;

	public float chanceGoalkeeperPunchBack;
	public float chanceGoalkeeperPunchForward;

	public float chancePassToForemostPlayer;

	public float chanceSideStep;

	public float chancePredictPass;

	/// <summary>
	/// Init sets the ai* timings, counts and zones to 0 or false. The exceptions are
	/// aiPassIfOpponentSlideDistanceSquared, aiGoalieAreaCentreRadiusScale and
	/// aiSpeedUpOpponentBallTime.
	/// </summary>
	public float aiSlideIntervals;

	public float aiDelaySlidingWhenOpponentGetsBall;

	public float aiHoldBallBeforePassTime;
	public float aiPassIfHadBallTooLongTime;

	public float aiShootDelayMin;
	
	public float aiShootDelayMax;

	public int aiShootPastZone;

	public float aiGoalkeeperCasualFollowBallDelay;

	public int aiForceSlideAfterPasses;

    public bool aiIgnoreFacingAngleWhenShooting;

    /// <summary>
    /// Squared distance. The default of 40000 set in Init equals a distance of 200 units, because
    /// 200 × 200 = 40000.
    /// </summary>
    public float aiPassIfOpponentSlideDistanceSquared;

	public bool aiUseBigCollisionWhenSliding;

	public float aiGoalieAreaCentreRadiusScale;

	public bool aiBallerPredatorChaseAfterSliding;

	public float aiSpeedUpOpponentBallTime;
	
	/// <summary>
	/// maxFormations must match the four formations members and the four rows of each table below.
	/// maxPlayersPerTeam matches the six columns. maxFormation is the last row index, 3.
	/// </summary>
	public static int maxTeams = 2;
	public static int maxPlayersPerTeam = 6;
	public static int maxFormations = 4;
	public static int minFormation = 0;
	public static int maxFormation = 3;
	
	/// <summary>
	/// Rows are formations and columns are player slots. Column 0 is always a goalkeeper. The
	/// defence/forward counts are 2/3, 3/2, 4/1 and 1/4 for rows 0 to 3.
	/// </summary>
	public static GBSprite.types[,] formationType = new GBSprite.types[,]
		{
			//goalie	back	mid		front	front	front
			{	GBSprite.types.goalkeeper, GBSprite.types.defence, GBSprite.types.defence, GBSprite.types.forward, GBSprite.types.forward, GBSprite.types.forward },
			{	GBSprite.types.goalkeeper, GBSprite.types.defence, GBSprite.types.defence, GBSprite.types.defence, GBSprite.types.forward, GBSprite.types.forward },
			{	GBSprite.types.goalkeeper, GBSprite.types.defence, GBSprite.types.defence, GBSprite.types.defence, GBSprite.types.defence, GBSprite.types.forward},
			{	GBSprite.types.goalkeeper, GBSprite.types.defence, GBSprite.types.forward, GBSprite.types.forward, GBSprite.types.forward, GBSprite.types.forward }
		};
	
	/// <summary>
	/// Values run from 0 to 4. The goalkeeper column is 2 in every row, and the five outfield
	/// entries of each row use each of 0 to 4 exactly once.
	/// </summary>
	public static int[,] formationRow = new int[,]
		{ //goalie	back	mid		front	front	front
			{	2, 1, 3, 0, 4, 2 },
			{	2, 0, 2, 4, 1, 3 },
			{	2, 0, 1, 3, 4, 2 },
			{	2, 2, 0, 1, 4, 3 }
		};

	/// <summary>
	/// Indexed like the tables above. The goalkeeper column is 0 in every row, and outfield slots
	/// hold 1, 2 or 3.
	/// </summary>
	public static int[,] formationStartZone = new int[,]
		{ //goalie	back	mid		front	front	front
			{	0, 2, 2, 3, 3, 3 },
			{	0, 2, 1, 2, 3, 3 },
			{	0, 2, 1, 1, 2, 3 },
			{	0, 1, 2, 3, 2, 3 }
		};
	
	/// <summary>
	/// Init zeroes index, clears isHumanControlled, and through Reset picks a random formation and
	/// sets playDirection to 0. Values assigned before Init would therefore be overwritten. Calling
	/// it first lets the arguments win.
	/// </summary>
	public GBTeam
		(
			int newIndex,
			
			float newPlaydirection,

			bool newIsHumanTeam,
			
			formations newFormation
		)
	{
		Init(); // NOTE must be before any values are assigned!

		index = newIndex;
		playDirection = newPlaydirection;
		originalPlayDirection = newPlaydirection;

		isHumanControlled = newIsHumanTeam;
		
		formation = newFormation;
	}
	
	/// <summary>
	/// Calls Reset first so the per-match fields are cleared, then sets the tuning defaults. It
	/// leaves players, validPassAngle, validSlideAngle and originalPlayDirection untouched.
	/// </summary>
	private void Init()
	{
		Reset();
		
		parentTeam = null;
		
		index = 0;
		isHumanControlled = false;
		
		goalkeeper = null;
		
		markDistanceMin = 50.0f;
		markDistanceMax = 100.0f;
		markDistanceTooClose = 150.0f;
		markSafePassDistance = 200.0f;
		
		slideSpeedScale = 1.0f;

		slideDistance = 250.0f;
		
		diveSpeedScale = 1.0f;

		startSlideDistanceSquared = 0.0f;
		slideFromBehindDelay = 3.0f;

		startDiveAtOpponentDistance = 0.0f;

		scaleDetectSlowBall = 1.0f;

		switchBallPredatorTime = 2.0f;
		switchBallerPredatorTime = 2.0f;

		delayMovementWhenCloseToTargetPlayer = 1.0f;

		ballerAlwaysPassesForward = false;
		
		canGetBallWhileSliding = false;
		
		canSlideReceiver = false;
		
		canShootIfForemostPlayer = false;
		
		canChangeFormationAtKickOff = false;

		canPassIfOpponentSlides = false;
		
		canMarkPlayers = false;
		
		canChangeSlideDirection = false;
		
		chanceShootFromHalfway = 0.0f;
		
		chanceShootFromZone6 = 0.0f;
		
		chanceShootBeforeZone8 = 0.0f;
		
		chanceRandomAimAtGoalArea = 0.0f;

		chanceInterceptOpponentPass = 1.0f;
		chanceInterceptOpponentShoot = 1.0f;

		chanceInterceptSelfPass = 1.0f;
		chanceInterceptSelfShoot = 1.0f;

		chanceInterceptDive = 1.0f;

		chanceGoalkeeperPunchBack = 0.0f;
		chanceGoalkeeperPunchForward = 0.0f;

		chancePassToForemostPlayer = 0.0f;

		chanceSideStep = 0.0f;

		chancePredictPass = 0.0f;

		aiSlideIntervals = 0.0f;

		aiDelaySlidingWhenOpponentGetsBall = 0.0f;

		aiHoldBallBeforePassTime = 0.0f;
		aiPassIfHadBallTooLongTime = 0.0f;

		aiShootDelayMin = 0.0f;
		aiShootDelayMax = 0.0f;

		aiShootPastZone = 0;

		aiGoalkeeperCasualFollowBallDelay = 0.0f;

		aiForceSlideAfterPasses = 0;
        
        aiIgnoreFacingAngleWhenShooting = false;

        aiPassIfOpponentSlideDistanceSquared = 40000.0f;

		aiUseBigCollisionWhenSliding = false;
		
		aiGoalieAreaCentreRadiusScale = 1.0f;

		aiBallerPredatorChaseAfterSliding = false;

		aiSpeedUpOpponentBallTime = 5.0f;
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound. With maxFormations = 4 it yields 0
	/// to 3, which casts onto the four formations members.
	/// </summary>
	public void Reset()
	{
		Reset(
			(formations)Random.Range(0, maxFormations),
			0.0f);
	}

	/// <summary>
	/// Clears only per-match state such as score, pass tracking, predators, nearest players, delays
	/// and intercept flags. It keeps the tuning values, index, goalkeeper, players and
	/// originalPlayDirection.
	/// </summary>
	public void Reset
		(
			formations newFormation,

			float newPlayDirection
		)
	{
		score = 0;
        
        formation = newFormation;

		playDirection = newPlayDirection;

		passPlayer = null;
		prevPassPlayer = null;
		lastPassPlayer = null;
		passPlayerMinBallDistanceSquared = 0.0f;
		passPlayerBallDistanceIncreaseTime = 0.0f;
		
		predictPass = false;

		dynamicChanceSideStep = 0.0f;

		ballPredator = null;
		ballPredatorTime = 0.0f;
		ballPredatorDelayTime = 0.0f;

		ballerPredator = null;
		ballerPredatorTime = 0.0f;
		ballerPredatorDelayTime = 0.0f;
		
		nearestPlayerToBall = null;

		nearestAiPlayerToBall = null;
		nearestUnhurtAiPlayerToBall = null;
		nearestNonGoalkeeperToBall = null;

		delayAiUpdateTime = 0.0f;

		delaySlidingTime = 0.0f;
		
		opponentPassesSinceLastSlide = 0;

		delayShootingTime = 0.0f;

		interceptOpponent = false;
		interceptSelf = false;

		interceptDive = false;

		lastInterceptTestOpponent = null;
		lastInterceptTestSelf = null;
		
		foremostPlayer = null;
		secondForemostPlayer = null;
	}

	/// <summary>
	/// Each player gets its own CleanUp before the list is cleared and set to null. The closing
	/// Init then restores the defaults and runs Reset again.
	/// </summary>
	public void CleanUp()
	{
		if(players != null)
		{
			// Skipping an empty list only avoids starting the foreach; Clear still runs.
			if(players.Count > 0)
			{
				foreach(GBSprite player in players)
				{
					player.CleanUp();
				}
			}
			
			players.Clear();
			players = null;
		}
		
		Init();
	}

	/// <summary>
	/// Keeps the longest delay unless allowLess is true. With a stored 2: calling (1, false) leaves
	/// 2, (3, false) stores 3, and (1, true) stores 1.
	/// </summary>
	public void SetDelaySlidingTime(float time, bool allowLess)
	{
		if(allowLess || delaySlidingTime < time)
		{
			delaySlidingTime = time;
		}
	}

	public float GetDelaySlidingTime()
	{
		return delaySlidingTime;
	}
	
	/// <summary>
	/// Reset casts an int from 0 to maxFormations - 1 into this enum. The number and order of
	/// members must stay in step with maxFormations and with the rows of the formation tables.
	/// </summary>
	public enum formations
	{
		f123,
		f132,
		f141,
		f114
	}
	
	/// <summary>
	/// Loads and owns the properties, animation managers and optional reflection sprite managers
	/// for one team resource type.
	/// </summary>
	public class GBParentTeam
	{
		/// <summary>
		/// Set once in the constructor and exposed read-only through TeamResourceType.
		/// </summary>
		private int teamResourceType;

		public GBSprite.GBSpriteProperties playerProperties;
		public GBSprite.GBSpriteProperties goalieProperties;
		
		public GBAnimaManager playerAnimaManager;
		public GBAnimaManager goalieAnimaManager;
		
		public GBSprite.GBSpriteProperties playerReflectionProperties;
		public GBSprite.GBSpriteProperties goalieReflectionProperties;
		
		public GBAnimaManager playerReflectionAnimaManager;
		public GBAnimaManager goalieReflectionAnimaManager;
		
		public LinkedSpriteManager playerReflectionSpriteManager;
		public LinkedSpriteManager goalieReflectionSpriteManager;

		/// <summary>
		/// The following values start from Init defaults and may be replaced by attributes read in
		/// LoadProperties.
		/// </summary>
		public float speedScale;
		
		public float slideSpeedScale;
		
		public float diveSpeedScale;

		public float aiGoalieAreaCentreRadiusScale;

		public bool canChangeSlideDirection;
		
		public bool canMarkPlayers;
		
		/// <summary>
		/// Both indices default to 1 in Init. The constructor formats them as two digits, so 1
		/// becomes "01" in texture paths.
		/// </summary>
		public byte playerTextureIndex;
		public byte goalieTextureIndex;
		
		public Vector2 playerAnchor;
		public Vector2 playerGoalieAnchor;
		
		/// <summary>
		/// None of these bounds, nor the anchors above, are assigned anywhere in this class.
		/// </summary>
		public Bounds playerBoundsPpHuman;
		public Bounds playerBoundsPpAi;
		public Bounds playerBoundsBpHuman;
		public Bounds playerBoundsBpAi;
		
		public Bounds goalieBoundsPpHuman;
		public Bounds goalieBoundsPpAi;
		public Bounds goalieBoundsBpHuman;
		public Bounds goalieBoundsBpAi;

		/// <summary>
		/// Each array has eight entries, filled from the attributes u, ur, r, dr, d, dl, l and ul
		/// into indices 0 to 7. An attribute that is absent leaves its entry at Vector2.zero.
		/// </summary>
		public Vector2[] goalieHoldBallDive = new Vector2[8];
		
		public Vector2[] goalieHoldBallStand = new Vector2[8];
		
		public Vector2[] playerThrowInBallStand = new Vector2[8];
		
		/// <summary>
		/// LoadProperties must run before any paths are built, because it can change the two
		/// texture indices used in them. Its result is ignored, so a missing file leaves the Init
		/// defaults, including texture index 1.
		/// </summary>
		public GBParentTeam
		(
			int teamResourceType,
			
			string resourcePath,
			
			float cameraDrawScale,
			
			bool hasReflections,

			LinkedSpriteManager spriteManagerPrefab,
			Material spriteMaterialPrefab
		)
		{
			Init();
			
			this.teamResourceType = teamResourceType;
			
			// Two-digit folder and file number. For example, teamResourceType 3 gives "03" and the
			// path "common/teams/03/team03_properties".
			string index = string.Format("{0:00}", teamResourceType);
			LoadProperties(string.Format("common/teams/{0}/team{1}_properties", index, index));
			
			string playerTextureIndex = string.Format("{0:00}", this.playerTextureIndex);
			string goalieTextureIndex = string.Format("{0:00}", this.goalieTextureIndex);

			// Animation data always comes from the common folder. The texture path is built from
			// resourcePath, and resourcePath is expected to end with its own separator.
			playerAnimaManager = new GBAnimaManager(string.Format("common/teams/{0}/team{1}_p_anima", index, index), string.Format("{0}teams/{1}/team{2}_{3}", resourcePath, index, index, playerTextureIndex), null);
			goalieAnimaManager = new GBAnimaManager(string.Format("common/teams/{0}/team{1}_g_anima", index, index), string.Format("{0}teams/{1}/team{2}_{3}", resourcePath, index, index, goalieTextureIndex), null);

			playerProperties = new GBSprite.GBSpriteProperties();
			if(playerProperties != null)
			{
				// Each properties object is loaded twice: first from the common file with no
				// texture path, then from the resourcePath file together with the texture path.
				// SetAnimationIndices runs after both loads.
				playerProperties.Load(null, string.Format("common/teams/{0}/team{1}_p_properties", index, index), cameraDrawScale);
				playerProperties.Load(string.Format("{0}teams/{1}/team{2}_{3}", resourcePath, index, index, playerTextureIndex), string.Format("{0}teams/{1}/team{2}_p_properties", resourcePath, index, index), cameraDrawScale);
				
				playerProperties.SetAnimationIndices(playerAnimaManager);
			}

			goalieProperties = new GBSprite.GBSpriteProperties();
			if(goalieProperties != null)
			{
				goalieProperties.Load(null, string.Format("common/teams/{0}/team{1}_g_properties", index, index), cameraDrawScale);
				goalieProperties.Load(string.Format("{0}teams/{1}/team{2}_{3}", resourcePath, index, index, goalieTextureIndex), string.Format("{0}teams/{1}/team{2}_g_properties", resourcePath, index, index), cameraDrawScale);
				
				goalieProperties.SetAnimationIndices(goalieAnimaManager);
			}

			// Reflections repeat the same pattern, using "_r" texture paths and "_r_properties"
			// files.
			if(hasReflections)
			{
				playerReflectionAnimaManager = new GBAnimaManager(string.Format("common/teams/{0}/team{1}_p_anima", index, index), string.Format("{0}teams/{1}/team{2}_{3}_r", resourcePath, index, index, playerTextureIndex), null);
				goalieReflectionAnimaManager = new GBAnimaManager(string.Format("common/teams/{0}/team{1}_g_anima", index, index), string.Format("{0}teams/{1}/team{2}_{3}_r", resourcePath, index, index, goalieTextureIndex), null);

				playerReflectionProperties = new GBSprite.GBSpriteProperties();
				if(playerReflectionProperties != null)
				{
					playerReflectionProperties.Load(null, string.Format("common/teams/{0}/team{1}_p_r_properties", index, index), cameraDrawScale);
					playerReflectionProperties.Load(string.Format("{0}teams/{1}/team{2}_{3}_r", resourcePath, index, index, playerTextureIndex), string.Format("{0}teams/{1}/team{2}_p_r_properties", resourcePath, index, index), cameraDrawScale);
					
					playerReflectionProperties.SetAnimationIndices(playerReflectionAnimaManager);
				}
				
				goalieReflectionProperties = new GBSprite.GBSpriteProperties();
				if(goalieReflectionProperties != null)
				{
					goalieReflectionProperties.Load(null, string.Format("common/teams/{0}/team{1}_g_r_properties", index, index), cameraDrawScale);
					goalieReflectionProperties.Load(string.Format("{0}teams/{1}/team{2}_{3}_r", resourcePath, index, index, goalieTextureIndex), string.Format("{0}teams/{1}/team{2}_g_r_properties", resourcePath, index, index), cameraDrawScale);
					
					goalieReflectionProperties.SetAnimationIndices(goalieReflectionAnimaManager);
				}

				// Sized for maxPlayersPerTeam - 1, which is 5 outfield players. The goalie manager
				// is sized for 1.
				playerReflectionSpriteManager = GBUtils.CopySpriteManager(GBTeam.maxPlayersPerTeam - 1, spriteManagerPrefab, spriteMaterialPrefab);
				// The material gets a white tint and the reflection texture only when the
				// properties, texture, manager and material all exist. Otherwise the copied
				// material is left as it is.
				if(playerReflectionProperties != null && playerReflectionProperties.GetTexture() != null && playerReflectionSpriteManager != null && playerReflectionSpriteManager.material != null)
				{
					playerReflectionSpriteManager.material.color = Color.white;
					playerReflectionSpriteManager.material.mainTexture = playerReflectionProperties.GetTexture();
				}

				goalieReflectionSpriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
				if(goalieReflectionProperties != null && goalieReflectionProperties.GetTexture() != null && goalieReflectionSpriteManager != null && goalieReflectionSpriteManager.material != null)
				{
					goalieReflectionSpriteManager.material.color = Color.white;
					goalieReflectionSpriteManager.material.mainTexture = goalieReflectionProperties.GetTexture();
				}
			}
		}
		
		public int TeamResourceType
		{
			get{return teamResourceType;}
		}

		/// <summary>
		/// Also used by CleanUp to drop every resource reference. canMarkPlayers defaults to true
		/// here.
		/// </summary>
		private void Init()
		{
			speedScale = 1.0f;
			
			slideSpeedScale = 1.0f;

			diveSpeedScale = 1.0f;
			
			aiGoalieAreaCentreRadiusScale = 1.0f;

			canChangeSlideDirection = false;
			
			canMarkPlayers = true;
			
			playerTextureIndex = 1;
			goalieTextureIndex = 1;

			playerProperties = null;
			goalieProperties = null;
			
			playerAnimaManager = null;
			goalieAnimaManager = null;
			
			playerReflectionProperties = null;
			goalieReflectionProperties = null;
			
			playerReflectionAnimaManager = null;
			goalieReflectionAnimaManager = null;
			
			playerReflectionSpriteManager = null;
			goalieReflectionSpriteManager = null;
		}

		/// <summary>
		/// Releases each owned object and sets its reference to null.
		/// </summary>
		public void CleanUp()
		{
			if(playerProperties != null)
			{
				playerProperties.CleanUp();
				playerProperties = null;
			}

			if(goalieProperties != null)
			{
				goalieProperties.CleanUp();
				goalieProperties = null;
			}

			if(playerAnimaManager != null)
			{
				playerAnimaManager.CleanUp();
				playerAnimaManager = null;
			}

			if(goalieAnimaManager != null)
			{
				goalieAnimaManager.CleanUp();
				goalieAnimaManager = null;
			}

			if(playerReflectionProperties != null)
			{
				playerReflectionProperties.CleanUp();
				playerReflectionProperties = null;
			}

			if(goalieReflectionProperties != null)
			{
				goalieReflectionProperties.CleanUp();
				goalieReflectionProperties = null;
			}
			
			if(playerReflectionAnimaManager != null)
			{
				playerReflectionAnimaManager.CleanUp();
				playerReflectionAnimaManager = null;
			}

			if(goalieReflectionAnimaManager != null)
			{
				goalieReflectionAnimaManager.CleanUp();
				goalieReflectionAnimaManager = null;
			}
			
			// A reflection sprite manager is cleaned and destroyed only when it reports no sprites
			// and no billboard sprites.
			if(playerReflectionSpriteManager != null && playerReflectionSpriteManager.GetSpritesCount() <= 0 && playerReflectionSpriteManager.GetBillboardSpritesCount() <= 0)
			{
				playerReflectionSpriteManager.CleanUp();
				UnityEngine.Object.Destroy(playerReflectionSpriteManager);
				playerReflectionSpriteManager = null;
			}

			if(goalieReflectionSpriteManager != null && goalieReflectionSpriteManager.GetSpritesCount() <= 0 && goalieReflectionSpriteManager.GetBillboardSpritesCount() <= 0)
			{
				goalieReflectionSpriteManager.CleanUp();
				UnityEngine.Object.Destroy(goalieReflectionSpriteManager);
				goalieReflectionSpriteManager = null;
			}
			
			// Sets every resource reference to null again, including any sprite manager that was
			// not destroyed above.
			Init();
		}

		/// <summary>
		/// Expects the document's first node to be followed by the root element. It returns true
		/// once that root has children, even if no properties node exists. It returns false when
		/// the text asset or root is missing.
		/// </summary>
		private bool LoadProperties(string propertiesXmlFileName)
		{
			TextAsset textAsset = GBUtils.LoadTextFile(propertiesXmlFileName);
			if(textAsset != null)
			{
				XmlDocument xmlDocument = new XmlDocument();
				if(xmlDocument != null)
				{
					// Malformed XML throws here; nothing in this method catches it.
					xmlDocument.LoadXml(textAsset.text);
					if(xmlDocument.FirstChild != null)
					{
						// Skips the first node, such as an XML declaration. A file whose first
						// node is the root element yields its next sibling instead, or null, and
						// the method returns false.
						XmlNode rootNode = xmlDocument.FirstChild.NextSibling;
						if(rootNode != null && rootNode.HasChildNodes)
						{
							// The indexer returns the first child element with that name. The
							// speed, properties, textures and hold-ball nodes are looked up under
							// this node.
							XmlNode propertiesNode = rootNode["properties"];
							if(propertiesNode != null && propertiesNode.HasChildNodes)
							{
								XmlNode speedNode = propertiesNode["speed"];
								if(speedNode != null)
								{
									XmlAttribute speedAttribute = speedNode.Attributes["scale"];
									if(speedAttribute != null)
									{
										// Invariant culture means "1.5" parses the same on any
										// locale. A value that cannot be parsed throws out of the
										// constructor.
										speedScale = float.Parse(speedAttribute.Value, CultureInfo.InvariantCulture);
									}

									speedAttribute = speedNode.Attributes["slide_scale"];
									if(speedAttribute != null)
									{
										slideSpeedScale = float.Parse(speedAttribute.Value, CultureInfo.InvariantCulture);
									}

									speedAttribute = speedNode.Attributes["dive_scale"];
									if(speedAttribute != null)
									{
										diveSpeedScale = float.Parse(speedAttribute.Value, CultureInfo.InvariantCulture);
									}
								}

								// A second element named "properties", nested inside the outer
								// one.
								XmlNode properties2Node = propertiesNode["properties"];
								if(properties2Node != null)
								{
									XmlAttribute properties2Attribute = properties2Node.Attributes["goalie_net_radius"];
									if(properties2Attribute != null)
									{
										aiGoalieAreaCentreRadiusScale = float.Parse(properties2Attribute.Value, CultureInfo.InvariantCulture);
									}
									
									properties2Attribute = properties2Node.Attributes["slide_change_dir"];
									if(properties2Attribute != null)
									{
										// Parsed as an integer, and any nonzero value means true.
										// For example, "2" enables the flag and "0" disables it.
										canChangeSlideDirection = int.Parse(properties2Attribute.Value) != 0 ? true : false;
									}

									properties2Attribute = properties2Node.Attributes["mark_players"];
									if(properties2Attribute != null)
									{
										canMarkPlayers = int.Parse(properties2Attribute.Value) != 0 ? true : false;
									}
								}

								XmlNode texturesNode = propertiesNode["textures"];
								if(texturesNode != null)
								{
									XmlAttribute texturesAttribute = texturesNode.Attributes["goalie"];
									if(texturesAttribute != null)
									{
										// Convert.ToByte throws for text outside 0 to 255. These
										// indices feed the texture paths built after this method
										// returns.
										goalieTextureIndex = Convert.ToByte(texturesAttribute.Value);
									}

									texturesAttribute = texturesNode.Attributes["player"];
									if(texturesAttribute != null)
									{
										playerTextureIndex = Convert.ToByte(texturesAttribute.Value);
									}
								}
								
								if(this.goalieHoldBallDive != null)
								{
									// Direction keys map clockwise from up: u=0, ur=1, r=2, dr=3,
									// d=4, dl=5, l=6, ul=7. The stand and throw-in blocks below
									// use the same mapping.
									XmlNode goalieHoldBallDiveNode = propertiesNode["g_hold_ball_dive"];
									if(goalieHoldBallDiveNode != null)
									{
										XmlAttribute goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["u"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[0] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
	
										goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["ur"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[1] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
	
										goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["r"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[2] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
	
										goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["dr"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[3] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
	
										goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["d"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[4] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
	
										goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["dl"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[5] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
	
										goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["l"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[6] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
	
										goalieHoldBallDiveAttribute = goalieHoldBallDiveNode.Attributes["ul"];
										if(goalieHoldBallDiveAttribute != null)
										{
											this.goalieHoldBallDive[7] = GBUtils.ReadVector2FromString(goalieHoldBallDiveAttribute.Value);
										}
									}
								}

								if(this.goalieHoldBallStand != null)
								{
									// Same eight-direction mapping as the dive offsets, read from
									// the g_hold_ball_stand node.
									XmlNode goalieHoldBallStandNode = propertiesNode["g_hold_ball_stand"];
									if(goalieHoldBallStandNode != null)
									{
										XmlAttribute goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["u"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[0] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
	
										goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["ur"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[1] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
	
										goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["r"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[2] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
	
										goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["dr"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[3] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
	
										goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["d"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[4] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
	
										goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["dl"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[5] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
	
										goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["l"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[6] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
	
										goalieHoldBallStandAttribute = goalieHoldBallStandNode.Attributes["ul"];
										if(goalieHoldBallStandAttribute != null)
										{
											this.goalieHoldBallStand[7] = GBUtils.ReadVector2FromString(goalieHoldBallStandAttribute.Value);
										}
									}
								}

								if(playerThrowInBallStand != null)
								{
									// Same eight-direction mapping, read from the
									// p_throw_in_ball_stand node.
									XmlNode playerThrowInBallStandNode = propertiesNode["p_throw_in_ball_stand"];
									if(playerThrowInBallStandNode != null)
									{
										XmlAttribute playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["u"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[0] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
	
										playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["ur"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[1] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
	
										playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["r"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[2] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
	
										playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["dr"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[3] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
	
										playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["d"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[4] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
	
										playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["dl"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[5] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
	
										playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["l"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[6] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
	
										playerThrowInBallStandAttribute = playerThrowInBallStandNode.Attributes["ul"];
										if(playerThrowInBallStandAttribute != null)
										{
											this.playerThrowInBallStand[7] = GBUtils.ReadVector2FromString(playerThrowInBallStandAttribute.Value);
										}
									}
								}
							}

							// Reached whenever the root has children, whether or not any of the
							// nodes above were found.
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
