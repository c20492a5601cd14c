/*
 * Holds the game's user settings as static fields and moves them between those fields and Unity's
 * PlayerPrefs store. LoadSettings reads each stored key, maps or clamps it into a valid range and
 * keeps the field's initial value when a key is absent. It then pushes the volumes to
 * SoundManager. SaveSettings writes the fields back, updates the volume sliders when they are in
 * the scene and flushes PlayerPrefs. Both methods leave settingsDirty false, and other code reads
 * and changes the fields between calls.
 */
using UnityEngine;

public class GBSettings
{

	/// <summary>
	/// Cleared at the end of both LoadSettings and SaveSettings.
	/// </summary>
	public static bool settingsDirty = false;

	public static int version = 102;
	/// <summary>
	/// Raised by one on every LoadSettings, but stored only when SaveSettings runs.
	/// </summary>
	public static int gameRunCount = 0;
	public static int humanMatchCount = 0;
	public static int aiMatchCount = 0;

	public static MainGame.gameSpeeds gameSpeed = MainGame.gameSpeeds.GSPEED_NORMAL;
	public static MainGame.gameDifficulties gameDifficulty = MainGame.gameDifficulties.GDIFF_NORMAL;
	public static MainGame.controlGoalkeeperTypes controlGoalkeeper = MainGame.controlGoalkeeperTypes.CGOALKEEPER_THROWS;
	public static MainGame.SwitchPlayerTypes switchtype = MainGame.SwitchPlayerTypes.SEMI_AUTOMATIC;
	public static GBTeam.formations humanTeamFormation = GBTeam.formations.f123;

	public static float musicVolume = 0.5f;
	public static float sfxVolume = 0.5f;
	/// <summary>
	/// Starts at the first entry of MainGame.matchTimes.
	/// </summary>
	public static float matchTime = MainGame.matchTimes[0];

	/// <summary>
	/// On load each axis is clamped to the range -1 to 1.
	/// </summary>
	public static Vector3 calibrate = Vector3.zero;
	
	public static int fieldResourceType = 0;
	public static int ballResourceType = 1;
	
	/// <summary>
	/// Starts at the index for English; a stored index is clamped to 0 through maxLanguages-1.
	/// </summary>
	public static int languageIndex = GBLocalisation.GetLanguageIndexFromSystemLanguage(SystemLanguage.English);
	public static int lastHumanTeam = 1;

	public static int inputType = 1;
	public static int touchLayout = 0;
	
	
	/// <summary>
	/// Every read is guarded by HasKey or given a default, so a fresh install keeps the initial
	/// values above.
	/// </summary>
	public static void LoadSettings()
	{
		int loadedVersion = 0;
		version = 102;
		
		//load version and gameRunCount
		if (PlayerPrefs.HasKey("version")) loadedVersion = PlayerPrefs.GetInt("version");
		if (PlayerPrefs.HasKey("gameRunCount")) gameRunCount = PlayerPrefs.GetInt("gameRunCount");
		// No stored count, or a stored 0, marks the first run; the increment that follows makes
		// that first session count 1.
		if (gameRunCount == 0) MainGame.firstTimeGameIsRun = true;
		gameRunCount++;
		
		//load the game match counts
		if (PlayerPrefs.HasKey("humanMatchCount")) humanMatchCount = PlayerPrefs.GetInt("humanMatchCount");
		if (PlayerPrefs.HasKey("aiMatchCount")) aiMatchCount = PlayerPrefs.GetInt("aiMatchCount");
		

		// A stored value outside 0 to 4 matches no branch and leaves gameSpeed unchanged.
		if (PlayerPrefs.HasKey("game_speed")){ //load the game_speed setting: 0=NORMAL, 1=FAST, 2=FASTER, 3=SLOWER, 4=SLOW
			int loadedSetting = PlayerPrefs.GetInt("game_speed");
			if (loadedSetting==0) gameSpeed = MainGame.gameSpeeds.GSPEED_NORMAL;
			if (loadedSetting==1) gameSpeed = MainGame.gameSpeeds.GSPEED_FAST;
			if (loadedSetting==2) gameSpeed = MainGame.gameSpeeds.GSPEED_FASTER;
			if (loadedSetting==3) gameSpeed = MainGame.gameSpeeds.GSPEED_SLOWER;
			if (loadedSetting==4) gameSpeed = MainGame.gameSpeeds.GSPEED_SLOW;

			if ((int)gameSpeed<0) gameSpeed = MainGame.gameSpeeds.GSPEED_SLOWER;
			else if ((int)gameSpeed>4) gameSpeed = MainGame.gameSpeeds.GSPEED_FASTER;
		}
		
		//load the game_difficulty setting: 3=EASY, 0=NORMAL, 1=HARD, 2=IMPOSSIBLE
		int loadedValue;
		// A missing key gives 0, which maps to normal in both tables below.
		loadedValue = PlayerPrefs.GetInt("difficulty", 0);
		string unlocks = PlayerPrefs.GetString ("unlock_features", "0000000");
		// The unlock string needs at least four characters for index 3; the default has seven. A
		// missing isExhibition key also reads as 0, so the four-level table is chosen.
		if (unlocks.ToCharArray ()[3] == '1' || PlayerPrefs.GetInt("isExhibition") == 0)
		{
			if (loadedValue == 0) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_NORMAL;		//Normal
			if (loadedValue == 1) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_HARD;		//Hard
			if (loadedValue == 2) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_IMPOSSIBLE;			//Silly
			if (loadedValue == 3) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_EASY;		//Easy
			if (loadedValue == -1) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_EASY;		//Easy
		}
		else
		{
			// With this table a stored 2 means easy, not impossible, and 3 or -1 match nothing and
			// keep the current difficulty.
			if (loadedValue == 0) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_NORMAL;			//Normal
			if (loadedValue == 1) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_HARD;				//Hard
			if (loadedValue == 2) 	gameDifficulty = MainGame.gameDifficulties.GDIFF_EASY;				//Easy
		}

		//load the humanTeamFormation setting
		if (PlayerPrefs.HasKey("humanTeamFormation")){ 
			humanTeamFormation = (GBTeam.formations)PlayerPrefs.GetInt("humanTeamFormation");
			// Keeps the formation between minFormation and maxFormation; a stored value above the
			// maximum becomes the maximum.
			if ((int)humanTeamFormation < GBTeam.minFormation)
				humanTeamFormation = (GBTeam.formations)GBTeam.minFormation;
			else if ((int)humanTeamFormation > GBTeam.maxFormation)
				humanTeamFormation = (GBTeam.formations)GBTeam.maxFormation;
		}

		// Volumes are clamped to 0 to 1, the range SoundManager receives below.
		if (PlayerPrefs.HasKey("musicVolume")) musicVolume = Mathf.Clamp(PlayerPrefs.GetFloat("musicVolume"), 0f,1f);
		if (PlayerPrefs.HasKey("sfxVolume")) sfxVolume = Mathf.Clamp(PlayerPrefs.GetFloat("sfxVolume"), 0f,1f);
		
		if (PlayerPrefs.HasKey("matchTime"))
			matchTime = 2 * (PlayerPrefs.GetInt("match_length", 0) + 1);
		
		if (PlayerPrefs.HasKey("calibrateX")) calibrate.x = Mathf.Clamp(PlayerPrefs.GetFloat("calibrateX"),-1f,1f);
		if (PlayerPrefs.HasKey("calibrateY")) calibrate.y = Mathf.Clamp(PlayerPrefs.GetFloat("calibrateY"),-1f,1f);
		if (PlayerPrefs.HasKey("calibrateZ")) calibrate.z = Mathf.Clamp(PlayerPrefs.GetFloat("calibrateZ"),-1f,1f);
		
		if (PlayerPrefs.HasKey("fieldResourceType")) fieldResourceType = PlayerPrefs.GetInt("fieldResourceType");

		if (PlayerPrefs.HasKey("ballResourceType"))
		{
			if(PlayerPrefs.GetInt("ballResourceType") == 4)
			{
				ballResourceType = 0;
			}
			else
			{
				ballResourceType = PlayerPrefs.GetInt("ballResourceType") + 1;
			}
			ballResourceType = 1;
		}
		if (PlayerPrefs.HasKey ("switchsettings"))switchtype = (MainGame.SwitchPlayerTypes)PlayerPrefs.GetInt("switchsettings");
		if (PlayerPrefs.HasKey("languageIndex")) 
		{
			languageIndex = Mathf.Clamp(PlayerPrefs.GetInt("languageIndex"), 0, GBLocalisation.maxLanguages-1);
		} 
		// Range-checked by the clamp pass near the end of the method.
		if (PlayerPrefs.HasKey("lastHumanTeam")) lastHumanTeam = PlayerPrefs.GetInt("lastHumanTeam");
		
		if (PlayerPrefs.HasKey("inputType"))
		{
			// The stored value goes to MainGame.SetInputType instead of being assigned to
			// inputType here.
			MainGame.SetInputType(PlayerPrefs.GetInt("inputType"));
		}
		if (PlayerPrefs.HasKey("touchLayout"))
		{
			touchLayout = PlayerPrefs.GetInt("touchLayout");
			// Only layouts 0 and 1 exist; any other stored value falls back to 0.
			if (touchLayout < 0 || touchLayout > 1)
			{
				touchLayout = 0;
			}
		}
		
		// Applies the loaded volumes so audio matches them before any save.
		SoundManager.SetVolumeSFX(sfxVolume);
		SoundManager.SetVolumeMusic(musicVolume);

		
		// Final clamp pass. For example, a lastHumanTeam of 99 becomes
		// MainGame.maxTeamResourceTypes, and the difficulty's integer value is held to 0 through
		// 3.
		gameDifficulty = (MainGame.gameDifficulties)Mathf.Clamp((int)gameDifficulty, 0,3);
		fieldResourceType = Mathf.Clamp( fieldResourceType, MainGame.minFieldResourceTypes, MainGame.maxFieldResourceTypes);
		ballResourceType = Mathf.Clamp( ballResourceType, MainGame.minBallResourceTypes, MainGame.maxBallResourceTypes);
		lastHumanTeam = Mathf.Clamp( lastHumanTeam, MainGame.minTeamResourceTypes, MainGame.maxTeamResourceTypes);

		fieldResourceType = PlayerPrefs.GetInt ("weather", 0) * 0 + Random.Range (1, 7);
		
		settingsDirty = false;
	}
	
	
	/// <summary>
	/// Writes every field and forces version to 102 first, so the stored version is always 102.
	/// </summary>
	public static void SaveSettings()
	{
		version = 102;
		
		PlayerPrefs.SetInt("version", version);
		PlayerPrefs.SetInt("gameRunCount", gameRunCount);

		PlayerPrefs.SetInt("humanMatchCount", humanMatchCount);
		PlayerPrefs.SetInt("aiMatchCount", aiMatchCount);

		PlayerPrefs.SetInt("gameSpeed", (int)gameSpeed);
		// Stored under the key and numbering that LoadSettings reads: 0=NORMAL, 1=FAST, 2=FASTER, 3=SLOWER, 4=SLOW
		int speedSetting = 0;
		// Inverse of the load table; GSPEED_NORMAL and any unlisted value store 0.
		if (gameSpeed == MainGame.gameSpeeds.GSPEED_FAST) speedSetting = 1;
		if (gameSpeed == MainGame.gameSpeeds.GSPEED_FASTER) speedSetting = 2;
		if (gameSpeed == MainGame.gameSpeeds.GSPEED_SLOWER) speedSetting = 3;
		if (gameSpeed == MainGame.gameSpeeds.GSPEED_SLOW) speedSetting = 4;
		PlayerPrefs.SetInt("game_speed", speedSetting);
		PlayerPrefs.SetInt("gameDifficulty", (int)gameDifficulty);
		PlayerPrefs.SetInt("humanTeamFormation", (int)humanTeamFormation);
	
		// Slider updates happen only when Slider_SFX is in the scene, and Slider_Music is looked
		// up in the same branch.
		if (GameObject.Find ("Slider_SFX"))
		{
			GameObject.Find ("Slider_SFX").GetComponent<UnityEngine.UI.Slider>().value = sfxVolume; 
			GameObject.Find ("Slider_Music").GetComponent<UnityEngine.UI.Slider>().value = musicVolume; 
		}
			
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetFloat("sfxVolume", sfxVolume);
		
		PlayerPrefs.SetFloat("matchTime", matchTime);
		
		PlayerPrefs.SetFloat("calibrateX", calibrate.x);
		PlayerPrefs.SetFloat("calibrateY", calibrate.y);
		PlayerPrefs.SetFloat("calibrateZ", calibrate.z);
		
		PlayerPrefs.SetInt("fieldResourceType", fieldResourceType);
		PlayerPrefs.SetInt("ballResourceType", ballResourceType);
		
		PlayerPrefs.SetInt("languageIndex", languageIndex);
		PlayerPrefs.SetInt("lastHumanTeam", lastHumanTeam);

		PlayerPrefs.SetInt("inputType", inputType);
		PlayerPrefs.SetInt("touchLayout", touchLayout);
		// Stored as the enum's integer; LoadSettings casts it straight back.
		PlayerPrefs.SetInt ("switchsettings", (int)switchtype);
		
		// Reapplies the volumes so audio follows any change made since the last load.
		SoundManager.SetVolumeSFX(sfxVolume);
		SoundManager.SetVolumeMusic(musicVolume);
		
		// PlayerPrefs.Save writes the values set above to disk now instead of waiting for the
		// application to quit.
		PlayerPrefs.Save();
		settingsDirty = false;
	}
		

}
