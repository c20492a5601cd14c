using UnityEngine;

public partial class GBGuiManager
{
	// called when a control is clicked or a bound key is pressed
	public delegate void controlCallback( GBControl control, int parameter1, int parameter2 );

	// resource groups, freed in order 0 to 4 by FreeAllResourceGroups
	public enum resourceGroup
	{
		titleSplash,
		common,
		outsideMatch,
		teamPreviews,
		match
	};

	public enum spriteColourModes
	{
		DIFFUSE,
		selfSingleColour,				// the control's own colour
		selfTopBottomColour,			// the control's own top and bottom colours
		textFontTopBottom,				// glyphs take the font's colours
		textHeadingTopBottom,			// glyphs take the heading colours, the first letter of each word the heading start colours
		textSpinnerHeadingTopBottom,	// glyphs take the spinner heading colours
		textSelfTopBottomColour			// glyphs take the text's own colours
	};

	public enum imageScaleModes
	{
		stretch,
		scaleToFit,
		scaleToFitWidth,
		scaleToFitHeight,
		scaleToFitSmallest,
		scaleToFitBiggest
	};

	public enum labelTypes
	{
		defaultType,
		menuHeading,
		menuSubHeading,
		msgBox,
		controlScheme,
		tapToContinue,
		titleCopyright,
		titleLiteVersion,
		aboutVersion,
		aboutCopyright,
		aboutRole,
		languagePreview,
		teamSelectYou,
		teamSelectCpu,
		teamSelectYouNameHeading,
		teamSelectTeamNameLeft,
		teamSelectTeamNameRight,
		resultsScoreLeft,
		resultsScoreRight
	};

	public enum buttonTypes
	{
		defaultType,
		middle,
		bottomLeft,
		bottomRight,
		bottomLeftLanguage,
		leftMsgBox,
		rightMsgBox,
		leftResults,
		rightResults,
		teamScrollLeft,
		teamScrollRight,
		teamDummy
	};

	public enum imageTypes
	{
		defaultType,
		middle,
		cursor1,
		titleName,
		image9x9_msgBoxBg,
		image9x9_hudHalfTimeBg,
		teamHighlightSelector,
		teamIconsHolderLeft,
		teamIconsHolderRight,
		teamGroupLogo,
		teamDummy,
		teamMugShotLeft,
		teamMugShotRight,
		vs,
		teamNameBarLeft,
		teamNameBarRight,
		resultsTrophy,
		resultsTeamLogo
	};

	public enum menuTransitions
	{
		alpha,
		none
	};

	public enum bottomButtonTypes
	{
		arrow,
		quit,
		language
	};

	public enum titleSplashStates
	{
		invalid,
		startLoadingResources,
		loadingResources,
		waitForTap
	};

	public enum loadingMainMenuStates
	{
		invalid,
		freeTitle,
		freeMatch,
		loadMenus,
		done
	};

	public enum loadingMatchStates
	{
		invalid,
		freeMenus,
		loadMatch,
		done
	};

	// a touch or the mouse, in screen pixels with y growing downwards
	public class GBPointer
	{
		public Vector2 pos;
		public bool isDown;
		public bool wasDown;
		public bool justWentDown;			// true only on the frame the press starts
		public GBControl control;			// the control that claimed the current press

		public void GoDown()
		{
			justWentDown = !wasDown;
			isDown = true;
			wasDown = true;
		}

		// releasing the press frees the control that claimed it
		public void GoUp()
		{
			isDown = false;
			wasDown = false;
			control = null;
		}

		public void ClearInput( bool all )
		{
			justWentDown = false;
			if( all )
				GoUp();
		}
	}

	// a menu key and the unity keys bound to it; UpdateInput sets isDown for one frame per press or repeat
	public class GBInputKey
	{
		// up, down, left and right must stay 0 to 3, UpdateInput reads inputKeys[0..3] as those
		public enum keyCodes
		{
			invalid = -1,
			up,
			down,
			left,
			right,
			action,
			escape,
			start
		};

		public keyCodes keyCode = keyCodes.invalid;
		public bool canRepeat;
		public KeyCode[] unityKeyCodes = new KeyCode[0];
		public bool isDown;
		public float repeatTime;
		public float downTime;
	}

	// a control callback queued until every menu has been scanned
	public class GBExecuteCallback
	{
		public controlCallback callback;
		public GBControl control;
		public int parameter1;
		public int parameter2;

		public GBExecuteCallback( controlCallback callback, GBControl control, int parameter1, int parameter2 )
		{
			this.callback = callback;
			this.control = control;
			this.parameter1 = parameter1;
			this.parameter2 = parameter2;
		}
	}

	public partial class GBMenu
	{
		/// <summary>
		/// Runs the fade in or out, then updates every control. The fade only changes
		/// masterAlpha; the controls take it up in their own update. When a fade ends, the Done
		/// method clears its timer before it calls back in with a zero step, so this goes at most
		/// one level deep. A finished fade-out leaves the visible list there, which is what
		/// GBGuiManager.Update counts on.
		/// </summary>
		public void Update( float dt )
		{
			if( isVisible )
				visibleTime += dt;

			if( inTranstionTime > 0f )
			{
				inTranstionTime -= dt;
				if( inTranstionTime <= 0f )
				{
					InTransitionDone();
					return;
				}
				masterAlpha = 1f - inTranstionTime / menuInTransitionTimeMax;
			}
			else if( outTranstionTime > 0f )
			{
				outTranstionTime -= dt;
				if( outTranstionTime <= 0f )
				{
					OutTransitionDone();
					return;
				}
				masterAlpha = outTranstionTime / menuOutTransitionTimeMax;
			}

			UpdateControls( dt );
		}

		// updates every control; with dt 0 it only refreshes their game objects, e.g. after a texture change
		public void UpdateControls( float dt )
		{
			if( controls == null )
				return;

			foreach( GBControl control in controls )
				control.Update( dt );
		}

		/// <summary>
		/// Moves the gui cursor from its control to the one linked in direction x, y (-1 is
		/// left or up, 1 right or down), trying the alternative link when the first one finds no
		/// visible control. With resetFocus, or when the cursor is on no control of this menu, it
		/// goes to focusControl or else to the first visible control with a cursor index. Returns
		/// true when the cursor rests on a control of this menu.
		/// </summary>
		public bool UpdateCursor( int x, int y, bool resetFocus, GBControl focusControl )
		{
			if( guiManager == null || controls == null )
				return false;

			if( doesSupportCursor == false )
			{
				guiManager.CursorControl = null;
				if( guiManager.cursor1 != null )
					guiManager.cursor1.IsVisible = false;
				return false;
			}

			GBControl control = guiManager.CursorControl;
			if( resetFocus || control == null || control.parentMenu != this )
			{
				if( focusControl != null && focusControl.parentMenu == this && focusControl.IsVisible )
					control = focusControl;
				else
					control = FindCursorControl( -1 );
			}
			else if( x != 0 || y != 0 )
			{
				int index = control.cursorIndexRight;
				int index2 = control.cursorIndexRight2;
				if( y < 0 )
				{
					index = control.cursorIndexUp;
					index2 = control.cursorIndexUp2;
				}
				else if( y > 0 )
				{
					index = control.cursorIndexDown;
					index2 = control.cursorIndexDown2;
				}
				else if( x < 0 )
				{
					index = control.cursorIndexLeft;
					index2 = control.cursorIndexLeft2;
				}

				// -1 is no link, e.g. left and right on a spinner, whose arrows take those keys
				control = null;
				if( index >= 0 )
					control = FindCursorControl( index );
				if( control == null && index2 >= 0 )
					control = FindCursorControl( index2 );
			}

			if( control == null )
				return false;

			guiManager.CursorControl = control;
			lastControlFocus = control;

			// The cursor points at the control's left edge, or mirrored at its right edge, moved
			// by the offsets SetupLayout stored on the control.
			GBImage cursor = guiManager.cursor1;
			if( cursor != null )
			{
				cursor.flipH = control.cursorFlip;
				if( control.cursorFlip )
					cursor.rect.x = control.rect.x + control.rect.width + control.cursorOffsetRight - cursor.rect.width;
				else
					cursor.rect.x = control.rect.x + control.cursorOffsetLeft;
				cursor.rect.y = control.rect.y + control.rect.height / 2f - cursor.rect.height / 2f + control.cursorOffsetY;
			}

			return true;
		}

		// the first visible control with this cursor index, or with any index when index is -1
		private GBControl FindCursorControl( int index )
		{
			foreach( GBControl control in controls )
			{
				if( control.cursorIndex >= 0 && (index < 0 || control.cursorIndex == index) && control.IsVisible )
					return control;
			}

			return null;
		}

		/// <summary>
		/// The HUD's counterpart of SetupLayout: places the half label at the top and the half
		/// and full time messages across the screen, and works out the x positions MainGame moves
		/// the score arrow, team logos and goal banner to. Sizes are base values times
		/// guiDrawScale.
		/// </summary>
		public void SetupHudLayout()
		{
			float drawScale = guiManager.guiDrawScale;
			float border = (baseMenuHudBorder + baseMenuHudScoreBarBorder) * drawScale;
			float arrowWidth = baseMenuHudPlayArrowWidth * drawScale;

			if( guiManager.hudHalf != null )
				guiManager.hudHalf.rect = new Rect(Screen.width / 2f + baseMenuHudHalfOffsetX * drawScale, baseMenuHudBorder * drawScale + baseMenuHudHalfOffsetY * drawScale, baseMenuHudHalfWidth * drawScale, baseMenuHudHalfHeight * drawScale);
			if( guiManager.hudHalfTime != null )
				guiManager.hudHalfTime.rect = new Rect(0, 0, Screen.width, Screen.height);
			if( guiManager.hudFullTime != null )
				guiManager.hudFullTime.rect = new Rect(0, 0, Screen.width, Screen.height);

			// Arrow and logo sit at the outer ends of the score bar, mirrored for the right team.
			guiManager.hudPlayArrowX[0] = border;
			guiManager.hudPlayArrowX[1] = Screen.width - border - arrowWidth;
			guiManager.hudTeamLogoX[0] = border + arrowWidth;
			guiManager.hudTeamLogoX[1] = Screen.width - border - arrowWidth - baseMenuHudLogoWidth * drawScale;

			// The goal banner slides in from off screen to its offset from the screen centre;
			// the goal text spans the banner, so it moves the same way.
			guiManager.goalBgOffsetRightStartX = Screen.width;
			guiManager.goalBgOffsetRightEndX = Screen.width / 2f + baseHudGoalBgOffsetRightX * drawScale;
			guiManager.goalBgOffsetLeftStartX = -baseHudGoalBgWidth * drawScale;
			guiManager.goalBgOffsetLeftEndX = Screen.width / 2f + baseHudGoalBgOffsetLeftX * drawScale;
			guiManager.goalOffsetRightStartX = guiManager.goalBgOffsetRightStartX;
			guiManager.goalOffsetRightEndX = guiManager.goalBgOffsetRightEndX;
			guiManager.goalOffsetLeftStartX = guiManager.goalBgOffsetLeftStartX;
			guiManager.goalOffsetLeftEndX = guiManager.goalBgOffsetLeftEndX;

			Show(false, false);
		}
	}
}
