/*
 * Builds the GUI for one resource group per call: it loads sprite atlases and fonts into
 * GBAnimaManager and sprite-manager fields, then rebuilds each menu of that group. For each menu
 * it discards the previous instance, asks AddMenu for a new one, fills it with labels, images,
 * buttons, spinners and sliders, and finishes with a layout call. The groups depend on each other
 * through shared fields. The common group creates commonAnimaManager, dialogBg9x9AnimaName and
 * backgroundMenu, which the outside-match and match groups hand to their own menus, so common has
 * to be loaded before either of them. Each control is wired for keys and cursor movement through
 * numbered key slots and gui ids. The formation spinner and the two volume sliders are reassigned
 * by more than one group, so they refer to whichever menu was built last; every call ends with
 * UpdateDynamicLanguageStrings.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

using GBInputKey = GBGuiManager.GBInputKey;

public partial class GBGuiManager
{
	/// <summary>
	/// Builds everything for the chosen group. resourcePath is prefixed to most texture paths. The
	/// three prefabs are passed on to every AddMenu and AddFont call and are also copied into the
	/// extra sprite managers. Calling this again for a group that is already loaded goes through
	/// the same tear-down for each menu field before making its replacement, so the group is
	/// rebuilt from scratch.
	/// </summary>
	public void LoadResourceGroup(resourceGroup group, string resourcePath, float cameraDrawScale, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, GameObject spriteGameObjectPrefab)
	{
		// Each case stands alone apart from the shared fields it reads. Any group value without a
		// case, like teamPreviews, builds nothing but still reaches the
		// UpdateDynamicLanguageStrings call after the switch.
		switch (group)
		{
		// Title group. Two atlases are loaded, one for the splash background and one for the title
		// name. Each receives the same resourcePath-prefixed path for both texture arguments,
		// while the animation data path stays fixed under common/gui.
		case resourceGroup.titleSplash:
			titleSplashAnimaManager = new GBAnimaManager("common/gui/splashbg_anima1", resourcePath + "gui/splashbg1", resourcePath + "gui/splashbg1");
			titleNameAnimaManager = new GBAnimaManager("common/gui/title_anima01", resourcePath + "gui/title01", resourcePath + "gui/title01");
			// A private sprite manager for the title name is copied only when both the manager
			// prefab and the material prefab are supplied. If either is missing,
			// titleNameSpriteManager keeps whatever value it already held, and the title image
			// further down is made with that value.
			if (spriteManagerPrefab != null && spriteMaterialPrefab != null)
			{
				titleNameSpriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
				if (titleNameSpriteManager != null && titleNameSpriteManager.gameObject != null)
				{
					// LayerMask.NameToLayer looks the layer up by name at run time, so the project
					// must define a layer called GUI for the copy to land on it. The icon sprite
					// managers in the outside-match group use the same lookup.
					titleNameSpriteManager.gameObject.layer = LayerMask.NameToLayer("GUI");
				}
				// The texture is bound only when the atlas actually produced one and the copy has
				// a material. The white tint is set together with the texture, so the material
				// does not keep a colour left over from the prefab.
				if (titleNameAnimaManager != null && titleNameAnimaManager.GetTexture() != null && titleNameSpriteManager != null && titleNameSpriteManager.material != null)
				{
					titleNameSpriteManager.material.color = Color.white;
					titleNameSpriteManager.material.mainTexture = titleNameAnimaManager.GetTexture();
				}
			}
			// If a splash already exists, it goes through RemoveMenu and CleanUp and the field is
			// cleared before AddMenu makes the replacement. The next assignment overwrites the
			// field, so this is the last point where the old instance is reachable from here.
			// Every menu in this method uses these same steps.
			if (titleSplash != null)
			{
				RemoveMenu(titleSplash);
				titleSplash.CleanUp();
				titleSplash = null;
			}
			// AddMenu receives a name, an atlas, a flag, a background colour, a menu argument, the
			// prefabs, a count of 1 and a sort depth. The menu argument is null for the splash,
			// HUD, cursor and dialog menus, and backgroundMenu for the full screens of the later
			// groups. The block below is skipped when AddMenu gives null.
			titleSplash = AddMenu("titleSplash", titleSplashAnimaManager, false, Color.white, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, titleSplashSortDepth);
			if (titleSplash != null)
			{
				// The splash takes no cursor. Loading this group also resets titleSplashState to
				// startLoadingResources and loadingMainMenuState to freeTitle, so both start over
				// each time the title group is loaded.
				titleSplash.doesSupportCursor = false;
				titleSplashState = titleSplashStates.startLoadingResources;
				loadingMainMenuState = loadingMainMenuStates.freeTitle;
				// The background image is sized from Screen.width and Screen.height as they are at
				// load time. The scale mode is set afterwards, and only when the image was
				// created.
				titleSplash.imageBg = titleSplash.AddImage(new Rect(0f, 0f, Screen.width, Screen.height), true);
				if (titleSplash.imageBg != null)
				{
					titleSplash.imageBg.imageScaleMode = imageScaleModes.scaleToFitBiggest;
				}
				// The whole screen acts as one button routed to mainGame.callbackTapTitleSplash.
				// Key slots are filled from 0 through keyIndex++, so escape goes to slot 0, start
				// to slot 1 and action to slot 2. Adding another key only needs one more call,
				// without renumbering. All three pass false as the third argument.
				titleSplashButton = titleSplash.AddFullScreenButton(false, new controlCallback(mainGame.callbackTapTitleSplash));
				if (titleSplashButton != null)
				{
					int keyIndex = 0;
					titleSplashButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					titleSplashButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.start, false);
					titleSplashButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, false);
				}
				// Mobile and desktop builds differ only in the localisation key of the prompt.
				// Both use fontMain at scale 0.8 and the same 10 by 10 rect at the origin that
				// most controls in this method start with, before the menu's SetupLayout call.
				if (MainGame.mobileBuild)
				{
					titleSplashLabel = titleSplash.AddLabel(new Rect(0f, 0f, 10f, 10f), "TAP_TO_CONTINUE", false, false, fontMain, 0.8f);
				}
				else
				{
					titleSplashLabel = titleSplash.AddLabel(new Rect(0f, 0f, 10f, 10f), "CLICK_TO_CONTINUE", false, false, fontMain, 0.8f);
				}
				if (titleSplashLabel != null)
				{
					titleSplashLabel.labelType = labelTypes.tapToContinue;
					titleSplashLabel.SetTextAnchor(TextAnchor.UpperCenter);
					// The pulse takes the shared field buttonActiveTime as its middle argument
					// instead of a literal, so changing that field changes the prompt's pulse as
					// well.
					titleSplashLabel.PulseAlpha(1.5f, buttonActiveTime, 0.7f);
				}
				if (mainGame.UsingIphoneResources)
				{
					titleSplashCopyrightLabel = titleSplash.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT03", false, false, fontTitleCopyright, 0.6f);
				}
				else
				{
					titleSplashCopyrightLabel = titleSplash.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT03", false, false, fontTitleCopyright, 0.5f);
				}
				if (titleSplashCopyrightLabel != null)
				{
					titleSplashCopyrightLabel.labelType = labelTypes.titleCopyright;
					titleSplashCopyrightLabel.SetTextAnchor(TextAnchor.UpperCenter);
				}
				// The title-name sprite manager is moved under the splash menu's GameObject and
				// placed at z equal to titleSplashSortDepth plus 1. Its sprites therefore sit one
				// unit along z from the splash menu's own depth, and they move with that menu's
				// transform.
				if (titleNameSpriteManager != null && titleNameSpriteManager.gameObject != null)
				{
					titleNameSpriteManager.gameObject.transform.parent = titleSplash.MenuGameObject.transform;
					titleNameSpriteManager.gameObject.transform.position = new Vector3(0f, 0f, titleSplashSortDepth + 1f);
				}
				// The title image uses the title atlas and the private sprite manager instead of
				// the menu's own. Its rect is square, with baseTitleNameHeight on each side. The
				// frame is looked up in localisation.TitleFrame by GBSettings.languageIndex, so
				// that array needs an entry for every language index in use.
				titleNameImage = titleSplash.AddImage(new Rect(0f, 0f, baseTitleNameHeight, baseTitleNameHeight), false, titleNameAnimaManager, titleNameSpriteManager);
				if (titleNameImage != null && titleNameImage.animaManager != null)
				{
					titleNameImage.imageType = imageTypes.titleName;
					titleNameImage.animaManager.SetAnimation("title", localisation.TitleFrame[GBSettings.languageIndex]);
				}
				// Layout runs only after all controls have been added. Every menu in this method
				// keeps this order, so a control added after its menu's layout call would miss it.
				titleSplash.SetupLayout();
			}
			break;
		// Common group. menucommon provides the atlas shared by the cursor, loading, message-box,
		// main, team-select, about, help, options, language, HUD, pause and results menus. It also
		// provides the 9-slice dialog background, registered just below.
		case resourceGroup.common:
			commonAnimaManager = new GBAnimaManager("common/gui/menucommon_anima1", resourcePath + "gui/menucommon1", resourcePath + "gui/menucommon1");
			if (commonAnimaManager != null)
			{
				// CreateImage9x9 returns the animation name that the message box and the three
				// pause menus later pass to AddImage9x9. Those pause menus are built in the match
				// group, so this group must have run before it.
				dialogBg9x9AnimaName = commonAnimaManager.CreateImage9x9("dialog_bg", "dialog_bg");
			}
			// Unlike the other atlases, the menu background's texture paths are fixed under
			// common/gui and do not use resourcePath.
			backgroundMenuAnimaManager = new GBAnimaManager("common/gui/menubg_anima1", "common/gui/menubg1", "common/gui/menubg1");
			if (backgroundMenu != null)
			{
				RemoveMenu(backgroundMenu);
				backgroundMenu.CleanUp();
				backgroundMenu = null;
			}
			// backgroundMenu gets its own atlas and loadingBgColour, and is created with a null
			// menu argument. The main, team-select, about, help, options, language and results
			// menus then pass it as that argument.
			backgroundMenu = AddMenu("backgroundMenu", backgroundMenuAnimaManager, false, loadingBgColour, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, backgroundMenuSortDepth);
			if (backgroundMenu != null)
			{
				backgroundMenu.imageBg = backgroundMenu.AddImage(new Rect(0f, 0f, Screen.width, Screen.height), true);
				if (backgroundMenu.imageBg != null)
				{
					backgroundMenu.imageBg.imageScaleMode = imageScaleModes.scaleToFitBiggest;
				}
				backgroundMenu.SetupLayout();
			}
			if (cursorMenu != null)
			{
				RemoveMenu(cursorMenu);
				cursorMenu.CleanUp();
				cursorMenu = null;
			}
			// The cursor lives in its own menu at cursorMenuSortDepth and is drawn from the common
			// atlas with the cursor1 frame. The image is kept in the cursor1 field, and its
			// imageType is set only when the image and its animation manager both exist.
			cursorMenu = AddMenu("cursorMenu", commonAnimaManager, false, loadingBgColour, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, cursorMenuSortDepth);
			if (cursorMenu != null)
			{
				cursor1 = cursorMenu.AddImage(new Rect(0f, 0f, 10f, 10f), false);
				if (cursor1 != null && cursor1.animaManager != null)
				{
					cursor1.imageType = imageTypes.cursor1;
					cursor1.animaManager.SetAnimation("cursor1");
				}
				cursorMenu.SetupLayout();
			}
			if (loadingScreen != null)
			{
				RemoveMenu(loadingScreen);
				loadingScreen.CleanUp();
				loadingScreen = null;
			}
			// The loading screen is the one menu here with an empty name. It takes no cursor and
			// holds a single label with empty text at fontLoadingScale. That label is not kept in
			// a field of its own.
			loadingScreen = AddMenu(string.Empty, commonAnimaManager, false, loadingBgColour, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, loadingScreenSortDepth);
			if (loadingScreen != null)
			{
				loadingScreen.doesSupportCursor = false;
				loadingScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, true, true, fontMain, fontLoadingScale);
				loadingScreen.SetupLayout();
			}
			if (msgBox != null)
			{
				RemoveMenu(msgBox);
				msgBox.CleanUp();
				msgBox = null;
			}
			// msgBox passes true as AddMenu's third argument, as the three pause menus do, while
			// the full screens pass false. isMsgBoxDialog marks it, and its 9-slice background
			// uses the name registered above with the image9x9_msgBoxBg type.
			msgBox = AddMenu("msgBox", commonAnimaManager, true, Color.white, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, msgBoxSortDepth);
			if (msgBox != null)
			{
				msgBox.isMsgBoxDialog = true;
				msgBox.AddImage9x9(new Rect(0f, 0f, 10f, 10f), true, dialogBg9x9AnimaName, imageTypes.image9x9_msgBoxBg);
				// The label slots are filled only when msgBoxLabel already exists. The loop writes
				// indexes 0 through maxMsgBoxLabels minus 1, so the array must be at least that
				// long. Each label starts as a single space rather than an empty string and is
				// scaled to 0.8.
				if (msgBoxLabel != null)
				{
					for (int i = 0; i < maxMsgBoxLabels; i++)
					{
						msgBoxLabel[i] = msgBox.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, false, fontMain);
						if (msgBoxLabel[i] != null)
						{
							msgBoxLabel[i].labelType = labelTypes.msgBox;
							msgBoxLabel[i].SetTextScale(0.8f);
						}
					}
				}
				// The left and right buttons start with empty text and no callback. The left one
				// answers escape in slot 0 and action in slot 1. Each button's cursor data names
				// itself first and then the other button for all four remaining arguments, so any
				// cursor move goes between the two.
				msgBoxLeftButton = msgBox.AddButton(new Rect(0f, 0f, 10f, 10f), string.Empty, false, false, null, fontMain);
				if (msgBoxLeftButton != null)
				{
					msgBoxLeftButton.buttonType = buttonTypes.leftMsgBox;
					int keyIndex = 0;
					msgBoxLeftButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					msgBoxLeftButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					msgBoxLeftButton.SetCursorData(guiIdMsgBoxLeft, guiIdMsgBoxRight, guiIdMsgBoxRight, guiIdMsgBoxRight, guiIdMsgBoxRight);
				}
				msgBoxRightButton = msgBox.AddButton(new Rect(0f, 0f, 10f, 10f), string.Empty, false, false, null, fontMain);
				if (msgBoxRightButton != null)
				{
					// The right button takes only action in slot 0. Escape is left to the left
					// button and to the full-screen button below.
					msgBoxRightButton.buttonType = buttonTypes.rightMsgBox;
					int keyIndex = 0;
					msgBoxRightButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					msgBoxRightButton.SetCursorData(guiIdMsgBoxRight, guiIdMsgBoxLeft, guiIdMsgBoxLeft, guiIdMsgBoxLeft, guiIdMsgBoxLeft);
				}
				// A full-screen button with no callback is added after the two buttons. It takes
				// escape in slot 0 and action in slot 1, both with false, whereas the two buttons
				// above pass true for action.
				msgBoxFullScreenButton = msgBox.AddFullScreenButton(false, null);
				if (msgBoxFullScreenButton != null)
				{
					int keyIndex = 0;
					msgBoxFullScreenButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					msgBoxFullScreenButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, false);
				}
				msgBox.SetupLayout();
			}
			break;
		// Outside-match group. Sound effects are loaded first, and the argument tells mainGame
		// whether titleSplash currently holds a menu.
		case resourceGroup.outsideMatch:
			if (mainGame != null)
			{
				mainGame.LoadOutsideMatchSoundEffects(titleSplash != null);
			}
			// The preview fonts are freed before being made again. Their line height is
			// fontMainLineHeight scaled by GBLocalisation.scaleMainFont at index 0 for
			// fontPreviewEnglish and index 4 for fontPreviewJapanese. For example, a line height
			// of 40 with a scale of 1.2 gives 48.
			FreePreviewFonts();
			fontPreviewEnglish = AddFont(mainGame.FontResourcePath + "fonts/preview_en", mainGame.FontResourcePath + "fonts/preview_en_0", spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab, 10, fontMainLineHeight * GBLocalisation.scaleMainFont[0], fontSortDepth);
			fontPreviewJapanese = AddFont(mainGame.FontResourcePath + "fonts/preview_ja", mainGame.FontResourcePath + "fonts/preview_ja_0", spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab, 10, fontMainLineHeight * GBLocalisation.scaleMainFont[4], fontSortDepth);
			// The ball, field and language icon atlases each get a private sprite manager by the
			// same steps as the title name. The copy is made only when both prefabs are given, it
			// goes on the GUI layer, and the texture is bound only when the atlas loaded one.
			ballIconsAnimaManager = new GBAnimaManager("common/gui/ball_icons_anima01", resourcePath + "gui/ball_icons01", resourcePath + "gui/ball_icons01");
			if (spriteManagerPrefab != null && spriteMaterialPrefab != null)
			{
				ballIconsSpriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
				if (ballIconsSpriteManager != null && ballIconsSpriteManager.gameObject != null)
				{
					ballIconsSpriteManager.gameObject.layer = LayerMask.NameToLayer("GUI");
				}
				if (ballIconsAnimaManager != null && ballIconsAnimaManager.GetTexture() != null && ballIconsSpriteManager != null && ballIconsSpriteManager.material != null)
				{
					ballIconsSpriteManager.material.color = Color.white;
					ballIconsSpriteManager.material.mainTexture = ballIconsAnimaManager.GetTexture();
				}
			}
			fieldIconsAnimaManager = new GBAnimaManager("common/gui/field_icons_anima01", resourcePath + "gui/field_icons01", resourcePath + "gui/field_icons01");
			if (spriteManagerPrefab != null && spriteMaterialPrefab != null)
			{
				fieldIconsSpriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
				if (fieldIconsSpriteManager != null && fieldIconsSpriteManager.gameObject != null)
				{
					fieldIconsSpriteManager.gameObject.layer = LayerMask.NameToLayer("GUI");
				}
				if (fieldIconsAnimaManager != null && fieldIconsAnimaManager.GetTexture() != null && fieldIconsSpriteManager != null && fieldIconsSpriteManager.material != null)
				{
					fieldIconsSpriteManager.material.color = Color.white;
					fieldIconsSpriteManager.material.mainTexture = fieldIconsAnimaManager.GetTexture();
				}
			}
			// Both Restore calls run after the icon atlases are loaded and before the team-select
			// screen below is built.
			RestoreSelectedHumanTeam();
			RestoreHumanTeamSelectPage();
			languageIconsAnimaManager = new GBAnimaManager("common/gui/languages_anima01", resourcePath + "gui/languages01", resourcePath + "gui/languages01");
			if (spriteManagerPrefab != null && spriteMaterialPrefab != null)
			{
				languageIconsSpriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
				if (languageIconsSpriteManager != null && languageIconsSpriteManager.gameObject != null)
				{
					languageIconsSpriteManager.gameObject.layer = LayerMask.NameToLayer("GUI");
				}
				if (languageIconsAnimaManager != null && languageIconsAnimaManager.GetTexture() != null && languageIconsSpriteManager != null && languageIconsSpriteManager.material != null)
				{
					languageIconsSpriteManager.material.color = Color.white;
					languageIconsSpriteManager.material.mainTexture = languageIconsAnimaManager.GetTexture();
				}
			}
			// vsAnimaManager is constructed from commonAnimaManager rather than from a file path,
			// so the common group must already have run. It then gets its own sprite manager the
			// same way the icon atlases do.
			vsAnimaManager = new GBAnimaManager(commonAnimaManager);
			if (spriteManagerPrefab != null && spriteMaterialPrefab != null)
			{
				vsSpriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
				if (vsSpriteManager != null && vsSpriteManager.gameObject != null)
				{
					vsSpriteManager.gameObject.layer = LayerMask.NameToLayer("GUI");
				}
				if (vsAnimaManager != null && vsAnimaManager.GetTexture() != null && vsSpriteManager != null && vsSpriteManager.material != null)
				{
					vsSpriteManager.material.color = Color.white;
					vsSpriteManager.material.mainTexture = vsAnimaManager.GetTexture();
				}
			}
			if (mainMenu != null)
			{
				RemoveMenu(mainMenu);
				mainMenu.CleanUp();
				mainMenu = null;
			}
			// restoreLastControlFocus is set on the main menu, and on the three pause menus later.
			// Each of the five middle buttons runs mainGame's matching callback on action.
			mainMenu = AddMenu("mainMenu", commonAnimaManager, false, mainMenuBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, mainMenuSortDepth);
			if (mainMenu != null)
			{
				mainMenu.restoreLastControlFocus = true;
				GBButton button = mainMenu.AddMiddleButton(null, "PLAY", false, true, true, new controlCallback(mainGame.callbackMainMenuPlay), fontMain);
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					// The first cursor argument is the button's own id. Following the second and
					// third arguments: PLAY 0 links to 6 and 1, SPECTATE 1 to 0 and 2, OPTIONS 2
					// to 1 and 3, HELP 3 to 2 and 4. ABOUT 4 links to 3 and then to 6 on mobile or
					// 5 on desktop. Language 6 links back to 4 or 5 and on to 0. Id 5 is the quit
					// button, which is created only on desktop, so mobile skips it.
					if (MainGame.mobileBuild)
					{
						// Between the two builds, each middle button's fifth argument is 6 on
						// mobile and 5 on desktop. ABOUT also differs in its third argument.
						button.SetCursorData(0, 6, 1, 6, 6);
					}
					else
					{
						button.SetCursorData(0, 6, 1, 6, 5);
					}
				}
				button = mainMenu.AddMiddleButton(null, "SPECTATE", false, true, true, new controlCallback(mainGame.callbackMainMenuSpectate), fontMain);
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					if (MainGame.mobileBuild)
					{
						button.SetCursorData(1, 0, 2, 6, 6);
					}
					else
					{
						button.SetCursorData(1, 0, 2, 6, 5);
					}
				}
				button = mainMenu.AddMiddleButton(null, "OPTIONS", false, true, true, new controlCallback(mainGame.callbackMainMenuOptions), fontMain);
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					if (MainGame.mobileBuild)
					{
						button.SetCursorData(2, 1, 3, 6, 6);
					}
					else
					{
						button.SetCursorData(2, 1, 3, 6, 5);
					}
				}
				button = mainMenu.AddMiddleButton(null, "HELP", false, true, true, new controlCallback(mainGame.callbackMainMenuHelp), fontMain);
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					if (MainGame.mobileBuild)
					{
						button.SetCursorData(3, 2, 4, 6, 6);
					}
					else
					{
						button.SetCursorData(3, 2, 4, 6, 5);
					}
				}
				button = mainMenu.AddMiddleButton(null, "ABOUT", false, true, true, new controlCallback(mainGame.callbackMainMenuAbout), fontMain);
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					if (MainGame.mobileBuild)
					{
						button.SetCursorData(4, 3, 6, 6, 6);
					}
					else
					{
						button.SetCursorData(4, 3, 5, 6, 5);
					}
				}
				// Quit, with id 5, exists only when this is not a mobile build. It takes escape in
				// slot 0 and action in slot 1, so escape on the desktop main menu is bound to
				// quitting. Its links point to 4 and 6.
				if (!MainGame.mobileBuild)
				{
					button = mainMenu.AddBottomRightButton(bottomButtonTypes.quit, true, true, new controlCallback(mainGame.callbackMainMenuQuit));
					if (button != null)
					{
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(5, 4, 6, 4, 6);
					}
				}
				// The language button carries a one-element icon array holding a flag. The
				// language icons' sprite manager is moved under mainMenu at mainMenuSortDepth plus
				// 1 before the flag image is added.
				languageButton = mainMenu.AddBottomLeftButton(bottomButtonTypes.language, true, true, new controlCallback(mainGame.callbackMainMenuLanguage));
				if (languageButton != null)
				{
					if (languageIconsSpriteManager != null && languageIconsSpriteManager.gameObject != null)
					{
						languageIconsSpriteManager.gameObject.transform.parent = mainMenu.MenuGameObject.transform;
						languageIconsSpriteManager.gameObject.transform.position = new Vector3(0f, 0f, mainMenuSortDepth + 1f);
					}
					languageButton.icons = new GBImage[1];
					int iconIndex = 0;
					languageButton.icons[iconIndex] = mainMenu.AddImage(new Rect(0f, 0f, 10f, 10f), true, languageIconsAnimaManager, languageIconsSpriteManager);
					if (languageButton.icons[iconIndex] != null && languageButton.icons[iconIndex].animaManager != null)
					{
						// The flag frame is GBSettings.languageIndex as it stands when this group
						// loads, so the flag shows the language that was active at that point.
						languageButton.icons[iconIndex].animaManager.SetAnimation("flags", GBSettings.languageIndex);
					}
					int keyIndex = 0;
					languageButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					if (MainGame.mobileBuild)
					{
						// The language button's cursor data are 6, 4, 0, 4, 4 on mobile and 6, 5,
						// 0, 5, 4 on desktop. Where the desktop build has a quit button, 5 takes
						// the place of 4.
						languageButton.SetCursorData(6, 4, 0, 4, 4);
					}
					else
					{
						languageButton.SetCursorData(6, 5, 0, 5, 4);
					}
				}
				mainMenu.SetupLayout();
			}
			if (teamSelectScreen != null)
			{
				RemoveMenu(teamSelectScreen);
				teamSelectScreen.CleanUp();
				teamSelectScreen = null;
			}
			// Team-select screen. It is built in this order: heading, YOU and CPU captions, then
			// the logo, vs and mug-shot sprite managers are moved under this menu, and only after
			// that are the images that use those managers added.
			teamSelectScreen = AddMenu("teamSelectScreen", commonAnimaManager, false, teamSelectBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, teamSelectScreenSortDepth);
			if (teamSelectScreen != null)
			{
				GBLabel label = teamSelectScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), "TEAM_SELECT", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.menuHeading;
					label.SetTextAnchor(TextAnchor.UpperCenter);
					label.SetTextScale(menuHeadingScale);
					// Menu headings here use menuHeadingScale and the single-colour mode. The
					// about, help, language and results headings repeat the same four settings.
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				teamSelectYou = teamSelectScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), "YOU", true, false, fontMain);
				if (teamSelectYou != null)
				{
					teamSelectYou.labelType = labelTypes.teamSelectYou;
					teamSelectYou.SetTextAnchor(TextAnchor.LowerCenter);
					teamSelectYou.SetTextScale(0.6f);
				}
				teamSelectCpu = teamSelectScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), "CPU", true, false, fontMain);
				if (teamSelectCpu != null)
				{
					teamSelectCpu.labelType = labelTypes.teamSelectCpu;
					teamSelectCpu.SetTextAnchor(TextAnchor.UpperCenter);
					teamSelectCpu.SetTextScale(0.6f);
				}
				// Each logo sprite manager goes to z equal to teamSelectScreenSortDepth plus
				// baseTitleNameHeight, while the vs and mug-shot managers below go to the sort
				// depth plus 1.
				if (teamLogosSpriteManager != null && teamLogosSpriteManager.Length > 0)
				{
					for (int j = 0; j < teamLogosSpriteManager.Length; j++)
					{
						if (teamLogosSpriteManager[j] != null && teamLogosSpriteManager[j].gameObject != null)
						{
							teamLogosSpriteManager[j].gameObject.transform.parent = teamSelectScreen.MenuGameObject.transform;
							teamLogosSpriteManager[j].gameObject.transform.position = new Vector3(0f, 0f, teamSelectScreenSortDepth + baseTitleNameHeight);
						}
					}
				}
				if (vsSpriteManager != null && vsSpriteManager.gameObject != null)
				{
					vsSpriteManager.gameObject.transform.parent = teamSelectScreen.MenuGameObject.transform;
					vsSpriteManager.gameObject.transform.position = new Vector3(0f, 0f, teamSelectScreenSortDepth + 1f);
				}
				// The mug-shot loop reads indexes 0 and 1, so a non-null teamMugShotsSpriteManager
				// must hold at least two entries.
				if (teamMugShotsSpriteManager != null)
				{
					for (int k = 0; k < 2; k++)
					{
						if (teamMugShotsSpriteManager[k] != null && teamMugShotsSpriteManager[k].gameObject != null)
						{
							teamMugShotsSpriteManager[k].gameObject.transform.parent = teamSelectScreen.MenuGameObject.transform;
							teamMugShotsSpriteManager[k].gameObject.transform.position = new Vector3(0f, 0f, teamSelectScreenSortDepth + 1f);
						}
					}
				}
				// Two highlight images are made, with frames selector1 and selector3, and both
				// pulse with the same arguments, 0.4, 1 and 0.8. Both keep the imageType
				// teamHighlightSelector, so only the fields teamSelectHighlight and
				// teamSelectHighlightBoth tell them apart.
				teamSelectHighlight = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				if (teamSelectHighlight != null && teamSelectHighlight.animaManager != null)
				{
					teamSelectHighlight.imageType = imageTypes.teamHighlightSelector;
					teamSelectHighlight.animaManager.SetAnimation("selector1");
					teamSelectHighlight.PulseAlpha(0.4f, 1f, 0.8f);
				}
				teamSelectHighlightBoth = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				if (teamSelectHighlightBoth != null && teamSelectHighlightBoth.animaManager != null)
				{
					teamSelectHighlightBoth.imageType = imageTypes.teamHighlightSelector;
					teamSelectHighlightBoth.animaManager.SetAnimation("selector3");
					teamSelectHighlightBoth.PulseAlpha(0.4f, 1f, 0.8f);
				}
				GBImage image = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				if (image != null && image.animaManager != null)
				{
					image.imageType = imageTypes.teamIconsHolderLeft;
					image.animaManager.SetAnimation("holder02");
				}
				// The right holder reuses the left holder's holder02 frame, mirrored with flipH.
				// The name bars further down do the same with namebar1.
				image = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				if (image != null && image.animaManager != null)
				{
					image.imageType = imageTypes.teamIconsHolderRight;
					image.animaManager.SetAnimation("holder02");
					image.flipH = true;
				}
				// Page arrows are added only when teamSelectMaxPages is above 1, since a single
				// page has nothing to scroll. Both arrows share callbackTeamSelectScrollPage and
				// are told apart by callbackParameter1: -1 for left, 1 for right.
				int maxPages = teamSelectMaxPages;
				if (maxPages > 1)
				{
					GBButton scrollButton = teamSelectScreen.AddButton(new Rect(0f, 0f, 10f, 10f), string.Empty, true, true, new controlCallback(mainGame.callbackTeamSelectScrollPage), null);
					if (scrollButton != null && scrollButton.animaManager != null)
					{
						scrollButton.buttonType = buttonTypes.teamScrollLeft;
						scrollButton.callbackParameter1 = -1;
						scrollButton.animaManager.SetAnimation("button_arrow_left01");
					}
					scrollButton = teamSelectScreen.AddButton(new Rect(0f, 0f, 10f, 10f), string.Empty, true, true, new controlCallback(mainGame.callbackTeamSelectScrollPage), null);
					if (scrollButton != null && scrollButton.animaManager != null)
					{
						scrollButton.buttonType = buttonTypes.teamScrollRight;
						scrollButton.callbackParameter1 = 1;
						scrollButton.animaManager.SetAnimation("button_arrow_right01");
					}
				}
				// One logo image is made per slot on a page. Slot l uses teamLogosAnimaManager[l]
				// and teamLogosSpriteManager[l], so both arrays need at least
				// MainGame.maxTeamsPerTeamSelectPage entries. SetClickCallback receives l and -1,
				// so the slot index travels with each click. Each logo plays SfxClick01 and may
				// take a highlight colour.
				teamSelectLogos = new GBImage[MainGame.maxTeamsPerTeamSelectPage];
				if (teamSelectLogos != null)
				{
					for (int l = 0; l < MainGame.maxTeamsPerTeamSelectPage; l++)
					{
						teamSelectLogos[l] = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true, teamLogosAnimaManager[l], teamLogosSpriteManager[l]);
						if (teamSelectLogos[l] != null && teamSelectLogos[l].animaManager != null)
						{
							teamSelectLogos[l].imageType = imageTypes.teamGroupLogo;
							teamSelectLogos[l].animaManager.SetAnimation("teamlogos", "medium");
							teamSelectLogos[l].SetClickCallback(new controlCallback(mainGame.callbackTeamSelectTeam), l, -1);
							teamSelectLogos[l].clickSfx = mainGame.SfxClick01;
							teamSelectLogos[l].canHighlightColour = true;
						}
					}
				}
				// A placeholder image with the empty frame carries the cursor id guiIdTeamTeams
				// for the team area, linked to back and next. The image is also kept in
				// teamDummyImage so the two buttons below can name it as their ParentControl.
				GBImage teamDummyImage = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				image = teamDummyImage;
				if (image != null)
				{
					if (image.animaManager != null)
					{
						image.imageType = imageTypes.teamDummy;
						image.animaManager.SetAnimation("empty");
					}
					image.SetCursorData(guiIdTeamTeams, guiIdTeamBack1, guiIdTeamNext1, -1, -1);
				}
				// The two scroll-team buttons are attached to the placeholder and answer the left
				// and right keys. They pass -1 and 1 through callbackParameter1 to
				// callbackTeamSelectScrollTeam, in the same way the page arrows do.
				GBButton scrollTeamButton = teamSelectScreen.AddButton(new Rect(0f, 0f, 10f, 10f), string.Empty, true, true, new controlCallback(mainGame.callbackTeamSelectScrollTeam), null);
				if (scrollTeamButton != null)
				{
					scrollTeamButton.buttonType = buttonTypes.teamDummy;
					scrollTeamButton.ParentControl = teamDummyImage;
					scrollTeamButton.callbackParameter1 = -1;
					int keyIndex = 0;
					scrollTeamButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
				}
				scrollTeamButton = teamSelectScreen.AddButton(new Rect(0f, 0f, 10f, 10f), string.Empty, true, true, new controlCallback(mainGame.callbackTeamSelectScrollTeam), null);
				if (scrollTeamButton != null)
				{
					scrollTeamButton.buttonType = buttonTypes.teamDummy;
					scrollTeamButton.ParentControl = teamDummyImage;
					scrollTeamButton.callbackParameter1 = 1;
					int keyIndex = 0;
					scrollTeamButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
				}
				// Mug shots are added only when both arrays exist. Index 0 feeds the left image
				// and index 1 the right, and both use the teammugs animation.
				if (teamMugShotsSpriteManager != null && teamMugShotsAnimaManager != null)
				{
					int mugShotIndex = 0;
					GBImage mugShot = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true, teamMugShotsAnimaManager[mugShotIndex], teamMugShotsSpriteManager[mugShotIndex]);
					if (mugShot != null && mugShot.animaManager != null)
					{
						mugShot.imageType = imageTypes.teamMugShotLeft;
						mugShot.animaManager.SetAnimation("teammugs");
					}
					mugShotIndex++;
					mugShot = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true, teamMugShotsAnimaManager[mugShotIndex], teamMugShotsSpriteManager[mugShotIndex]);
					if (mugShot != null && mugShot.animaManager != null)
					{
						mugShot.imageType = imageTypes.teamMugShotRight;
						mugShot.animaManager.SetAnimation("teammugs");
					}
				}
				teamSelectVs = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true, vsAnimaManager, vsSpriteManager);
				if (teamSelectVs != null && teamSelectVs.animaManager != null)
				{
					teamSelectVs.imageType = imageTypes.vs;
					// The vs frame comes from localisation.LanguageVsFrame at the current language
					// index, so that array needs an entry for every language index in use.
					teamSelectVs.animaManager.SetAnimation("vs", localisation.LanguageVsFrame[GBSettings.languageIndex]);
				}
				label = teamSelectScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), "YOU", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.teamSelectYouNameHeading;
					label.SetTextAnchor(TextAnchor.LowerLeft);
					label.SetTextScale(0.7f);
				}
				image = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				if (image != null && image.animaManager != null)
				{
					image.imageType = imageTypes.teamNameBarLeft;
					image.animaManager.SetAnimation("namebar1");
				}
				image = teamSelectScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				if (image != null && image.animaManager != null)
				{
					image.imageType = imageTypes.teamNameBarRight;
					image.animaManager.SetAnimation("namebar1");
					image.flipH = true;
				}
				// Both name labels start empty and are scaled to 0.8. The left one is anchored
				// MiddleLeft and the right one MiddleRight, matching the mirrored name bars above.
				teamSelectNames = new GBLabel[2];
				if (teamSelectNames != null)
				{
					int nameIndex = 0;
					teamSelectNames[nameIndex] = teamSelectScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, true, false, fontMain);
					if (teamSelectNames[nameIndex] != null)
					{
						teamSelectNames[nameIndex].labelType = labelTypes.teamSelectTeamNameLeft;
						teamSelectNames[nameIndex].SetTextAnchor(TextAnchor.MiddleLeft);
						teamSelectNames[nameIndex].SetTextScale(0.8f);
					}
					nameIndex++;
					teamSelectNames[nameIndex] = teamSelectScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, true, false, fontMain);
					if (teamSelectNames[nameIndex] != null)
					{
						teamSelectNames[nameIndex].labelType = labelTypes.teamSelectTeamNameRight;
						teamSelectNames[nameIndex].SetTextAnchor(TextAnchor.MiddleRight);
						teamSelectNames[nameIndex].SetTextScale(0.8f);
					}
				}
				// Back takes escape and action, and start takes only action. Together with the
				// team area, their cursor data form a three-way ring: Teams links to Back1 and
				// Next1, Back1 to Next1 and Teams, and Next1 to Teams and Back1.
				GBButton button = teamSelectScreen.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackTeamSelectBack));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdTeamBack1, guiIdTeamNext1, guiIdTeamTeams, guiIdTeamNext1, guiIdTeamNext1);
				}
				button = teamSelectScreen.AddBottomRightButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackTeamSelectStart));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdTeamNext1, guiIdTeamTeams, guiIdTeamBack1, guiIdTeamBack1, guiIdTeamBack1);
				}
				teamSelectScreen.SetupLayout();
			}
			if (aboutMenu != null)
			{
				RemoveMenu(aboutMenu);
				aboutMenu.CleanUp();
				aboutMenu = null;
			}
			aboutMenu = AddMenu("aboutMenu", commonAnimaManager, false, aboutBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, aboutMenuSortDepth);
			if (aboutMenu != null)
			{
				GBLabel label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT01", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.menuHeading;
					label.SetTextAnchor(TextAnchor.UpperCenter);
					label.SetTextScale(menuHeadingScale);
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutVersionLabel = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), aboutVersionString, true, false, fontMain, 0.6f);
				if (aboutVersionLabel != null)
				{
					aboutVersionLabel.labelType = labelTypes.aboutVersion;
				}
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT03", true, false, fontPreviewEnglish, 0.6f);
				if (label != null)
				{
					label.labelType = labelTypes.aboutCopyright;
				}
				// The blocks below each follow the same pattern. First comes an entry label in
				// fontPreviewEnglish at 0.75 with a single colour. Next is a blank label scaled
				// aboutMenuScaleSpaceSmallSmall, then a role label in fontMain at 0.65 with
				// labelType aboutRole, then a blank at 0.3. The keys run ABOUT04 to ABOUT11 in
				// pairs, and ABOUT19 with ABOUT20 close the page.
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT04", true, true, fontPreviewEnglish, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT05", true, true, fontMain, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.3f);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT06", true, true, fontPreviewEnglish, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT07", true, true, fontMain, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.3f);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT08", true, true, fontPreviewEnglish, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT09", true, true, fontMain, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.3f);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT10", true, true, fontPreviewEnglish, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT11", true, true, fontMain, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.3f);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT19", true, true, fontPreviewEnglish, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT20", true, true, fontMain, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				aboutMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.3f);
				// The back button takes escape and action, and next takes only action. Each links
				// only to the other.
				GBButton button = aboutMenu.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackAboutMenuBack));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdAboutBack1, guiIdAboutNext1, guiIdAboutNext1, guiIdAboutNext1, guiIdAboutNext1);
				}
				button = aboutMenu.AddBottomRightButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackAboutMenuNext));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdAboutNext1, guiIdAboutBack1, guiIdAboutBack1, guiIdAboutBack1, guiIdAboutBack1);
				}
				// adjustFullScreenLabelY is set before SetupLayout: 19 here, 0 for the first help
				// page and 10 for the second.
				aboutMenu.adjustFullScreenLabelY = 19f;
				aboutMenu.SetupLayout();
			}
			if (aboutMenu2 != null)
			{
				RemoveMenu(aboutMenu2);
				aboutMenu2.CleanUp();
				aboutMenu2 = null;
			}
			aboutMenu2 = AddMenu("aboutMenu2", commonAnimaManager, false, aboutBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, aboutMenuSortDepth);
			if (aboutMenu2 != null)
			{
				GBLabel label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT01", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.menuHeading;
					label.SetTextAnchor(TextAnchor.UpperCenter);
					label.SetTextScale(menuHeadingScale);
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutVersionLabel2 = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), aboutVersionString, true, false, fontMain, 0.6f);
				if (aboutVersionLabel2 != null)
				{
					aboutVersionLabel2.labelType = labelTypes.aboutVersion;
				}
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT03", true, false, fontPreviewEnglish, 0.6f);
				if (label != null)
				{
					label.labelType = labelTypes.aboutCopyright;
				}
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT12", true, true, fontPreviewEnglish, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT13", true, true, fontMain, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				// The gap after ABOUT13 and after ABOUT15 is a blank at 0.6, wider than the 0.3
				// blanks on the first page.
				aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.6f);
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT14", true, true, fontPreviewEnglish, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT15", true, true, fontMain, 0.65f, TextAnchor.UpperCenter);
				// ABOUT15 gets a scale for each of language indexes 0 to 7. All are 0.65 except
				// index 4, which gets 0.7; index 4 is the language whose preview label uses
				// fontPreviewJapanese.
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
					label.SetLanguageScale(0, 0.65f);
					label.SetLanguageScale(1, 0.65f);
					label.SetLanguageScale(2, 0.65f);
					label.SetLanguageScale(3, 0.65f);
					label.SetLanguageScale(4, 0.7f);
					label.SetLanguageScale(5, 0.65f);
					label.SetLanguageScale(6, 0.65f);
					label.SetLanguageScale(7, 0.65f);
				}
				aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.6f);
				// ABOUT16 is drawn with fontMain even though it gets the single-colour treatment
				// of the entry labels. ABOUT17 and ABOUT18 are role labels drawn with
				// fontPreviewEnglish.
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT16", true, true, fontMain, 0.75f);
				if (label != null)
				{
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT17", true, true, fontPreviewEnglish, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, aboutMenuScaleSpaceSmallSmall);
				label = aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "ABOUT18", true, true, fontPreviewEnglish, 0.65f, TextAnchor.UpperCenter);
				if (label != null)
				{
					label.labelType = labelTypes.aboutRole;
				}
				aboutMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.3f);
				// The second page has only a back button, on callbackAboutMenuBack2. Every link in
				// its cursor data is -1, so no other id is named.
				GBButton button = aboutMenu2.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackAboutMenuBack2));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdAboutBack2, -1, -1, -1, -1);
				}
				aboutMenu2.SetupLayout();
			}
			if (helpMenu != null)
			{
				RemoveMenu(helpMenu);
				helpMenu.CleanUp();
				helpMenu = null;
			}
			// First help page. autoAdjustFullScreenLabels is set before any labels are added.
			// Mobile builds get HELP_MOBILE00 to HELP_MOBILE06, with a blank after the first line.
			// Desktop builds get HELP_PC01 to HELP_PC06, with a blank after the second.
			helpMenu = AddMenu("helpMenu", commonAnimaManager, false, helpBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, helpMenuSortDepth);
			if (helpMenu != null)
			{
				helpMenu.autoAdjustFullScreenLabels = true;
				GBLabel label = helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.menuHeading;
					label.SetTextAnchor(TextAnchor.UpperCenter);
					label.SetTextScale(menuHeadingScale);
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				if (MainGame.mobileBuild)
				{
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE00", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE01", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE02", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE03", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE04", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE05", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE06", true, true, fontMain, 0.9f);
				}
				else
				{
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_PC01", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_PC02", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_PC03", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_PC04", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_PC05", true, true, fontMain, 0.9f);
					helpMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_PC06", true, true, fontMain, 0.9f);
				}
				// The back and next buttons link only to each other, in the same way as on the
				// first about page.
				GBButton button = helpMenu.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackHelpMenuBack));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdHelpBack1, guiIdHelpNext1, guiIdHelpNext1, guiIdHelpNext1, guiIdHelpNext1);
				}
				button = helpMenu.AddBottomRightButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackHelpMenuNext));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdHelpNext1, guiIdHelpBack1, guiIdHelpBack1, guiIdHelpBack1, guiIdHelpBack1);
				}
				helpMenu.adjustFullScreenLabelY = 0f;
				helpMenu.SetupLayout();
			}
			if (helpMenu2 != null)
			{
				RemoveMenu(helpMenu2);
				helpMenu2.CleanUp();
				helpMenu2 = null;
			}
			// The second help page is built on every platform, using mobile text keys. Its nine
			// body labels are kept in helpTouchLabel. touchLabelIndex++ runs from 0 to 8, which
			// fills the nine-element array exactly.
			helpMenu2 = AddMenu("helpMenu2", commonAnimaManager, false, helpBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, helpMenuSortDepth);
			if (helpMenu2 != null)
			{
				helpMenu2.autoAdjustFullScreenLabels = true;
				GBLabel label = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.menuHeading;
					label.SetTextAnchor(TextAnchor.UpperCenter);
					label.SetTextScale(menuHeadingScale);
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE200", true, true, fontMain, 0.9f);
				helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), " ", true, true, fontMain, 0.9f);
				helpTouchLabel = new GBLabel[9];
				int touchLabelIndex = 0;
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE201", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE202", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE203", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE204", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE205", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE206", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE207", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE208", true, true, fontMain, 0.9f);
				helpTouchLabel[touchLabelIndex++] = helpMenu2.AddLabel(new Rect(0f, 0f, 10f, 10f), "HELP_MOBILE209", true, true, fontMain, 0.9f);
				GBButton button = helpMenu2.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackHelpMenuBack2));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					// The back button on callbackHelpMenuBack2 is the only control on this page,
					// and all of its links are -1.
					button.SetCursorData(guiIdHelpBack2, -1, -1, -1, -1);
				}
				helpMenu2.adjustFullScreenLabelY = 10f;
				helpMenu2.SetupLayout();
			}
			if (optionsMenu1 != null)
			{
				RemoveMenu(optionsMenu1);
				optionsMenu1.CleanUp();
				optionsMenu1 = null;
			}
			// First options page. The difficulty, match-time and game-speed spinners each bind
			// left to their decrease button and right to their increase button. Their cursor data
			// chain Back1 to Difficulty to MatchTime to GameSpeed to ControlScheme.
			optionsMenu1 = AddMenu("optionsMenu1", commonAnimaManager, false, optionsBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, optionsMenu1SortDepth);
			if (optionsMenu1 != null)
			{
				optionsMenu1DifficultySpinner = optionsMenu1.AddMiddleSpinner("DIFFICULTY", string.Empty, false, true, true, new controlCallback(mainGame.callbackOptionsMenu1DifficultyDecrease), new controlCallback(mainGame.callbackOptionsMenu1DifficultyIncrease), fontMain);
				if (optionsMenu1DifficultySpinner != null)
				{
					if (optionsMenu1DifficultySpinner.decreaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu1DifficultySpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					}
					if (optionsMenu1DifficultySpinner.increaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu1DifficultySpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					}
					optionsMenu1DifficultySpinner.SetCursorData(guiIdOptionsDifficulty, guiIdOptionsBack1, guiIdOptionsMatchTime, -1, -1);
				}
				optionsMenu1MatchTimeSpinner = optionsMenu1.AddMiddleSpinner("MATCH_TIME", string.Empty, false, true, true, new controlCallback(mainGame.callbackOptionsMenu1MatchTimeDecrease), new controlCallback(mainGame.callbackOptionsMenu1MatchTimeIncrease), fontMain);
				if (optionsMenu1MatchTimeSpinner != null)
				{
					// The match-time heading is scaled 0.65 for every language index except 7,
					// which gets 0.54. The decrease and increase buttons are checked separately,
					// so a spinner missing one of them still wires the other.
					if (optionsMenu1MatchTimeSpinner.heading != null)
					{
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(0, 0.65f);
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(1, 0.65f);
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(2, 0.65f);
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(3, 0.65f);
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(4, 0.65f);
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(5, 0.65f);
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(6, 0.65f);
						optionsMenu1MatchTimeSpinner.heading.SetLanguageScale(7, 0.54f);
					}
					if (optionsMenu1MatchTimeSpinner.decreaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu1MatchTimeSpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					}
					if (optionsMenu1MatchTimeSpinner.increaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu1MatchTimeSpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					}
					optionsMenu1MatchTimeSpinner.SetCursorData(guiIdOptionsMatchTime, guiIdOptionsDifficulty, guiIdOptionsGameSpeed, -1, -1);
				}
				optionsMenu1GameSpeedSpinner = optionsMenu1.AddMiddleSpinner("GAME_SPEED", string.Empty, false, true, true, new controlCallback(mainGame.callbackOptionsMenu1GameSpeedDecrease), new controlCallback(mainGame.callbackOptionsMenu1GameSpeedIncrease), fontMain);
				if (optionsMenu1GameSpeedSpinner != null)
				{
					// The game-speed heading uses 0.54 at index 2, 0.6 at index 5 and
					// spinnerHeadingScaleGameSpeedSpanish at index 7, and 0.65 elsewhere.
					if (optionsMenu1GameSpeedSpinner.heading != null)
					{
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(0, 0.65f);
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(1, 0.65f);
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(2, 0.54f);
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(3, 0.65f);
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(4, 0.65f);
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(5, 0.6f);
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(6, 0.65f);
						optionsMenu1GameSpeedSpinner.heading.SetLanguageScale(7, spinnerHeadingScaleGameSpeedSpanish);
					}
					if (optionsMenu1GameSpeedSpinner.decreaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu1GameSpeedSpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					}
					if (optionsMenu1GameSpeedSpinner.increaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu1GameSpeedSpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					}
					optionsMenu1GameSpeedSpinner.SetCursorData(guiIdOptionsGameSpeed, guiIdOptionsMatchTime, guiIdOptionsControlScheme, -1, -1);
				}
				// CreateControlSchemeControls is handed the menu and thirteen gui ids. The pause
				// menu calls the same helper with its own ids, so the options page and the pause
				// menu share one block of control-scheme controls.
				CreateControlSchemeControls(optionsMenu1, guiIdOptionsControlScheme, guiIdOptionsGameSpeed, guiIdOptionsControls1, guiIdOptionsGameSpeed, guiIdOptionsNext1, guiIdOptionsControls1, guiIdOptionsControlScheme, guiIdOptionsNext1, guiIdOptionsBack1, guiIdOptionsNext1, guiIdOptionsControls1, guiIdOptionsControlScheme, guiIdOptionsNext1);
				GBButton button = optionsMenu1.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackOptionsMenu1Back));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					// Back has a second set of links besides its main ones. The main data after
					// its own id are Next1, Difficulty, Next1, Controls1. The alternative is
					// Next1, Difficulty, Next1, ControlScheme, the same except that ControlScheme
					// replaces Controls1.
					button.SetCursorData(guiIdOptionsBack1, guiIdOptionsNext1, guiIdOptionsDifficulty, guiIdOptionsNext1, guiIdOptionsControls1);
					button.SetAlternativeCursorData(guiIdOptionsNext1, guiIdOptionsDifficulty, guiIdOptionsNext1, guiIdOptionsControlScheme);
				}
				button = optionsMenu1.AddBottomRightButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackOptionsMenu1Next));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					// Next follows the same rule. The main data after its own id are Controls1,
					// Back1, Controls1, Back1, and the alternative is ControlScheme, Back1,
					// ControlScheme, Back1.
					button.SetCursorData(guiIdOptionsNext1, guiIdOptionsControls1, guiIdOptionsBack1, guiIdOptionsControls1, guiIdOptionsBack1);
					button.SetAlternativeCursorData(guiIdOptionsControlScheme, guiIdOptionsBack1, guiIdOptionsControlScheme, guiIdOptionsBack1);
				}
				optionsMenu1.SetupLayout();
			}
			if (optionsMenu2 != null)
			{
				RemoveMenu(optionsMenu2);
				optionsMenu2.CleanUp();
				optionsMenu2 = null;
			}
			optionsMenu2 = AddMenu("optionsMenu2", commonAnimaManager, false, optionsBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, optionsMenu2SortDepth);
			if (optionsMenu2 != null)
			{
				// Second options page. The formation spinner holds three icons: the field, the
				// human formation tinted humanFormationColour with frame
				// (int)GBSettings.humanTeamFormation, and the direction arrow. The second and
				// third icons are also kept in optionsMenu2TeamFormation and
				// optionsMenu2TeamDirection.
				optionsMenu2TeamFormationSpinner = optionsMenu2.AddMiddleSpinner("FORMATION", string.Empty, false, true, true, new controlCallback(mainGame.callbackOptionsMenu2TeamFormationDecrease), new controlCallback(mainGame.callbackOptionsMenu2TeamFormationIncrease), fontMain);
				if (optionsMenu2TeamFormationSpinner != null)
				{
					optionsMenu2TeamFormationSpinner.icons = new GBImage[3];
					int iconIndex = 0;
					optionsMenu2TeamFormationSpinner.icons[iconIndex] = optionsMenu2.AddImage(new Rect(0f, 0f, 10f, 10f), true);
					if (optionsMenu2TeamFormationSpinner.icons[iconIndex] != null && optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager != null)
					{
						optionsMenu2TeamFormationSpinner.icons[iconIndex].imageType = imageTypes.middle;
						optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager.SetAnimation("formation_field", 0);
					}
					iconIndex++;
					optionsMenu2TeamFormationSpinner.icons[iconIndex] = optionsMenu2.AddImage(new Rect(0f, 0f, 10f, 10f), true);
					optionsMenu2TeamFormation = optionsMenu2TeamFormationSpinner.icons[iconIndex];
					if (optionsMenu2TeamFormationSpinner.icons[iconIndex] != null && optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager != null)
					{
						optionsMenu2TeamFormationSpinner.icons[iconIndex].imageType = imageTypes.middle;
						optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager.SetAnimation("formation", (int)GBSettings.humanTeamFormation);
						optionsMenu2TeamFormationSpinner.icons[iconIndex].Colour = humanFormationColour;
					}
					iconIndex++;
					optionsMenu2TeamFormationSpinner.icons[iconIndex] = optionsMenu2.AddImage(new Rect(0f, 0f, 10f, 10f), true);
					optionsMenu2TeamDirection = optionsMenu2TeamFormationSpinner.icons[iconIndex];
					if (optionsMenu2TeamFormationSpinner.icons[iconIndex] != null && optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager != null)
					{
						optionsMenu2TeamFormationSpinner.icons[iconIndex].imageType = imageTypes.middle;
						optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager.SetAnimation("formation_arrow", 0);
					}
					if (optionsMenu2TeamFormationSpinner.decreaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu2TeamFormationSpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					}
					if (optionsMenu2TeamFormationSpinner.increaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu2TeamFormationSpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					}
					// The cursor data chain Back2, Formation, Ball, Field, Effects, Music and back
					// to Back2, continued by the ball, field and slider controls below.
					optionsMenu2TeamFormationSpinner.SetCursorData(guiIdOptionsFormation, guiIdOptionsBack2, guiIdOptionsBall, -1, -1);
				}
				optionsMenu2BallsSpinner = optionsMenu2.AddMiddleSpinner("SOCCER_BALL", string.Empty, false, true, true, new controlCallback(mainGame.callbackOptionsMenu2BallsSpinnerDecrease), new controlCallback(mainGame.callbackOptionsMenu2BallsSpinnerIncrease), fontMain);
				if (optionsMenu2BallsSpinner != null)
				{
					// The ball icons' sprite manager is moved under optionsMenu2 at
					// optionsMenu2SortDepth plus 1 before its image is added. The frame is
					// GBSettings.ballResourceType, and the image is also kept in
					// optionsMenu2BallIcons.
					if (ballIconsSpriteManager != null && ballIconsSpriteManager.gameObject != null)
					{
						ballIconsSpriteManager.gameObject.transform.parent = optionsMenu2.MenuGameObject.transform;
						ballIconsSpriteManager.gameObject.transform.position = new Vector3(0f, 0f, optionsMenu2SortDepth + 1f);
					}
					optionsMenu2BallsSpinner.icons = new GBImage[1];
					int iconIndex = 0;
					optionsMenu2BallsSpinner.icons[iconIndex] = optionsMenu2.AddImage(new Rect(0f, 0f, 10f, 10f), true, ballIconsAnimaManager, ballIconsSpriteManager);
					optionsMenu2BallIcons = optionsMenu2BallsSpinner.icons[iconIndex];
					if (optionsMenu2BallsSpinner.icons[iconIndex] != null && optionsMenu2BallsSpinner.icons[iconIndex].animaManager != null)
					{
						optionsMenu2BallsSpinner.icons[iconIndex].imageType = imageTypes.middle;
						optionsMenu2BallsSpinner.icons[iconIndex].animaManager.SetAnimation("ball_icons", GBSettings.ballResourceType);
					}
					if (optionsMenu2BallsSpinner.decreaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu2BallsSpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					}
					if (optionsMenu2BallsSpinner.increaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu2BallsSpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					}
					optionsMenu2BallsSpinner.SetCursorData(guiIdOptionsBall, guiIdOptionsFormation, guiIdOptionsField, -1, -1);
				}
				optionsMenu2FieldsSpinner = optionsMenu2.AddMiddleSpinner("FIELD", string.Empty, false, true, true, new controlCallback(mainGame.callbackOptionsMenu2FieldsSpinnerDecrease), new controlCallback(mainGame.callbackOptionsMenu2FieldsSpinnerIncrease), fontMain);
				if (optionsMenu2FieldsSpinner != null)
				{
					// The field icons follow the same steps as the ball icons, with the frame
					// GBSettings.fieldResourceType and the image kept in optionsMenu2FieldIcons.
					if (fieldIconsSpriteManager != null && fieldIconsSpriteManager.gameObject != null)
					{
						fieldIconsSpriteManager.gameObject.transform.parent = optionsMenu2.MenuGameObject.transform;
						fieldIconsSpriteManager.gameObject.transform.position = new Vector3(0f, 0f, optionsMenu2SortDepth + 1f);
					}
					optionsMenu2FieldsSpinner.icons = new GBImage[1];
					int iconIndex = 0;
					optionsMenu2FieldsSpinner.icons[iconIndex] = optionsMenu2.AddImage(new Rect(0f, 0f, 10f, 10f), true, fieldIconsAnimaManager, fieldIconsSpriteManager);
					optionsMenu2FieldIcons = optionsMenu2FieldsSpinner.icons[iconIndex];
					if (optionsMenu2FieldsSpinner.icons[iconIndex] != null && optionsMenu2FieldsSpinner.icons[iconIndex].animaManager != null)
					{
						optionsMenu2FieldsSpinner.icons[iconIndex].imageType = imageTypes.middle;
						optionsMenu2FieldsSpinner.icons[iconIndex].animaManager.SetAnimation("field_icons", GBSettings.fieldResourceType);
					}
					if (optionsMenu2FieldsSpinner.decreaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu2FieldsSpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					}
					if (optionsMenu2FieldsSpinner.increaseButton != null)
					{
						int keyIndex = 0;
						optionsMenu2FieldsSpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					}
					optionsMenu2FieldsSpinner.SetCursorData(guiIdOptionsField, guiIdOptionsBall, guiIdOptionsEffects, -1, -1);
				}
				// Both sliders start at 0.5 within the range minSliderVolume to maxSliderVolume.
				// Unlike the spinners, a slider takes left in slot 0 and right in slot 1 on
				// itself. Only the effects heading gets per-language scales, with named fields at
				// indexes 2 and 5 and 0.65 elsewhere.
				optionsMenu2SfxVolumeSlider = optionsMenu2.AddMiddleSlider("EFFECTS_VOLUME", 0.5f, minSliderVolume, maxSliderVolume, true, true, new controlCallback(mainGame.callbackOptionsMenu2SfxVolume), fontMain);
				if (optionsMenu2SfxVolumeSlider != null)
				{
					if (optionsMenu2SfxVolumeSlider.heading != null)
					{
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(0, 0.65f);
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(1, 0.65f);
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(2, sliderHeadingScaleSfxVolumeGerman);
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(3, 0.65f);
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(4, 0.65f);
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(5, sliderHeadingScaleSfxVolumePortuguese);
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(6, 0.65f);
						optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(7, 0.65f);
					}
					int keyIndex = 0;
					optionsMenu2SfxVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					optionsMenu2SfxVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					optionsMenu2SfxVolumeSlider.SetCursorData(guiIdOptionsEffects, guiIdOptionsField, guiIdOptionsMusic, -1, -1);
				}
				optionsMenu2MusicVolumeSlider = optionsMenu2.AddMiddleSlider("MUSIC_VOLUME", 0.5f, minSliderVolume, maxSliderVolume, true, true, new controlCallback(mainGame.callbackOptionsMenu2MusicVolume), fontMain);
				if (optionsMenu2MusicVolumeSlider != null)
				{
					int keyIndex = 0;
					optionsMenu2MusicVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					optionsMenu2MusicVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					optionsMenu2MusicVolumeSlider.SetCursorData(guiIdOptionsMusic, guiIdOptionsEffects, guiIdOptionsBack2, -1, -1);
				}
				GBButton button = optionsMenu2.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackOptionsMenu2Back));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					// Back takes escape and action. It links to Music and Formation, which closes
					// the chain that starts at the formation spinner.
					button.SetCursorData(guiIdOptionsBack2, guiIdOptionsMusic, guiIdOptionsFormation, guiIdOptionsMusic, guiIdOptionsMusic);
				}
				optionsMenu2.SetupLayout();
			}
			if (languageMenu != null)
			{
				RemoveMenu(languageMenu);
				languageMenu.CleanUp();
				languageMenu = null;
			}
			// The language menu reuses optionsBgColour. Its spinner has an empty heading and links
			// to Back1 in both directions, and Back1 links to the spinner in all four remaining
			// arguments.
			languageMenu = AddMenu("languageMenu", commonAnimaManager, false, optionsBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, languageMenuSortDepth);
			if (languageMenu != null)
			{
				GBLabel label = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), "LANGUAGE_SELECT", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.menuHeading;
					label.SetTextAnchor(TextAnchor.UpperCenter);
					label.SetTextScale(menuHeadingScale);
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				languageMenuSpinner = languageMenu.AddMiddleSpinner(string.Empty, string.Empty, false, true, true, new controlCallback(mainGame.callbackLanguageMenuDecrease), new controlCallback(mainGame.callbackLanguageMenuIncrease), fontMain);
				if (languageMenuSpinner != null)
				{
					if (languageMenuSpinner.decreaseButton != null)
					{
						int keyIndex = 0;
						languageMenuSpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
					}
					if (languageMenuSpinner.increaseButton != null)
					{
						int keyIndex = 0;
						languageMenuSpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
					}
					languageMenuSpinner.SetCursorData(guiIdLanguageSpinner1, guiIdLanguageBack1, guiIdLanguageBack1, -1, -1);
				}
				// Eight preview labels are made, one for each language index 0 to 7, each showing
				// localisation.LanguageFileNames at that index upper-cased. That array therefore
				// needs at least eight entries. Only index 4 uses fontPreviewJapanese, which this
				// case built from scaleMainFont[4].
				languagePreview = new GBLabel[8];
				if (languagePreview != null)
				{
					int previewIndex = 0;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewEnglish);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
					previewIndex = 1;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewEnglish);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
					previewIndex = 2;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewEnglish);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
					previewIndex = 3;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewEnglish);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
					previewIndex = 4;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewJapanese);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
					previewIndex = 5;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewEnglish);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
					previewIndex = 6;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewEnglish);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
					previewIndex = 7;
					languagePreview[previewIndex] = languageMenu.AddLabel(new Rect(0f, 0f, 10f, 10f), localisation.LanguageFileNames[previewIndex].ToUpper(), true, false, fontPreviewEnglish);
					if (languagePreview[previewIndex] != null)
					{
						languagePreview[previewIndex].labelType = labelTypes.languagePreview;
					}
				}
				GBButton button = languageMenu.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackLanguageMenuBack));
				if (button != null)
				{
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					// This back button's click sound is cleared; the other back buttons here keep
					// theirs.
					button.clickSfx = null;
					button.SetCursorData(guiIdLanguageBack1, guiIdLanguageSpinner1, guiIdLanguageSpinner1, guiIdLanguageSpinner1, guiIdLanguageSpinner1);
				}
				languageMenu.SetupLayout();
			}
			// UpdateOptionsMenu runs after every options control of this group exists. The match
			// group calls it again after it reassigns the shared spinner and slider fields.
			mainGame.UpdateOptionsMenu();
			break;
		// teamPreviews builds nothing, but UpdateDynamicLanguageStrings still runs after the
		// switch.
		case resourceGroup.teamPreviews:
			break;
		case resourceGroup.match:
			// Match group. The goal and HUD fonts are chosen by language:
			// GetLanguageFontPostFix(GBSettings.languageIndex) is appended to fonts/goal_ and
			// fonts/hud_, and the second path adds _0. The goal font has line height 50 and the
			// HUD font fontHudLineHeight, with 20 and 30 as their other counts.
			fontGoal = AddFont(mainGame.FontResourcePath + "fonts/goal_" + GBLocalisation.GetLanguageFontPostFix(GBSettings.languageIndex), mainGame.FontResourcePath + "fonts/goal_" + GBLocalisation.GetLanguageFontPostFix(GBSettings.languageIndex) + "_0", spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab, 20, 50f, fontSortDepth);
			if (fontGoal != null)
			{
				fontGoal.colourTop = fontGoalColourTop;
				fontGoal.colourBottom = fontGoalColourBottom;
			}
			fontHud = AddFont(mainGame.FontResourcePath + "fonts/hud_" + GBLocalisation.GetLanguageFontPostFix(GBSettings.languageIndex), mainGame.FontResourcePath + "fonts/hud_" + GBLocalisation.GetLanguageFontPostFix(GBSettings.languageIndex) + "_0", spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab, 30, fontHudLineHeight, hudFontSortDepth);
			if (fontHud != null)
			{
				fontHud.colourTop = fontHudColourTop;
				fontHud.colourBottom = fontHudColourBottom;
			}
			if (hud != null)
			{
				RemoveMenu(hud);
				hud.CleanUp();
				hud = null;
			}
			// The HUD takes no cursor and finishes with SetupHudLayout instead of SetupLayout.
			// hudTimeBar, hudGoalBg and hudGoal are not created in this method; they are
			// configured here only when they are already set.
			hud = AddMenu("hud", commonAnimaManager, false, Color.white, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, hudSortDepth);
			if (hud != null)
			{
				hud.doesSupportCursor = false;
				if (hudTimeBar != null && hudTimeBar.animaManager != null)
				{
					hudTimeBar.animaManager.SetAnimation("score_bar");
				}
				hudHalf = hud.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, true, false, fontHud);
				if (hudHalf != null)
				{
					hudHalf.SetTextScale(hudHalfScale);
					hudHalf.SetTextAnchor(TextAnchor.MiddleCenter);
					// The top-to-bottom gradient is applied only when the two half colours differ.
					// Per-language scales are hudHalfScale at indexes 0, 1 and 4, and 0.6 at the
					// other five.
					if (fontHudHalfColourTop != fontHudHalfColourBottom)
					{
						hudHalf.SetTextColourTopBottom(fontHudHalfColourTop, fontHudHalfColourBottom);
					}
					hudHalf.SetLanguageScale(0, hudHalfScale);
					hudHalf.SetLanguageScale(1, hudHalfScale);
					hudHalf.SetLanguageScale(2, 0.6f);
					hudHalf.SetLanguageScale(3, 0.6f);
					hudHalf.SetLanguageScale(4, hudHalfScale);
					hudHalf.SetLanguageScale(5, 0.6f);
					hudHalf.SetLanguageScale(6, 0.6f);
					hudHalf.SetLanguageScale(7, 0.6f);
				}
				if (hudGoalBg != null && hudGoalBg.animaManager != null)
				{
					hudGoalBg.animaManager.SetAnimation("goal_bg1");
				}
				if (hudGoal != null)
				{
					// hudGoal is scaled 1 for each language index except 4, which gets 0.9.
					hudGoal.SetLanguageScale(0, 1f);
					hudGoal.SetLanguageScale(1, 1f);
					hudGoal.SetLanguageScale(2, 1f);
					hudGoal.SetLanguageScale(3, 1f);
					hudGoal.SetLanguageScale(4, 0.9f);
					hudGoal.SetLanguageScale(5, 1f);
					hudGoal.SetLanguageScale(6, 1f);
					hudGoal.SetLanguageScale(7, 1f);
				}
				// The half-time and full-time labels start empty and are both scaled by
				// halfTimeScale.
				hudHalfTime = hud.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, false, true, fontMain);
				if (hudHalfTime != null)
				{
					hudHalfTime.SetTextScale(halfTimeScale);
				}
				hudFullTime = hud.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, false, true, fontMain);
				if (hudFullTime != null)
				{
					hudFullTime.SetTextScale(halfTimeScale);
				}
				hud.SetupHudLayout();
			}
			// All three pause menus are torn down first, whatever the match type. pauseMenu and
			// pauseMenu2 are then rebuilt only for non-spectate matches, and pauseMenuSpectate
			// only for spectate ones. The pause menus not rebuilt stay null, and none is made when
			// mainGame is null.
			if (pauseMenu != null)
			{
				RemoveMenu(pauseMenu);
				pauseMenu.CleanUp();
				pauseMenu = null;
			}
			if (mainGame != null && !mainGame.IsSpectateMatch)
			{
				pauseMenu = AddMenu("pauseMenu", commonAnimaManager, true, Color.white, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, pauseMenuSortDepth);
				if (pauseMenu != null)
				{
					pauseMenu.isPauseMenu = true;
					pauseMenu.restoreLastControlFocus = true;
					pauseMenu.AddImage9x9(new Rect(0f, 0f, 10f, 10f), true, dialogBg9x9AnimaName, imageTypes.image9x9_msgBoxBg);
					// This reassigns optionsMenu2TeamFormationSpinner, optionsMenu2TeamFormation
					// and optionsMenu2TeamDirection, so after this group they refer to pause
					// controls rather than to optionsMenu2's. There are four icons: the field, the
					// human formation, the opponent formation tinted aiFormationColour and
					// mirrored, and the arrow. Both formation frames start at 0.
					optionsMenu2TeamFormationSpinner = pauseMenu.AddMiddleSpinner("FORMATION", string.Empty, false, true, true, new controlCallback(mainGame.callbackOptionsMenu2TeamFormationDecrease), new controlCallback(mainGame.callbackOptionsMenu2TeamFormationIncrease), fontMain);
					if (optionsMenu2TeamFormationSpinner != null)
					{
						optionsMenu2TeamFormationSpinner.icons = new GBImage[4];
						int iconIndex = 0;
						optionsMenu2TeamFormationSpinner.icons[iconIndex] = pauseMenu.AddImage(new Rect(0f, 0f, 10f, 10f), true);
						if (optionsMenu2TeamFormationSpinner.icons[iconIndex] != null && optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager != null)
						{
							optionsMenu2TeamFormationSpinner.icons[iconIndex].imageType = imageTypes.middle;
							optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager.SetAnimation("formation_field", 0);
						}
						iconIndex++;
						optionsMenu2TeamFormationSpinner.icons[iconIndex] = pauseMenu.AddImage(new Rect(0f, 0f, 10f, 10f), true);
						optionsMenu2TeamFormation = optionsMenu2TeamFormationSpinner.icons[iconIndex];
						if (optionsMenu2TeamFormationSpinner.icons[iconIndex] != null && optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager != null)
						{
							optionsMenu2TeamFormationSpinner.icons[iconIndex].imageType = imageTypes.middle;
							optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager.SetAnimation("formation", 0);
							optionsMenu2TeamFormationSpinner.icons[iconIndex].Colour = humanFormationColour;
						}
						iconIndex++;
						optionsMenu2TeamFormationSpinner.icons[iconIndex] = pauseMenu.AddImage(new Rect(0f, 0f, 10f, 10f), true);
						optionsMenu2OpponentFormation = optionsMenu2TeamFormationSpinner.icons[iconIndex];
						if (optionsMenu2TeamFormationSpinner.icons[iconIndex] != null && optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager != null)
						{
							optionsMenu2TeamFormationSpinner.icons[iconIndex].imageType = imageTypes.middle;
							optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager.SetAnimation("formation", 0);
							optionsMenu2TeamFormationSpinner.icons[iconIndex].Colour = aiFormationColour;
							optionsMenu2TeamFormationSpinner.icons[iconIndex].flipH = true;
						}
						iconIndex++;
						optionsMenu2TeamFormationSpinner.icons[iconIndex] = pauseMenu.AddImage(new Rect(0f, 0f, 10f, 10f), true);
						optionsMenu2TeamDirection = optionsMenu2TeamFormationSpinner.icons[iconIndex];
						if (optionsMenu2TeamFormationSpinner.icons[iconIndex] != null && optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager != null)
						{
							optionsMenu2TeamFormationSpinner.icons[iconIndex].imageType = imageTypes.middle;
							optionsMenu2TeamFormationSpinner.icons[iconIndex].animaManager.SetAnimation("formation_arrow", 0);
						}
						if (optionsMenu2TeamFormationSpinner.decreaseButton != null)
						{
							int keyIndex = 0;
							optionsMenu2TeamFormationSpinner.decreaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
						}
						if (optionsMenu2TeamFormationSpinner.increaseButton != null)
						{
							int keyIndex = 0;
							optionsMenu2TeamFormationSpinner.increaseButton.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
						}
						// The formation spinner links to Back1 before it and to ControlScheme
						// after it; the helper call below receives the pause ids for the
						// control-scheme block.
						optionsMenu2TeamFormationSpinner.SetCursorData(guiIdPauseFormation, guiIdPauseBack1, guiIdPauseControlScheme, -1, -1);
					}
					CreateControlSchemeControls(pauseMenu, guiIdPauseControlScheme, guiIdPauseFormation, guiIdPauseControls1, guiIdPauseFormation, guiIdPauseRestart, guiIdPauseControls1, guiIdPauseControlScheme, guiIdPauseRestart, guiIdPauseBack1, guiIdPauseNext1, guiIdPauseControls1, guiIdPauseControlScheme, guiIdPauseRestart);
					// Restart and quit clear clickSfx. Restart's alternative links replace
					// Controls1 with ControlScheme and Quit stays, with -1 for the last two.
					GBButton button = pauseMenu.AddMiddleButton(null, "RESTART", false, true, true, new controlCallback(mainGame.callbackPauseMenuRestart), fontMain);
					if (button != null)
					{
						button.clickSfx = null;
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(guiIdPauseRestart, guiIdPauseControls1, guiIdPauseQuit, guiIdPauseBack1, guiIdPauseNext1);
						button.SetAlternativeCursorData(guiIdPauseControlScheme, guiIdPauseQuit, -1, -1);
					}
					button = pauseMenu.AddMiddleButton(null, "QUIT", false, true, true, new controlCallback(mainGame.callbackPauseMenuQuit), fontMain);
					if (button != null)
					{
						button.clickSfx = null;
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(guiIdPauseQuit, guiIdPauseRestart, guiIdPauseNext1, guiIdPauseBack1, guiIdPauseNext1);
					}
					// Back takes escape in slot 0, start in slot 1 and action in slot 2, the same
					// keys as the title splash but with action set to true.
					button = pauseMenu.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackPauseMenuBack));
					if (button != null)
					{
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.start, false);
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(guiIdPauseBack1, guiIdPauseNext1, guiIdPauseFormation, guiIdPauseNext1, guiIdPauseQuit);
					}
					button = pauseMenu.AddBottomRightButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackPauseMenu1Next));
					if (button != null)
					{
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(guiIdPauseNext1, guiIdPauseQuit, guiIdPauseBack1, guiIdPauseQuit, guiIdPauseBack1);
					}
					pauseMenu.SetupLayout();
				}
			}
			if (pauseMenu2 != null)
			{
				RemoveMenu(pauseMenu2);
				pauseMenu2.CleanUp();
				pauseMenu2 = null;
			}
			if (mainGame != null && !mainGame.IsSpectateMatch)
			{
				// pauseMenu2 sets isPauseMenu2 as well as isPauseMenu. Its sliders are written
				// into optionsMenu2SfxVolumeSlider and optionsMenu2MusicVolumeSlider, replacing
				// the options page's sliders in those fields.
				pauseMenu2 = AddMenu("pauseMenu2", commonAnimaManager, true, Color.white, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, pauseMenuSortDepth);
				if (pauseMenu2 != null)
				{
					pauseMenu2.isPauseMenu = true;
					pauseMenu2.isPauseMenu2 = true;
					pauseMenu2.restoreLastControlFocus = true;
					pauseMenu2.AddImage9x9(new Rect(0f, 0f, 10f, 10f), true, dialogBg9x9AnimaName, imageTypes.image9x9_msgBoxBg);
					optionsMenu2SfxVolumeSlider = pauseMenu2.AddMiddleSlider("EFFECTS_VOLUME", 0.5f, minSliderVolume, maxSliderVolume, true, true, new controlCallback(mainGame.callbackOptionsMenu2SfxVolume), fontMain);
					if (optionsMenu2SfxVolumeSlider != null)
					{
						if (optionsMenu2SfxVolumeSlider.heading != null)
						{
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(0, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(1, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(2, sliderHeadingScaleSfxVolumeGerman);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(3, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(4, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(5, sliderHeadingScaleSfxVolumePortuguese);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(6, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(7, 0.65f);
						}
						int keyIndex = 0;
						optionsMenu2SfxVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
						optionsMenu2SfxVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
						optionsMenu2SfxVolumeSlider.SetCursorData(guiIdPauseEffects, guiIdPauseBack2, guiIdPauseMusic, -1, -1);
					}
					optionsMenu2MusicVolumeSlider = pauseMenu2.AddMiddleSlider("MUSIC_VOLUME", 0.5f, minSliderVolume, maxSliderVolume, true, true, new controlCallback(mainGame.callbackOptionsMenu2MusicVolume), fontMain);
					if (optionsMenu2MusicVolumeSlider != null)
					{
						int keyIndex = 0;
						optionsMenu2MusicVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
						optionsMenu2MusicVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
						optionsMenu2MusicVolumeSlider.SetCursorData(guiIdPauseMusic, guiIdPauseEffects, guiIdPauseBack2, -1, -1);
					}
					GBButton button = pauseMenu2.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackPauseMenu2Back));
					if (button != null)
					{
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.start, false);
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						// The back button answers escape, start and action. Effects, Music and
						// Back2 link in a ring.
						button.SetCursorData(guiIdPauseBack2, guiIdPauseMusic, guiIdPauseEffects, guiIdPauseMusic, guiIdPauseMusic);
					}
					pauseMenu2.SetupLayout();
				}
			}
			if (pauseMenuSpectate != null)
			{
				RemoveMenu(pauseMenuSpectate);
				pauseMenuSpectate.CleanUp();
				pauseMenuSpectate = null;
			}
			if (mainGame != null && mainGame.IsSpectateMatch)
			{
				// The spectate pause menu has volume sliders plus restart and quit, but no
				// formation spinner. optionsMenu2TeamFormationSpinner therefore keeps whatever
				// value it held before this group. The cursor ring is Back1, Effects, Music,
				// Restart, Quit and back to Back1.
				pauseMenuSpectate = AddMenu("pauseMenuSpectate", commonAnimaManager, true, Color.white, null, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, pauseMenuSpectateSortDepth);
				if (pauseMenuSpectate != null)
				{
					pauseMenuSpectate.isPauseMenu = true;
					pauseMenuSpectate.restoreLastControlFocus = true;
					pauseMenuSpectate.AddImage9x9(new Rect(0f, 0f, 10f, 10f), true, dialogBg9x9AnimaName, imageTypes.image9x9_msgBoxBg);
					optionsMenu2SfxVolumeSlider = pauseMenuSpectate.AddMiddleSlider("EFFECTS_VOLUME", 0.5f, minSliderVolume, maxSliderVolume, true, true, new controlCallback(mainGame.callbackOptionsMenu2SfxVolume), fontMain);
					if (optionsMenu2SfxVolumeSlider != null)
					{
						if (optionsMenu2SfxVolumeSlider.heading != null)
						{
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(0, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(1, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(2, sliderHeadingScaleSfxVolumeGerman);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(3, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(4, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(5, sliderHeadingScaleSfxVolumePortuguese);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(6, 0.65f);
							optionsMenu2SfxVolumeSlider.heading.SetLanguageScale(7, 0.65f);
						}
						int keyIndex = 0;
						optionsMenu2SfxVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
						optionsMenu2SfxVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
						optionsMenu2SfxVolumeSlider.SetCursorData(guiIdPauseSpectateEffects, guiIdPauseSpectateBack1, guiIdPauseSpectateMusic, -1, -1);
					}
					optionsMenu2MusicVolumeSlider = pauseMenuSpectate.AddMiddleSlider("MUSIC_VOLUME", 0.5f, minSliderVolume, maxSliderVolume, true, true, new controlCallback(mainGame.callbackOptionsMenu2MusicVolume), fontMain);
					if (optionsMenu2MusicVolumeSlider != null)
					{
						int keyIndex = 0;
						optionsMenu2MusicVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.left, true);
						optionsMenu2MusicVolumeSlider.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.right, true);
						optionsMenu2MusicVolumeSlider.SetCursorData(guiIdPauseSpectateMusic, guiIdPauseSpectateEffects, guiIdPauseSpectateRestart, -1, -1);
					}
					GBButton button = pauseMenuSpectate.AddMiddleButton(null, "RESTART", false, true, true, new controlCallback(mainGame.callbackPauseMenuRestart), fontMain);
					if (button != null)
					{
						button.clickSfx = null;
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(guiIdPauseSpectateRestart, guiIdPauseSpectateMusic, guiIdPauseSpectateQuit, guiIdPauseSpectateBack1, guiIdPauseSpectateBack1);
					}
					button = pauseMenuSpectate.AddMiddleButton(null, "QUIT", false, true, true, new controlCallback(mainGame.callbackPauseMenuQuit), fontMain);
					if (button != null)
					{
						button.clickSfx = null;
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(guiIdPauseSpectateQuit, guiIdPauseSpectateRestart, guiIdPauseSpectateBack1, guiIdPauseSpectateBack1, guiIdPauseSpectateBack1);
					}
					button = pauseMenuSpectate.AddBottomLeftButton(bottomButtonTypes.arrow, true, true, new controlCallback(mainGame.callbackPauseMenuBack));
					if (button != null)
					{
						int keyIndex = 0;
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.escape, false);
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.start, false);
						button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
						button.SetCursorData(guiIdPauseSpectateBack1, guiIdPauseSpectateQuit, guiIdPauseSpectateEffects, guiIdPauseSpectateQuit, guiIdPauseSpectateQuit);
					}
					pauseMenuSpectate.SetupLayout();
				}
			}
			if (matchResultsScreen != null)
			{
				RemoveMenu(matchResultsScreen);
				matchResultsScreen.CleanUp();
				matchResultsScreen = null;
			}
			// Results screen. The heading and sub-heading both start with the key RESULTS, and the
			// sub-heading pulses with 1.5, 0.2 and 0.9. Both scores start empty at
			// resultsScoreScale, and the trophy starts at frame 0.
			matchResultsScreen = AddMenu("matchResultsScreen", commonAnimaManager, false, matchResultsBgColour, backgroundMenu, spriteManagerPrefab, spriteMaterialPrefab, 1, spriteGameObjectPrefab, matchResultsScreenSortDepth);
			if (matchResultsScreen != null)
			{
				GBLabel label = matchResultsScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), "RESULTS", true, false, fontMain);
				if (label != null)
				{
					label.labelType = labelTypes.menuHeading;
					label.SetTextAnchor(TextAnchor.UpperCenter);
					label.SetTextScale(menuHeadingScale);
					label.SetTextColourMode(spriteColourModes.selfSingleColour);
				}
				resultsSubHeading = matchResultsScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), "RESULTS", true, false, fontMain);
				if (resultsSubHeading != null)
				{
					resultsSubHeading.labelType = labelTypes.menuSubHeading;
					resultsSubHeading.SetTextAnchor(TextAnchor.UpperCenter);
					resultsSubHeading.SetTextScale(1f);
					resultsSubHeading.PulseAlpha(1.5f, 0.2f, 0.9f);
				}
				resultsScoreLeft = matchResultsScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, true, false, fontMain);
				if (resultsScoreLeft != null)
				{
					resultsScoreLeft.labelType = labelTypes.resultsScoreLeft;
					resultsScoreLeft.SetTextAnchor(TextAnchor.UpperCenter);
					resultsScoreLeft.SetTextScale(resultsScoreScale);
				}
				resultsScoreRight = matchResultsScreen.AddLabel(new Rect(0f, 0f, 10f, 10f), string.Empty, true, false, fontMain);
				if (resultsScoreRight != null)
				{
					resultsScoreRight.labelType = labelTypes.resultsScoreRight;
					resultsScoreRight.SetTextAnchor(TextAnchor.UpperCenter);
					resultsScoreRight.SetTextScale(resultsScoreScale);
				}
				resultsTrophy = matchResultsScreen.AddImage(new Rect(0f, 0f, 10f, 10f), true);
				if (resultsTrophy != null && resultsTrophy.animaManager != null)
				{
					resultsTrophy.imageType = imageTypes.resultsTrophy;
					resultsTrophy.animaManager.SetAnimation("trophy1", 0);
				}
				// The play-again and menu buttons are scaled to 0.7, answer action, and link only
				// to each other.
				GBButton button = matchResultsScreen.AddButton(new Rect(0f, 0f, 10f, 10f), "PLAY_AGAIN", true, true, new controlCallback(mainGame.callbackMatchResultsPlayAgain), fontMain);
				if (button != null)
				{
					button.buttonType = buttonTypes.leftResults;
					button.SetTextScale(0.7f);
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdResultsPlay, guiIdResultsMenu, guiIdResultsMenu, guiIdResultsMenu, guiIdResultsMenu);
				}
				button = matchResultsScreen.AddButton(new Rect(0f, 0f, 10f, 10f), "MENU", true, true, new controlCallback(mainGame.callbackMatchResultsMenu), fontMain);
				if (button != null)
				{
					button.buttonType = buttonTypes.rightResults;
					button.SetTextScale(0.7f);
					int keyIndex = 0;
					button.SetKeyPressCode(keyIndex++, GBInputKey.keyCodes.action, true);
					button.SetCursorData(guiIdResultsMenu, guiIdResultsPlay, guiIdResultsPlay, guiIdResultsPlay, guiIdResultsPlay);
				}
				matchResultsScreen.SetupLayout();
			}
			// Second UpdateOptionsMenu call, made after the pause menus have taken over the shared
			// formation and volume fields.
			mainGame.UpdateOptionsMenu();
			break;
		}
		// Runs after every group, including those with no case, once that group's labels exist.
		UpdateDynamicLanguageStrings();
	}
}
