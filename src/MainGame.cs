using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public partial class MainGame : MonoBehaviour
{

	#region game state variables
	public const int gameVersionInt = 102;
	public const string gameVersionString = "1.0.2";
	/// <summary>
	/// Uses the full-width '。' between the numbers. The English language file has to replace this
	/// line with dots.
	/// </summary>
	public static string gameVersionJapaneseString = "1" + '。' + "0" + '。' + "2";
    // used for the English lang file to fix the game version line
    // which uses  '。' to divide the 2 numbers in Japanese, in English this text needs to be changed

	public const bool webBuild = false;
	public static bool mobileBuild = true;
	
	public static int minFieldResourceTypes = 0;
	public static int maxFieldResourceTypes = 6;
	
	public static int minTeamResourceTypes = 0;
	public static int maxTeamResourceTypes = 15;
	
	public static int maxTeamsPerTeamSelectPage = 3;
	/// <summary>
	/// Each row lists the team indices shown on one select page, up to maxTeamsPerTeamSelectPage
	/// (3) per row.
	/// </summary>
	public static int[,] teamSelectOrder = new int[,] { { 1, 2, 0 } };
	
	public static int minBallResourceTypes = 0;
	public static int maxBallResourceTypes = 4;
	
	public static int minShadowResourceTypes = 1;
	public static int maxShadowResourceTypes = 1;
	
	public static int minPostResourceTypes = 1;
	public static int maxPostResourceTypes = 6;

	public static int minParticlesResourceTypes = 1;
	public static int maxParticlesResourceTypes = 1;
	
	public static int minTeamLogosGroupResourceTypes = 1;
	public static int maxTeamLogosGroupResourceTypes = 1;

	public const float maxWaitForUnLoadTime = 10f;
	
	public Camera mainCamera = null;
	public Camera guiCamera = null;
	public LinkedSpriteManager spriteManagerPrefab = null;
	public Material spriteMaterialPrefab = null;
	public GameObject spriteGameObjectPrefab = null;
	
	private float cameraZ = 100f;
	private float guiCameraZ = 1000f;
	private float cameraDeadzone = 0f;
	// the distance any camera movement below this value should be ignored to stop sprite jitter/jump
	
	private string resourcePath;
	// the default path plus the rest of the location string to uniquely identify where the resources are loaded from
	private string fontResourcePath;
	private bool usingIphoneResources = false;
	// images are smaller on iphones because they have high pixel density, fonts are still the same size however, so the default font size for all platforms are for iPhone.
	// this is used to identify platforms which are not Iphone so that the fonts can be made smaller.
	private GBLocalisation localisation = null;
	
	private const float inputMouseMaxPixelDistance = 100f;
	private const float inputAccelerometerDeadzone = 0f;
	public const float calibrateMin = -1f;
	public const float calibrateMax = 1f;
	private bool showCalibrateAtStartUp = false;
	private bool didShowCalibrateAtStartUp = false;
	private int oldLanguageIndex = 0;
	private int humanTeamIndex = 0;
	
	private GBGuiManager guiManager = null;
	
	private float asyncUnloadAssetsStartTime = 0f;
	private AsyncOperation asyncUnloadAssets = null;
	
	private Vector2 screenCentre = Vector2.zero;
	private AudioSource audioSourceBgMusic = null;
	private float audioMusicFadeStartVolume;
	private float audioMusicFadeEndVolume;
	private float audioMusicFadeTime = 0f;
	private float audioMusicFadeTimeMax = 0f;
	private bool audioMusicFadeStopWhenDone = false;
	
	private ArrayList sfxMenu = null;
	private ArrayList sfxMatch = null;
	private ArrayList sfxOutsideMatch = null;
	
	private AudioSource musicTapToContinue01 = null;

	private AudioSource sfxClick01 = null;
	private AudioSource sfxMsgPopup01 = null;
	private AudioSource sfxVolume01 = null;
	private AudioSource sfxCursor01 = null;
	private float sfxTestLastPlayedTime = 0f;

	private AudioSource sfxBallOut01 = null;
	private AudioSource sfxBounce01 = null;
	private AudioSource sfxGoal01 = null;
	private AudioSource sfxPassNear01 = null;
	private AudioSource sfxPassMedium01 = null;
	private AudioSource sfxPassFar01 = null;
	private AudioSource sfxPunch01 = null;
	private AudioSource sfxShoot01 = null;
	private AudioSource sfxFireballPuff01 = null;
	private AudioSource sfxSlide01 = null;
	private AudioSource sfxFullTime01 = null;
	private AudioSource sfxResults01 = null;
	private AudioSource sfxBouncePost01 = null;
	private AudioSource sfxCatch01 = null;
	private AudioSource sfxHeader01 = null;
	private AudioSource sfxExplosion01 = null;
	private AudioSource sfxExplodeWarning01 = null;

	private Vector2 inputVector = Vector2.zero;
	// direction player is being controlled
	// input values are going to be received in screen space so we can use the device's own deadzone and filtering algorithm.
	// as such, input values will have y significance flipped so that it matches the Unity coordinate space.
	private float inputSpeed = 0f;
	// speed player should move in that direction (some input devices may allow variable speed speed)
	private float inputVectorLength;
	// the maximum value the input vector can be after being moved by touch and acceleration input devices to ensure they can generate the same max intputVector length as mouse and keyboard range wise.
	private bool inputActionTap = false;
	private int inputActionTapType = 0;
	
	private Vector2 inputMouseCalibration = Vector2.zero;
	// the last position the user was tapping the screen when calibrating their controls
	// will be set to zero by default, and set to non zero when calibrating is in progress.
	// note: this is a pixel value as used by Screen class.
	private bool inputMousePlayerChanged = false;
	// can change the sprite which is under the mouse cursor and update which sprite is being moved
	private float inputMouseSensitivity;
	// the sensitivity at which mouse inputs are stretched over their range to cover input value min and max
	private float inputAccelerometerSensitivity;
	// the sensitivity at which acceleration inputs are stretched over their range to cover input value min and max
	private float inputTouchSensitivity;
	// the sensitivity at which touch inputs are stretched over their range to cover input value min and max

	public const KeyCode joystickActionKeyCode1 = KeyCode.JoystickButton0;
	public const KeyCode joystickActionKeyCode2 = KeyCode.JoystickButton1;
	public const KeyCode joystickBackKeyCode = KeyCode.JoystickButton2;
	public const KeyCode joystickStartKeyCode = KeyCode.JoystickButton3;

	/// <summary>
	/// The Min/Max pair bounds the input type setting to 0..1. Accelerometer and touch reuse the
	/// values 0 and 1, and gamepad (2) lies outside that range.
	/// </summary>
	public const int inputTypeMin = 0;
	public const int inputTypeMax = 1;
	public const int inputTypeMouse = 0;
	public const int inputTypeKeyboard = 1;
	public const int inputTypeGamepad = 2;
	public const int inputTypeAccelerometer = 0;
	public const int inputTypeTouch = 1;

	public const int touchLayoutMin = 0;
	public const int touchLayoutMax = 1;
	public const int touchLayoutRightHanded = 0;
	public const int touchLayoutLeftHanded = 1;
	
	public const float bladePadReconnectIntervals = 5f;
	
	private const float maxInputPreActionTime = 0.5f;
	private float inputPreActionTime = 0f;
	private bool inputPreActionDo = false;
	private GBSprite inputPreActionPlayer = null;
	private GBSprite inputPreActionFreezePlayer = null;
	
	private float autoSwitchToJoystickDelay = 0f;
	
	private const float fieldWorldWidth = 2000f;
	private const float fieldWorldHeight = 1280f;
	private bool didInitScreen = false;
	
	private const int fieldResourceGreen = 1;
	private int[] teamResourceType = new int[2];
	private int postResourceType = fieldResourceGreen;
	private int shadowResourceType = fieldResourceGreen;
	
	public const int humanSelectTeamArrayIndex = 0;
	public const int aiSelectTeamArrayIndex = 1;
	
	public const float minSlideSpeedScale = 0.5f;
	public const float maxSlideSpeedScale = 1.5f;
	
	public const float minDiveSpeedScale = 0.5f;
	public const float maxDiveSpeedScale = 1.5f;
	
	
	private const float getBallSpeedBurstMaxTime = 1.2f;
	private const float getBallSpeedBurstFullSpeedTime = 0.4f;
	// time is describes how long the player should run at full speed before burst starts to die off getting closer to normal run speed before starting to run towards the ball
	private const float getBallSpeedBurstSpeedMax = 1.2f;
	// the maximum burst run speed the player will have streaming towards the ball
	private const float getBallSpeedBurstSpeedMin = 1f;
	// the minimum burst run speed the player will have streaming towards the ball

	public MainGame.gameStates gameState;
	private float gameStateTimer = 0f;
	private bool gameStateSwitchInNextUpdate = false;
	private MainGame.gameStates nextGameState = MainGame.gameStates.GSTATE_INVALID;

	public const float defaultSlideDistance = 250f;

	private const int runBackBeforeZoneWhenGoalkeerHasBall = 4;
	// the goal keeper run back to defencive behaviour zone earlier if it has the ball to make opponents worry about following behind to pressure him
	
	private const float isolationDistanceSquared = 160f * 160f;
	private const float isolationAngle = 90f;

	private float gameSpeed = 0f;
	
	private float delayBallOutTestTime;
	// wait before testing for ball out so that players can catch up when it starts;
	// this also gives the ball time before it will rebound off the post/net at the goal line
	
	private Vector2 ballOutPosition = Vector2.zero;
	// the position the ball exited the field
	private Vector2 ballOutMarkerPosition = Vector2.zero;
	// the position on the pitch the ball appeared to exit that the marker will move to
	private float ballOutMarkerHeight = 0f;
	// the height on the pitch the ball disappeared which the marker will appear at
	private float ballMaxHeightReached = 0f;
	// the maximum height the ball has gone while in the air
	// used to decide if scoring through the air has gone too high and the ball should go over platform instead of into the net.

	private const float goalkeeperPunchBackBallHeight = 60f;
	// the height above the ground the ball must be out of reach of all human players before a cpu controlled player will punch it back towards the middle of the field when not under pressure.
	private const float goalkeeperPunchBackMinX = 780f;
	// cpu controlled head or goal keeper will artifically send the ball back down field if it is over pressued or out of reach of human player.

	private const float predictPassValidDistance = 100f;
	// the distance a pass predicted to go past the player at the given height is still valid to have the player switch to be that players behaviour instead of the player it's going to pass to.
	
	private const float kickoffBallFlashTimeMax = 2.35f;
	private float kickoffBallFlashTime = 0f;

	private const float starHeightAboveBall = 45f;
	private const float starHeightAbovePlayer = 100f;

	private const float bombTimePerScale = 0.4f;
	private const float bombScaleMin = 1f;
	private const float bombScaleMax = 1.6f;

	private float cameraDrawScale;
	private float pixelWorldSize;
	private Vector2 cameraPos = Vector2.zero;
	private float cameraFollowTime = 0f;
	private float cameraMaxFollowHeight = 0f;
	// used to allow camera to zoom out when the ball is further away from the players as they are spread about more
	private float cameraUpdateDelay = 0f;

	private GBField field = null;
	private GBTeam.GBParentTeam[] parentTeams = null;
	// we reference the parent teams for when we select the teams to use on the teams select screen, and when loading the team resources.
	// we reference the parent teams indirectly through the teams being used in the match so when we load parent team resources they can be unloaded if the ball is kicked out and a different team is selected for a reboot.
	// this is to prevent half team resources being loaded when back on the team select screen.
	private GBTeam[] teams = null;
	private GBSprite[] post = null;
	
	private bool isSpectateMatch = false;
	public bool matchPaused = false;
	private bool showPauseMenuFirstTime = false;
	private bool matchJustStarted = false;
	public float maxHalfTime = 0f;
	public float halfTimeTimer = 0f;
	private int matchHalf = 0;
	
	private GBTeam humanTeam = null;
	private GBTeam kickoffTeam = null;
	private GBTeam originalKickoffTeam = null;
	private GBTeam halfTimeKickoffTeam = null;
	private GBTeam leftTeam = null;
	private GBTeam rightTeam = null;
	
	private const float distancePlayPassFarSfx = 600f;
	private const float distancePlayPassMediumSfx = 200f;
	
	private GBTeam ballTeam = null;
	private GBSprite.ballForces ballLastPlayerForce;
	private const float maxBallStickTime = 0.4f;
	private const float maxBallStickDistance = 70f;
	private const float minBallStickDistance = 50f;
	private float ballStickTime = 0f;
	// maximum amount of time the ball will stick to the player and controlled friendlies
	private float ballStickDistance = 0f;
	// maximum distance the ball will stick to the player while they run.
	// stored here because the mouse input can create a shorter max stick distance than normal.
	private bool ballBounceOffNetOrGoalkeeper = false;
	// used to cancel out ball checking that prevents back to goal passes from counting when the ball has rebounded off the net.
	private float dynamicBallStickDistanceMax = 0f;
	// stores how far the ball can travel while sticking in the air to adjust the heading point with
	private float dynamicBallStickHeightMax = 0f;
	// stores how high the ball can stick the player when in the air to adjust the heading point with.
	
	private GBSprite controlPlayer = null;
	private GBSprite prevControlPlayer = null;
	private GBSprite ballPlayer = null;
	private GBSprite prevBallPlayer = null;
	private GBSprite lastBallPlayer = null;
	private const float ballHeaderHeight = 60f;
	private const float jumpHeaderForce = 300f;
	private const float jumpHeaderMaxHeight = 200f;
	private const float jumpHeaderDelayGravity = 0.0f;
	private const float maxGoalkeeperJumpForce = 350f;
	private int ballChangePlayerCounter = 0;
	private GBSprite potentialPassPlayer = null;
	private bool selectReceiverAfterPass = false;
	public const float maxDelaySlideChangeDirection = 0.1f;
	// if the player attempts to slide in a certain direction, then they input the opposite direction within this time, the they will change sliding direction;
	// this is because the player may not intend to do so at the time if they just see the other player coming at them
	private float maxPotentialPassX = 0f;
	private float minPotentialPassX = 0f;
	private const float sideStepDistance = 150f;
	private const float sideStepReduceChanceSqrDistance = 150f * 150f;
	/// <summary>
	/// Despite having no Squared suffix, this value is squared: 170 × 170 = 28900.
	/// </summary>
	private const float startSideStepDistance = 170f * 170f;
	private Vector2 controlLookVectorAverage = Vector2.zero;
	private Vector2 controlLookVectorTotal = Vector2.zero;
	private int controlLookVectorCount = 0;
	private const float sideStepTimeMax = 2f;
	private const float delaySideStepTimeMax = 2f;
	private const float maxLastTimeHadBall = 0.5f;
	private const float ballBounceForceDescreaseScale = 0.8f;
	private static float dynamicBallBounceForceDescreaseScale = 0.8f;
	
	private const float minStartBicycleKickDistanceSquared = 100f * 100f;
	private const float maxStartBicycleKickDistanceSquared = 160f * 160f;
	private const float ballBicycleHeightRise = 40f;
	private const float ballBicycleHeightFall = 120f;
	private const float jumpBicycleForce = 250f;
	private const float jumpBicycleMaxHeight = 200f;
	private const float jumpBicycleDelayGravity = 0.0f;
	
	private float isolateTime = 0f;
	private int isolatePlayerIndex;
	private int maxIsolatePlayerIndex;
	private float isolatePlayerMaxY = 0f;
	
	/// <summary>
	/// Indexed by the match time setting. Index 0 (defaultMatchTimeIndex) is the 2 entry.
	/// </summary>
	public static float[] matchTimes = { 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f, 18f, 20f };
	// the different match lengths that can be selected on the main menus
	
	private static float[] gameSpeedScales = new float[] { 1.1f, 1.35f, 1.6f, 1.95f, 2.4f };
	// for normal game play the speed is calculated from mil seconds, but for the menu screens we need to pass a speed multiplier
	// this array stores the speed for the different game speeds as per the gameSpeedScales description
	public const int minGameSpeed = 0;
	public const int maxGameSpeed = 4;

	public const int minGameDifficulty = 0;
	public const int maxGameDifficulty = 3;
	
	public static bool firstTimeGameIsRun = false;

	
	private float fieldZ = 0f;
	private float markerSortZ;
	private float minSortZ;
	private float maxSortZ;
	private float minShadowSortZ;
	private float maxShadowSortZ;
	private float addAboveNetSortZ;
	
	// post is a static object no affect by gravity,
	// as such we can set it's height in the follow list when initialising it and it won't change
	// the height is used for depth sorting
	private GBSprite.GBSpriteProperties postProperties = null;
	private GBAnimaManager postAnimaManager = null;
	private int[] postAnimaIndex;

	private GBSprite.GBSpriteProperties shadowProperties = null;
	private LinkedSpriteManager shadowSpriteManager = null;
	private GBAnimaManager shadowAnimaManager = null;

	public GBSprite ball = null;
	private GBSprite.GBSpriteProperties ballProperties = null;
	private GBAnimaManager ballAnimaManager = null;
	private int[] ballSpinAnimaIndex;
	private int[] ballIdleAnimaIndex;
	private bool ballHasIdleAnimation = false;
	private int ballAnimaDirection = 0;
	private float ballBombTime = 0f;
	private float ballBombBlastRadiusSquared = 0f;
	private bool ballBombIsActive = false;
	private bool ballBombDidPlayWarningSound = false;

	private GBSprite.GBSpriteProperties markerProperties = null;
	private GBSprite markerControl = null;
	private GBSprite markerBall = null;
	private GBSprite markerPass = null;
	private GBSprite markerOut = null;
	private float markerOutAddSortHeight = 0f;

	private GBParticleManager particleManager = null;

	// sorting order for sprites based on height
	// shadow is always below it's objects and player & ball
	// player and ball sort order is worked out when the sprites are asked to update them self by MainGame
	// later on during the update MainGame resortes the sprites based on the most up to date height information
	

	private const float air = 50f;
	// is player is jumpting 50 or more off the ground then we consider them to be the player getting the ball in the air

	private static float[] aiFosStartAngleRight = { 10f, 36f, 72f, 108f, 144f };
	// all positions are based on direction facing right, and with flags reversed when moving left.
	// start
	private static float[] aiFosEndAngleRight = { 36f, 72f, 108f, 144f, 170f };
	// end
	
	private static float[] aiFosStartAngleLeft = { 190f, 216f, 252f, 288f, 324f };
	// start
	private static float[] aiFosEndAngleLeft = { 216f, 252f, 288f, 324f, 350f };
	// end
	
	private static int[] aiFosDefaultPriority = { 0, 1, 2, 3, 4 };
	private static int[] aiFosCurrentRowPriority = { (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.aboveBall };
	
	// arrays below prioritise slots the ai controlled player should move toward.
	// there's 5 positions above and below the players to cover a reasonable amount of field mapping to angle the player should try and move towards.
	// the player trying to get between the opponent and the goal to try and intercept the ball.
	private static int[] aiFosRow0Priority = { (int)CarriePosTypes.middleBall, (int)CarriePosTypes.belowBall, (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.topBall, (int)CarriePosTypes.worstSpot };
	private static int[] aiFosRow1Priority = { (int)CarriePosTypes.middleBall, (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.belowBall, (int)CarriePosTypes.topBall, (int)CarriePosTypes.worstSpot };
	private static int[] aiFosRow2Priority = { (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.middleBall, (int)CarriePosTypes.topBall, (int)CarriePosTypes.worstSpot, (int)CarriePosTypes.belowBall };
	private static int[] aiFosRow3Priority = { (int)CarriePosTypes.topBall, (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.worstSpot, (int)CarriePosTypes.middleBall, (int)CarriePosTypes.belowBall };
	private static int[] aiFosRow4Priority = { (int)CarriePosTypes.topBall, (int)CarriePosTypes.worstSpot, (int)CarriePosTypes.aboveBall, (int)CarriePosTypes.middleBall, (int)CarriePosTypes.belowBall };
	// slots are filled in order of importance, then further up and further down.
	
	private static float restoreScreenSleepTimoutDelay = 0f;
	
	private float validFacingShootAngle = 70f;
	private float validPassAngle = 90f;
	
	/// <summary>
	/// Directions go clockwise from up in steps of 45 degrees, 0 to 7. maxDirections (8) must stay
	/// one more than DIR_UL.
	/// </summary>
	public const int DIR_U = 0;
	public const int DIR_UR = 1;
	public const int DIR_R = 2;
	public const int DIR_DR = 3;
	public const int DIR_D = 4;
	public const int DIR_DL = 5;
	public const int DIR_L = 6;
	public const int DIR_UL = 7;
	
	public const int maxDirections = 8;
    public const int directionMin = DIR_U;
    public const int directionMax = DIR_UL;

    private const int POST_MID = 0;
	private const int POST_BACK = 1;
	private const int POST_FRONT = 2;
	

	// -----------------------------
	// player selecting ball variables

	private float passToMinLastTimeHadBall = -1f;
	// if the players are in the position where they can normally disposes the ball, but they dont yet have the ball and instead they can just pass it
	// this value can be set to test how long the player has had the ball before trying to pass it.
	// normally it's -1 to indicate it's disabled.

	public static float humanChanceInterceptDive = 0.9f;

	/// <summary>
	/// This is a squared distance: 4.5e+06 is about 2121 squared, which is wider than the 2000 wide
	/// field.
	/// </summary>
	private float startSlideDistanceSquared = 4.5e+06f;
	private float slideDistanceSlowDownPercent = 0.85f;
	private float speedScaleDive = 1.5f;
	private float diveDistance = 250f;
	private float validMarkDistance = 500f;
	private float aiTooCloseToBallerDist = 150f;

	// -----------------------------
	// physics variables

	private float runSpeed = 200f;
	private float gravity = 900f;
	// gravity pulls sprites towards 0 height while they are in the air
	private float delayGravityAffect = 0.2f;
	// prevent gravity affecting sprite for a short time after they take off so they don't immediately start rushing back to the ground.
	public float CameraDrawScale {
		get { return cameraDrawScale; } 
	}
	
	public float CameraZ {
		get { return cameraZ; } 
	}
	
	public GBField Field {
		get { return field; }
	}
	
	public GBSprite Ball {
		get { return ball; }
	}
	
	public GBSprite ControlPlayer {
		get { return controlPlayer; }
	}
	
	public GBSprite BallPlayer {
		get { return ballPlayer; }
	}
	
	public bool IsSpectateMatch {
		get { return isSpectateMatch; }
	}
	
	public string ResourcePath {
		get { return resourcePath; }
	}
	
	public string FontResourcePath {
		get { return fontResourcePath; }
	}
	
	public bool UsingIphoneResources {
		get { return usingIphoneResources; }
	}
	
	public LinkedSpriteManager SpriteManagerPrefab {
		get { return spriteManagerPrefab; } 
	}
	
	public Material SpriteMaterialPrefab {
		get { return spriteMaterialPrefab; } 
	}
	
	public GameObject SpriteGameObjectPrefab {
		get { return spriteGameObjectPrefab; } 
	}
	
	public int[] TeamResourceType {
		get { return teamResourceType; }
	}
	
	public GBParticleManager ParticleManager {
		get { return particleManager; }
	}
	
	/// <summary>
	/// The backing field is static, so a value set through this property holds for every MainGame
	/// instance and stays after a scene reload.
	/// </summary>
	public float DynamicBallBounceForceDescreaseScale {
		get { return dynamicBallBounceForceDescreaseScale; }
		set { dynamicBallBounceForceDescreaseScale = value; }
	}
	
	public AudioSource SfxClick01 {
		get { return sfxClick01; }
	}
	
	public AudioSource SfxCursor01 {
		get { return sfxCursor01; }
	}
	
	public AudioSource SfxSlide01 {
		get { return sfxSlide01; }
	}
	
	#endregion
	
	#region main game state functions
	
	/// <summary>
	/// Settings are written on quit so that changes made during play are kept for the next run.
	/// </summary>
	private void OnApplicationQuit()
	{
		GBSettings.SaveSettings();
	}
	
	/// <summary>
	/// The start time is stored together with the operation so that the wait can be checked against
	/// maxWaitForUnLoadTime. realtimeSinceStartup keeps counting while timeScale is 0.
	/// </summary>
	public void UnloadUnusedAssets() {
		asyncUnloadAssetsStartTime = Time.realtimeSinceStartup;
		asyncUnloadAssets = Resources.UnloadUnusedAssets();
		
	}
	
	private GBDpad dpad;
	private Rect dpadActionButtonRect1;
	private Rect dpadActionButtonRect2;
	private Rect dpadActionButtonRect3;
	private Rect dpadActionButtonRect4;
	private Rect dpadActionButtonRect5;
	private Rect dpadActionButtonRect6;

	bool sprint = false;
	GameObject HUD;
	Text timeHUD;

	bool sprintlvl1 = false;
	bool sprintlvl2 = false;
	bool sprintlvl3 = false;
	bool keeperlvl1 = false;
	bool chargelvl1 = false;
	bool speciallvl1 = false;
	public Slider specsli;

	public Transform dpadder;

	void Awake()
	{
		dpad = gameObject.GetComponent<GBDpad>();
		// The pad is looked up and hidden in Awake, so it is not shown before Start has set up the
		// screen.
		EnableDpad(false);
	}

	void playGoalSounds(){
		SoundManager.PlaySFX(new GameObject(), SoundManager.LoadFromGroup("Goal"));
		SoundManager.PlaySFX(new GameObject(), "Crowd - goal 1");

	}

	// Use this for initialization
	void Start()
	{
		// Any scene other than "Play" takes a short path: it reads HUD objects, settings and five
		// of the six stats, then returns before the unlock flags, mode text, flags and kits are
		// set up.
		if(Application.loadedLevelName != "Play"){
			ccp = false;
			scoreHUD = GameObject.Find("scored").GetComponent<Text>();
			timeHUD = GameObject.Find("timed").GetComponent<Text>();
			HUD = GameObject.Find("HUD_m");
			shotbar = GameObject.Find("ShotSlider").GetComponent<Slider>();
			staminabar = GameObject.Find("StaminaSlider").GetComponent<Slider>();
			
			asyncUnloadAssetsStartTime = 0f;
			asyncUnloadAssets = null;
			
			GBSettings.languageIndex = GBLocalisation.GetLanguageIndexFromSystemLanguage(Application.systemLanguage);
			GBSettings.LoadSettings();
			GBSettings.settingsDirty = false;
			
			FunkyCalibrate.RestoreCalibration(GBSettings.calibrate);
			
			SetGameState(gameStates.GSTATE_INIT);
			InitScreen();
			stat_speed = PlayerPrefs.GetInt("stat_1",1);
			stat_stamina = PlayerPrefs.GetInt("stat_2",1);	
			stat_shot_pow = PlayerPrefs.GetInt("stat_3",1);	
			stat_shot_acc = PlayerPrefs.GetInt("stat_4",1);
			stat_tackle = PlayerPrefs.GetInt("stat_5",1);
			return;
		}
		if(GameObject.Find("SpecialSlider")){
			specsli = GameObject.Find("SpecialSlider").GetComponent<Slider>();
		}

		if(PlayerPrefs.GetInt("unlock_active_k") == 1){
			keeperlvl1 = true;
		}
		if(PlayerPrefs.GetInt("unlock_active_c") == 1){
			chargelvl1 = true;
		}
		if(PlayerPrefs.GetInt("unlock_active_s") == 1){
			speciallvl1 = true;
		}

		if(PlayerPrefs.GetInt("unlock_active_sp1") == 1){
			sprintlvl1 = true;
		}
		if(PlayerPrefs.GetInt("unlock_active_sp2") == 1){
			sprintlvl2 = true;
		}
		if(PlayerPrefs.GetInt("unlock_active_sp3") == 1){
			sprintlvl3 = true;
		}
		// Stats default to 1 when no value has been saved, so a first run starts every stat at its
		// lowest level.
		stat_speed = PlayerPrefs.GetInt("stat_1",1);
		stat_stamina = PlayerPrefs.GetInt("stat_2",1);	
		stat_shot_pow = PlayerPrefs.GetInt("stat_3",1);	
		stat_shot_acc = PlayerPrefs.GetInt("stat_4",1);
		stat_tackle = PlayerPrefs.GetInt("stat_5",1);
		stat_keeper = PlayerPrefs.GetInt("stat_6",1);
		// "isExhibition" is tested first and defaults to 1, so "League" is shown only when
		// "isExhibition" was saved as something other than 1, and "Levels" only when "inleague"
		// was also saved as other than 1.
		if(PlayerPrefs.GetInt("isExhibition",1)==1){
			GameObject.Find("type").GetComponent<Text>().text="Exhibition";
		}else if(PlayerPrefs.GetInt("inleague",1)==1){
			GameObject.Find("type").GetComponent<Text>().text="League";
		}else{
			GameObject.Find("type").GetComponent<Text>().text="Levels";
		}
		scoreHUD = GameObject.Find("scored").GetComponent<Text>();
		timeHUD = GameObject.Find("timed").GetComponent<Text>();
		HUD = GameObject.Find("HUD_m");
		a1.SetActive(true);
		a2.SetActive(true);
		k2.SetActive(true);
		d1.SetActive(false);
		d2.SetActive(false);
		k1.SetActive(false);
		shotbar = GameObject.Find("ShotSlider").GetComponent<Slider>();
		staminabar = GameObject.Find("StaminaSlider").GetComponent<Slider>();
		// "isHome" defaults to 1, so with nothing saved the player's kit flag goes on the away
		// slot and the opponent flag on the home slot.
		if(PlayerPrefs.GetInt("isHome",1)==0){
			if(PlayerPrefs.GetInt("gender",0)==0){
				// The kit index defaults to 5 and the opponent index to 0, and both index straight
				// into the flags array with no range check, so a saved value outside the array
				// throws here.
				GameObject.Find("flag_home").GetComponent<Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit",5)];
			}else{
				// When gender is not 0 the kit flag is taken 9 entries further on, so the flags
				// array must hold at least myhomekit + 10 entries. With the default kit of 5 that
				// means index 14.
				GameObject.Find("flag_home").GetComponent<Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit",5)+9];
			}
			GameObject.Find("flag_away").GetComponent<Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("opponent",0)];


		}else{

			if(PlayerPrefs.GetInt("gender",0)==0){
				GameObject.Find("flag_away").GetComponent<Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit",5)];
			}else{
				GameObject.Find("flag_away").GetComponent<Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("myhomekit",5)+9];
			}
			GameObject.Find("flag_home").GetComponent<Image>().sprite = FindObjectOfType<flaglist>().flags[PlayerPrefs.GetInt("opponent",0)];

		}
		// The HUD is found and filled in above while it is still active, because GameObject.Find
		// only returns active objects. It is hidden only afterwards.
		HUD.SetActive(false);

		GBSettings.controlGoalkeeper = controlGoalkeeperTypes.CGOALKEEPER_THROWS;
		asyncUnloadAssetsStartTime = 0f;
		asyncUnloadAssets = null;
		
		// The system language is set before LoadSettings, so it acts as the fallback and any saved
		// language loaded next replaces it.
		GBSettings.languageIndex = GBLocalisation.GetLanguageIndexFromSystemLanguage(Application.systemLanguage);
		GBSettings.LoadSettings();
		// The settings were just loaded, so they are marked as unchanged, which keeps the load
		// itself from counting as a change to save.
		GBSettings.settingsDirty = false;
		
		// The saved calibration is restored before InitScreen, so input calibration is in place
		// before the screen and input values are set up.
		FunkyCalibrate.RestoreCalibration(GBSettings.calibrate);
		
		SetGameState(gameStates.GSTATE_INIT);
		InitScreen();
	}

	private void InitScreen()
	{
		if (mobileBuild)
		{
			// On mobile a portrait screen skips all setup and leaves didInitScreen false, so
			// cameras, sort depths, GUI and language texts stay unset until this runs again in
			// landscape.
			if (Screen.width < Screen.height)
			{
				return;
			}
		}
	
		didInitScreen = true;
		
		SetDpadLayout();
		
		fieldZ = 1f;

		minShadowSortZ = fieldZ + 1f;
		// The shadow depth band uses 10 as its width. With fieldZ of 1
		// that gives shadows 2 to 12, the marker 13, and sprites 14 to 99 (cameraZ 100 minus 1).
		maxShadowSortZ = minShadowSortZ + 10f;

		markerSortZ = maxShadowSortZ + 1f;

		// Sprites must sort strictly between the markers and the camera, so maxSortZ is kept one
		// unit below cameraZ. Raising fieldZ or the band width eats into that range.
		minSortZ = markerSortZ + 1f;
		maxSortZ = cameraZ - 1f;

		addAboveNetSortZ = 1000f;

		if (mainCamera != null)
		{
			// An orthographic size of half the screen height makes one world unit equal one pixel
			// vertically. For example, a 1080 pixel tall screen gives a size of 540.
			mainCamera.orthographicSize = Screen.height / 2f;
			// Rotating by 180 degrees about Y and about Z makes the camera look back toward lower
			// Z with its up vector pointing down, so world y grows down the screen like screen
			// space, matching the flipped input y.
			mainCamera.transform.eulerAngles = new Vector3(0, 180f, 180f);
			mainCamera.transform.position = new Vector3(0, 0, cameraZ);
			mainCamera.orthographicSize *= 1f;
		}
		if (guiCamera != null)
		{
			guiCamera.orthographicSize = Screen.height / 2f;
			guiCamera.transform.eulerAngles = new Vector3(0, 180f, 180f);
			// The GUI camera is centred on half the screen size, so GUI world coordinates run from
			// (0,0) to (Screen.width, Screen.height) in pixels.
			guiCamera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, guiCameraZ);
		}
		// SetupScreenSize runs before the GUI manager is created, because that constructor and the
		// resource group load are passed resourcePath and cameraDrawScale.
		SetupScreenSize();

		guiManager = new GBGuiManager(this, resourcePath, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
		
		if (guiManager != null)
		{
			localisation = new GBLocalisation(guiManager);
			if (localisation != null)
			{
				// The language is loaded before the title and splash resources, so texts built
				// from those resources can already be localised.
				localisation.Load(GBSettings.languageIndex);
			}
			
			guiManager.LoadResourceGroup(GBGuiManager.resourceGroup.titleSplash, resourcePath, cameraDrawScale, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab);
			
		}
		
		// Input length and all three sensitivities start at 1, and a zero calibration vector means
		// no calibration is in progress.
		inputVectorLength = 1f;
		inputMouseCalibration = Vector2.zero;
		inputMousePlayerChanged = false;
		inputMouseSensitivity = 1f;
		inputAccelerometerSensitivity = 1f;
		inputTouchSensitivity = 1f;
	}

	/// <summary>
	/// When localisation is not set up, for example because InitScreen returned early in portrait,
	/// the id itself is returned as the text.
	/// </summary>
	public string Localise(string id) {
		if (localisation != null) {
			return localisation.Localise(id);
		} 
		return id;
	}

	#endregion
	
	#region input state variables
	
	private static float humanStartDirection = 0f;
	// a constant value humanStartDirection describing the value to augment the entire directional value so that the opponent is actually controlling the human on the screen
	// without changing the actual directional values so that the movement is accurate to it's arrow pointers.
	
	#endregion
	
	#region ball state variables
	
	public const int defaultMatchTimeIndex = 0;
	
	private float ballPassSpeedMin = 200;
	private float ballPassSpeedMax = 500f;
	private float ballPassBounceForceMin = 100f;
	private float ballPassBounceForceMax = 500f;
	// base ball speed and relative height of bounce for a fully charged pass
	private float ballShootSpeedMin = 350f;
	private float ballShootSpeedMax = 550f;
	private float ballShootBounceForceMin = 50f;
	private float ballShootBounceForceMax = 200f;
	// base ball speed and relative height or bounce for a fully charged shoto
	private float maxBallHeight = 600;
	// the maximum height that we allow the ball to go when kicked normally
	
	private float ballSlowdownPassDistance = 300f;
	private float ballSlowdownPassRate = 100f;
	private float ballSlowdownShootDistance = 300f;
	private float ballSlowdownShootRate = 100f;
	
	private float ballSlowSpeed = 150f;
	// if the player is not fully in control of the ball then we have to slow down the ball to make it more playable.

	#endregion
	
	#region gui
	
	private bool didvolc = false;
    public Text scoreHUD;
	public GameObject buttons;
	public Texture t_pass  ;
	public Texture t_shoot  ;
	public float chargerate;
	string t2up = "";


	int result_wdl = 0;
	int shots_taken =0;
	int passes_taken =0;
	int passes_intercepted=0;
	int shots_saved=0;
	int tackles_made=0;
	int tackles_intercepted = 0;
	int their_tackles_intercepted = 0;
	int their_tackles_made = 0;
	int distance_ran = 0;
	int their_distance_ran = 0;

	float camspeed = 1f;
	Slider shotbar;
	Slider staminabar;
	public float hereup = 0f;
	public int myscore = 0;
	public int theirscore = 0;
	public GameObject Rainer;
	public GameObject Rain ;
	
	int stat_speed=1;
	int stat_stamina=1;
	int stat_shot_pow=1;
	int stat_shot_acc=1;
	int stat_tackle=1;
	int stat_keeper=1;

	float prefdive = 999f; 

	public GameObject a1;
	public GameObject a2;
	public GameObject d1;
	public GameObject d2;
	public GameObject k1;
	public GameObject k2;

	bool inhalf = false;
	bool doesloop = false;

	GBSprite tallp;
	AudioSource crowd;

	bool ccp = true;

	public Transform fieldPart;
	Transform fieldd;
	float tar;
	float halfbef;
	public Transform LightningBeam;
    #endregion

}
