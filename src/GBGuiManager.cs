using System.Collections;
using UnityEngine;


/// <summary>
/// A interface between the user's touch input and the games menu system
/// </summary>
public partial class GBGuiManager
{															
   /// <summary>
   /// Public count of renders a screen must complete before a change is allowed; kept at 2 so at
   /// least two frames are drawn before switching.
   /// </summary>
   public const int minRenderCountBeforeChange = 2;

	// gui control ids - main menu
	const int guiIdMainPlay = 0;
	/// <summary>
	/// Main menu ids run 0 to 6, and each menu group has its own hundred block, so ids must stay
	/// unique across every menu that can be on screen together.
	/// </summary>
	const int guiIdMainSpectate = 1;
	const int guiIdMainOptions = 2;
	const int guiIdMainHelp = 3;
	const int guiIdMainAbout = 4;
	const int guiIdMainQuit = 5;
	const int guiIdMainLanguages = 6;

	// gui control ids - about menu
	const int guiIdAboutBack1 = 100;
	/// <summary>
	/// About ids use 100 and 110, leaving room for more controls on the first about page.
	/// </summary>
	const int guiIdAboutNext1 = 101;
	const int guiIdAboutBack2 = 110;

	// gui control ids - help menu
	const int guiIdHelpBack1 = 200;
	const int guiIdHelpNext1 = 201;
	const int guiIdHelpBack2 = 202;
	const int guiIdHelpNext2 = 203;
	const int guiIdHelpBack3 = 204;

	// gui control ids - language menu
	const int guiIdLanguageSpinner1 = 300;
	const int guiIdLanguageBack1 = 301;

	// gui control ids - options menu
	const int guiIdOptionsDifficulty = 400;
	const int guiIdOptionsMatchTime = 401;
	const int guiIdOptionsGameSpeed = 402;
	const int guiIdOptionsControlScheme = 403;
	const int guiIdOptionsControls1 = 404;
	const int guiIdOptionsBack1 = 405;
	const int guiIdOptionsNext1 = 406;
	/// <summary>
	/// Options page two starts at 420, separate from page one's 400 to 406, so controls on both
	/// pages can be told apart by id alone.
	/// </summary>
	const int guiIdOptionsFormation = 420;
	const int guiIdOptionsBall = 421;
	const int guiIdOptionsField = 422;
	const int guiIdOptionsEffects = 423;
	const int guiIdOptionsMusic = 424;
	const int guiIdOptionsBack2 = 425;

	// gui control ids - results screen
	const int guiIdResultsPlay = 500;
	const int guiIdResultsMenu = 501;

	// gui control ids - team select screen
	const int guiIdTeamTeams = 600;
	const int guiIdTeamBack1 = 601;
	const int guiIdTeamNext1 = 602;

	// gui control ids - pause menu
	const int guiIdPauseFormation = 700;
	const int guiIdPauseControlScheme = 701;
	const int guiIdPauseControls1 = 702;
	const int guiIdPauseRestart = 703;
	const int guiIdPauseQuit = 704;
	const int guiIdPauseBack1 = 705;
	const int guiIdPauseNext1 = 706;
	const int guiIdPauseEffects = 707;
	const int guiIdPauseMusic = 708;
	const int guiIdPauseBack2 = 709;

	// gui control ids - pause spectate menu
	const int guiIdPauseSpectateEffects = 800;
	const int guiIdPauseSpectateMusic = 801;
	const int guiIdPauseSpectateRestart = 802;
	const int guiIdPauseSpectateQuit = 803;
	const int guiIdPauseSpectateBack1 = 804;

	// gui control ids - message box
	const int guiIdMsgBoxLeft = 900;
	const int guiIdMsgBoxRight = 901;

	// key input
	const int maxInputKeys = 7;											// number of input keys watched
	const int maxKeyPressCodes = 3;										// number of key codes per input key
	/// <summary>
	/// A held key repeats every 0.3 seconds; the first repeat waits twice as long, 0.6 seconds, so
	/// a short press does not fire twice.
	/// </summary>
	const float maxPressKeyTime = 0.3f;									// repeat time for a held key
	const float maxPressKeyTimeFirstTimeScale = 2f;						// scale of the repeat time for the first repeat
	/// <summary>
	/// The stick must pass 0.7 of its range on an axis before it counts as a press.
	/// </summary>
	const float joystickDeadZone = 0.7f;								// joystick dead zone

	// menu transitions
	const bool enableMenuTransitions = true;
	const float menuInTransitionTimeMax = 0.4f;							// time for a menu to transition in
	const float menuOutTransitionTimeMax = 0.3f;						// time for a menu to transition out

	// sliders
	const float minSliderVolume = -0.001f;
	const float maxSliderVolume = 1.001f;

	// button frames
	const int buttonNormalFrameIndex = 0;
	const int buttonActiveFrameIndex = 1;
	const int buttonHighlightFrameIndex = 2;
	/// <summary>
	/// A pressed button shows its active frame for 0.1 seconds.
	/// </summary>
	const float buttonActiveTime = 0.1f;								// time a button shows as active
	
	
	/// <summary>
	/// Public so other classes can time the title's tap to continue fade, which takes 0.3 seconds.
	/// </summary>
	public const float titleContinueTextFadeInTime = 0.3f;         // time for Text alpha to fade In

	
	// goal bg animation
	public const float goalBgAnimateTimeMax = 0.4f;                   // animate time in seconds from start to mid and midd to end
	

	
	/// <summary>
	/// The layout is designed for a 320 pixel tall screen. The base sizes below are in those units,
	/// so on a 640 pixel screen each value is doubled.
	/// </summary>
	const float screenBaseHeight = 320;									// the standard screen height
	
	/// <summary>
	/// Font line heights are given at the 320 base height and get scaled like the other base sizes.
	/// </summary>
	const float fontMainLineHeight = 22;								// font size on the menus - set to base size
	const float fontHudLineHeight = 27;								// font size on the hud - set to base size
	const float fontGoalLineHeight = 50;								// font size for goal message - set to base size
	/// <summary>
	/// The loading screen uses 1.4 times the normal font size, so a 22 line height becomes 30.8 at
	/// base height.
	/// </summary>
	const float fontLoadingScale = 1.4f;								// extra font scale size for the loading screen

    // menu stuff
	const float baseMenuMinButtonSize = 44;								// size of the small menu button (the resize only affects the x)
	const float baseMenuMiddleButtonWidth = 240;						// width of the middle men buttons
	const float baseMenuMiddleButtonHeight = 44;						// height of the middle men buttons
	const float baseMenuButtonSpace = 20;								// the space between buttons
	const float baseMenuMiddleButtonVerticalBorder = 20;				// y start position of the middle buttons
	const float baseMenuBorder = 10;                                    // border from the edge to the buttons
    /// <summary>
    /// At a fraction of a unit, so the bottom buttons line up with the scaled graphics.
    /// </summary>
    const float baseMenuBottomSideButtonSize = 46.67f;                  // size of the bottom buttons
    const float baseMenuBottomLanguageSideButtonWidth = 70.0f;          // width of the bottom languages button
    const float baseMenuFullScreenLabelBorder = 20;                     // border between edge of screen and full screen message labels
	
	// menu cursor
	const float baseCursorSize = 53.333f;								// size of the menu cursor (x width then half size of the y's)
	/// <summary>
	/// Cursor offsets are measured from the middle of the button they point at, so changing a
	/// button size also moves the cursor against it.
	/// </summary>
	const float baseCursorPosMidButtonX = -42.5f;						// offset for cursor and middle of middle button x
	const float baseCursorPosMidButtonY = -4.1667f;						// offset for cursor and middle of middle button y
	const float baseCursorPosBottomLeftButtonX = 35;					// offset for cursor and middle of bottom left button x
	const float baseCursorPosBottomLeftButtonY = -4.1667f;				// offset for cursor and middle of bottom left button y
	const float baseCursorPosBottomLanguageButtonX = 58.75f;			// offset for cursor and middle of bottom language button x
	const float baseCursorPosBottomLanguageButtonY = -4.1667f;			// offset for cursor and middle of bottom language button y
	const float baseCursorPosBottomRightButtonX = -41.667f;					// offset for cursor and middle of bottom right button x
	const float baseCursorPosBottomRightButtonY = -4.1667f;				// offset for cursor and middle of bottom right button y
	const float baseCursorPosMsgBoxLeftButtonX = -42.5f;				// offset for cursor and middle of message box left button x
	const float baseCursorPosMsgBoxLeftButtonY = -4.1667f;				// offset for cursor and middle of message box left button y
	const float baseCursorPosMsgBoxRightButtonX = 109.1667f;			// offset for cursor and middle of message box right button x
	const float baseCursorPosMsgBoxRightButtonY = -4.1667f;				// offset for cursor and middle of message box right button y
	const float baseCursorPosSpinnerX = -47.08333f;						// offset for cursor and middle of spinner button x
	const float baseCursorPosSpinnerY = -8.333f;						// offset for cursor and middle of spinner button y
	const float baseCursorPosSliderX = -47.08333f;						// offset for cursor and middle of slider x
	const float baseCursorPosSliderY = -6.25f;							// offset for cursor and middle of slider y
	const float baseCursorPosTeamSelectX = -212.5f;						// offset for cursor and middle of team selection x
	const float baseCursorPosTeamSelectY = -7.5f;						// offset for cursor and middle of team selection y
	const float baseCursorPosResultsLeftButtonX = -38.75f;				// offset for cursor and middle of results left button x
	const float baseCursorPosResultsLeftButtonY = -4.1667f;				// offset for cursor and middle of results left button y
	
	// message box
	const int maxMsgBoxLabels = 12;										// number of labels in the message box
	const float baseMenuMsgBoxWidth = 310;								// width of the message box
	const float baseMenuMsgBoxHeight = 250;								// height of the message box
	const float baseMenuMsgBoxBorder = 20;								// border between message box and buttons
    /// <summary>
    /// Used when the pause menu has a 9x9 background; the 200 height below is used when it has
    /// none.
    /// </summary>
    const float basePauseMenuHeight = 310;                              // height of pause menu with a 9x9 background
    const float basePauseMenuHeight2 = 200;                             // height of pause menu with no background

    /// <summary>
    /// This value depends on screen height, not width, so it follows the height scale.
    /// </summary>
    const float baseResultButtonOffsetY = 70.0f;                        // offset for x left button (relies on screen height)
    const float baseResultButtonTextOffsetY = -2;                       // offset for result menu button text (relies on screen height)
    const float baseResultButtonWidth = 164.0f;                         // width of result menu left button
	const float baseMsgBoxButtonTextOffsetY = -2;                       // offset for msgbox buttons
    
	/// <summary>
	/// These sizes already include the button background, so they are a little larger than the
	/// plain middle button sizes of 240 by 44.
	/// </summary>
	const float baseMiddleButtonNewWidth = 241;							// width of the buttons with the buttons background
	const float baseMiddleButtonNewHeight = 53;							// height of the buttons with the buttons background
	const float baseMiddleButtonOffsetY = -8;						    // offset for middle buttons movement on y
    
	const float baseMiddleHolderWidth = 250;							// width of the middle holder background
	const float baseMiddleHolderHeight = 58.333f;						// height of the middle holder background
	const float baseMiddleHolderOffsetX = -5;							// offset of the middle holder background from buttons left x
	const float baseMiddleHolderOffsetY = -7.91666f;					// offset of the middle holder background from buttons top y
    
	const float baseSpinnerButtonSize = 55.41667f;						// size of a spinner button
	/// <summary>
	/// Raises spinner buttons by 6 units so they sit on the underline.
	/// </summary>
	const float baseSpinnerButtonOffsetY = -6;							// offset button y to account for fact that button match up with underline	
    
	const float baseMiddleHeadingOffsetY = 3.333f;						// offset for middle heading movement on y
	const float baseMiddleTextOffsetY = 7.91667f;						// offset for middle messages movement on y
	const float baseMiddleButtonTextOffsetY = -2.5f;					// offset for middle buttons movement on y
	const float baseTapToContinueOffsetY = 30.0f;                       // offset for tap to continue on messages and help screens
    
	const float baseMenuMiddleIconWidth = 114.1667f;					// width of small menu icon image
	const float baseMenuMiddleIconHeight = 33.334f;						// height of small meun icon image
	const float baseMenuMiddleIconTopBorder = 14.1667f;					// border between top of middle button and icon
    
	const float baseMenuMiddleSliderBarWidth = 201.667f;				// width of the slider bar
	const float baseMenuMiddleSliderBarHeight = 10.41667f;				// height of the slider bar
	const float baseMenuMiddleSliderKnobSize = 35;						// diameter of the slider bar knob
	const float baseMenuMiddleSliderOffetY = 8.75f;						// height offset of the slider bar
	/// <summary>
	/// Dragging is allowed over 224.17 units, wider than the 201.67 unit bar, so the knob can be
	/// grabbed at either end.
	/// </summary>
	const float baseSliderDragWidth = 224.1667f;						// total width to allow dragging

    
					
	const float baseMenuSubHeadingOffsetY = 50f;						// offset the teams selection heading

    // Team selection screen and results screen team logos
	const float baseTeamSelectGroupLogoSize = 44.0f;                    // size of the logo in group format
	const float baseTeamSelectGroupLogoSpace = 15.0f;                   // space between logos
	const float baseTeamSelectGroupLogoOffsetX = -140.0f;               // x Offset from the center of the screen
	const float baseTeamSelectGroupLogoOffsetY = -103.0f;               // y Offset from the Top of the screen
	const float baseTeamSelectHighlightOffsetX = -7.375f;				// offset of the highlight from the edge of the logo
	const float baseTeamSelectHighlightOffsetY = -10.5f;				// offset of the highlight from the top of the logo

	// spectate team selection
	const float baseTeamSelectYouOffsetY = -21f;						// offset for the You/CPU choice text position (bottom of choice)    
	/// <summary>
	/// Cpu is placed 1.5 units above You, relative to You, not to the screen.
	/// </summary>
	const float baseTeamSelectCpuOffsetY = -1.5f;						// relative offset from You to Cpu

    // team selection icons
	const float baseTeamSelectIconsHolderOffsetX = -175.0f;             // x offset from the center of the screen
	const float baseTeamSelectIconsHolderOffsetY = -108.75f;            // y offset from the top of the screen
    const float baseTeamSelectIconsHolderWidth = 98.0f;                 // the width of the holder graphic
    const float baseTeamSelectIconsHolderHeight = 59.0f;                // the height of the holder graphic
	const float baseTeamScrollButtonOffsetX = -175.41667f;				// x offset from the center of the screen
	const float baseTeamScrollButtonOffsetY = -108.333f;				// y offset from the top of the screen

    // team selection screen
	const float baseTeamSelectMugShotSize = 128.0f;                     // the size of the mugshot image
	const float baseTeamSelectMugShotOffsetX1 = -159.0f;                // left mugshot x offset from center
	const float baseTeamSelectMugShotOffsetX2 = 31.0f;                  // right mugshot x offset from center
	const float baseTeamSelectMugShotOffsetY = -43.0f;                  // common mugshot y offset from center
    const float baseTeamSelectVsWidth = 96.0f;                          // width of the VS image
    const float baseTeamSelectVsHeight = 50.0f;                         // height of the VS image
    const float baseTeamSelectVsOffsetX = -48.0f;                       // x offset of the VS image from center
    const float baseTeamSelectVsOffsetY = 40.0f;                        // y offset of the VS image from center
	const float baseTeamSelectYouNameHeadingOffsetY = 77.0f;            // heading for teams select names (relies on variable screen height)
	const float baseTeamSelectNameBarOffsetX = -140.0f;					// x offset for the YOU/CPU Name backing graphic
	/// <summary>
	/// In spectate the name bar sits 96 units from the top; in two player mode it sits at 122.
	/// </summary>
	const float baseTeamSelectNameBarOffsetY1 = 96.0f;					// y offset from the top in spectate for the YOU/CPU Name backing graphic
	const float baseTeamSelectNameBarOffsetY2 = 122.0f;					// y offset from the top in two player mode for the YOU/CPU Name backing graphic
	const float baseTeamSelectNameBarHeight = 21.0f;					// the height of the backing graphic
    const float baseTeamSelectNameBarBorder = 4.0f;                     // the border from text to bar
	const float baseTeamSelectNameOffsetY = -0.5f;						// offset for YOU/CPU Name  

    // results screen
    const float baseResultsTrophyWidth = 62.08333f;                     // width of the trophy image
 	const float baseResultsTrophyHeight = 90.0f;                        // height of the trophy image
	const float baseResultsTrophyOffsetX1 = -155.0f;                    // left trophy x offset from center
	const float baseResultsTrophyOffsetX2 = 105.0f;                     // right trophy x offset from center
	const float baseResultsTrophyOffsetY = -42.0f;                      // common trophy y offset from center
    const float baseResultsTeamLogoSize = 80.0f;                        // the size of the team logo image
	const float baseResultsTeamLogoOffsetX1 = -90.0f;                   // left team logo x offset from center
	const float baseResultsTeamLogoOffsetX2 = 10.0f;                    // right team logo x offset from center
	const float baseResultsTeamLogoOffsetY = -32.0f;                    // common team logo y offset from center
	const float baseResultsScoreHeight = 20.0f;                         // height of the LeftScore and RightScore labels
	const float baseResultsScoreOffsetY = -80f;							// offset for the LeftScore and RightScore labels

    
	// hud
	const float baseMenuHudBorder = 5;									// border around the hud
	const float baseMenuHudPlayArrowWidth = 15;							// width of the hud play arrow
	const float baseMenuHudPlayArrowHeight = 20;						// height of the hud play arrow
	const float baseMenuHudScoreBarBorder = 2;							// border around score and time bars (around whole thing and the story pta)
	const float baseMenuHudScoreBarWidth = 110;							// left and right team score and play arrow backing width
	const float baseMenuHudScoreBarHeight = 20;							// left and right team score and play arrow backing height
	const float baseMenuHudLogoWidth = 24;								// width of the hud logos
	const float baseMenuHudLogoHeight = 16;								// height of the hud logos
	const float baseMenuHudScoreWidth = 58;								// width of the hud score
	const float baseMenuHudScoreHeight = 16;							// height of the hud score
	const float baseMenuHudScoreOffsetY = -0.5f;						// offset for colon on the score
	const float baseMenuHudTimeWidth = 49;								// width of the hud time
	const float baseMenuHudTimeHeight = 16;								// height of the hud time
	const float baseMenuHudHalfWidth = 40;								// width of the hud half
	const float baseMenuHudHalfHeight = 16;								// height of the hud half
	const float baseMenuHudHalfOffsetX = 15;							// x offset of the hud half
	const float baseMenuHudHalfOffsetY = 0;								// y offset of the hud half
	const float baseMenuHudPauseOffsetY = 0.5f;							// offset for colon on the hud pause
	const float baseMenuHudPauseWidth = 19;								// width of the hud pause
	const float baseMenuHudPauseHeight = 19;							// height of the hud pause
	
	// goal background
    const float baseHudGoalBgOffsetRightX = -180f;                       // The x offset of background from screen center (right goal) - Off screen
    const float baseHudGoalBgOffsetLeftX = -102.143f;                    // The x offset of background from screen center (left goal) - Off screen
    const float baseHudGoalBgOffsetY = -41f;                             // background y offset from screen center
    const float baseHudGoalBgWidth = 282.143f;                           // width of background
    const float baseHudGoaBglHeight = 83.333f;                           // height of background
	const float baseHudHalfTimeBgOffsetY = -38;							// y offset of the half time background
	const float baseHudHalfTimeBgHeight = 80;							// height of the half time background

	// pass arrow
	const float baseHudArrowPassSize = 42;								// hud pass arrow size

	// mini menu screen
	const float baseHelp1AdjustFullScreenLabelY = 0;					// offset for help full screen label pos
	const float baseHelp2AdjustFullScreenLabelY = 10;					// offset for help full screen label pos
	const float baseHelp3AdjustFullScreenLabelY = 10;					// offset for help full screen label pos
	const float baseAboutAdjustFullScreenLabelY = 19;					// offset for about full screen label pos
	const float baseAboutRoleOffsetY = -2;								// offset for role
	const float baseAboutVersionOffsetY = 45;							// offset for version
	const float baseAboutCopyrightOffsetY = 59;							// offset for copyright
	const float baseFlagOffsetY = -1.667f;								// offset for flag image
    /// <summary>
    /// A key for the about version text; it is looked up, not shown as written.
    /// </summary>
    const string aboutVersionString = "ABOUT02";

    // title name graphic
    const float baseTitleNameWidth = 250f;                  // width of the Title name graphic (dependent on screen height)
    const float baseTitleNameHeight = 100f;                 // height of the Title name graphic (dependent on screen height)
	/// <summary>
	/// Depends on screen height, as the title width and height above do.
	/// </summary>
	const float baseTitleNameOffsetY = 0;                   // y offset of the title name graphic (dependent on screen height)
    const float baseTitleLiteVersionOffsetY = 67.0f;        // offset for the Lite version label on title screen
	
	// text scale values
	const float halfTimeScale = 1.6f;									// font scale for half time text
	const float hudScoreScale = 0.7f;									// font scale for hud scores
    /// <summary>
    /// Japanese score and time text is shrunk from 0.7 to 0.6 to fit the HUD bars.
    /// </summary>
    const float hudScoreScaleJapanese = 0.6f;                          // font scale for hud scores on Japanese
	const float hudTimeScale = 0.7f;									// font scale for hud time
    const float hudTimeScaleJapanese = 0.6f;                            // font scale for hud time on Japanese
	const float hudHalfScale = 0.45f;                                   // font scale for hud half
    /// <summary>
    /// The half label is 0.45 by default; these languages use 0.6 instead.
    /// </summary>
    const float hudHalfScaleGerman = 0.6f;                             // font scale for hud half on GERMAN
    const float hudHalfScaleItalian = 0.6f;                            // font scale for hud half on ITALIAN
    const float hudHalfScalePortuguese = 0.6f;                         // font scale for hud half on PORTUGUESE
    const float hudHalfScaleRussian = 0.6f;                            // font scale for hud half on RUSSIAN
    const float hudHalfScaleSpanish = 0.6f;                            // font scale for hud half on SPANISH

	const float hudGoalScale = 1.0f;									// font scale for hud goal
    const float hudGoalScaleJapanese = 0.9f;                            // font scale for hud goal on JAPANESE
	const float msgBoxLabelScale = 0.8f;								// font scale for message box labels
	const float menuHeadingScale = 1.3f;								// set heading scale to be bigger than normal
	const float helpTextScale = 0.9f;									// set menu help text scale to be smaller than normal
	const float aboutMenuScaleVersion = 0.6f;							// font scale for about version
	const float aboutMenuScaleSpaceSmall = 0.3f;						// font scale for small spaces on about menu
	const float aboutMenuScaleSpaceSmallSmall = 0.12f;					// font scale for small small spaces on about menu
	const float aboutMenuScaleName = 0.75f;								// font scale for about names
	const float aboutMenuScaleRole = 0.65f;								// font scale for about role
    const float aboutMenuScaleRoleTranslationsJapanese = 0.7f;          // font scale for role translations on Japanese
    const float teamSelectTeamNameScale = 0.8f;							// font scale for team names on team select
	const float teamSelectYouNameHeadingScale = 0.7f;					// font scale for team heading on team select
	const float teamSelectYouScale = 0.6f;								// font scale for select you on team select

	const float resultsScoreScale = 1.7f;								// font scale for results score
	
	const float resultButtonFontScale = 0.7f;							// font scale for small buttons e.g. results menu, on msgbox etc
	/// <summary>
	/// Public so the results screen can switch between the normal and the long heading scale from
	/// outside this class.
	/// </summary>
	public const float resultSubHeadingScale = 1.0f;					// font scale for using a longer text string on the results menu
	public const float resultSubHeadingLongScale = 0.8f;				// font scale for using a much longer text string e.g. promotion/relegation
	
	
	// title screen text
	const float titleSplashCopyrightScale = 0.5f;						// font scale for title copyright label
	/// <summary>
	/// Uses 0.6 on iPhone in place of the default 0.5.
	/// </summary>
	const float titleSplashCopyrightScaleiPhone = 0.6f;					// font scale for title copyright label on iPhone
	const float titleTapToContinueScale = 0.8f;							// font scale for title tap to continue label
	
	// rgb
	const float rgbMax = 255;

    // data used to setup the special spinner text labels (splitting headings, changing accelerometer layout name etc)
    const float spinnerHeadingScale = 0.65f;                                // default scale for heading
    /// <summary>
    /// GameSpeed and MatchTime headings are scaled below the 0.65 default in languages where the
    /// text is longer, so it stays within the spinner.
    /// </summary>
    const float spinnerHeadingScaleGameSpeedGerman = 0.54f;                 // scale for heading on GameSpeed in german (text is longer)
    const float spinnerHeadingScaleGameSpeedPortuguese = 0.6f;              // scale for heading on GameSpeed in portuguese (text is longer)
    const float spinnerHeadingScaleGameSpeedSpanish = 0.61f;                // scale for heading on GameSpeed in spanish (text is longer)
    const float spinnerHeadingScaleMatchTimeSpanish = 0.54f;                // scale for heading on MatchTime in spanish (text is longer)
    const float spinnerTextScale = 0.82f;                                   // Default value for Spinner labels
    /// <summary>
    /// Scales the shortened accelerometer label per language; Japanese keeps the 0.82 default.
    /// </summary>
    const float spinnerTextControlAccelerometerScale = 0.72f;               // shortened version of the accelerometer control method
    const float spinnerTextControlAccelerometerScaleGerman = 0.6f;          // shortened version of the accelerometer control method
    const float spinnerTextControlAccelerometerScaleItalian = 0.71f;        // shortened version of the accelerometer control method
    const float spinnerTextControlAccelerometerScaleJapanese = 0.82f;        // shortened version of the accelerometer control method
    const float spinnerTextControlAccelerometerScalePortuguese = 0.77f;     // shortened version of the accelerometer control method
    const float spinnerTextControlAccelerometerScaleRussian = 0.77f;        // shortened version of the accelerometer control method
    const float spinnerTextControlAccelerometerScaleSpanish = 0.77f;        // shortened version of the accelerometer control method
    const float spinnerTextControlTouchScale = 0.82f;                       // shortened version of the analog joystick control method
    const float spinnerTextControlTouchScalePortuguese = 0.77f;             // shortened version of the analog joystick control method
    const float spinnerTextControlLayoutScale = 0.82f;                      // shortened version of the control Layout method
    const float spinnerTextControlLayoutScaleEnglish = 0.8f;                // English specific
    const float spinnerTextControlLayoutScaleGerman = 0.75f;                // German specific
    const float spinnerTextControlLayoutScalePortuguese = 0.77f;            // Portuguese specific

    const float sliderHeadingScale = 0.65f;                                 // default scale for slider headings
    const float sliderHeadingScaleSfxVolumeGerman = 0.59f;                  // scale for heading on SFX Volume in german
    const float sliderHeadingScaleSfxVolumePortuguese = 0.53f;              // scale for heading on SFX Volume in portuguese
    
    const float spinnerHeadingControlLayoutScale = 0.65f;                   // scale for heading on Control Layout
    const float spinnerHeadingControlLayoutScaleSpanish = 0.48f;            // scale for heading on Control Layout in Spanish

	// font colours
	const GBGuiManager.spriteColourModes fontDefaultColourMode = GBGuiManager.spriteColourModes.DIFFUSE;	// font text colour mode
	const GBGuiManager.spriteColourModes headingColourMode = GBGuiManager.spriteColourModes.DIFFUSE;		// heading text colour mode
	const GBGuiManager.spriteColourModes spinnerHeadingColourMode = GBGuiManager.spriteColourModes.DIFFUSE;	// spinner heading text colour

	#region variables

	// pointer to main class
	MainGame mainGame;

	// pointer to the localisation class
	public GBLocalisation localisation;
	
	// draw ratio and scaling of backgrounds
	float guiDrawScale;
	
	// font pool
	ArrayList fonts;

	// cursor stuff
	GBPointer pointer;
	bool useCursor;
	GBControl cursorControl;					// Control the cursor resides in

	// animations
	GBAnimaManager commonAnimaManager;				// for common images between screens
	GBAnimaManager titleSplashAnimaManager;				// for the title splash
	GBAnimaManager backgroundMenuAnimaManager;			// for the menu backround
	GBAnimaManager ballIconsAnimaManager;				// for the ball icons in the options menu
	GBAnimaManager fieldIconsAnimaManager;				// for the field icons in the options menu
	GBAnimaManager languageIconsAnimaManager;			// for the language icons
	GBAnimaManager vsAnimaManager;					// for the VS and CPU image
	GBAnimaManager[] teamMugShotsAnimaManager;			// for the team mug shot logo images
	GBAnimaManager[] teamLogosAnimaManager;				// for the team logo images
	GBAnimaManager titleNameAnimaManager;
	
	// sprites
	LinkedSpriteManager ballIconsSpriteManager;				// for the ball icons sprite manager
	LinkedSpriteManager fieldIconsSpriteManager;				// for the field icons sprite manager
	LinkedSpriteManager languageIconsSpriteManager;			// for the language icons sprite manager
	LinkedSpriteManager vsSpriteManager;					// for the VS and CPU image sprite manager
	LinkedSpriteManager[] teamMugShotsSpriteManager;			// for the team mug shot logo image sprite manager
	LinkedSpriteManager[] teamLogosSpriteManager;			// for the mini logo image sprite manager
	LinkedSpriteManager titleNameSpriteManager;			// for the title name graphic
	
	// textures
	Texture[] teamMugShotsTexture;
	Texture[] teamLogosTexture;
	
	// fonts
	GBFont fontMain;
	GBFont fontGoal;
	GBFont fontHud;
	GBFont fontTitleCopyright;
	GBFont fontPreviewEnglish;
	GBFont fontPreviewJapanese;

	// index of z sort values
	public float fontSortDepth;
	public float hudFontSortDepth;							// sort depth for hud text

	/* menu objects */

	// sort depths
	public float loadingScreenSortDepth;
	public float titleSplashSortDepth;
	public float mainMenuSortDepth;
	public float aboutMenuSortDepth;
	public float optionsMenu1SortDepth;
	public float optionsMenu2SortDepth;
	public float helpMenuSortDepth;
	public float pauseMenuSortDepth;
	public float pauseMenuSpectateSortDepth;
	public float msgBoxSortDepth;
	public float teamSelectScreenSortDepth;
	public float matchResultsScreenSortDepth;
	public float hudSortDepth;								// sort depth for pause/scores/time bars/goal
	public float backgroundMenuSortDepth;							// sort depth for the menu backgrounds
	public float languageMenuSortDepth;							// sort depth for the language menu
	public float backgroundImagesSortDepth;							// sort depth for the menu backgrounds graphics (behind buttons)
	public float teamLogosSortDepth;							// sort depth for team logos sorting
	public float cursorMenuSortDepth;							// sort depth for the menu cursor

	// all the menu structures
	public GBMenu loadingScreen;
	public GBMenu titleSplash;
	public GBMenu mainMenu;
	public GBMenu aboutMenu;
	public GBMenu aboutMenu2;
    public GBMenu optionsMenu1;
    public GBMenu optionsMenu2;
	public GBMenu helpMenu;
	public GBMenu helpMenu2;
	public GBMenu helpMenu3;
	public GBMenu pauseMenu;
	public GBMenu pauseMenu2;
	public GBMenu pauseMenuSpectate;
	public GBMenu msgBox;
	public GBMenu teamSelectScreen;
	public GBMenu matchResultsScreen;
	public GBMenu hud;
	public GBMenu backgroundMenu;
	public GBMenu languageMenu;
	public GBMenu cursorMenu;

	/// <summary>
	/// Holds every menu created; visibleMenus below holds only the ones on screen and is the list
	/// walked each frame.
	/// </summary>
	ArrayList menus = new ArrayList();									// list of pointers for each type of menu
	ArrayList visibleMenus = new ArrayList();								// list of pointers of visible menus (for iterating through)

	// key input
	GBInputKey[] inputKeys = new GBInputKey[maxInputKeys];

	// name of graphic to use for main menus
	string dialogBg9x9AnimaName;

	// cursor
	public GBImage cursor1;
	public bool didPressKeyToTurnOnCursor;
	
	// title splash screen control
	public titleSplashStates titleSplashState;
	public GBButton titleSplashButton;
	public GBLabel titleSplashLabel;
	public GBLabel titleSplashCopyrightLabel;
	public GBImage titleNameImage;
	public GBLabel titleSplashLiteVersionLabel;
	public GBButton languageButton;
	public GBLabel aboutVersionLabel;
	public GBLabel aboutVersionLabel2;

	// control the loading of one menu over another	
	public loadingMainMenuStates loadingMainMenuState;
	public loadingMatchStates loadingMatchState;

	// team select screen control
	public int[] selectedTeam = new int[2];									// selected team for each side
	public int[] selectedTeamMugShot = new int[2];							// selected team mug shot for each side
	public int teamSelectPageIndex;											// the team page index e.g. team or group format
	public GBImage[] teamSelectLogos;										// logos on the team selection screen
	public GBImage teamSelectHighlight;										// logos on the team selection screen
	public GBImage teamSelectHighlightBoth;									// highlight on the team selection screen team team both
	/// <summary>
	/// One highlight position for each team slot on a selection page, sized to the most teams a
	/// page can hold.
	/// </summary>
	public Vector2[] teamSelectHighlightPos = new Vector2[MainGame.maxTeamsPerTeamSelectPage];
	/// <summary>
	/// The page count is the first dimension of the team order table, so adding a row there adds a
	/// page.
	/// </summary>
	public int teamSelectMaxPages = MainGame.teamSelectOrder.GetLength(0);
	public GBLabel[] teamSelectNames;										// team names on the team selection screen
	public GBLabel teamSelectYou;											// the heading
	public GBLabel teamSelectCpu;											// the heading
	public GBImage teamSelectVs;											// the heading

	// help screen control
	public GBLabel[] helpTouchLabel;
	
	// option screen spinners and buttons
	public GBSpinner optionsMenu1DifficultySpinner;
	public GBSpinner optionsMenu1MatchTimeSpinner;
	public GBSpinner optionsMenu1GameSpeedSpinner;
	public GBSpinner optionsMenu1ControlSchemeSpinner;
	public GBSpinner optionsMenu1ControlLayoutSpinner;
	public GBButton optionsMenu1CalibrateButton;
	public GBLabel[] controlScheme;
	public GBSpinner optionsMenu2TeamFormationSpinner;
	public GBSpinner optionsMenu2BallsSpinner;
	public GBSpinner optionsMenu2FieldsSpinner;
	public GBSlider optionsMenu2SfxVolumeSlider;
	public GBSlider optionsMenu2MusicVolumeSlider;
	
	// message box controls
	public GBLabel[] msgBoxLabel = new GBLabel[maxMsgBoxLabels];
	public GBButton msgBoxLeftButton;
	public GBButton msgBoxRightButton;
	public GBButton msgBoxFullScreenButton;
	/// <summary>
	/// Start and end y for the message box labels, used to place the lines between them.
	/// </summary>
	float msfBoxLabelYStart;
	float msfBoxLabelYEnd;

	// hud
	public GBImage hudScoreBar;			// backing bar for score
	public GBImage hudScorePlayArrow;		// play arrow on Guru level
	public GBLabel hudScoreLeft;
	public GBImage hudTimeBar;			// backing bar for time
	public GBLabel hudTime;
	public GBLabel hudHalf;
	public GBLabel hudGoal;
	public GBLabel hudHalfTime;			// the half time message
	public GBLabel hudFullTime;			// the full time message
	public GBButton hudPause;
	public GBImage hudPassArrow;
	public GBImage[] hudTeamLogos;
	public GBImage hudGoalBg;			// goal background graphics
	public GBImage[] hudHalfTimeBg;		// half and full time background graphics
	public float[] hudPlayArrowX = new float[2];
	public float[] hudTeamLogoX = new float[2];

	// goal background animation members - goalBg use to slide on and off screen
	public float goalBgOffsetRightStartX;                   // The x offset of background from screen center
	public float goalBgOffsetRightEndX;                     // The x offset of background from screen center
	public float goalBgOffsetLeftEndX;                      // The x offset of background from screen center
    public float goalBgOffsetLeftStartX;                      // The x offset of background from screen center
	/// <summary>
	/// Counts time through the slide so it can run forward to the middle and then on to the end.
	/// </summary>
	public float goalBgAnimateTime;							// counter to control back and forth flow of the goal bg anime
	
	public float goalOffsetRightStartX;                     // the x offset for the scrolling text on the graphic background
	public float goalOffsetRightEndX;
	public float goalOffsetLeftEndX;
	public float goalOffsetLeftStartX;
	 
	// options menu graphics
	public GBImage optionsMenu2TeamFormation;
	public GBImage optionsMenu2BallIcons;
	public GBImage optionsMenu2FieldIcons;
	public GBImage optionsMenu2OpponentFormation;
	public GBImage optionsMenu2TeamDirection;

	// language menu
	public GBSpinner languageMenuSpinner;
	public GBLabel[] languagePreview;
	
	// result screen
	public GBLabel resultsSubHeading;
	public GBLabel resultsScoreLeft;
	public GBLabel resultsScoreRight;
	public GBImage resultsTrophy;
	public float[] resultsTrophyX = new float[2];
	public GBImage[] resultsTeamLogos;
	public float[] resultsTeamLogoX = new float[2];

	#endregion
	
	#region constructors
	/// <summary>
	/// Initializes the gui manager
	/// </summary>
	public GBGuiManager(MainGame newMainGame, string resourcePath, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, GameObject spriteGameObjectPrefab) 
	{
        // The static instance is set first, before Init and before any font or menu is built, so
        // code reached from those calls can find this manager.
        GBGuiManager.guiManagerInstance = this;
        
		// initialise
		Init();
		
		// ---- setup sort depths ------ start with title at 10 and work up to big loading screen at front
		
		// set the pointers to the main class and resource path
		mainGame = newMainGame;
		
		// Every sort depth is a fixed offset added to the camera's z, so screens layer by these
		// offsets alone; with no main game object the offsets are used as absolute depths. Larger
		// values sit nearer the front here: title and menu background 10, background graphics 15,
		// main menu 20, sub screens 30, team logos 35, pause 40, loading 50, message box 60, fonts
		// 200 and cursor 300.
		titleSplashSortDepth = 10.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// title screen is behind everything (after background)
		// Shares depth 10 with the title splash, so the two must not overlap on screen or their
		// draw order between each other is not fixed by depth.
		backgroundMenuSortDepth = 10.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// menu background is next back
		backgroundImagesSortDepth = 15.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// menu background graphics behind buttons
		mainMenuSortDepth = 20.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);		// main menu screen is in middle
		aboutMenuSortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);		// about menu screen in front of main menu
		helpMenuSortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);		// help menu screen in front of main menu
		// About, help, team select, results, HUD, options and language all share depth 30; each
		// relies on only one of them showing at a time, apart from the HUD.
		teamSelectScreenSortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// team select screen in front of main menu
		matchResultsScreenSortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);// match results screen in front of main menu
		hudSortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);			// HUD and goal in front of main menu
		optionsMenu1SortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// option menu screen in front of main menu
		optionsMenu2SortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// option menu screen in front of main menu
		languageMenuSortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// language menu screen in front of main menu
		hudFontSortDepth = 30.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);		// hud font same as the hud
		// Sits at 35 so team logos draw above the depth 30 screens they appear on but below the
		// pause menus at 40.
		teamLogosSortDepth = 35.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// team logos are in front of Main Menus in 3d world 
		// Pause menus at 40 stay above every depth 30 screen because pausing can happen while any
		// of them is open.
		pauseMenuSortDepth = 40.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// pause menu screens are above menus cos you can pause in front of them
		pauseMenuSpectateSortDepth = 40.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);// pause spectate screens are above menus cos you can pause in front of them
		loadingScreenSortDepth = 50.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// loadingscreen is near the front
		// The message box at 60 is above the loading screen at 50, so a message raised during
		// loading is still visible.
		msgBoxSortDepth = 60.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);		// message box is above loading screen
		// Text is pushed to 200 so labels on any menu, including the message box, draw above their
		// own backgrounds and buttons.
		fontSortDepth = 200.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);		// font is ahead of the menus
		// The cursor at 300 stays above all menus and all text.
		cursorMenuSortDepth = 300.0f + (mainGame != null ? mainGame.CameraZ : 0.0f);	// sort depth of menu cursor (above everything)
		
		
		// ------ all fonts controls ------
		
		// fonts
		LoadMainFont(mainGame.FontResourcePath, spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab); // main font 
		
		// copyright font
		fontTitleCopyright = AddFont(mainGame.FontResourcePath + "fonts/preview_en", mainGame.FontResourcePath + "fonts/preview_en_0", spriteManagerPrefab, spriteMaterialPrefab, spriteGameObjectPrefab, 10, fontMainLineHeight * GBLocalisation.scaleMainFont[GBSettings.languageIndex], fontSortDepth);
	}
	#endregion
}
