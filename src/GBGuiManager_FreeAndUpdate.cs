/*
 * Tears down and drives the GUI: it frees menus, fonts, animation managers and sprite managers by
 * resource group, keeps the menu list and the visible-menu list whose last entry counts as
 * topmost, and runs the per-frame update. Each Update call first polls keyboard, joystick, mouse
 * or touch into inputKeys and the pointer, then updates the visible menus, then checks every
 * visible control and runs the callbacks it collected only after that scan. FreeResourceGroup ends
 * every call by asking mainGame to unload unused assets, and GBFont keeps its own sprite manager
 * and character table until CleanUp resets it.
 */
using System;
using System.Collections;
using UnityEngine;

// This class holds all GUI menus
public partial class GBGuiManager {
	/// <summary>
	/// Releases every GUI object that belongs to one group: animation managers are cleaned up
	/// before being dropped, menus go through RemoveMenu so they also leave the visible list, and
	/// fonts go through RemoveFont. Each group's references are set to null so a later load of that
	/// group starts from nothing.
	/// </summary>
	public void FreeResourceGroup(resourceGroup group) {
		switch (group) {
		case resourceGroup.common:
			if (commonAnimaManager != null) {
				commonAnimaManager.CleanUp();
				commonAnimaManager = null;
			}

			if (backgroundMenuAnimaManager != null) {
				backgroundMenuAnimaManager.CleanUp();
				backgroundMenuAnimaManager = null;
			}

			// RemoveMenu returns at once on null, so these calls are harmless when the group was
			// never loaded or was already freed.
			RemoveMenu(backgroundMenu);
			backgroundMenu = null;
			RemoveMenu(cursorMenu);
			cursorMenu = null;
			RemoveMenu(loadingScreen);
			loadingScreen = null;

			cursor1 = null;
			msgBoxLabel = null;
			msgBoxLeftButton = null;
			msgBoxRightButton = null;
			msgBoxFullScreenButton = null;
			RemoveMenu(msgBox);
			msgBox = null;

			break;
		case resourceGroup.titleSplash:
			if (titleNameAnimaManager != null) {
				titleNameAnimaManager.CleanUp();
				titleNameAnimaManager = null;
			}

			// Putting the splash state back to invalid means the title splash is rebuilt from its
			// first state the next time it is loaded.
			titleSplashState = titleSplashStates.invalid;
			titleSplashButton = null;
			titleSplashLabel = null;
			titleSplashCopyrightLabel = null;
			titleNameImage = null;
			titleSplashLiteVersionLabel = null;
			if (titleSplashAnimaManager != null) {
				titleSplashAnimaManager.CleanUp();
				titleSplashAnimaManager = null;
			}
			RemoveMenu(titleSplash);
			titleSplash = null;

			// A sprite manager is destroyed only once it holds no sprites and no billboard
			// sprites; if any remain, the field keeps its reference and the manager stays alive.
			if (titleNameSpriteManager != null && (titleNameSpriteManager.GetSpritesCount() <= 0 && titleNameSpriteManager.GetBillboardSpritesCount() <= 0)) {
				titleNameSpriteManager.CleanUp();
				UnityEngine.Object.Destroy(titleNameSpriteManager);
				titleNameSpriteManager = null;
			}

			if (fontTitleCopyright != null) {
				RemoveFont(fontTitleCopyright);
				fontTitleCopyright = null;
			}

			break;
		case resourceGroup.outsideMatch:
			if (mainGame != null) {
				mainGame.FreeOutsideMatchSoundEffects();
			}

			if (vsAnimaManager != null) {
				vsAnimaManager.CleanUp();
				vsAnimaManager = null;
			}
			if (ballIconsAnimaManager != null) {
				ballIconsAnimaManager.CleanUp();
				ballIconsAnimaManager = null;
			}
			if (fieldIconsAnimaManager != null) {
				fieldIconsAnimaManager.CleanUp();
				fieldIconsAnimaManager = null;
			}
			if (languageIconsAnimaManager != null) {
				languageIconsAnimaManager.CleanUp();
				languageIconsAnimaManager = null;
			}

			aboutVersionLabel = null;
			aboutVersionLabel2 = null;
			teamSelectLogos = null;
			teamSelectHighlight = null;
			teamSelectHighlightBoth = null;
			teamSelectNames = null;
			teamSelectYou = null;
			teamSelectCpu = null;
			teamSelectVs = null;

			UnloadTeamLogos();

			// Mug shots are kept in two-slot arrays, and every slot is cleaned up before the
			// arrays themselves are dropped.
			for (int c=0; c<2; c++) {
				if (teamMugShotsTexture != null) {
					teamMugShotsTexture[c] = null;
				}
				if (teamMugShotsAnimaManager != null && teamMugShotsAnimaManager[c] != null) {
					teamMugShotsAnimaManager[c].CleanUp();
					teamMugShotsAnimaManager[c] = null;
				}
			}
			teamMugShotsTexture = null;
			teamMugShotsAnimaManager = null;
			languageButton = null;

			RemoveMenu(mainMenu);
			mainMenu = null;
			RemoveMenu(teamSelectScreen);
			teamSelectScreen = null;
			RemoveMenu(aboutMenu);
			aboutMenu = null;
			RemoveMenu(aboutMenu2);
			aboutMenu2 = null;
			if (helpTouchLabel != null) {
				for (int c = 0; c < helpTouchLabel.Length; c++) {
					helpTouchLabel[c] = null;
				}
			}
			helpTouchLabel = null;
			RemoveMenu(helpMenu);
			helpMenu = null;
			RemoveMenu(helpMenu2);
			helpMenu2 = null;
			RemoveMenu(helpMenu3);
			helpMenu3 = null;
			optionsMenu1DifficultySpinner = null;
			optionsMenu1MatchTimeSpinner = null;
			optionsMenu1GameSpeedSpinner = null;

			FreeControlSchemeControls();

			optionsMenu2TeamFormationSpinner = null;
			optionsMenu2BallsSpinner = null;
			optionsMenu2FieldsSpinner = null;
			optionsMenu2SfxVolumeSlider = null;
			optionsMenu2MusicVolumeSlider = null;
			optionsMenu2TeamFormation = null;
			optionsMenu2BallIcons = null;
			optionsMenu2FieldIcons = null;
			optionsMenu2OpponentFormation = null;
			optionsMenu2TeamDirection = null;
			RemoveMenu(optionsMenu1);
			optionsMenu1 = null;
			RemoveMenu(optionsMenu2);
			optionsMenu2 = null;
			languageMenuSpinner = null;
			languagePreview = null;
			RemoveMenu(languageMenu);
			languageMenu = null;

			if (vsSpriteManager != null && (vsSpriteManager.GetSpritesCount() <= 0 && vsSpriteManager.GetBillboardSpritesCount() <= 0)) {
				vsSpriteManager.CleanUp();
				UnityEngine.Object.Destroy(vsSpriteManager);
				vsSpriteManager = null;
			}

			if (ballIconsSpriteManager != null && (ballIconsSpriteManager.GetSpritesCount() <= 0 && ballIconsSpriteManager.GetBillboardSpritesCount() <= 0)) {
				ballIconsSpriteManager.CleanUp();
				UnityEngine.Object.Destroy(ballIconsSpriteManager);
				ballIconsSpriteManager = null;
			}

			if (fieldIconsSpriteManager != null && (fieldIconsSpriteManager.GetSpritesCount() <= 0 && fieldIconsSpriteManager.GetBillboardSpritesCount() <= 0)) {
				fieldIconsSpriteManager.CleanUp();
				UnityEngine.Object.Destroy(fieldIconsSpriteManager);
				fieldIconsSpriteManager = null;
			}

			if (languageIconsSpriteManager != null && (languageIconsSpriteManager.GetSpritesCount() <= 0 && languageIconsSpriteManager.GetBillboardSpritesCount() <= 0)) {
				languageIconsSpriteManager.CleanUp();
				UnityEngine.Object.Destroy(languageIconsSpriteManager);
				languageIconsSpriteManager = null;
			}

			// Each of the two mug shot sprite managers is destroyed only if it is empty, but the
			// array reference is dropped after the loop either way.
			if (teamMugShotsSpriteManager != null) {
				for (int c=0; c<2; c++) {
					if (teamMugShotsSpriteManager[c] != null && (teamMugShotsSpriteManager[c].GetSpritesCount() <= 0 && teamMugShotsSpriteManager[c].GetBillboardSpritesCount() <= 0)) {
						teamMugShotsSpriteManager[c].CleanUp();
						UnityEngine.Object.Destroy(teamMugShotsSpriteManager[c]);
						teamMugShotsSpriteManager[c] = null;
					}
				}
				teamMugShotsSpriteManager = null;
			}

			FreePreviewFonts();
			CleanUpTeamLogos();
			break;
		// No objects are freed for this group, but the call still reaches UnloadUnusedAssets
		// below.
		case resourceGroup.teamPreviews:
			break;
		case resourceGroup.match:
			UnloadTeamLogos();
			hudScoreBar = null;
			hudTimeBar = null;
			hudScorePlayArrow = null;
			hudScoreLeft = null;
			hudTime = null;
			hudHalf = null;
			hudGoal = null;
			hudHalfTime = null;
			hudFullTime = null;
			hudPause = null;
			hudPassArrow = null;
			hudGoalBg = null;
			hudHalfTimeBg = null;
			RemoveMenu(hud);
			hud = null;
			// Only part of the options menu 2 references that outsideMatch clears are cleared
			// here, along with the control scheme controls, so freeing either group releases them.
			optionsMenu2TeamFormationSpinner = null;
			optionsMenu2SfxVolumeSlider = null;
			optionsMenu2MusicVolumeSlider = null;
			optionsMenu2TeamFormation = null;
			optionsMenu2OpponentFormation = null;
			optionsMenu2TeamDirection = null;

			FreeControlSchemeControls();

			RemoveMenu(pauseMenu);
			pauseMenu = null;
			RemoveMenu(pauseMenu2);
			pauseMenu2 = null;
			RemoveMenu(pauseMenuSpectate);
			pauseMenuSpectate = null;
			resultsSubHeading = null;
			resultsScoreLeft = null;
			resultsScoreRight = null;
			resultsTrophy = null;
			resultsTeamLogos = null;
			RemoveMenu(matchResultsScreen);
			matchResultsScreen = null;
			if (fontGoal != null) {
				RemoveFont(fontGoal);
				fontGoal = null;
			}
			if (fontHud != null) {
				RemoveFont(fontHud);
				fontHud = null;
			}
			CleanUpTeamLogos();
			break;
		}

		// Runs after every group, including a group that frees nothing, so freeing several groups
		// triggers several unload passes.
		mainGame.UnloadUnusedAssets();
	}

	/// <summary>
	/// Calls FreeResourceGroup with the integers 0 to 4 cast to resourceGroup, and each of those
	/// calls ends with its own unused-asset unload.
	/// </summary>
	private void FreeAllResourceGroups() {
		for (int c=0; c<5; c++) {
			FreeResourceGroup((resourceGroup)c);
		}
	}

	private void FreePreviewFonts() {
		if (fontPreviewEnglish != null) {
			RemoveFont(fontPreviewEnglish);
			fontPreviewEnglish = null;
		}
		if (fontPreviewJapanese != null) {
			RemoveFont(fontPreviewJapanese);
			fontPreviewJapanese = null;
		}
	}

	/// <summary>
	/// Creates the font list on first use, builds the font, loads its XML metrics and texture, and
	/// only then adds it to the list, so listed fonts have already gone through Load.
	/// </summary>
	public GBFont AddFont(string fontXmlFileName, string textureFileName, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, GameObject spriteGameObjectPrefab, int spriteManagerAllocBlockSize, float lineHeight, float sortDepth) {
		if (fonts == null) {
			fonts = new ArrayList();
		}
		if (fonts == null) {
			return null;
		}

		GBFont newFont = new GBFont(this, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab, spriteManagerAllocBlockSize, sortDepth);
		if (newFont != null) {
			newFont.Load(fontXmlFileName, textureFileName, lineHeight);
			fonts.Add(newFont);
		}

		return newFont;
	}

	/// <summary>
	/// Finds the first list entry that is the same object as fontToRemove, cleans it up and removes
	/// it. The break is needed because changing an ArrayList while a foreach walks it makes the
	/// enumerator throw on its next step.
	/// </summary>
	public void RemoveFont(GBFont fontToRemove) {
		if (fontToRemove == null || fonts == null || fonts.Count <= 0) return;

		int index = 0;
		foreach (GBFont menu in fonts) {
			if (menu == fontToRemove) {
				menu.CleanUp();
				fonts.RemoveAt(index);
				break;
			}

			index++;
		}
	}

	/// <summary>
	/// Returns null if the menu list has not been created. A new menu is added to the full list but
	/// shown hidden, so it only becomes visible when something later shows it.
	/// </summary>
	public GBMenu AddMenu(string name, GBAnimaManager sharedAnimaManager, bool dialog, Color newColourBg, GBMenu backgroundImageMenu, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, int spriteManagerAllocBlockSize, GameObject spriteGameObjectPrefab, float sortDepth) {
		if (menus == null) {
			return null;
		}

		GBMenu newMenu = new GBMenu(name, this, sharedAnimaManager, dialog, newColourBg, backgroundImageMenu, spriteManagerPrefab, spriteMaterialPrefab, spriteManagerAllocBlockSize, spriteGameObjectPrefab, sortDepth);
		if (newMenu != null) {
			menus.Add(newMenu);
			newMenu.Show(false, false);
		}

		return newMenu;
	}

	/// <summary>
	/// Takes the menu off the visible list first, which deactivates its GameObject, and only then
	/// cleans it up and removes it from the full list. The break prevents the foreach from stepping
	/// on after the list has changed.
	/// </summary>
	public void RemoveMenu(GBMenu menuToRemove) {
		if (menuToRemove == null) return;

		RemoveMenuFromVisibleList(menuToRemove);

		int index = 0;
		foreach (GBMenu menu in menus) {
			if (menu == menuToRemove) {
				menuToRemove.CleanUp();
				menus.RemoveAt(index);
				break;
			}

			index++;

		}
	}

	/// <summary>
	/// Removing the menu before adding it again keeps the visible list free of duplicates and moves
	/// an already visible menu to the end, which makes it the topmost one. The GameObject is turned
	/// back on after the removal turned it off, and Update(0) refreshes the menu without advancing
	/// time.
	/// </summary>
	private void AddMenuToVisibleList(GBMenu menuToAdd) {
		RemoveMenuFromVisibleList(menuToAdd);
		visibleMenus.Add(menuToAdd);
		if (menuToAdd != null && menuToAdd.MenuGameObject != null) {
			menuToAdd.MenuGameObject.SetActive(true);
			menuToAdd.Update(0);
		}
	}

	/// <summary>
	/// Removes only the first matching entry, since AddMenuToVisibleList never lets a duplicate in.
	/// The GameObject is deactivated even when the menu was not in the list.
	/// </summary>
	private void RemoveMenuFromVisibleList(GBMenu menuToRemove) {
		if (menuToRemove != null) {
			int index = 0;
			foreach (GBMenu menu in visibleMenus) {
				if (menu == menuToRemove) {
					visibleMenus.RemoveAt(index);
					break;
				}

				index++;
			}
			if (menuToRemove.MenuGameObject != null) {
				menuToRemove.MenuGameObject.SetActive(false);
				menuToRemove.Update(0);
			}
		}
	}

	/// <summary>
	/// The most recently made visible menu is topmost. The result is null if either list is missing
	/// or empty.
	/// </summary>
	public GBMenu GetTopMostMenu() {
		if (menus != null && menus.Count > 0 && visibleMenus != null && visibleMenus.Count > 0) {
			return (GBMenu)visibleMenus[visibleMenus.Count - 1];
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// True only while the HUD exists and is the last visible menu, so a pause menu or message box
	/// shown over it makes this false.
	/// </summary>
	public bool IsHudActive() {
		if (hud == null) {
			return false;
		}
		else {
			return GetTopMostMenu() == hud;
		}
	}

	/// <summary>
	/// Only menus in the visible list are asked to hide; menus that are already hidden are not
	/// touched.
	/// </summary>
	public void HideAllMenus(bool playTransition) {
		foreach (GBMenu menu in visibleMenus) {
			menu.Show(false, playTransition);
		}
	}

	/// <summary>
	/// Fills each inputKeys entry's isDown for this frame and updates the pointer. A key counts as
	/// down on a fresh press, or as a repeat while it is held. Stick directions count only beyond
	/// 0.7 on an axis, and negative Y means up.
	/// </summary>
	public void UpdateInput(float dt) {
		if (pointer == null) return;

		pointer.ClearInput(false);

		float joystickX = mainGame != null ? mainGame.GetJoystickX() : 0.0f;
		float joystickY = mainGame != null ? mainGame.GetJoystickY() : 0.0f;
		bool joystickActionDown = mainGame != null ? mainGame.GetJoystickActionButtonDown() : false;
		bool joystickBackDown = mainGame != null ? mainGame.GetJoystickBackButtonDown() : false;
		bool joystickStartDown = mainGame != null ? mainGame.GetJoystickStartButtonDown() : false;

		// Worked example at dt 0.1: a press sets repeatTime to 0.6, and the hold block adds 0.1 to
		// downTime each frame. After six frames repeatTime reaches 0, the repeat block fires, and
		// because downTime is above 0 the next wait is 0.3. So a held key repeats after 0.6 s and
		// then every 0.3 s.
		foreach (GBInputKey key in inputKeys) {
			key.isDown = false;
			if (key.repeatTime > 0.0f) {
				key.repeatTime -= dt;
				if (key.repeatTime <= 0.0f) {
					key.repeatTime = 0.0f;
				}
			}

			foreach (KeyCode unityKeyCode in key.unityKeyCodes) {
				// Keyboard keys are read only on non-mobile builds. The stick directions need
				// downTime at zero, so a stick that stays pushed is not seen as a new press every
				// frame; only the repeat path below fires it again.
				if ((!MainGame.mobileBuild && Input.GetKeyDown(unityKeyCode)) ||
					(key.keyCode == GBInputKey.keyCodes.action && joystickActionDown) ||
					(key.keyCode == GBInputKey.keyCodes.escape && joystickBackDown) ||
					(key.keyCode == GBInputKey.keyCodes.start && joystickStartDown) ||
					(key.downTime <= 0.0f && (
						(key.keyCode == GBInputKey.keyCodes.left && joystickX < -0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.right && joystickX > 0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.up && joystickY < -0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.down && joystickY > 0.7f)))) {
					key.repeatTime = 0.6f;
					key.isDown = true;
					key.downTime += dt;
					break;
				}
			}

			if (key.canRepeat && key.repeatTime <= 0.0f) {
				foreach (KeyCode unityKeyCode in key.unityKeyCodes) {
					if ((!MainGame.mobileBuild && Input.GetKey(unityKeyCode)) ||
						(key.keyCode == GBInputKey.keyCodes.left && joystickX < -0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.right && joystickX > 0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.up && joystickY < -0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.down && joystickY > 0.7f)) {
						if (key.downTime <= 0.0f) {
							key.repeatTime = 0.6f;
						}
						else {
							key.repeatTime = 0.3f;
						}
						key.isDown = true;
						key.downTime += dt;
						break;
					}
				}
			}

			// For a repeatable key that did not fire this frame, downTime keeps growing while the
			// key is held and goes back to zero once it is let go. That reset is what turns the
			// next press back into a fresh 0.6 s wait.
			if (key.canRepeat && !key.isDown) {
				bool isHeld = false;
				foreach (KeyCode unityKeyCode in key.unityKeyCodes) {
					if ((!MainGame.mobileBuild && Input.GetKey(unityKeyCode)) ||
						(key.keyCode == GBInputKey.keyCodes.left && joystickX < -0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.right && joystickX > 0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.up && joystickY < -0.7f) ||
						(key.keyCode == GBInputKey.keyCodes.down && joystickY > 0.7f)) {
						isHeld = true;
						key.downTime += dt;
						break;
					}
				}
				if (!isHeld) {
					key.downTime = 0.0f;
				}
			}
		}

		// Unity puts the screen origin at the bottom left, so subtracting from Screen.height gives
		// a y that runs from the top down. On mobile only the first touch is read, and a release
		// is reported only if the pointer was down.
		if (MainGame.mobileBuild) {
			if (Input.touchCount > 0) {
				Touch touch = Input.touches[0];
				pointer.pos.x = touch.position.x;
				pointer.pos.y = Screen.height - touch.position.y;
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
					pointer.GoDown();
				}
				else if (pointer.wasDown) {
					pointer.GoUp();
				}
			}
			else if (pointer.wasDown) {
				pointer.GoUp();
			}
		}
		else {
			pointer.pos.x = Input.mousePosition.x;
			pointer.pos.y = Screen.height - Input.mousePosition.y;
			if (Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
				pointer.GoDown();
			}
			else if (pointer.wasDown) {
				pointer.GoUp();
			}
		}

		// Index 0 moves up, 1 down, 2 left and 3 right. A vertical and a horizontal move can both
		// happen in one frame. Cursor keys are ignored while the HUD is topmost.
		if (!IsHudActive()) {
			if (inputKeys[0].isDown) {
				MoveCursor(0, -1, true);
			}
			else if (inputKeys[1].isDown) {
				MoveCursor(0, 1, true);
			}

			if (inputKeys[2].isDown) {
				MoveCursor(-1, 0, true);
			}
			else if (inputKeys[3].isDown) {
				MoveCursor(1, 0, true);
			}
		}
	}

	/// <summary>
	/// When the top menu supports a cursor and the cursor is hidden, this key press only reveals
	/// the cursor. The move is zeroed, so the first press does not also move the selection.
	/// </summary>
	private void MoveCursor(int x, int y, bool makeCursorVisible) {
		if (makeCursorVisible) {
			GBMenu topMenu = GetTopMostMenu();
			if (topMenu != null && topMenu.doesSupportCursor && !IsCursorVisible()) {
				didPressKeyToTurnOnCursor = true;
				ShowCursor(true, true);
				x = 0;
				y = 0;
			}
		}

		MoveCursor(x, y);
	}

	/// <summary>
	/// The cursor sound plays only when the top menu accepted the move and the move was non-zero,
	/// so the zero move made when revealing the cursor stays silent.
	/// </summary>
	private void MoveCursor(int x, int y) {
		GBMenu topMenu = GetTopMostMenu();
		if (topMenu != null && topMenu.UpdateCursor(x, y, false, null)) {
			if (x != 0 || y != 0) {
				mainGame.PlaySfx(mainGame.SfxCursor01);
			}
		}
	}

	/// <summary>
	/// Returns true when at least one control callback ran this frame.
	/// </summary>
	public bool Update(float dt) {
		UpdateInput(dt);

		for (int c = 0; c < visibleMenus.Count; c++) {
			GBMenu menu = (GBMenu)visibleMenus[c];
			if (menu != null) {
				menu.Update(dt);
				// Stepping c back reads slot c again, so when a hidden menu has left the list, the
				// menu that shifted into its slot is still updated this frame.
				if (!menu.IsVisible) {
					c--;
				}
			}
		}

		return UpdateControls();
	}

	/// <summary>
	/// Fills the message box labels by index from textID and clears any label that has no matching
	/// entry. Each button is shown only when both its text ID and its callback are given. The
	/// labels are then re-centred around the lines that actually have text.
	/// </summary>
	public void ShowMessageBox(bool visible, bool playTransition, string[] textID, string leftButtonTextID, string rightButtonTextID, controlCallback leftCallback, controlCallback rightCallback, controlCallback fullScreenCallback) {
		if (msgBox == null) return;

		if (visible) {
			bool hasButtons = false;
			int lastTextLine = 0;

			if (msgBoxLabel != null) {
				for (int c = 0; c < msgBoxLabel.Length; c++) {
					if (msgBoxLabel[c] != null) {
						if (textID != null && c < textID.Length) {
							msgBoxLabel[c].TextID = textID[c];
							msgBoxLabel[c].Text = Localise(textID[c]);
							if (!string.IsNullOrEmpty(msgBoxLabel[c].Text)) {
								// Records the last label whose localised text is not empty; this
								// drives the vertical centring below.
								lastTextLine = c;
							}
						}
						else {
							msgBoxLabel[c].TextID = string.Empty;
							msgBoxLabel[c].Text = string.Empty;
						}
					}
				}
			}

			if (msgBoxLeftButton != null) {
				if (leftButtonTextID != null && leftCallback != null) {
					msgBoxLeftButton.IsActive = true;
					msgBoxLeftButton.IsVisible = true;
					msgBoxLeftButton.TextID = leftButtonTextID;
					msgBoxLeftButton.Text = Localise(leftButtonTextID);
					msgBoxLeftButton.callback = leftCallback;
					// When shown, the left button also answers the escape key, and hiding it
					// unbinds the key again. The right button gets no key.
					msgBoxLeftButton.SetKeyPressCode(0, GBInputKey.keyCodes.escape, false);
					hasButtons = true;
				}
				else {
					msgBoxLeftButton.IsActive = false;
					msgBoxLeftButton.IsVisible = false;
					msgBoxLeftButton.TextID = null;
					msgBoxLeftButton.Text = null;
					msgBoxLeftButton.callback = null;
					msgBoxLeftButton.SetKeyPressCode(0, GBInputKey.keyCodes.invalid, false);
				}
			}

			if (msgBoxRightButton != null) {
				if (rightButtonTextID != null && rightCallback != null) {
					msgBoxRightButton.IsActive = true;
					msgBoxRightButton.IsVisible = true;
					msgBoxRightButton.TextID = rightButtonTextID;
					msgBoxRightButton.Text = Localise(rightButtonTextID);
					msgBoxRightButton.callback = rightCallback;
					hasButtons = true;
				}
				else {
					msgBoxRightButton.IsActive = false;
					msgBoxRightButton.IsVisible = false;
					msgBoxRightButton.TextID = null;
					msgBoxRightButton.Text = null;
					msgBoxRightButton.callback = null;
				}
			}

			if (msgBoxFullScreenButton != null) {
				if (fullScreenCallback != null) {
					msgBoxFullScreenButton.IsActive = true;
					msgBoxFullScreenButton.callback = fullScreenCallback;
				}
				else {
					msgBoxFullScreenButton.IsActive = false;
					msgBoxFullScreenButton.callback = null;
				}
			}

			// Example with start 0, end 100 and 10 labels: the spacing is 10. With no buttons the
			// centre is 0 + 10×5 + 5 = 55. With a language scale of 1 and lastTextLine 2, 10×1.5
			// is subtracted to give 40, so the three lines sit at 40, 50 and 60. With buttons the
			// centre is 45, which lifts the block to start at 30.
			if (msgBoxLabel != null) {
				float labelY;
				float lineSpacingScale = GBLocalisation.scaleOffsetBetweenYMsgBox[GBSettings.languageIndex];
				float lineSpacing = (msfBoxLabelYEnd - msfBoxLabelYStart) / msgBoxLabel.Length;
				if (hasButtons) {
					labelY = msfBoxLabelYStart + lineSpacing * 4.5f;
				}
				else {
					labelY = msfBoxLabelYStart + lineSpacing * (msgBoxLabel.Length / 2.0f) + lineSpacing / 2.0f;
				}
				lineSpacing *= lineSpacingScale;
				labelY -= lineSpacing * ((lastTextLine + 1) / 2.0f);

				// Empty labels are placed too, so the spacing stays the same down the whole box.
				foreach (GBLabel label in msgBoxLabel) {
					if (label != null) {
						label.rect.y = labelY;
						labelY += lineSpacing;
					}
				}
			}

			msgBox.Show(true, playTransition);
		}
		else {
			msgBox.Show(false, playTransition);
		}
	}

	/// <summary>
	/// Checks every visible control of every visible menu against the pointer but saves the
	/// triggered callbacks to run later. A callback that shows or hides a menu would otherwise
	/// change visibleMenus while the foreach is still walking it.
	/// </summary>
	private bool UpdateControls() {
		if (visibleMenus == null || visibleMenus.Count <= 0) return false;

		ArrayList callbacksToExecute = new ArrayList();
		bool didExecuteCallback = false;

		foreach (GBMenu menu in visibleMenus) {
			foreach (GBControl control in menu.controls) {
				if (!control.IsVisible) continue;

				switch (control.type) {
				case GBControl.types.button:
					// Buttons and clickable images queue their callback only if their menu is
					// active. A slider also needs the control to be active, a callback to be set,
					// and its value to have moved by more than 1e-06 during UpdateInput.
					if (control.UpdateInput(pointer) && menu.IsActive) {
						callbacksToExecute.Add(new GBExecuteCallback(control.callback, control, control.callbackParameter1, control.callbackParameter2));
					}
					break;
				case GBControl.types.slider:
					GBSlider slider = (GBSlider)control;
					float previousSliderValue = slider.sliderValue;
					control.UpdateInput(pointer);
					if (!GBUtils.Approximately(previousSliderValue, slider.sliderValue, 1e-06f) && menu.IsActive && control.IsActive && control.callback != null) {
						callbacksToExecute.Add(new GBExecuteCallback(control.callback, control, control.callbackParameter1, control.callbackParameter2));
					}
					break;
				case GBControl.types.image:
					GBImage image = (GBImage)control;
					if (image.canClick && control.UpdateInput(pointer) && menu.IsActive) {
						callbacksToExecute.Add(new GBExecuteCallback(control.callback, control, control.callbackParameter1, control.callbackParameter2));
					}
					break;
				}
			}

			// Runs for every visible menu on each call, whether or not any control fired.
			menu.ignoreKeyInputThisFrame = false;
			menu.renderCount++;
		}

		if (callbacksToExecute.Count > 0) {
			foreach (GBExecuteCallback executeCallback in callbacksToExecute) {
				didExecuteCallback = true;
				if (executeCallback.control != null && executeCallback.control.clickSfx != null) {
					mainGame.PlaySfx(executeCallback.control.clickSfx);
				}
				executeCallback.callback(executeCallback.control, executeCallback.parameter1, executeCallback.parameter2);
				// When the control belongs to the message box dialog, the box is hidden right
				// after its callback runs.
				if (executeCallback.control.parentMenu != null && executeCallback.control.parentMenu.isMsgBoxDialog) {
					ShowMessageBox(false, false, null, null, null, null, null, null);
				}
			}
			callbacksToExecute.Clear();
		}

		return didExecuteCallback;
	}

	/// <summary>
	/// One entry of the character table that GBFont keeps in charProperties.
	/// </summary>
	public class GBFontCharProperties {
		public int id;
		public Rect sourceRect;
		public Vector2 offset;
		public float advanceX;
	}

	public partial class GBFont {
		const float defaultLineHeight = 10.0f;
		private LinkedSpriteManager spriteManager;
		private GameObject spriteGameObjectPrefab;
		private Texture texture;
		private GBGuiManager guiManager;
		private float lineHeight;
		private float sortDepth;
		private ArrayList charProperties;

		public float scale;
		public Color colourTop;
		public Color colourBottom;

		/// <summary>
		/// Init runs first so every field starts from its default. The stored SortDepth comes from
		/// the manager's fontSortDepth, while the sortDepth argument only sets the z position of
		/// the copied sprite manager. That copy is made only when both the prefab and the material
		/// are given, and it is put on the "GUI" layer.
		/// </summary>
		public GBFont(GBGuiManager guiManager, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, GameObject spriteGameObjectPrefab, int spriteManagerAllocBlockSize, float sortDepth) {
			Init();
			this.guiManager = guiManager;
			this.sortDepth = guiManager.fontSortDepth;
			if (spriteManagerPrefab != null && spriteMaterialPrefab != null) {
				this.spriteManager = GBUtils.CopySpriteManager(spriteManagerAllocBlockSize, spriteManagerPrefab, spriteMaterialPrefab);
				if (this.spriteManager != null && this.spriteManager.gameObject != null) {
					this.spriteManager.gameObject.layer = LayerMask.NameToLayer("GUI");
					this.spriteManager.transform.position = new Vector3(0, 0, sortDepth);
				}
			}
			this.spriteGameObjectPrefab = spriteGameObjectPrefab;
		}

		public GameObject SpriteGameObjectPrefab {
			get {
				return spriteGameObjectPrefab;
			}
		}

		public LinkedSpriteManager SpriteManager {
			get {
				return spriteManager;
			}
		}

		public GBGuiManager GuiManager {
			get {
				return guiManager;
			}
		}

		public float LineHeight {
			get {
				return lineHeight;
			}
		}

		public float SortDepth {
			get {
				return sortDepth;
			}
		}

		/// <summary>
		/// Puts the font back to its defaults: line height 10, scale 1, white top and bottom
		/// colours, and no manager, texture or character table. sortDepth is not reset here.
		/// </summary>
		private void Init() {
			this.spriteManager = null;
			this.spriteGameObjectPrefab = null;
			this.texture = null;
			this.guiManager = null;
			this.lineHeight = defaultLineHeight;
			this.scale = 1.0f;
			this.charProperties = null;
			this.colourTop = Color.white;
			this.colourBottom = Color.white;
		}

		/// <summary>
		/// Unload runs while guiManager is still set, so the font's strings can be destroyed
		/// through it; Init then clears that reference. The sprite manager is destroyed only if it
		/// has no sprites and no billboard sprites left.
		/// </summary>
		public void CleanUp() {
			Unload();

			if (this.spriteManager != null && (this.spriteManager.GetSpritesCount() <= 0 && this.spriteManager.GetBillboardSpritesCount() <= 0)) {
				this.spriteManager.CleanUp();
				UnityEngine.Object.Destroy(spriteManager);
				this.spriteManager = null;
			}

			if (charProperties != null) {
				charProperties.Clear();
				charProperties = null;
			}

			Init();
		}

		/// <summary>
		/// Keeps the character table list but empties it and drops the texture, so the same font
		/// object can have Load called on it again. CleanUp drops the list itself.
		/// </summary>
		public void Unload() {
			if (this.guiManager != null) {
				guiManager.DestroyAllStrings(this);
			}
			this.texture = null;
			if (charProperties != null) {
				charProperties.Clear();
			}
		}
	}
}
