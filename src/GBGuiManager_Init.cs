using UnityEngine;
using System;

public partial class GBGuiManager
{
	// Other gui colours:
	static Color humanFormationColour           = new Color(1.0f, 1.0f, 0.0f);		// colour of the human player's team formation text		
	static Color aiFormationColour                 = new Color(1.0f, 0.0f, 0.0f);		// colour of the cpu's team formation text		
	static Color buttonHighlightColour          = new Color(0.8f, 0.8f, 0.8f);		// colour of the button label text when highlighted by the cursor or pointer		
	static Color buttonNormalColour                = new Color(1.0f, 1.0f, 1.0f);		// colour of the button label text when not highlighted by the cursor or pointer		

// Colours of fonts:
	static Color fontMainColourTop              = Color.white;						// top colour of the main font
	static Color fontMainColourBottom           = Color.white;						// bottom colour of the main font

	static Color fontGoalColourTop              = Color.white;						// top colour of the fontGoal
	static Color fontGoalColourBottom           = Color.white;						// bottom colour of the fontGoal

	static Color fontHeadingStartColourTop      = Color.white;						// top colour of headings by default ("fontHeadingStartColour", when AUTO is set)
	static Color fontHeadingStartColourBottom   = Color.white;						// bottom colour of headings by default ("fontHeadingStartColour", when AUTO is set)

	static Color fontHeadingColourTop           = Color.white;						// top colour of a heading
	static Color fontHeadingColourBottom        = Color.white;						// bottom colour of a heading

	static Color fontSpinnerHeadingTop          = Color.white;						// top colour of spinner heading
	static Color fontSpinnerHeadingBottom       = Color.white;						// bottom colour of spinner heading

	static Color fontHudColourTop               = Color.white;						// top colour for the hud
	static Color fontHudColourBottom            = Color.white;						// bottom colour for the hud

	static Color fontHudHalfColourTop           = Color.white;						// top colour for the hud at half time
	static Color fontHudHalfColourBottom        = Color.white;						// bottom colour for the hud at half time



	// The subtle background colours used for each screen in the game: 
	// I feel guilty about adding hex values in code but it's the quickest way in this case (and the palette is already fixed 
	// due to artists using this palette to draw all the anima frames)
	static Color loadingBgColour         = new Color(    8 / 255.0f,     64 / 255.0f,     88 / 255.0f, 1.0f);	// 0x084058
	static Color mainMenuBgColour        = new Color(   24 / 255.0f,     56 / 255.0f,     80 / 255.0f, 1.0f);	// 0x183850
	static Color teamSelectBgColour      = new Color(    8 / 255.0f,     72 / 255.0f,     96 / 255.0f, 1.0f);	// 0x084860
	static Color aboutBgColour           = new Color(   32 / 255.0f,     72 / 255.0f,    128 / 255.0f, 1.0f);	// 0x204880
	static Color helpBgColour            = new Color(   40 / 255.0f,     88 / 255.0f,    152 / 255.0f, 1.0f);	// 0x285898
	static Color optionsBgColour         = new Color(   32 / 255.0f,     80 / 255.0f,    136 / 255.0f, 1.0f);	// 0x205088
	static Color matchResultsBgColour    = new Color(   48 / 255.0f,    112 / 255.0f,    184 / 255.0f, 1.0f);	// 0x3070B8




	/// <summary>
	/// Static access used by IsKeyDown and Localise. While it is null, those return their defaults.
	/// </summary>
	public static GBGuiManager guiManagerInstance = null;							// this static variable is useful for anything outside GBGuiManager 
																				// that needs to access the guiManagerInstance, although it would be
																				// often better practice to have a member varible pointing to GBGuiManager
	public GBAnimaManager CommonAnimaManager                                     // get commonAnimaManager gui component
	{
		get { return commonAnimaManager; }
	}

	public float GuiDrawScale
	{
		get { return guiDrawScale; }
	}


	public bool UseCursor
	{
		get { return useCursor; }
		set 
		{
			useCursor = value;
			// Changing cursor mode drops the control the cursor was on, so it must be found again.
			CursorControl = null;
		}
	}

	public GBControl CursorControl
	{
		get { return cursorControl; }
		set { cursorControl = value; }
	}

	public GBInputKey[] InputKeys
	{
		get { return inputKeys; }
	}


	private void Init()
	{
		pointer = new GBPointer();
		// One slot for each of the seven keys set below. SetInputKey ignores a key whose index
		// falls outside this array.
		for (int c=0; c<7; ++c)
		{
			inputKeys[c] = new GBInputKey();
		}

		// Only the four directions use canRepeat true, so holding them keeps stepping the cursor.
		// Action, escape and start register once per press.
		SetInputKey(            
			GBInputKey.keyCodes.up, 
			true, 
			new KeyCode[] {KeyCode.UpArrow, KeyCode.W});

		SetInputKey(            
			GBInputKey.keyCodes.down, 
			true, 
			new KeyCode[] {KeyCode.DownArrow, KeyCode.S});

		SetInputKey(            
			GBInputKey.keyCodes.left, 
			true, 
			new KeyCode[] {KeyCode.LeftArrow, KeyCode.A});

		SetInputKey(            
			GBInputKey.keyCodes.right, 
			true, 
			new KeyCode[] {KeyCode.RightArrow, KeyCode.D});

		SetInputKey(
			GBInputKey.keyCodes.action, 
			false, 
			new KeyCode[] {KeyCode.Space, KeyCode.Return, KeyCode.KeypadEnter, KeyCode.RightControl, KeyCode.LeftControl, KeyCode.JoystickButton0, KeyCode.JoystickButton1});

		SetInputKey(            
			GBInputKey.keyCodes.escape, 
			false, 
			new KeyCode[] {KeyCode.Escape, KeyCode.JoystickButton2});

		// Return is bound to both action and start.
		SetInputKey(            
			GBInputKey.keyCodes.start, 
			false, 
			new KeyCode[] {KeyCode.Return, KeyCode.JoystickButton3});

		// Everything is drawn relative to screenBaseHeight. For example, a screen twice that
		// height gives a scale of 2.
		guiDrawScale						= Screen.height / screenBaseHeight;



		mainGame							    = null;
		localisation						    = null;

		// animation animaManagers:
		commonAnimaManager					= null;
		titleSplashAnimaManager				= null;
		backgroundMenuAnimaManager			= null;
		ballIconsAnimaManager				= null;
		fieldIconsAnimaManager				= null;

		// sprite managers:
		ballIconsSpriteManager				= null;
		fieldIconsSpriteManager				= null;

		// animation animaManagers:
		languageIconsAnimaManager			= null;

		// sprite managers:
		languageIconsSpriteManager			= null;

		vsAnimaManager						= null;

		// sprite managers:
		vsSpriteManager						= null;

		// animation animaManagers:
		teamMugShotsAnimaManager			= null;

		// sprite managers:
		teamMugShotsSpriteManager			= null;

		// Textures:
		teamMugShotsTexture					= null;

		// animation animaManagers:
		teamLogosAnimaManager				= null;

		// sprite managers:
		teamLogosSpriteManager				= null;

		// Textures:
		teamLogosTexture					= null;

		// animation animaManagers:
		titleNameAnimaManager				= null;

		// sprite managers:
		titleNameSpriteManager				= null;

		// menus:
		loadingScreen						    = null;			
		titleSplash							= null;					
		mainMenu							= null;						
		aboutMenu							= null;					
		aboutMenu2							= null;					
		optionsMenu1						= null;				
		optionsMenu2						= null;				
		helpMenu							= null;						
		helpMenu2							= null;					
		helpMenu3							= null;
		pauseMenu							= null;						
		pauseMenu2							= null;
		pauseMenuSpectate					= null;
		msgBox								= null;
		teamSelectScreen					= null;
		matchResultsScreen					= null;					
		hud									= null;
		backgroundMenu						= null;
		languageMenu						= null;
		cursorMenu							= null;

		// fonts:
		fonts								= null;
		fontMain							= null;
		fontGoal							= null;
		fontHud                             = null;
		fontTitleCopyright					= null;
		fontPreviewEnglish					= null;
		fontPreviewJapanese					= null;

		// control names:
		dialogBg9x9AnimaName				= String.Empty;

		// controls:
		cursor1								= null;
		didPressKeyToTurnOnCursor			= false;

		// title splash controls:
		titleSplashState					    = titleSplashStates.invalid;
		titleSplashButton					    = null;
		titleSplashLabel					    = null;
		titleSplashCopyrightLabel			    = null;
		titleNameImage						    = null;
		titleSplashLiteVersionLabel		        = null;
		languageButton						    = null;

		// options menu controls:
		optionsMenu1ControlSchemeSpinner	    = null;
		controlScheme						    = null;

		// about menu controls:
		aboutVersionLabel					    = null;				
		aboutVersionLabel2					    = null;

		// loading screen states:
		loadingMainMenuState				    = loadingMainMenuStates.invalid;
		loadingMatchState					    = loadingMatchStates.invalid;

		// -1 means no team selected or loaded. Because this never matches a real team, the first
		// load always reloads the textures.
		selectedTeam[0]						    = -1;		
		selectedTeam[1]						    = -1;

		selectedTeamMugShot[0]				    = -1;		
		selectedTeamMugShot[1]				    = -1;

		for (int i=0; i< MainGame.maxTeamsPerTeamSelectPage; ++i)
		{
			teamSelectHighlightPos[i]		= Vector2.zero;
		}

		teamSelectPageIndex					    = 0;
		teamSelectLogos						    = null;	
		teamSelectHighlight					    = null;
		teamSelectHighlightBoth				    = null;
		teamSelectNames						    = null;
		teamSelectYou							= null;
		teamSelectCpu							= null;
		teamSelectVs							= null;

		hudTeamLogos							= null;

		languageMenuSpinner						= null;
		languagePreview							= null;

		resultsSubHeading						= null;
		resultsScoreLeft						= null;
		resultsScoreRight						= null;
		resultsTrophy							= null;
		resultsTeamLogos						= null;
	}

	public void CleanUp()
	{
		// make sure all of these are destroyed 
		// on cleanup *YOU MUST USE THIS HERE*:

		DestroyAllStrings(null);
		FreeAllResourceGroups();	


		if (menus != null)
		{ 
			menus.Clear(); 
			menus = null;
		}

		if (visibleMenus != null)
		{
			visibleMenus.Clear();
			visibleMenus = null;
		}



		if (fonts != null)
		{
			foreach (GBFont font in fonts)
			{
				font.CleanUp();
			}
			fonts.Clear();
			fonts = null;
		}

		// Init returns the manager to its starting state, so it can be set up again after CleanUp.
		Init();
	}

	/// <summary>
	/// Sets the state of the specified input key.
	/// </summary>
	/// <param name="key">the key state to set.</param>
	/// <param name="canRepeat">if set to <c>true</c> if the key can be repeated on key down.</param>
	/// <param name="unityKeyCodes">an array of keys to use when checking whether to set the key down.</param>
	private void SetInputKey(GBInputKey.keyCodes key, bool canRepeat, KeyCode[] unityKeyCodes)
	{
		int index = (int)key;

		if ((index < 0) || (index >= inputKeys.Length))
		{
			return;
		}

		inputKeys[index].keyCode = key;
		inputKeys[index].canRepeat = canRepeat;

		// The key codes are copied, so later changes to the caller's array do not affect the
		// binding.
		int unityKeysCount = unityKeyCodes.Length;
		inputKeys[index].unityKeyCodes = new KeyCode[unityKeysCount];
		for (int i=0; i<unityKeysCount; ++i)
		{
			inputKeys[index].unityKeyCodes[i] = unityKeyCodes[i];
		}
	}

	/// <summary>
	/// Determines whether the specified key has been pressed.
	/// </summary>
	/// <param name="key">the key state to check.</param>
	/// <returns>
	/// <c>true</c> if the specified key has been pressed; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsKeyDown(GBInputKey.keyCodes key)
	{
		// With no instance or no key for the index, a key always reads as not pressed.
		if (guiManagerInstance != null)
		{
			if (guiManagerInstance.InputKeys != null)
			{
				int index = (int)key;
				if ((index >= 0) && (index<guiManagerInstance.InputKeys.Length))
				{
					if (guiManagerInstance.InputKeys[index] != null)
					{
						return guiManagerInstance.InputKeys[index].isDown;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Turns the cursor visibility on or off and sets the UseCursor.
	/// </summary>
	/// <param name="visible">visible.</param>
	/// <param name="setUseCursor">Set to true if the UseCursor member no longer reflects the the visibility of the cursor.</param>
	public void ShowCursor(bool visible, bool setUseCursor)
	{
		if (setUseCursor)
			this.UseCursor = visible;

		CursorControl = null;

		if (cursor1!=null)
		{
			if (useCursor == false)
			{
				// When the cursor is switched off, the request is forced to hidden, even if the
				// caller asked to show it.
				visible = false;
			}

			GBMenu menu=GetTopMostMenu();
			if (menu!=null)
			{
				// The cursor fades together with the topmost menu.
				cursor1.alpha=menu.masterAlpha;
			}
			
			if (visible)
			{
				// The cursor only becomes visible if MoveCursor left a CursorControl set.
				// Otherwise it stays as it was.
				MoveCursor(0, 0);

				if (CursorControl != null)
				{
					cursor1.IsVisible=visible;
				}
			}
			else
			{
				cursor1.IsVisible=visible;
			}

		}
	}

	/// <summary>
	/// Returns true if the the UseCursor memeber is true and cursor is visible.
	/// </summary>
	public bool IsCursorVisible()
	{
		if (cursor1 == null)
			return false;

		if (this.UseCursor == false || cursor1.IsVisible == false)
			return false;

		// Both UseCursor and cursor visibility must be true. A missing cursor reads as hidden.
		return cursor1.IsVisible;
	}

	/////////////////////////////////////////

	public MainGame GetMainGame()
	{
		return mainGame; 
	}

	private void LoadMainFont(string resourcePath, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, GameObject spriteGameObjectPrefab)
	{
		fontMain = AddFont(
			resourcePath + "fonts/main_" + GBLocalisation.GetLanguageFontPostFix(GBSettings.languageIndex), 
			resourcePath + "fonts/main_" + GBLocalisation.GetLanguageFontPostFix(GBSettings.languageIndex) + "_0",
			spriteManagerPrefab,
			spriteMaterialPrefab,
			spriteGameObjectPrefab,
			100, 
			fontMainLineHeight * GBLocalisation.scaleMainFont[GBSettings.languageIndex], 
			fontSortDepth);
		if (fontMain != null)
		{
			fontMain.colourTop    = fontMainColourTop;
			fontMain.colourBottom = fontMainColourBottom;				
		}
	}

	public void PreLanguageChange() 
	{
		if (mainGame == null)
			return;

		// Locate all safe font sources available to convert
		GBFont sourceFont = this.fontMain;

		// Look at every control on every menu
		foreach (GBMenu menu in menus)
		{
			if (menu.controls != null && menu.controls.Count > 0)
			{
				foreach (GBControl control in menu.controls)
				{
					// Text goes back to its unlocalised form while the old font and language are
					// still active, ready for LanguageChanged.
					if (control.GetFont() == sourceFont && control.Text != null)
						control.Text = localisation.UnLocalise(control.Text);
				}
			}
		}
	}

	public void LanguageChanged()
	{
		if (mainGame == null)
			return;

		// Locate all safe font sources available to convert
		GBFont sourceFont = this.fontMain;

		LoadMainFont(mainGame.FontResourcePath, mainGame.SpriteManagerPrefab, mainGame.SpriteMaterialPrefab, mainGame.SpriteGameObjectPrefab);

		// Look at every control on every menu
		foreach (GBMenu menu in menus)
		{
			if (menu.controls != null && menu.controls.Count > 0)
			{
				foreach (GBControl control in menu.controls)
				{
					if (control.GetFont() == sourceFont && control.Text != null)
					{
						// The string built with the old font is destroyed before the font is
						// switched, and the text is rebuilt from TextID in the new language.
						control.DestroyString();
						control.SetFont(fontMain);
						control.Text = localisation.Localise(control.TextID);

						if (control.languageTextScale != null && control.languageTextScale.Count > 0)
						{
							foreach (GBControl.GBLanguageTextScale languageTextScale in control.languageTextScale)
							{
								// The first scale entry that matches the new language wins.
								// Controls with no matching entry keep their current scale.
								if (languageTextScale != null && languageTextScale.language == GBSettings.languageIndex)
								{
									control.SetTextScale(languageTextScale.scale);
									break;
								}
							}
						}
					}
				}

				// Full-screen labels are re-fitted after all controls on the menu have their new
				// text, since localised lengths differ.
				if (menu.autoAdjustFullScreenLabels == true)
				{
					menu.AutoAdjustFullScreenLabels();
				}
			}
		}

		UpdateDynamicLanguageStrings();
		mainGame.UpdateOptionsMenu();

		if ((teamSelectVs != null) && (teamSelectVs.animaManager != null))
		{
			// The "vs" graphic has a frame per language, picked by the language index.
			teamSelectVs.animaManager.SetAnimation("vs", localisation.LanguageVsFrame[GBSettings.languageIndex]);
		}

		// Delete old fonts
		{
			// This runs last, because until this point controls still referenced this font.
			RemoveFont(sourceFont);
		}
	}

	/// <summary>
	/// Updates the version strings of the about menus for the current language.
	/// </summary>
	public void UpdateDynamicLanguageStrings()
	{
		if (localisation == null)
		{
			return;
		}

		if (aboutVersionLabel != null)
		{
			// Japanese shows a separate version string. Every other language shows the fixed
			// number.
			if (localisation.CurrentLanguageIndex == (int)GBLocalisation.languages.japanese)
			{
				aboutVersionLabel.Text = Localise(aboutVersionString) + " " + MainGame.gameVersionJapaneseString;
			}
			else
			{
				aboutVersionLabel.Text = Localise(aboutVersionString) + " 1.0.2";
			}
		}

		if (aboutVersionLabel2 != null)
		{
			if (localisation.CurrentLanguageIndex == (int)GBLocalisation.languages.japanese)
			{
				aboutVersionLabel2.Text = Localise(aboutVersionString) + " " + MainGame.gameVersionJapaneseString;
			}
			else
			{
				aboutVersionLabel2.Text = Localise(aboutVersionString) + " 1.0.2";
			}
		}
	}

	public string GetMinutesString(int minutes)
	{
		return (String.Empty + minutes + " " + Localise("MINUTES"));
	}

	/// <summary>
	/// Destroys the strings of every menu that use the specified font.
	/// </summary>
	public void DestroyAllStrings(GBFont stringUsingThisFont)
	{
		foreach (GBMenu menu in menus)
		{
			menu.DestroyAllStrings(stringUsingThisFont);
		}
	}

	/// <summary>
	/// Localises the specified string id.
	/// </summary>
	/// <returns>The localised string.</returns>
	/// <param name="id">Identifier.</param>
	public static string Localise(string id)
	{
		if ((guiManagerInstance != null) && (guiManagerInstance.localisation != null))
		{
			return guiManagerInstance.localisation.Localise(id);
		}	

		// Without an instance or localisation, the id itself is shown as the text.
		return id;
	}

	/// <summary>
	/// Restores the human player's team from the settings, falling back to the first available team, and picks the cpu's team.
	/// </summary>
	public void RestoreSelectedHumanTeam()
	{
		if (selectedTeam == null)
		{
			return;
		}

		bool foundTeam = false;
		int firstAvailableHumanTeam = -1;
		for (int x=0; x<MainGame.teamSelectOrder.GetLength(0); ++x)
		{
			for (int y=0; y<MainGame.teamSelectOrder.GetLength(1); ++y)
			{
				// This keeps overwriting while the value is zero or below, so it ends up holding
				// the first positive team in the order, or whatever the last entry read was if
				// none is positive.
				if (firstAvailableHumanTeam <= 0)
				{
					firstAvailableHumanTeam = MainGame.teamSelectOrder[x, y];
				}

				if (GBSettings.lastHumanTeam == MainGame.teamSelectOrder[x, y])
				{
					foundTeam = true;
					break;
				}
			}
		}

		// A saved team that is not in the select order is replaced by the first available team.
		if (foundTeam == false)
		{
			if (firstAvailableHumanTeam != -1)
			{
				GBSettings.lastHumanTeam = firstAvailableHumanTeam;
			}
		}

		selectedTeam[0] = GBSettings.lastHumanTeam;

		// Team 0 is paired with itself. Any other team gets a random opponent from MainGame.
		if (selectedTeam[0] == 0)
		{
			selectedTeam[1] = 0;
		}
		else
		{
			selectedTeam[1] = mainGame.GetRandomTeam(selectedTeam[0]);
		}
	}

	/// <summary>
	/// Restores the page on the team select screen that the player's currently available team selected.
	/// </summary>
	public void RestoreHumanTeamSelectPage()
	{
		if (selectedTeam == null)
		{
			return;
		}

		teamSelectPageIndex = 0;

		if (selectedTeam[0] >= 0)
		{
			// Each row of teamSelectOrder is one page, so the row holding the human team becomes
			// the current page.
			for (int y=0; y<MainGame.teamSelectOrder.GetLength(0); ++y)
			{
				for (int x=0; x<MainGame.teamSelectOrder.GetLength(1); ++x)
				{
					if (selectedTeam[0] == MainGame.teamSelectOrder[y, x])
					{
						teamSelectPageIndex = y;
						break;
					}
				}
			}
		}

		int[] team = GetTeamsForTeamSelectPage();

		// Logos are unloaded first because LoadTeamLogos only loads slots whose texture is null.
		// Without this, the old page's logos would stay.
		UnloadTeamLogos();
		LoadTeamLogos(team, false, false);
		LoadTeamMugShots(selectedTeam);
	}

	/// <summary>
	/// Loads the team mug shots for the players that are currently selected.
	/// </summary>
	public void LoadTeamMugShots(int[] team)
	{
		if (mainGame == null)
		{
			return;
		}

		// loads the mugshots on the team selection screen:
		int teamIndex;

		Texture[] newTeamMugShotsTexture = new Texture[2];
		Texture[] replacementTexture     = new Texture[2];

		if (teamMugShotsTexture == null)
		{
			teamMugShotsTexture = new Texture[2];
		}
		newTeamMugShotsTexture[0] = teamMugShotsTexture[0];
		newTeamMugShotsTexture[1] = teamMugShotsTexture[1];
		replacementTexture[0]     = null;
		replacementTexture[1]     = null;

		// loads the textures on the team select:
		if ((team[0] == selectedTeamMugShot[1]) && (teamMugShotsTexture[1] != null))
		{
			replacementTexture[0] = teamMugShotsTexture[1];
		}
		if ((team[1] == selectedTeamMugShot[0]) && (teamMugShotsTexture[0] != null))
		{
			replacementTexture[1] = teamMugShotsTexture[0];
		}

		// creates the anima managers:
		if (teamMugShotsAnimaManager == null)
		{
			teamMugShotsAnimaManager = new GBAnimaManager[2];

			teamMugShotsAnimaManager[0] = new GBAnimaManager("common/teams/teammugs_anima", mainGame.ResourcePath + "teams/teammugs", null);
			teamMugShotsAnimaManager[1] = new GBAnimaManager(teamMugShotsAnimaManager[0]);
		}

		// creates the sprite managers:
		if (teamMugShotsSpriteManager == null)
		{
			teamMugShotsSpriteManager = new LinkedSpriteManager[2];
		}
		if ((teamMugShotsSpriteManager != null) && 
			( mainGame.SpriteManagerPrefab != null) && 
			( mainGame.SpriteMaterialPrefab != null))
		{
			for (teamIndex=0; teamIndex<2; ++teamIndex)
			{
				if (teamMugShotsSpriteManager[teamIndex] == null)
				{
					teamMugShotsSpriteManager[teamIndex] = GBUtils.CopySpriteManager(1, mainGame.SpriteManagerPrefab, mainGame.SpriteMaterialPrefab);
					if ((teamMugShotsSpriteManager[teamIndex] != null) && 
						(teamMugShotsSpriteManager[teamIndex].gameObject != null))
					{
						teamMugShotsSpriteManager[teamIndex].gameObject.layer=LayerMask.NameToLayer("GUI");
					}
				}
				if (teamMugShotsSpriteManager[teamIndex] != null)
				{
					// A slot reloads only when its team changed or it has no texture yet, so
					// re-entering the screen with the same pair reuses what is already loaded.
					if ((selectedTeamMugShot[teamIndex] != team[teamIndex]) || (teamMugShotsTexture[teamIndex] == null))
					{
						// Team numbers are padded to two digits to build the folder and file name.
						// Team 7 gives "teams/07/team07_mugs" under ResourcePath.
						string teamString = String.Format("{0:00}", team[teamIndex]);

						if (replacementTexture[teamIndex] != null)
						{
							newTeamMugShotsTexture[teamIndex] = replacementTexture[teamIndex];
						}
						else
						{
							// With team 0 on both sides, side 1 shows the texture side 0 loaded in
							// this same loop. Side 0 is always processed first, so it is already
							// set.
							if ((teamIndex == 1) && (team[0] == 0) && (team[1] == 0))
							{
								// Reuse old texture
								newTeamMugShotsTexture[1]         = teamMugShotsTexture[0];
							}
							else
							{ 
								newTeamMugShotsTexture[teamIndex] =
									GBUtils.LoadTexture(
									String.Format(
									"{0}teams/{1}/team{2}_mugs",
									mainGame.ResourcePath,
										teamString,
									teamString));
							}
						}

						// selectedTeamMugShot records which team each side's texture belongs to.
						// The swap check above and the reload check depend on it.
						selectedTeamMugShot[teamIndex] = team[teamIndex]; // remember the team that this mugshot was loaded for
					}

					if ((teamMugShotsAnimaManager[teamIndex] != null) && 
						(teamMugShotsSpriteManager[teamIndex] != null) && 
						(teamMugShotsSpriteManager[teamIndex].material != null))
					{
						teamMugShotsAnimaManager[teamIndex].SetTexture(newTeamMugShotsTexture[teamIndex]);
						teamMugShotsSpriteManager[teamIndex].material.color = Color.white;
						teamMugShotsSpriteManager[teamIndex].material.mainTexture = newTeamMugShotsTexture[teamIndex];
					}

					// The new texture becomes current only after the anima and sprite managers
					// point at it. The previous texture is then no longer held here, so
					// UnloadUnusedAssets below can free it.
					teamMugShotsTexture[teamIndex] = null;
					teamMugShotsTexture[teamIndex] = newTeamMugShotsTexture[teamIndex];
					newTeamMugShotsTexture[teamIndex] = null;
				}
			}
		}

		if (teamSelectScreen != null)
		{
			teamSelectScreen.UpdateControls(0.0f);
		}

		// See if we can safely free some resources at this time, mugshots are a memory intensive resource:
		mainGame.UnloadUnusedAssets();
	}

	/// <summary>
	/// Gets the teams that should be displayed on the current team select page.
	/// </summary>
	/// <returns>the team indexes that should be displayed on the current team select page</returns>
	public int[] GetTeamsForTeamSelectPage()
	{
		if ((MainGame.teamSelectOrder.GetLength(0) <= 0) || (MainGame.teamSelectOrder.GetLength(1) <= 0))
		{
			return null;
		}

		int teamIndex;

		int maxPages = teamSelectMaxPages;

		// The page index is clamped into the range 0 to maxPages-1 before it is used as a row
		// index.
		if (teamSelectPageIndex >= maxPages)
		{
			teamSelectPageIndex = maxPages - 1;
		}
		if (teamSelectPageIndex < 0)
		{
			teamSelectPageIndex = 0;
		}

		int teamsLength = 0;
		if (teamSelectPageIndex == (maxPages -1))
		{
			teamsLength = MainGame.maxTeamsPerTeamSelectPage;
			// On the last page, entries below zero are empty slots and are left out. For example,
			// with 8 slots and two of them -1, 6 teams are returned.
			for (teamIndex = (teamsLength - 1); teamIndex >= 0; teamIndex--)
			{
				if (MainGame.teamSelectOrder[teamSelectPageIndex, teamIndex] < 0)
				{
					teamsLength--;
				}
			}
		}
		else
		{
			teamsLength = MainGame.maxTeamsPerTeamSelectPage;
		}

		int[] team = new int[teamsLength];
		if (team != null)
		{
			for (teamIndex=0; teamIndex<teamsLength; ++teamIndex)
			{
				team[teamIndex] = MainGame.teamSelectOrder[teamSelectPageIndex, teamIndex];
			}
		}

		return team;
	}

	/// <summary>
	/// Loads the team logos.
	/// </summary>
	/// <param name="team">the teams that should be loaded for the current team select page.</param>
	public void LoadTeamLogos(int[] team, bool setSortDepth, bool loadForMatch)
	{
		if ((mainGame == null) || (team == null) || (team.Length <= 0))
		{
			return;
		}

		int amountSpaces;
		// A match needs two logo slots, and the select screen needs one per page slot. The arrays
		// are sized only when first created, so their size is set by the first call after an
		// unload.
		if (loadForMatch == true)
		{
			amountSpaces = 2;
		}
		else
		{
			amountSpaces = MainGame.maxTeamsPerTeamSelectPage;
		}

		int   teamIndex;
		Texture[] newTeamLogosTexture   = new Texture[amountSpaces];

		if (teamLogosTexture == null)
		{
			teamLogosTexture = new Texture[amountSpaces];
		}
		// Existing textures are carried over, so a slot that already has one keeps it.
		for (teamIndex = 0; teamIndex < amountSpaces; teamIndex++)
		{
			newTeamLogosTexture[teamIndex] = teamLogosTexture[teamIndex];
		}


		// create the anima managers:
		if (teamLogosAnimaManager == null)
		{
			teamLogosAnimaManager = new GBAnimaManager[amountSpaces];

			teamLogosAnimaManager[0] = new GBAnimaManager("common/teams/teamlogos_anima", mainGame.ResourcePath + "teams/teamlogos", null);
			for (teamIndex=1; teamIndex<amountSpaces; ++teamIndex)
			{
				teamLogosAnimaManager[teamIndex] = new GBAnimaManager(teamLogosAnimaManager[0]);
			}
		}

		// create the sprite managers:
		if (teamLogosSpriteManager == null)
		{
			teamLogosSpriteManager = new LinkedSpriteManager[amountSpaces];
		}
		if ((teamLogosSpriteManager!=null) && (mainGame.SpriteManagerPrefab!=null) && (mainGame.SpriteMaterialPrefab!=null))
		{
			for (teamIndex = 0; teamIndex < amountSpaces; ++teamIndex)
			{
				if (teamLogosSpriteManager[teamIndex]==null)
				{
					teamLogosSpriteManager[teamIndex]=GBUtils.CopySpriteManager(2, mainGame.SpriteManagerPrefab, mainGame.SpriteMaterialPrefab);
					if ((teamLogosSpriteManager[teamIndex]!=null)&&(teamLogosSpriteManager[teamIndex].gameObject!=null))
					{
						teamLogosSpriteManager[teamIndex].gameObject.layer=LayerMask.NameToLayer("GUI");
						if (setSortDepth){
							// With setSortDepth, the logo sprites are placed at teamLogosSortDepth
							// on z.
							teamLogosSpriteManager[teamIndex].gameObject.transform.position=new Vector3(0,0,teamLogosSortDepth);
						}
					}
				}
				if (teamLogosSpriteManager[teamIndex]!=null)
				{
					if (teamLogosTexture[teamIndex] == null)
					{
						if (teamIndex < team.Length)
						{
							string teamString = String.Format("{0:00}", team[teamIndex]);

							newTeamLogosTexture[teamIndex]= GBUtils.LoadTexture(String.Format("{0}teams/{1}/team{2}_logos",
								mainGame.ResourcePath,
								teamString,
								teamString));
						}
						else
						{
							newTeamLogosTexture[teamIndex]= GBUtils.LoadTexture(mainGame.ResourcePath + "teams/emptyteamlogos");
						}
					}

					if ((teamLogosAnimaManager[teamIndex] != null) && (teamLogosSpriteManager[teamIndex] != null) && (teamLogosSpriteManager[teamIndex].material != null))
					{
						teamLogosAnimaManager[teamIndex].SetTexture(newTeamLogosTexture[teamIndex]);
						teamLogosSpriteManager[teamIndex].material.color = Color.white;
						teamLogosSpriteManager[teamIndex].material.mainTexture = newTeamLogosTexture[teamIndex];
					}

					teamLogosTexture[teamIndex] = null;
					teamLogosTexture[teamIndex] = newTeamLogosTexture[teamIndex];
					newTeamLogosTexture[teamIndex] = null;
				}
			}
		}

		// Controls that show logos are refreshed immediately, so they pick up the new textures.
		if (hud != null)
		{
			hud.UpdateControls(0.0f);
		}

		if (matchResultsScreen != null)
		{
			matchResultsScreen.UpdateControls(0.0f);
		}

		// See if we can safely free some resources at this time, logos are a memory intensive resource:
		mainGame.UnloadUnusedAssets();
	}

	/// <summary>
	/// This clears the textures and anima managers but keeps the sprite managers, so the next
	/// LoadTeamLogos reuses them and rebuilds everything else.
	/// </summary>
	public void UnloadTeamLogos()
	{
		if (teamLogosTexture == null)
		{
			return;
		}

		int textureLength = teamLogosTexture.Length;
		for (int teamIndex=0; teamIndex<textureLength; ++teamIndex)
		{
			if (teamLogosTexture != null)
			{
				teamLogosTexture[teamIndex] = null;
			}

			if (teamLogosAnimaManager != null)
			{
				if (teamLogosAnimaManager[teamIndex] != null)
				{
					teamLogosAnimaManager[teamIndex].CleanUp();
					teamLogosAnimaManager[teamIndex] = null;
				}		
			}
		}

		teamLogosTexture = null;

		teamLogosAnimaManager = null;
	}

	/// <summary>
	/// Cleans up team logos.
	/// </summary>
	private void CleanUpTeamLogos()
	{
		if (teamLogosSpriteManager != null)
		{
			// only destroy the sprite managers that no longer hold any sprites:
			int logosLength = teamLogosSpriteManager.Length;
			for (int teamIndex = 0; teamIndex < logosLength; ++teamIndex)
			{
				// Only sprite managers with no sprites and no billboard sprites are cleaned up and
				// destroyed.
				if ((teamLogosSpriteManager[teamIndex] != null) &&
					(teamLogosSpriteManager[teamIndex].GetSpritesCount() <= 0) && 
					(teamLogosSpriteManager[teamIndex].GetBillboardSpritesCount() <= 0))
				{
					teamLogosSpriteManager[teamIndex].CleanUp();
					UnityEngine.Object.Destroy(teamLogosSpriteManager[teamIndex]);
					teamLogosSpriteManager[teamIndex] = null;
				}
			}

			// The array is dropped even if some managers were kept because they still held
			// sprites.
			teamLogosSpriteManager = null;
		} // if (teamLogosSpriteManager != null)
	}
}
