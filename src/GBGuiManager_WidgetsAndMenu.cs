/*
 * Implements the interactive GUI widgets (buttons, spinners, sliders, draggable or clickable
 * images) and the menu that owns them, shows and hides them, and wires them into shared rendering.
 * Each frame a widget's UpdateInput reads key presses and the shared GBPointer, and claims the
 * pointer by writing itself into pointer.control so that other widgets skip it. Keyboard input
 * reaches a widget only while its parent menu is active, which GBMenu.IsActive limits to the
 * top-most visible menu. GBMenu builds its widgets through the Add methods, which route every
 * control through AddControl so that each gets the menu, a rising sort depth, a game object and a
 * sprite or animation manager. Show and Hide start timed transitions or finish them at once, and
 * CleanUp tears down strings, controls and Unity objects before resetting the menu with Init.
 */
using UnityEngine;
using System.Collections;


public partial class GBGuiManager
{
	
	public partial class GBButton : GBControl
	{
		/// <summary>
		/// Returns true when the button was triggered this frame and has a callback; keyboard
		/// triggering returns at once, while pointer triggering still falls through so the visual
		/// state is set.
		/// </summary>
		public override bool UpdateInput( GBPointer pointer )
		{
			bool result = false;
		
			bool pointerInside = PointerInsideControl( pointer );

			// ** handle keyboard input
			if( IsActive && parentMenu != null && parentMenu.ignoreKeyInputThisFrame == false )
			{
				// Keys flagged as focus-only may fire only when the GUI cursor sits on this button
				// or on its parent control.
				bool keysCouldActivateControl = false;
				if( parentMenu != null && parentMenu.GuiManager != null )
				{
					if( parentMenu.GuiManager.CursorControl == this || (parentControl != null && parentMenu.GuiManager.CursorControl == parentControl) )
						keysCouldActivateControl = true;
				}
			
				// keyPressCode and keyPressFocus are parallel arrays; an entry of keyPressCode
				// equal to invalid ends the list early.
				for( int i=0; i < keyPressCode.Length; i++ )
				{
					if( keyPressCode[i] == GBInputKey.keyCodes.invalid )
						break;
					
					if( keyPressFocus[i] == false || keysCouldActivateControl == true )  // if this key only works when this control has focus, make sure we have focus. 
					{
						if( GBGuiManager.IsKeyDown( keyPressCode[i] ) )
						{
							// A key press makes the cursor visible if the menu allows a cursor,
							// and always records that a key was used, so that the manager can tell
							// key users from pointer users.
							if( parentMenu != null && parentMenu.GuiManager != null && parentMenu.GuiManager.IsCursorVisible() == false )
							{
								if( parentMenu.doesSupportCursor == true )
									parentMenu.GuiManager.ShowCursor(true, true);
								parentMenu.GuiManager.didPressKeyToTurnOnCursor = true;
							}
							
							// Without a callback, execution continues to the pointer code below,
							// which may ask for normal or highlight; the guard in SetState keeps
							// the active frame until buttonActiveTime has passed.
							SetState(states.active);
											
							if( callback != null )
							{
								result = true;
								return result;
							}
						}
					}
				}
			}
				
			if( pointerInside )
			{
				// Only a fresh press that no other control has claimed starts a click; the button
				// claims the pointer so overlapping controls ignore this press.
				if( pointer.justWentDown && pointer.control == null && IsActive )
				{
					pointer.control = this;
					SetState(states.active);
					if( callback != null )
						result = true;
				}
				else if( pointer.control == this && pointer.isDown && IsActive )
				{
					// While the same press is held the button stays active, even if another
					// control would now be under the pointer.
					SetState(states.active);
				}
				else if( MainGame.mobileBuild == false && IsActive == true )
					SetState(states.highlight);
				else
					SetState(states.normal);
			}
			else
				SetState(states.normal);
		
			// Pointer presses report true only on the frame the press starts, so a held button
			// does not fire again.
			return result;
		}
		
		/// <summary>
		/// Setting state to invalid first bypasses the active-animation guard in SetState, which
		/// only holds when the current state is active; InitControls uses this to reset buttons
		/// when a menu is shown.
		/// </summary>
		public void SetState( states newState, bool forceState )
		{
			if( forceState == true )
				state = states.invalid;
			
			SetState(newState);
		}

		public override void SetState( states newState )
		{
			// While the button is active and its animation has played less than buttonActiveTime,
			// every new state is ignored, so a quick tap still shows the pressed frame.
			if( state == states.active && animaManager != null && animaManager.FrameTime < buttonActiveTime )  // make sure active animation gets a chance to play.
				return;
		
			state = newState;
	
			// Frames 0, 1 and 2 are normal, active and highlight; any other state leaves the
			// current frame unchanged, and the frame is only reset when it differs.
			if( animaManager != null )
			{
				if( newState == states.normal && animaManager.CurFrameIndex != 0 )
					animaManager.SetFrame(0);
				else if( newState == states.active && animaManager.CurFrameIndex != 1 )
					animaManager.SetFrame(1);
				else if( newState == states.highlight && animaManager.CurFrameIndex != 2 )
					animaManager.SetFrame(2);
			}
		}
	}
	
	/// <summary>
	/// Holds a text value between a decrease and an increase button, with an optional heading label
	/// and optional holder and icon images.
	/// </summary>
	public class GBSpinner : GBControl
	{
		public GBLabel	heading;
		public GBButton	decreaseButton;
		public GBButton	increaseButton;
		public bool		isMiddleSpinner;
		public GBImage holder;
		public GBImage[] icons;
		
		/// <summary>
		/// Both arrow buttons and the heading start with the spinner's own rectangle; the heading
		/// is created inactive so it never takes input. These sub-controls are built here but are
		/// not passed through GBMenu.AddControl here.
		/// </summary>
		public GBSpinner( Rect position, string headingID, string textID, bool hasIcon, bool visible, bool active, controlCallback clickDecreaseCallback, controlCallback clickIncreaseCallback, GBFont font ) : base()
		{
			type = types.spinner;
			
			rect = position;
			SetFont(font);
			TextID = textID;
			Text = GBGuiManager.Localise(textID);
			isVisible = visible;
			isActive = active;
			decreaseButton	= new GBButton(position, null, visible, active, clickDecreaseCallback, null);
			increaseButton	= new GBButton(position, null, visible, active, clickIncreaseCallback, null);

			if( headingID != null )
				heading = new GBLabel(position, headingID, visible, false, font);

			isMiddleSpinner = false;
			icons = null;
			holder = null;
			
			SetState(states.normal);
		}

		/// <summary>
		/// Only the icons reference is dropped here; the sub-buttons, heading and holder are left
		/// as they are.
		/// </summary>
		public override void CleanUp()
		{
			base.CleanUp();

			icons = null;
		}
	}
	
	/// <summary>
	/// A horizontal value slider whose value is kept in sync with the x position of a draggable
	/// knob image.
	/// </summary>
	public class GBSlider : GBControl
	{
		public GBLabel heading;
		public float sliderValue;
		public float minValue;
		public float maxValue;
		public bool isMiddleSlider;
		public GBImage sliderBar;
		public GBImage sliderKnob;
		public GBImage holder;
		
		public GBSlider( Rect position, string headingID, float value, float minValue, float maxValue, bool visible, bool active, controlCallback callback, GBFont font ) : base()
		{
			type = types.slider;
	
			rect = position;
			sliderValue		= value;
			this.minValue	= minValue;
			this.maxValue	= maxValue;
			isVisible = visible;
			isActive = active;
			this.callback = callback;


			if( headingID != null )
				heading = new GBLabel(position, headingID, visible, false, font);

			isMiddleSlider = false;
			sliderBar = null;
			sliderKnob = null;
			holder = null;

			SetState(states.normal);
		}
	
		/// <summary>
		/// Keys move the value; the knob, when present, then sets the value from its x position.
		/// </summary>
		public override bool UpdateInput( GBPointer pointer )
		{
			bool result = false;
			bool pointerInside = PointerInsideControl( pointer );
 
			if( IsActive && parentMenu != null && parentMenu.ignoreKeyInputThisFrame == false )
			{
				bool keysCouldActivateControl = false;
				if( parentMenu != null && parentMenu.GuiManager != null )
				{
					if( parentMenu.GuiManager.CursorControl == this || (parentControl != null && parentMenu.GuiManager.CursorControl == parentControl) )
						keysCouldActivateControl = true;
				}
				
				float dt = Time.deltaTime;
				// One unit per second: holding a key for 0.5 s changes the value by 0.5 before
				// clamping, regardless of the min to max span.
				float speed = 1f / 1f;
				
				for( int i=0; i < keyPressCode.Length; i++ )
				{
					if( keyPressCode[i] == GBInputKey.keyCodes.invalid )
						break;
					
					if( keyPressFocus[i] == false || keysCouldActivateControl == true )  // if this key only works when this control has focus, make sure we have focus. 
					{
						if( GBGuiManager.IsKeyDown( keyPressCode[i] ) )
						{
							if( parentMenu != null && parentMenu.GuiManager != null && parentMenu.GuiManager.IsCursorVisible() == false )
							{
								if( parentMenu.doesSupportCursor == true )
									parentMenu.GuiManager.ShowCursor(true, true);
								parentMenu.GuiManager.didPressKeyToTurnOnCursor = true;
							}
							
							// Any accepted key other than left increases the value.
							if( keyPressCode[i] == GBInputKey.keyCodes.left )
								sliderValue -= (speed * dt);
							else
								sliderValue += (speed * dt);
							
							// SetValue clamps the value and moves the knob to match, so the
							// recalculation from the knob below gives back the same value.
							SetValue(sliderValue);
							
							if( sliderKnob != null )
								sliderKnob.SetState(states.highlight);
							
							// With a callback the method returns here, so that frame the knob
							// neither takes pointer input nor recomputes the value.
							if( callback != null )
							{
								result = true;
								return result;
							}
						}
					}
				}
			}
		
			if( sliderKnob != null )
			{
				sliderKnob.UpdateInput(pointer);
				// A press anywhere in the slider, not only on the knob, snaps the knob centre to
				// the pointer and starts a drag.
				if( pointerInside == true && pointer.justWentDown && pointer.control == null && IsActive == true )
				{
					sliderKnob.StartDragging(pointer, true);
				}
				// Fraction of the drag range covered by the knob centre: with dragLimit.x 100,
				// width 201 and knob centre at 200, (200-100)/200 gives 0.5.
				sliderValue = (sliderKnob.rect.x+sliderKnob.rect.width/2 - sliderKnob.dragLimit.x) / (sliderKnob.dragLimit.width-1);
				// The fraction goes through GBUtils.Lerp with the 0..1 and minValue..maxValue
				// ranges, and is then clamped to minValue..maxValue.
				sliderValue = GBUtils.Lerp(sliderValue, 0, 1, minValue, maxValue);
				sliderValue = Mathf.Clamp(sliderValue, minValue, maxValue);
			}
		
			return result;
		}
		
		/// <summary>
		/// Clamps the value, then places the knob so that its centre lies at the matching point of
		/// dragLimit, using the reverse of the calculation in UpdateInput.
		/// </summary>
		public void SetValue( float newValue )
		{
			sliderValue = Mathf.Clamp( newValue, minValue, maxValue );
			if( sliderKnob != null )
			{
				// With min 0, max 10, value 5 and dragLimit width 201 the offset is 0.5 * 200 =
				// 100 pixels from dragLimit.x.
				float dragPos = GBUtils.Lerp(sliderValue, minValue, maxValue, 0, 1) * (sliderKnob.dragLimit.width-1);
				// Subtracting half the knob width makes the knob's centre, not its left edge, sit
				// on the drag position.
				sliderKnob.rect.x = sliderKnob.dragLimit.x + dragPos - sliderKnob.rect.width/2;
				sliderKnob.CheckDragLimit();
			}
		}
	}
	
	/// <summary>
	/// An image that can be static, clickable, highlightable by colour, or draggable within
	/// dragLimit.
	/// </summary>
	public class GBImage : GBControl
	{
		public imageTypes imageType;
		
		public bool canClick;
		
		public bool canDrag;
		public bool canHighlightColour;
		public bool isDragging;
		public Rect dragLimit;
		public Vector2 dragStart;
		public Vector2 dragPointerStart;
	
		public GBImage( Rect position, bool visible, GBAnimaManager sharedAnimaManager ) : base()
		{
			type = types.image;
			// Each image gets its own copy of the shared animation manager, if one is passed, so
			// its frames can change on their own.
			useSpriteManager = true; // all GUI images are rendered by a sprite manager.
			imageScaleMode = imageScaleModes.scaleToFit;
		
			rect = position;
			isVisible = visible;
			isActive = true;
			flipH = false;
			flipV = false;
			imageType = imageTypes.defaultType;
			
			if( sharedAnimaManager != null )
				animaManager = new GBAnimaManager(sharedAnimaManager);
			
			canClick = false;
			canDrag = false;
			canHighlightColour = false;
			isDragging = false;
			// The drag limit starts as the whole screen; the slider and other owners narrow it.
			dragLimit = new Rect(0, 0, Screen.width, Screen.height);
			dragStart = Vector2.zero;
			dragPointerStart = Vector2.zero;
			
			SetState(states.normal);
		}

		public override bool UpdateInput( GBPointer pointer )
		{
			// Images that can neither be clicked nor dragged never take input and never claim the
			// pointer.
			if( canDrag == false && canClick == false )
				return false;
		
			bool result = false;
			bool pointerInside = PointerInsideControl( pointer );

			if( pointerInside )
			{	
				if( pointer.justWentDown && pointer.control == null && IsActive )
				{
					// StartDragging returns early when canDrag is false, so a click-only image
					// reports the click but leaves pointer.control unset.
					StartDragging(pointer, false);
					if( callback != null )
						result = true;
				}
				else if( pointer.control == this && pointer.isDown && IsActive )
				{
					UpdateDragging(pointer);
				}
				else if( MainGame.mobileBuild == false && IsActive == true )
					SetState(states.highlight);
				else
					StopDragging(pointer);
			}
			else if( isDragging && pointer.isDown && IsActive )
			{
				UpdateDragging(pointer);
			}
			else
				StopDragging(pointer);
		
			return result;
		}

		/// <summary>
		/// Enabling click after construction; the two integers are stored as callbackParameter1 and
		/// callbackParameter2 for the callback.
		/// </summary>
		public void SetClickCallback( controlCallback clickCallback, int callbackParamater1, int callbackParamater2 )
		{
			canClick = true;
			callback = clickCallback;
			callbackParameter1 = callbackParamater1;
			callbackParameter2 = callbackParamater2;
		}

		public override void SetState( states newState )
		{
			// State only changes on images that drag or highlight by colour; for all others this
			// method does nothing.
			if( canDrag == false && canHighlightColour == false )
				return;
			
			if( state == states.active && animaManager != null && animaManager.FrameTime < buttonActiveTime )  // make sure active animation gets a chance to play.
				return;
	
			state = newState;
			// Colour highlighting replaces frame switching: highlight uses buttonHighlightColour,
			// every other state buttonNormalColour.
			if( canHighlightColour )
			{
				if( newState == states.highlight )
					Colour = buttonHighlightColour;
				else
					Colour = buttonNormalColour;
			}
			else if( animaManager != null )
			{
				if( newState == states.normal && animaManager.CurFrameIndex != 0 )
					animaManager.SetFrame(0);
				else if( newState == states.active && animaManager.CurFrameIndex != 1 )
					animaManager.SetFrame(1);
				else if( newState == states.highlight && animaManager.CurFrameIndex != 2 )
					animaManager.SetFrame(2);
			}
		}

		/// <summary>
		/// Claims the pointer and records where the image and the pointer start, so UpdateDragging
		/// can move the image by the pointer's offset.
		/// </summary>
		public void StartDragging( GBPointer pointer, bool snapToPointer )
		{
			if( canDrag == false )
				return;		
			
			pointer.control = this;
			if( snapToPointer )
			{
				// Snapping centres the image on the pointer before the drag limit is applied.
				rect.x = pointer.pos.x - rect.width/2;
				rect.y = pointer.pos.y - rect.height/2;
			}
			// The limit is applied before the start position is stored, so the drag begins from a
			// position inside the limit.
			CheckDragLimit();
			dragStart.x	= rect.x;
			dragStart.y = rect.y;
			dragPointerStart = pointer.pos;
			isDragging = true;
			SetState(states.active);
		}
		/// <summary>
		/// The new position is start position plus pointer offset: with dragStart (50,80),
		/// dragPointerStart (60,90) and pointer (75,85), rect moves to (65,75).
		/// </summary>
		public void UpdateDragging( GBPointer pointer )
		{
			if( isDragging )
			{
				Vector2 drag;
				drag.x = pointer.pos.x - dragPointerStart.x;
				drag.y = pointer.pos.y - dragPointerStart.y;
				rect.x = dragStart.x + drag.x;
				rect.y = dragStart.y + drag.y;
			
				CheckDragLimit();
			}
			SetState(states.active);
		}
		/// <summary>
		/// Called on every frame the image is not being pressed, so it must cope with no drag in
		/// progress; it then only resets the state to normal.
		/// </summary>
		public void StopDragging( GBPointer pointer )
		{
			if( isDragging == true )
			{
				isDragging = false;
				CheckDragLimit();
			}
			SetState(states.normal);
		}
		/// <summary>
		/// Clamps the image's centre, not its corner, to dragLimit: with dragLimit.x 100, width 201
		/// and a 20-wide image at x 295, the centre 305 becomes 300 and x becomes 290.
		/// </summary>
		public void CheckDragLimit()
		{
			Vector2 drag;
			drag.x = rect.x + rect.width/2;
			drag.y = rect.y + rect.height/2;

			if( drag.x < dragLimit.x )							drag.x = dragLimit.x;
			if( drag.x > dragLimit.x + dragLimit.width - 1 )	drag.x = dragLimit.x + dragLimit.width - 1;
			if( drag.y < dragLimit.y )							drag.y = dragLimit.y;
			if( drag.y > dragLimit.y + dragLimit.height - 1 )	drag.y = dragLimit.y + dragLimit.height - 1;

			rect.x = drag.x - rect.width/2;
			rect.y = drag.y - rect.height/2;
		}
	}

	public partial class GBMenu
	{
		//	global rendering
		private LinkedSpriteManager spriteManager;
		/// <summary>
		/// Prefab instantiated for each control's game object in AddControl.
		/// </summary>
		private GameObject smSpriteGameObjectPrefab;
		
		//	menu gameObject
		private GameObject menuGameObject;
		private Vector3 menuGameObjectPosition;
		private bool menuGameObjectActive;
		private int	menuGameObjectControlsCount;
		
		//	menu
		private Rect updatePrevRect;
		/// <summary>
		/// Init sets this to null, so after CleanUp Show does nothing until a manager is assigned
		/// again.
		/// </summary>
		private GBGuiManager guiManager;
		private bool isVisible;
		private bool isActive;
		/// <summary>
		/// Overall opacity: 0 while hidden, 1 once the in-transition is done.
		/// </summary>
		public float masterAlpha;
		private menuTransitions menuTransition;
		/// <summary>
		/// Seconds left of the in or out transition; Show sets 0.4 or 0.3 and a value of 0 means no
		/// transition is running.
		/// </summary>
		private float inTranstionTime;
		private float outTranstionTime;
		private GBAnimaManager animaManager;
		private bool isTextVisible;			// text can be hidden in the menu without hiding all the controls etc	
		
		public string name;					
		public ArrayList controls;			
		public bool isDialog;				// dialogs allow you to press back key etc
		public bool isMsgBoxDialog;			// msg box dialog will display the button text or if text is hidden, instead it will play its cookie cut out animation.
		public bool isPauseMenu;			// pause menu will do semi-transparent black background which blocks the game scene.
		public bool isPauseMenu2;			// pause menu with fewer transparent black background effect.
		public float adjustFullScreenLabelY;	// allows you to move the y of the title label in a full screen layout
		public bool autoAdjustFullScreenLabels;
		private float autoFullScreenLabelSpaceY;
		private float autoFullScreenLabelCentreY;
		public Color colourBg;
		public Color targetColourBg;
		public Color targetColourBgStart;
		public float colourBgAnimateTime;
		public float colourBgAnimateTimeMax;
		public GBImage imageBg;
		public GBMenu backgroundImageMenu;
		public float visibleTime;
		public int renderCount;
		public Rect rect;					// used to position camera and make this menu appear to rest (mostly) on the screen throughout the game.
		
		public float sortDepth;				// this ensures the menu appears in front/behind the others.
		/// <summary>
		/// Depth handed to the next control added; it grows by 0.001 for each control.
		/// </summary>
		private float nextControlSortDepth;

		public bool restoreLastControlFocus;
		public GBControl lastControlFocus;
		
		public bool doesSupportCursor;		// if false, the gui cursor wont show up in this menu.
		public	bool ignoreKeyInputThisFrame;

		/// <summary>
		/// Creates the menu's root game object on the GUI layer, a copy of the sprite manager under
		/// it, and points the sprite material at the animation manager's texture.
		/// </summary>
		public GBMenu( string name, GBGuiManager newGuiManager, GBAnimaManager sharedAnimaManager, bool dialog, Color newColourBg, GBMenu backgroundImageMenu, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, int spriteManagerAllocBlockSize, GameObject spriteGameObjectPrefab, float sortDepth )
		{
			// Init runs first so every field has a default before the parameters override some of
			// them.
			Init();
			
			this.name = name;
			controls = new ArrayList();
			guiManager = newGuiManager;
			isDialog = dialog;
			colourBg = newColourBg;
			this.backgroundImageMenu = backgroundImageMenu;
			this.sortDepth = sortDepth;
			
			if( sharedAnimaManager != null )
				animaManager = new GBAnimaManager(sharedAnimaManager);
				
			// The menu covers the whole screen by default.
			rect = new Rect(0, 0, Screen.width, Screen.height);
			                 
			smSpriteGameObjectPrefab = spriteGameObjectPrefab;
		
			if( spriteGameObjectPrefab != null )
			{
				menuGameObject = UnityEngine.Object.Instantiate(spriteGameObjectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				if( menuGameObject != null )
				{
					menuGameObject.name = name;
					menuGameObject.layer = LayerMask.NameToLayer("GUI");
				}
			}
				
			// ** start new linked sprite manager
			if( spriteManagerPrefab != null && spriteMaterialPrefab != null )
			{
				spriteManager = GBUtils.CopySpriteManager(spriteManagerAllocBlockSize, spriteManagerPrefab, spriteMaterialPrefab);
				if( spriteManager != null && spriteManager.gameObject != null )
				{
					spriteManager.gameObject.layer = LayerMask.NameToLayer("GUI");
					// The sprite manager is parented to the menu object, so activating or
					// destroying the menu object carries it along.
					spriteManager.gameObject.transform.parent = menuGameObject.transform;
				}
			}
			
			//	set sprite material to use animaManager's texture
			if( animaManager != null && animaManager.GetTexture() != null && spriteManager != null && spriteManager.material != null )
			{
				spriteManager.material.color = Color.white;
			
				spriteManager.material.mainTexture = animaManager.GetTexture();
			}
		}

		// ** region get / set
		public GBGuiManager GuiManager
		{
			get { return guiManager; }
		}
		/// <summary>
		/// True only when the menu is active and, if it has a manager, is that manager's top-most
		/// menu; menus underneath ignore keys.
		/// </summary>
		public bool IsActive
		{
			get
			{
				if( isActive == false || (guiManager != null && guiManager.GetTopMostMenu() != this) )
					return false;
				else
					return true;
			}
		}
		public bool IsVisible
		{
			get { return isVisible; }
		}
		public bool IsTextVisible
		{
			get { return isTextVisible; }
			// Changing the flag redraws the menu at once with a zero time step; setting the same
			// value does nothing.
			set
			{
				if( isTextVisible != value )
				{
					isTextVisible = value;

					Update( 0f );
				}
			}
		}
		public LinkedSpriteManager SpriteManager
		{
			get { return spriteManager; }
		}
		
		public GameObject MenuGameObject
		{
			get { return menuGameObject; }
		}

		// ** endregion
	
		public void Init()
		{
			guiManager = null;
			animaManager = null;
			isVisible = false;
			isActive = false;
			updatePrevRect		= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
			masterAlpha			= 0.0f;
			menuTransition		= menuTransitions.alpha;
			inTranstionTime		= 0.0f;
			outTranstionTime	= 0.0f;
			isDialog			= false;
			isMsgBoxDialog		= false;
			isTextVisible		= true;
			adjustFullScreenLabelY = 0.0f;

			autoAdjustFullScreenLabels = false;
			autoFullScreenLabelSpaceY = 0;
			autoFullScreenLabelCentreY = 0;
			colourBg = Color.white;
			targetColourBg = colourBg;
			targetColourBgStart = colourBg;
			colourBgAnimateTime = 0f;
			colourBgAnimateTimeMax = 0f;
			imageBg = null;
			backgroundImageMenu = null;
			visibleTime = 0f;
			renderCount = 0;
			sortDepth = 1f;
			nextControlSortDepth = 1f;
			
			//	unity specific...
			spriteManager = null;
			smSpriteGameObjectPrefab = null;
			
			menuGameObject = null;
			// A zero Vector2 converts to a zero Vector3.
			menuGameObjectPosition = Vector2.zero;
			menuGameObjectActive = false;
			menuGameObjectControlsCount = 0;
			
			restoreLastControlFocus = false;
			lastControlFocus = null;
			
			doesSupportCursor = true;
			
			ignoreKeyInputThisFrame = false;
		}
	
		/// <summary>
		/// Strings are destroyed first, while the controls list still exists, since
		/// DestroyAllStrings walks that list.
		/// </summary>
		public void CleanUp()
		{
			DestroyAllStrings( null );
		
			imageBg = null;
			backgroundImageMenu = null;
			
			if( animaManager != null )
			{
				animaManager.CleanUp();
				animaManager = null;
			}
			
			if( controls != null )
			{
				foreach( GBControl control in controls )
					control.CleanUp();
				controls.Clear();
				controls = null;
			}
			
		// unity specific...
			if( menuGameObject )
			{
				UnityEngine.Object.Destroy(menuGameObject);
				menuGameObject = null;
			}
			
			// The shared sprite manager is destroyed only when no sprites or billboard sprites
			// remain in it; otherwise it is left alive.
			if( spriteManager != null && spriteManager.GetSpritesCount() <= 0 && spriteManager.GetBillboardSpritesCount() <= 0 )
			{
				spriteManager.CleanUp();
				UnityEngine.Object.Destroy(spriteManager);
				spriteManager = null;
			}
		
			// Init clears guiManager among other fields, so this menu cannot be shown again
			// without being set up anew.
			Init();
		}
		
		/// <summary>
		/// A null font destroys the strings of all controls; otherwise only those using that font.
		/// </summary>
		public void DestroyAllStrings( GBFont stringUsingThisFont )
		{
			if( controls != null )
			{
				foreach( GBControl control in controls )
				{
					if( stringUsingThisFont == null || control.GetFont() == stringUsingThisFont )
					{
						control.DestroyString();
					}
				}
			}
		}

		public void SetTransition( menuTransitions newTransition )
		{
			menuTransition = newTransition;
		}

		// called by update after menu has transitioned in.
		private void InTransitionDone()
		{
			// The menu accepts input only from here on; during the fade-in isActive stays false.
			isActive = true;
			inTranstionTime = 0;
			masterAlpha = 1.0f;
			if( MenuGameObject != null )
				MenuGameObject.SetActive(true);
			Update(0f);
			
			// Keeps the cursor's alpha in step with the now fully opaque menu.
			if( guiManager.cursor1 != null && guiManager.cursor1.IsVisible )
				guiManager.cursor1.alpha = masterAlpha;
		}
		
		// called by update after menu has transitioned out.
		private void OutTransitionDone()
		{
			isVisible = false;
			outTranstionTime = 0f;
			masterAlpha = 0f;		
			if( MenuGameObject != null )
				MenuGameObject.SetActive(false);
			Update(0f);

			// The menu leaves the visible list only once it is fully hidden, so it keeps drawing
			// during the fade-out.
			guiManager.RemoveMenuFromVisibleList( this );
		}	

		public void Show( bool visible, bool playTransition )
		{
			Show(visible, playTransition, false);
		}
		/// <summary>
		/// Showing resets the buttons and either starts a 0.4 s fade-in or completes it at once;
		/// hiding stops input at once and fades out over 0.3 s.
		/// </summary>
		public void Show( bool visible, bool playTransition, bool autoShowCursor )
		{
			if( guiManager == null )
				return;
			
			if( visible )
			{
				isVisible = true;
				outTranstionTime = 0;
				isTextVisible = true;
				
				InitControls( true, true );
			
				// With the none transition, or without playTransition, the menu becomes active at
				// once.
				if( playTransition && menuTransition != menuTransitions.none )
				{
					inTranstionTime = 0.4f;
					masterAlpha = 0;
					isActive = false;
					Update(0.0f);
				}
				else
					InTransitionDone();
			
				visibleTime = 0.0f;
				renderCount = 0;

				// Read before this menu joins the visible list, so it is the menu that was on top
				// before.
				GBMenu previousMenu = guiManager.GetTopMostMenu();
		
				// move visible menu to end of list (so it is rendered last)
				guiManager.AddMenuToVisibleList( this );
		
				if( autoShowCursor && guiManager.mainGame != null )
					guiManager.mainGame.AutoShowCursor();
		
				// Returning from the message box, or with restoreLastControlFocus set, puts the
				// cursor back on the last focused control.
				if( restoreLastControlFocus || previousMenu == guiManager.msgBox )
					UpdateCursor(0, 0, true, lastControlFocus);
				else
					UpdateCursor(0, 0, true, null);
				   
				if( guiManager.UseCursor && guiManager.cursor1 != null && guiManager.cursor1.IsVisible )
					guiManager.didPressKeyToTurnOnCursor = false;  // reset, so we can see if they press a key to turn on the cursor.  i.e. if they didnt, we will autohide cursor later.
			}
			else
			{
				inTranstionTime = 0;
				isActive = false;
				InitControls( false, false );
				
				// A menu that is already hidden skips the fade and finishes at once.
				if( IsVisible == true && playTransition && menuTransition != menuTransitions.none )
				{
					outTranstionTime = 0.3f;
					masterAlpha = 1.0f;
					Update(0.0f);
				}
				else		
					OutTransitionDone();
			}
			
			if( guiManager.mainGame != null )
				guiManager.mainGame.AutoEnableDpad();
		}
		
		/// <summary>
		/// Only buttons are acted on, and only when showing: each is forced back to normal,
		/// clearing any active state left from before.
		/// </summary>
		private void InitControls( bool visible, bool active )
		{
			if( controls == null || controls.Count <= 0 )
				return;
		
			GBButton button;
			foreach( GBControl control in controls )
			{
				if( control.type == GBControl.types.invalid )
				{
				}
				else if( control.type == GBControl.types.button )
				{
					button = (GBButton)control;
					if( visible == true )
						button.SetState( GBControl.states.normal, true );
				}
				else if( control.type == GBControl.types.spinner )
				{
				}
				else if( control.type == GBControl.types.slider )
				{
				}
			}	
		}

		public void ActivateControl( bool active, GBControl control )
		{
			if( control != null )
				control.IsActive = active;
		}
		public void ShowControl( bool visible, GBControl control, float fadeInTime )
		{
			if( control != null )
				control.Show( visible, fadeInTime );
		}
		public void ShowControl( bool visible, GBControl control )
		{
			if( control != null )
				control.Show( visible );
		}
		
		private void AddControl( GBControl control)
		{
			AddControl(control, null);
		}
		/// <summary>
		/// Every control goes through here: it gets this menu as parent, the next sort depth, a
		/// game object and a rendering source.
		/// </summary>
		private void AddControl( GBControl control, LinkedSpriteManager sharedSpriteManager )
		{
			control.parentMenu = this;
			control.sortDepth = nextControlSortDepth;
			// Controls added later sort just after earlier ones: with ten controls, depths run
			// 1.000 to 1.009.
			nextControlSortDepth += 0.001f;
			control.CreateGameObject(smSpriteGameObjectPrefab);
			
			// only the first animation for each menu will have a sprite manager created.  the following controls share it.
			if( control.useSpriteManager && control.animaManager == null )
			{
				control.SharedSpriteManager = spriteManager;
				if( animaManager != null )
				    control.animaManager = new GBAnimaManager(animaManager);
			}
			else if( sharedSpriteManager != null )
			{
				control.SharedSpriteManager = sharedSpriteManager;
			}
			
			control.UpdateGameObject();

			// A control added while the menu object is inactive is made inactive too, so it does
			// not draw before the menu shows.
			if( MenuGameObject != null && control.SmGameObject != null && control.SmGameObject.activeInHierarchy != MenuGameObject.activeInHierarchy )
				control.SmGameObject.SetActive( MenuGameObject.activeInHierarchy );

			controls.Add(control);
		
			// Only buttons receive the game's click sound.
			if( control.type == GBControl.types.button && guiManager != null && guiManager.GetMainGame() != null )
				control.clickSfx = guiManager.GetMainGame().SfxClick01;
		}

		/// <summary>
		/// Same as the five-argument overload, then sets the text scale and anchor.
		/// </summary>
		public GBLabel AddLabel( Rect position, string textID, bool visible, bool fullScreen, GBFont font, float textScale, TextAnchor textAnchor )
		{
			GBLabel label = AddLabel(position, textID, visible, fullScreen, font);
			if( label != null )
			{
				label.SetTextScale(textScale);
				label.SetTextAnchor(textAnchor);
			}
			
			return label;
		}
		public GBLabel AddLabel( Rect position, string textID, bool visible, bool fullScreen, GBFont font, float textScale )
		{
			GBLabel label = AddLabel(position, textID, visible, fullScreen, font);
			if( label != null )
				label.SetTextScale(textScale);
			
			return label;
		}
		public GBLabel AddLabel( Rect position, string textID, bool visible, bool fullScreen, GBFont font )
		{
			GBLabel label = new GBLabel( position, textID, visible, fullScreen, font );
			if( label != null )
				AddControl(label);
			return label;
		}
		
		/// <summary>
		/// The button animation is set after AddControl, because that is where a button without one
		/// gets its animation manager.
		/// </summary>
		public GBButton AddButton( Rect position, string textID, bool visible, bool active, controlCallback clickCallback, GBFont font )
		{
			GBButton button = new GBButton( position, textID, visible, active, clickCallback, font );
			if( button != null )
			{
				AddControl(button);

				if( button.animaManager != null )
				{
					button.animaManager.SetAnimation("button01");
					button.animaManager.SetFrame(0);
				}
			}
			
			return button;
		}
		
		// ** adds a static image
		public GBImage AddImage( Rect position, bool visible )
		{
			GBImage image = AddImage( position, visible, null, null );
			return image;
		}
		public GBImage AddImage( Rect position, bool visible, GBAnimaManager sharedAnimaManager, LinkedSpriteManager sharedSpriteManager )
		{
			GBImage image = new GBImage(position, visible, sharedAnimaManager );
			if( image != null )
				AddControl( image, sharedSpriteManager );
			return image;
		}
		// ** adds a static image using a 3x3 pattern
		public GBImage[] AddImage9x9( Rect position, bool visible, string animationName, imageTypes imageType )
		{
			GBImage[] images = new GBImage[9];
			
			GBImage image;
			float x = position.x;
			float y = position.y;
			
			// Cells fill left to right, three per row. Cells are a third wide and a third high, and
			// rows step down by a third, so the cells tile the rectangle.
			for( int i=0; i < 9; i++ )
			{
				images[i] = AddImage( new Rect(x, y, position.width/3, position.height/3), visible );
				image = images[i];
				if( image != null && image.animaManager != null )
				{
					image.imageType = imageType;
					// Each cell passes its index i, 0 top-left to 8 bottom-right, to SetAnimation
					// along with the animation name.
					image.animaManager.SetAnimation(animationName, i);
				}
				
				x += position.width/3;
				if( x >= position.x + position.width )
				{
					x = position.x;
					y += position.height/3;
				}
			}
			
			return images;
		}
		
		// ** adds a full screen button without GUI chrome (not rendered) these are used mainly for undertext messages on menus and tappable backgrounds
		public GBButton AddFullScreenButton( bool active, controlCallback clickCallback )
		{
			GBButton button = new GBButton( new Rect(0, 0, Screen.width, Screen.height), null, true, active, clickCallback, null );
			if( button != null )
			{
				// Turned off before AddControl, so the button gets no sprite or animation manager
				// and draws nothing.
				button.useSpriteManager = false;
				AddControl( button );
			}
			
			return button;
		}
		
		// ** adds a button used as a middle button with iphone style option list gui behind it
		public GBButton AddMiddleButton( string heading, string textID, bool hasIcon, bool visible, bool active, controlCallback clickCallback, GBFont font )
		{
			// A parameter of -1 is passed when the caller gives none.
			return AddMiddleButton(heading, textID, hasIcon, visible, active, clickCallback, -1, font);
		}
		public GBButton AddMiddleButton( string heading, string textID, bool hasIcon, bool visible, bool active, controlCallback clickCallback, int clickCallbackParameter1, GBFont font )
		{
			// The button starts at 0,0 with a 10 by 10 rectangle; the heading label copies that
			// rectangle.
			GBButton button = new GBButton( new Rect(0, 0, 10, 10), textID, visible, active, clickCallback, clickCallbackParameter1, font );
			if( button != null )
			{
				button.buttonType = buttonTypes.middle;
				AddControl( button );

				if( heading != null )
					button.heading = AddLabel( button.rect, heading, visible, false, font );

				if( button.animaManager != null )
				{
					button.animaManager.SetAnimation("button01");
					button.animaManager.SetFrame(0);
				}
			}
			return button;
		}
	}
}
