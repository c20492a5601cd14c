using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GBGuiManager
{
	public partial class GBControl
	{
		/// <summary>
		/// Kind of control; invalid (-1) is what Init assigns, so a control reads as invalid until
		/// a subclass constructor sets its own type.
		/// </summary>
		public enum types
		{
			invalid = -1,
			label,
			button,
			spinner,
			slider,
			image
		};
		/// <summary>
		/// Interaction state stored by SetState; Init starts every control at normal rather than
		/// invalid.
		/// </summary>
		public enum states
		{
			invalid = -1,
			normal,
			active,
			highlight
		};

		/// <summary>
		/// One entry of the languageTextScale list built by SetLanguageScale, pairing a language
		/// index (0 to 7) with the text scale to use while that language is active.
		/// </summary>
		public class GBLanguageTextScale
		{
			public int			language; // index of language
			public float		scale; // text scale multiplier for this language
		};

		/// <summary>
		/// Returns every field to its default and runs Reset first. With cleanUp true (from
		/// CleanUp) the key arrays are set to null, and hotspot and updatePrevRect keep their
		/// values. With cleanUp false, keyPressCode must already be allocated and keyPressFocus
		/// must be at least as long, because the loop indexes both with keyPressCode.Length.
		/// </summary>
		private void Init(bool cleanUp)
		{
			Reset();

			parentMenu				= null;
			parentControl			= null;
			type					= types.invalid;
			state					= states.normal;
			animaManager			= null;
			colourMode				= spriteColourModes.selfSingleColour;
			colour					= Color.white;
			colourTop				= Color.white;
			colourBottom			= Color.white;
			flipH					= false;
			flipV					= false;
			scale					= new Vector2(1.0f, 1.0f);
			languageTextScale		= null;
			angle					= 0.0f;
			sortDepth				= 1.0f;
			useSpriteManager		= false;
			imageScaleMode			= imageScaleModes.scaleToFit;
			text					= null;
			textID					= null;
			font					= null;
			textOffsetY				= 0.0f;

			useHotSpot				= false;
			// The default hotspot is a 1x1 area at the rect's top-left offset; it only matters
			// once useHotSpot is set.
			if (!cleanUp)
			{
				hotspot					= new Rect(0, 0, 1.0f, 1.0f);
			}

			callback				= null;
			callbackParameter1		= -1;
			callbackParameter2		= -1;

			if (cleanUp)
			{
				keyPressCode			= null;
				keyPressFocus			= null;
			}
			else
			{
				for (int i = 0; i < keyPressCode.Length; i++)
				{
					keyPressCode[i]		= GBInputKey.keyCodes.invalid;
					keyPressFocus[i]	= false;
				}
			}
			clickSfx				= null;

			animateUVs				= false;
			animateUVsDirection		= Vector2.up;
			animateUVsSpeed			= 1.0f;
			animateUVsOffset		= Vector2.zero;
			alpha					= 1.0f;
			animateAlphaTime		= 0.0f;
			animateAlphaTimeMax		= 0.0f;
			pulseAlphaDirection		= 0.0f;
			pulseAlphaTime			= 0.0f;
			pulseAlphaTimeMax		= 0.0f;
			pulseAlphaMin			= 0.0f;
			pulseAlphaMax			= 0.0f;
			savePulseAlphaDirection	= 0.0f;

			updatePrevActiveText		= false;
			updatePrevMenuTextVisible	= false;
			updatePrevFlipH				= false;
			updatePrevFlipV				= false;
			// These start at 1 to match alpha, so the first UpdateGameObject only pushes an alpha
			// into the colours if the menu's masterAlpha differs from 1.
			updatePrevAlpha				= 1.0f;
			updatePrevMenuAlpha			= 1.0f;
			updatePrevSourceRectOffset	= Vector2.zero;
			if (!cleanUp)
			{
				updatePrevRect				= new Rect(0, 0, 0, 0);
			}
			// textOffsetY was set to 0 just above, so both values start equal and the offset alone
			// triggers no text rebuild until it changes.
			updatePrevTextOffsetY		= textOffsetY;
			
			sharedSpriteManager			= null;
			smGameObject				= null;
			smSprite					= null;

			cursorIndex					= -1;
			cursorIndexUp				= -1;
			cursorIndexUp2				= -1;
			cursorIndexDown				= -1;
			cursorIndexDown2			= -1;
			cursorIndexLeft				= -1;
			cursorIndexLeft2			= -1;
			cursorIndexRight			= -1;
			cursorIndexRight2			= -1;
			cursorOffsetY				= 0.0f;
			cursorOffsetLeft			= 0.0f;
			cursorOffsetRight			= 0.0f;
			cursorFlip					= false;
			sharePosWithNext			= false;
		}

		// resets all runtime variables
		public void Reset()
		{
			// Setting the animation and frame indices to -1 makes the next sprite-manager
			// UpdateGameObject see a mismatch and recompute size and UVs, unless the current
			// indices are also -1. gameObjectAngle 0 means a non-zero angle is applied to the
			// transform again.
			gameObjectAngle = 0.0f;
			gameObjectAnimationIndex = -1;
			gameObjectFrameIndex = -1;
			gameObjectScale		= new Vector2(1.0f, 1.0f);
		}

		// cleanup
		public virtual void CleanUp()
		{
			// Releases owned resources in order and then calls Init(true). The sprite is removed
			// from the shared manager while smSprite still holds it, and is cleared and nulled
			// only after that. The GameObject is destroyed last. Init(true) also nulls text and
			// the key arrays, so a control that has been cleaned up needs setting up again before
			// use.
			if (text != null)
			{
				text.CleanUp();
			}

			if (languageTextScale != null)
			{
				languageTextScale.Clear();
				languageTextScale = null;
			}

			if (animaManager != null)
			{
				animaManager.CleanUp();
				animaManager = null;
			}
			
			if (childControls != null)
			{
				childControls.Clear();
				childControls = null;
			}
			
			if ((sharedSpriteManager != null) && (smSprite != null))
			{		
				sharedSpriteManager.RemoveSprite(smSprite);
			}

			if (smSprite != null)
			{
				smSprite.Clear();
				smSprite.manager = null;
				smSprite = null;
			}
			
			// Uses Unity's bool conversion, which is also false for an object that has already
			// been destroyed.
			if (smGameObject)
			{
				GameObject.Destroy(smGameObject);
				smGameObject = null;
			}

			Init(true);
		}
			
		// destroys required game objects of bitmap strings
		public void DestroyString()
		{
			// Only the text's GameObjects are destroyed; the text object itself stays assigned and
			// CleanUp still calls its own CleanUp later.
			if (text != null)
			{
				text.DestroyGameObjects();
			}
		}
		
		/// <summary>
		/// Stores this control's cursor index and its up/down/left/right neighbours; every one of
		/// these defaults to -1 in Init.
		/// </summary>
		public void SetCursorData(int index, int indexUp, int indexDown, int indexLeft, int indexRight)
		{
			cursorIndex			= index;
			cursorIndexUp		= indexUp;
			cursorIndexDown		= indexDown;
			cursorIndexLeft		= indexLeft;
			cursorIndexRight	= indexRight;
		}

		/// <summary>
		/// Second set of neighbour indices, kept in the *2 fields and left unchanged by
		/// SetCursorData.
		/// </summary>
		public void SetAlternativeCursorData(int indexUp, int indexDown, int indexLeft, int indexRight)
		{
			cursorIndexUp2		= indexUp;
			cursorIndexDown2	= indexDown;
			cursorIndexLeft2	= indexLeft;
			cursorIndexRight2	= indexRight;
		}

		/// <summary>
		/// Out-of-range indices are ignored silently. The same index is written into keyPressFocus,
		/// so that array must be at least as long as keyPressCode.
		/// </summary>
		public void SetKeyPressCode(int index, GBInputKey.keyCodes keyCode, bool mustHaveFocus)
		{
			if (index < 0)
			{
				return;
			}

			if (index >= keyPressCode.Length)
			{
				return;
			}

			keyPressCode[index]		= keyCode;
			keyPressFocus[index]	= mustHaveFocus;
		}

		// adds child control
		protected void AddChild(GBControl child)
		{
			// Creates the ArrayList on first use. A child already in the list (compared with ==)
			// is not added twice, so a repeated AddChild is harmless.
			if (child == null)
			{
				return;
			}

			if (childControls == null)
			{
				childControls	= new ArrayList();
				if (childControls != null)
				{
					childControls.Add(child);
				}
			}
			else
			{
				foreach (GBControl childControl in childControls)
				{
					// check to see if exists already
					if (childControl == child)
					{
						return;
					}
				}
				
				childControls.Add(child);
			}
		}
		
		// removes child
		protected void RemoveChild(GBControl child)
		{
			if (child == null)
			{
				return;
			}

			if ( (childControls == null ) || ( childControls.Count <= 0 ) )
			{
				return;
			}

			// The return straight after Remove is required: continuing the foreach after changing
			// the ArrayList would make its enumerator throw on the next step.
			foreach (GBControl childControl in childControls)
			{
				// find the object in array
				if (childControl == child)
				{
					childControls.Remove(child);
					return;
				}
			}
		}
		
		// gets the text font
		public GBFont GetFont()
		{
			return (font);
		}
		
		// sets the text font
		public void SetFont(GBFont font)
		{
			// The font is stored on the control and passed to the text object if one exists.
			// UpdateGameObject then refreshes the visuals, and returns at once if there is no
			// GameObject or parent menu yet.
			this.font = font;
			if (text != null)
			{
				text.SetFont(font);
			}
			UpdateGameObject();
		}
		
		// gets the text scale
		public float GetTextScale()
		{
			// Returns 1 when there is no text object, so callers always get a usable multiplier.
			if (text != null)
			{
				return (this.text.scale);
			}
			return 1.0f;
		}
		
		// sets the text scale
		public void SetTextScale(float newScale)
		{
			// Does nothing without a text object, and does not call UpdateGameObject itself.
			if (text != null)
			{
				this.text.scale = newScale;
			}
		}
		
		// sets text scale for a specific language
		public void SetLanguageScale(int language, float scale)
		{
			// Only indices 0 to 7 are accepted. An existing entry for the language is updated in
			// place; otherwise a new entry is appended. The scale is applied to the text at once
			// only when the language equals GBSettings.languageIndex and the parent menu, its
			// GuiManager and mainGame are all set. Example: SetLanguageScale(2, 0.8f) with
			// language 2 active sets text.scale to 0.8; SetLanguageScale(8, 0.8f) is ignored.
			if (language < 0 || language >= 8) // 8 language limit
			{
				return;
			}

			if ( languageTextScale == null )
			{
				languageTextScale = new ArrayList(8);
				if (languageTextScale == null)
				{
					return ;
				}
			}

			if (languageTextScale.Count > 0)
			{
				foreach (GBLanguageTextScale ls in languageTextScale)
				{
					if ((ls != null) && (ls.language == language))
					{
						ls.scale = scale;

						// check if this is active language
						if (this.parentMenu != null && (this.parentMenu.GuiManager != null) && (this.parentMenu.GuiManager.mainGame != null) && (GBSettings.languageIndex == language))
						{
							this.SetTextScale(scale);
						}

						return ;
					}
				}
			}

			GBLanguageTextScale newLanguageScale = new GBLanguageTextScale();
			if (newLanguageScale != null)
			{
				newLanguageScale.language = language;
				newLanguageScale.scale = scale;

				// check if this is active language
				if (this.parentMenu != null && (this.parentMenu.GuiManager != null) && (this.parentMenu.GuiManager.mainGame != null) && (GBSettings.languageIndex == language))
				{
					this.SetTextScale(scale);
				}

				languageTextScale.Add (newLanguageScale);
			}
		}

		// sets text anchor/alignment/origin
		public void SetTextAnchor(TextAnchor newTextAnchor)
		{
			if (text != null)
			{
				this.text.textAnchor = newTextAnchor;
			}
		}
		
		// sets text colour mode
		public void SetTextColourMode(spriteColourModes newMode)
		{
			if (text != null)
			{
				text.ColourMode = newMode;
			}
		}
		
		// sets text colour
		public void SetTextColour(Color c)
		{
			if (text != null)
			{
				// A single colour is applied as matching top and bottom colours.
				text.SetColourTopBottom(c, c);
			}
		}
		
		// sets text colour top/bottom
		public void SetTextColourTopBottom(Color t, Color b)
		{
			if (text != null)
			{
				text.SetColourTopBottom(t, b);
			}
		}
		
		/// <summary>
		/// animateUVsOffset is not reset here, so turning scrolling off and on again continues from
		/// the last offset.
		/// </summary>
		public void AnimateUVs(bool animate, Vector2 direction, float speed)
		{
			animateUVs				= animate;
			animateUVsDirection		= direction;
			animateUVsSpeed			= speed;
		}
		
		/// <summary>
		/// The pulse starts rising if alpha is below maxAlpha and falling otherwise; for example
		/// alpha 1 with maxAlpha 1 starts falling. The timer starts full. The direction is also
		/// saved so a later fade-in from Show(visible, fadeInTime) can pause the pulse and restore
		/// it when the fade ends.
		/// </summary>
		public void PulseAlpha(float minAlpha, float maxAlpha, float pulseTime)
		{
			if (alpha < maxAlpha)
			{
				pulseAlphaDirection		= 1.0f;
			}
			else
			{
				pulseAlphaDirection		= -1.0f;
			}
			pulseAlphaMin			= minAlpha;
			pulseAlphaMax			= maxAlpha;
			pulseAlphaTimeMax		= pulseTime;
			pulseAlphaTime			= pulseAlphaTimeMax;
			savePulseAlphaDirection	= pulseAlphaDirection;
		}
		
		// update if a touch/mouse event falls within a control
		public virtual bool UpdateInput(GBPointer pointer)
		{
			// Base controls ignore pointer input and report false; derived controls override this.
			return false;
		}
		
		// check if a GBPointer falls inside bounds of control
		public bool PointerInsideControl(GBPointer pointer)
		{
			// Edges are inclusive. Hotspot x/y are offsets from rect.x/rect.y and its size is used
			// as is. If the hotspot test fails, the full rect is still tested, so a hotspot can
			// only add area. Example: rect (100,50,200,40) with the default hotspot and pointer
			// (150,70) misses the hotspot but hits the rect, giving true.
			bool result = false;

			if (useHotSpot && pointer.pos.x >= rect.x + hotspot.x && pointer.pos.x <= rect.x + hotspot.x + hotspot.width && pointer.pos.y >= rect.y + hotspot.y && pointer.pos.y <= rect.y + hotspot.y + hotspot.height)
			{
				result	= true;
			}
			else if (pointer.pos.x >= rect.x && pointer.pos.x <= rect.x + rect.width && pointer.pos.y >= rect.y && pointer.pos.y <= rect.y + rect.height)
			{
				result	= true;
			}
			
			return result;
		}

		// updates control state
		public virtual void SetState(states newState)
		{
			// Virtual so subclasses can react to state changes; the base only stores the value.
			state	= newState;
		}


		// shows the control
		public void Show(bool visible, float fadeInTime)
		{
			// A positive fadeInTime restarts the fade from alpha 0 and pauses any pulse by saving
			// and zeroing its direction. This happens even when hiding, or when the control is
			// already visible; Update performs the fade.
			if (fadeInTime > 0.0f)
			{
				alpha					= 0.0f;
				animateAlphaTime		= fadeInTime;
				animateAlphaTimeMax		= fadeInTime;
				savePulseAlphaDirection	= pulseAlphaDirection;
				pulseAlphaDirection		= 0.0f;
			}
			Show(visible);
		}

		public void Show(bool visible)
		{
			// Acts only when visibility really changes. Children get the same flag, each running
			// its own check, and then the GameObject is refreshed; the position helpers move
			// hidden controls far outside the screen area.
			if (isVisible != visible)
			{
				isVisible = visible;
				if ((childControls != null) && (childControls.Count > 0))
				{
					foreach (GBControl c in childControls)
					{
						if (c != null)
						{
							c.Show(visible);
						}
					}
				}
				UpdateGameObject();
			}
		}

		/// <summary>
		/// Instantiates the prefab at most once; nothing happens if the prefab is null or a
		/// GameObject already exists. The object is named after the control type, put on the "GUI"
		/// layer and parented under the menu's GameObject. The text is linked back to this control
		/// whenever a GameObject exists.
		/// </summary>
		public void CreateGameObject(GameObject spriteGameObjectPrefab)
		{
			if ((spriteGameObjectPrefab != null) && (smGameObject == null))
			{
				smGameObject	= GameObject.Instantiate(spriteGameObjectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				if (smGameObject != null)
				{
					smGameObject.name	= type.ToString();
					smGameObject.layer	= LayerMask.NameToLayer("GUI");
					if (parentMenu != null)
					{
						smGameObject.transform.parent	= parentMenu.MenuGameObject.transform;
					}
				}
			}
			if (smGameObject != null && text != null)
			{
				text.ParentControl = this;
			}
		}

		// updates generic GameObject
		public void UpdateGameObject()
		{
			// Without a GameObject, a parent menu and its GuiManager there is nothing to position
			// or scale against, so the method returns.
			if ((smGameObject == null) || (parentMenu == null) || (parentMenu.GuiManager == null) )
			{
				return;
			}
			
			// If the animation manager's texture has been changed away from the original shared
			// data's texture, it is set back before drawing.
			if (useSpriteManager && (animaManager != null))
			{
				if ((animaManager.OriginalSharedData != null) && (animaManager.OriginalSharedData.GetTexture() != null) && (animaManager.GetTexture() != animaManager.OriginalSharedData.GetTexture()))
				{
					animaManager.SetTexture(animaManager.OriginalSharedData.GetTexture());
				}
			}
			
			if (useSpriteManager)
			{
				// The sprite-manager path needs the sprite, texture, current animation and frame,
				// and shared manager; if any is missing, nothing is updated this call.
				if ((smSprite == null) || (animaManager == null) || (animaManager.GetTexture() == null) || (animaManager.CurAnima == null) || (animaManager.CurFrame == null) || (sharedSpriteManager == null) )
				{
					return;
				}
			}
			
			float useHeight			= 0.0f;

			bool		bTransformUpdate	= false;
			bool		bAttributesUpdate	= false;
			bool		bTextUpdate			= false;

			// This value is passed as the cameraDrawScale argument of the private helpers, so
			// control coordinates are used unscaled there.
			float dt = 1.0f;

			// Menu alpha takes priority, and only one alpha source is written per call. If both
			// changed, the menu alpha is applied now and the control alpha on the next call,
			// because updatePrevAlpha still differs. Only the alpha channel of the colours is
			// changed.
			if (updatePrevMenuAlpha != parentMenu.masterAlpha)
			{
				bTextUpdate			= true;
				updatePrevMenuAlpha	= parentMenu.masterAlpha;
				colour.a			= parentMenu.masterAlpha;
				colourTop.a			= parentMenu.masterAlpha;
				colourBottom.a		= parentMenu.masterAlpha;
			}
			else if (updatePrevAlpha != alpha)
			{
				bTextUpdate			= true;
				updatePrevAlpha		= alpha;
				colour.a			= alpha;
				colourTop.a			= alpha;
				colourBottom.a		= alpha;
			}

			if (useSpriteManager)
			{
				// Scale is the rect-to-original-size ratio divided by GuiDrawScale; the multiply
				// by GuiDrawScale later cancels this. Example: rect 200x100, OriginalSize 100x50
				// and GuiDrawScale 2 give scale (1,1), effective (2,2), so the sprite fills the
				// rect. Modes not listed keep the previous scale.
				if (imageScaleMode == GBGuiManager.imageScaleModes.scaleToFit)
				{
					scale	= new Vector2((this.rect.width / animaManager.OriginalSize.x) / parentMenu.GuiManager.GuiDrawScale, (this.rect.height / animaManager.OriginalSize.y) / parentMenu.GuiManager.GuiDrawScale);
				}
				else if (imageScaleMode == GBGuiManager.imageScaleModes.scaleToFitWidth)
				{
					scale	= new Vector2((this.rect.width / animaManager.OriginalSize.x) / parentMenu.GuiManager.GuiDrawScale, (this.rect.width / animaManager.OriginalSize.x) / parentMenu.GuiManager.GuiDrawScale);
				}
				else if (imageScaleMode == GBGuiManager.imageScaleModes.scaleToFitHeight)
				{
					scale	= new Vector2((this.rect.height / animaManager.OriginalSize.y) / parentMenu.GuiManager.GuiDrawScale, (this.rect.height / animaManager.OriginalSize.y) / parentMenu.GuiManager.GuiDrawScale);
				}
				else if (imageScaleMode == GBGuiManager.imageScaleModes.scaleToFitSmallest)
				{
					// Compares the rect's sides, not the ratios. For a 200x100 rect the height
					// ratio is used on both axes, which keeps the image's aspect.
					if (this.rect.width < this.rect.height)
					{
						scale	= new Vector2((this.rect.width / animaManager.OriginalSize.x) / parentMenu.GuiManager.GuiDrawScale, (this.rect.width / animaManager.OriginalSize.x) / parentMenu.GuiManager.GuiDrawScale);
					}
					else
					{
						scale	= new Vector2((this.rect.height / animaManager.OriginalSize.y) / parentMenu.GuiManager.GuiDrawScale, (this.rect.height / animaManager.OriginalSize.y) / parentMenu.GuiManager.GuiDrawScale);
					}
				}
				else if (imageScaleMode == GBGuiManager.imageScaleModes.scaleToFitBiggest)
				{
					if (this.rect.width > this.rect.height)
					{
						scale	= new Vector2((this.rect.width / animaManager.OriginalSize.x) / parentMenu.GuiManager.GuiDrawScale, (this.rect.width / animaManager.OriginalSize.x) / parentMenu.GuiManager.GuiDrawScale);
					}
					else
					{
						scale	= new Vector2((this.rect.height / animaManager.OriginalSize.y) / parentMenu.GuiManager.GuiDrawScale, (this.rect.height / animaManager.OriginalSize.y) / parentMenu.GuiManager.GuiDrawScale);
					}
				}

				// A new animation, frame or effective scale forces both a transform update and a
				// UV/size rewrite; the cached values are then updated to match.
				if ((gameObjectAnimationIndex != animaManager.CurAnima.index) || (gameObjectFrameIndex != animaManager.CurFrame.index) || (gameObjectScale != (scale * parentMenu.GuiManager.GuiDrawScale)) )
				{
					bTransformUpdate		= true;
					bAttributesUpdate		= true;
					gameObjectAnimationIndex	= animaManager.CurAnima.index;
					gameObjectFrameIndex		= animaManager.CurFrame.index;
					gameObjectScale				= scale * parentMenu.GuiManager.GuiDrawScale;
				}

				// The sprite colour is written only when it differs from the sprite's current
				// colour; other colour modes leave the sprite colour alone here.
				if ((colourMode == GBGuiManager.spriteColourModes.selfSingleColour) && (colour != smSprite.color))
				{
					smSprite.SetColor(colour);
				}
				else if (colourMode == GBGuiManager.spriteColourModes.selfTopBottomColour)
				{
					if ((colourTop != smSprite.colorTop) || (colourBottom != smSprite.colorBottom))
					{
						smSprite.SetColorTopBottom(colourTop, colourBottom);
					}
				}

				bool	flipHUpdated;
				bool	flipVUpdated;
				// Image controls flip from their own flipH/flipV; every other type takes its flip
				// from the animation manager.
				if (type == types.image)
				{
					flipHUpdated	= flipH;
					flipVUpdated	= flipV;
				}
				else
				{
					flipHUpdated	= animaManager.FlipH;
					flipVUpdated	= animaManager.FlipV;
				}
				
				if ((updatePrevFlipH != flipHUpdated) || (updatePrevFlipV != flipVUpdated))
				{
					bAttributesUpdate	= true;
					updatePrevFlipH	= flipHUpdated;
					updatePrevFlipV	= flipVUpdated;
				}			
				
				Rect	sourceRectUpdated;
				// Rect is a struct, so this is a local copy. The UV offset is added only in the
				// call where it changed, which is also the call that forces a UV rewrite. On other
				// calls only the rect's width and height are used, for size and position, so the
				// unshifted x/y do no harm.
				sourceRectUpdated		= animaManager.SourceRect;
				if (this.updatePrevSourceRectOffset != this.animateUVsOffset)
				{
					bAttributesUpdate			= true;
					updatePrevSourceRectOffset	= animateUVsOffset;
					sourceRectUpdated.x			+= animateUVsOffset.x;
					sourceRectUpdated.y			+= animateUVsOffset.y;
				}
				
				// The helper returns true when it rewrote size and UVs, which also counts as a
				// transform change for the sprite manager bounds.
				if (UpdateGameObject(dt, smGameObject, smSprite, bAttributesUpdate, scale * parentMenu.GuiManager.GuiDrawScale, animaManager.CentrePivot, animaManager.DrawOffset, useHeight, sourceRectUpdated, angle, flipHUpdated, flipVUpdated, sortDepth))
				{
					bTransformUpdate = true;
				}
			}
			else
			{				
				// Non-sprite controls pass the rect centre as pivot with no draw offset, and the
				// size comes from rect instead of a source rect.
				UpdateGameObject(dt, smGameObject, scale * parentMenu.GuiManager.GuiDrawScale, new Vector2(rect.x + (rect.width / 2.0f), rect.y + (rect.height / 2.0f)), Vector2.zero, useHeight, angle, sortDepth);
			}			

			// The cached angle means the transform rotation is only written when the angle
			// changes.
			if (gameObjectAngle != angle)
			{
				gameObjectAngle			= angle;
				smGameObject.transform.rotation = Quaternion.Euler(0, 0, gameObjectAngle);
			}

			// Any movement of the GameObject, including moves made by the helpers above, counts as
			// a transform change.
			if (gameObjectPosition != smGameObject.transform.position)
			{
				gameObjectPosition	= smGameObject.transform.position;
				bTransformUpdate	= true;
			}
			
			// Keeps the control's GameObject active state matching the menu's GameObject in the
			// hierarchy.
			if ((parentMenu.MenuGameObject != null) && (smGameObject.activeInHierarchy != parentMenu.MenuGameObject.activeInHierarchy))
			{
				smGameObject.SetActive(parentMenu.MenuGameObject.activeInHierarchy);
				bTransformUpdate = true;
			}
			
			// Activation, menu text visibility, rect and text offset changes each cause the text
			// GameObjects to be rebuilt below.
			if (updatePrevActiveText != smGameObject.activeInHierarchy)
			{
				updatePrevActiveText	= smGameObject.activeInHierarchy;
				bTextUpdate				= true;
			}

			if (updatePrevMenuTextVisible != parentMenu.IsTextVisible)
			{
				updatePrevMenuTextVisible	= parentMenu.IsTextVisible;
				bTextUpdate					= true;
			}
			
			if (updatePrevRect != rect)
			{
				updatePrevRect		= rect;
				bTransformUpdate	= true;
				bTextUpdate			= true;
			}
			
			if (updatePrevTextOffsetY != textOffsetY)
			{
				updatePrevTextOffsetY	= textOffsetY;
				bTextUpdate				= true;
			}

			// Only sprite-manager controls own a shared manager whose bounds need recomputing
			// after a move or resize.
			if (bTransformUpdate && useSpriteManager)
			{
				sharedSpriteManager.UpdateBounds();
			}
			


			// Text is rebuilt once at most per call, whichever of the transform or text triggers
			// fired.
			if ((bTransformUpdate || bTextUpdate) && (text != null))
			{
				text.UpdateGameObjects(false);
			}
			
		}
		
		// Updates Sprite Manager sprite and its GameObject
		private bool UpdateGameObject(float cameraDrawScale, GameObject gameObj, Sprite2 smS, bool updateUVs, Vector2 tempScale, Vector2 pivot, Vector2 drawOffset, float useHeight, Rect sourceRect, float rotationAngle, bool flipH, bool flipV, float depthZ)
		{
			Vector2 centreOfRotation	= Vector2.zero;
			Vector3 parentOrigin		= Vector3.zero;
			Vector2 parentOriginPoint	= Vector2.zero;
			Vector2 ctrl				= Vector2.zero;
			Vector2 dirVec;
			bool	bUpdate				= false;

			if (IsVisible)
			{
				ctrl.x				= rect.x + (rect.width / 2.0f);
				ctrl.y				= rect.y + (rect.height / 2.0f);
			}
			else
			{
				// A hidden control keeps its GameObject but is placed well beyond the screen width
				// and height.
				ctrl.x				= Screen.width + 10000.0f;
				ctrl.y				= Screen.height + 10000.0f;
			}
			
			// translate to world space?
			if (parentMenu != null)
			{
				ctrl.x				-= parentMenu.rect.x;
				ctrl.y				-= parentMenu.rect.y;
				
				depthZ				+= parentMenu.sortDepth;
			}
			
			// Example with a 256x256 texture and sourceRect (64,0,32,32) and no flip: uvDimensions
			// (0.125,-0.125), lowerLeftUV (0.25,1.0). flipH makes the x dimension negative and
			// moves lowerLeftUV.x to 0.375. flipV makes y positive with lowerLeftUV.y 0.875. A
			// flipped axis therefore runs from the opposite edge.
			if (updateUVs)			// texture has changed
			{
				bUpdate						= true;
				smS.SetSizeXY(sourceRect.width * tempScale.x, sourceRect.height * tempScale.y);
				if (flipH && flipV)
				{
					smS.uvDimensions		= new Vector2(-(sourceRect.width / animaManager.GetTexture().width), +(sourceRect.height / animaManager.GetTexture().height));
					smS.lowerLeftUV			= new Vector2((sourceRect.x / animaManager.GetTexture().width) - smS.uvDimensions.x, 1.0f - (sourceRect.y / animaManager.GetTexture().height) - smS.uvDimensions.y);
				}
				else if (flipH)
				{	
					smS.uvDimensions		= new Vector2(-(sourceRect.width / animaManager.GetTexture().width), -(sourceRect.height / animaManager.GetTexture().height));
					smS.lowerLeftUV			= new Vector2((sourceRect.x / animaManager.GetTexture().width) - smS.uvDimensions.x, 1.0f - (sourceRect.y / animaManager.GetTexture().height));
				}
				else if (flipV)
				{
					smS.uvDimensions		= new Vector2(sourceRect.width / animaManager.GetTexture().width, sourceRect.height / animaManager.GetTexture().height);
					smS.lowerLeftUV			= new Vector2((sourceRect.x / animaManager.GetTexture().width), 1.0f - (sourceRect.y / animaManager.GetTexture().height) - smS.uvDimensions.y);
				}
				else
				{	
					smS.uvDimensions		= new Vector2(sourceRect.width / animaManager.GetTexture().width, -(sourceRect.height / animaManager.GetTexture().height));
					smS.lowerLeftUV			= new Vector2((sourceRect.x / animaManager.GetTexture().width), 1.0f - (sourceRect.y / animaManager.GetTexture().height) );
				}				
			}

			// Flipping mirrors pivot and draw offset inside OriginalSize. Example: width 100,
			// pivot.x 30 becomes 70; drawOffset.x 10 with sourceRect.width 50 becomes 100 - 60 =
			// 40.
			if (flipH)
			{
				pivot.x			= animaManager.OriginalSize.x - pivot.x;
				drawOffset.x	= animaManager.OriginalSize.x - (drawOffset.x + sourceRect.width);
			}
			if (flipV)
			{
				pivot.y			= animaManager.OriginalSize.y - pivot.y;
				drawOffset.y	= animaManager.OriginalSize.y - (drawOffset.y + sourceRect.height);
			}

			// Top-left of the drawn quad: the scaled control centre minus (pivot - drawOffset)
			// times the sprite scale, with a size of sourceRect times scale; the object is placed
			// at this quad's centre.
			Rect ctrlOrigin		= new Rect(parentOriginPoint.x - ((pivot.x - drawOffset.x) * tempScale.x) + ((ctrl.x - parentOrigin.x) * cameraDrawScale), parentOriginPoint.y - ((pivot.y - drawOffset.y) * tempScale.y) + (((ctrl.y - useHeight) - parentOrigin.y) * cameraDrawScale), sourceRect.width * tempScale.x, sourceRect.height * tempScale.y);

			// With an angle, the offset from the control centre to the quad centre is rotated by
			// GBUtils.RotateVector, so the quad orbits the control centre. The caller sets the
			// transform rotation itself.
			if (rotationAngle != 0.0f)
			{
				centreOfRotation	= new Vector2(parentOriginPoint.x + ((ctrl.x - parentOrigin.x) * cameraDrawScale), parentOriginPoint.y + (((ctrl.y - useHeight) - parentOrigin.y) * cameraDrawScale));
				dirVec				= new Vector2((ctrlOrigin.x + (ctrlOrigin.width / 2.0f)) - centreOfRotation.x, (ctrlOrigin.y + (ctrlOrigin.height / 2.0f)) - centreOfRotation.y);
				Vector2 centerPos	= GBUtils.RotateVector(dirVec, rotationAngle);
				gameObj.transform.position	= new Vector3(centreOfRotation.x + centerPos.x, centreOfRotation.y + centerPos.y, depthZ);
			}
			else
			{
				gameObj.transform.position	= new Vector3(ctrlOrigin.x + (ctrlOrigin.width / 2.0f), ctrlOrigin.y + (ctrlOrigin.height / 2.0f), depthZ);
			}
			
			return bUpdate;
		}

		// Updates GameObject
		private void UpdateGameObject(float cameraDrawScale, GameObject gameObj, Vector2 tempScale, Vector2 pivot, Vector2 drawOffset, float useHeight, float rotationAngle, float depthZ)
		{
			Vector2 centreOfRotation	= Vector2.zero;
			Vector3 parentOrigin		= Vector3.zero;
			Vector2 parentOriginPoint	= Vector2.zero;
			Vector2 ctrl				= Vector2.zero;
			Vector2 dirVec;

			if (IsVisible)
			{
				ctrl.x				= rect.x + (rect.width / 2.0f);
				ctrl.y				= rect.y + (rect.height / 2.0f);
			}
			else
			{
				ctrl.x				= Screen.width + 10000.0f;
				ctrl.y				= Screen.height + 10000.0f;
			}
			
			// translate to world space?
			if (parentMenu != null)
			{
				ctrl.x				-= parentMenu.rect.x;
				ctrl.y				-= parentMenu.rect.y;
				
				depthZ				+= parentMenu.sortDepth;
			}
			
			Rect ctrlOrigin		= new Rect(parentOriginPoint.x - ((pivot.x - drawOffset.x) * tempScale.x) + ((ctrl.x - parentOrigin.x) * cameraDrawScale), parentOriginPoint.y - ((pivot.y - drawOffset.y) * tempScale.y) + (((ctrl.y - useHeight) - parentOrigin.y) * cameraDrawScale), rect.width * tempScale.x, rect.height * tempScale.y);

			if (rotationAngle != 0.0f)
			{
				centreOfRotation	= new Vector2(parentOriginPoint.x + ((ctrl.x - parentOrigin.x) * cameraDrawScale), parentOriginPoint.y + (((ctrl.y - useHeight) - parentOrigin.y) * cameraDrawScale));
				dirVec				= new Vector2((ctrlOrigin.x + (ctrlOrigin.width / 2.0f)) - centreOfRotation.x, (ctrlOrigin.y + (ctrlOrigin.height / 2.0f)) - centreOfRotation.y);
				Vector2 centerPos	= GBUtils.RotateVector(dirVec, rotationAngle);
				gameObj.transform.position	= new Vector3(centreOfRotation.x + centerPos.x, centreOfRotation.y + centerPos.y, depthZ);
			}
			else
			{
				gameObj.transform.position	= new Vector3(ctrlOrigin.x + (ctrlOrigin.width / 2.0f), ctrlOrigin.y + (ctrlOrigin.height / 2.0f), depthZ);
			}
		}

		// updates the control
		public virtual void Update(float dt)
		{
			// Order per frame: advance the animation, scroll UVs, update alpha (fade-in first,
			// otherwise pulse), then sync the GameObject with the new values.
			if (animaManager != null)
			{
				// update animation
				animaManager.Update(dt);

				// animate UVs (if set) - overrides default animation data
				if (animateUVs)
				{
					// The offset moves against the given direction. Each axis is then brought back
					// into the range of minus one source width/height up to just under one, by
					// removing one width/height at most per call; for example a width of 32 turns
					// an offset of 33 into 1.
					animateUVsOffset -= animateUVsDirection * animateUVsSpeed * dt;
					if (animaManager.CurFrame != null)
					{
						if (animateUVsOffset.x >= animaManager.SourceRect.width)
						{
							animateUVsOffset.x	-= animaManager.SourceRect.width;
						}
						else if (animateUVsOffset.x < -animaManager.SourceRect.width)
						{
							animateUVsOffset.x	+= animaManager.SourceRect.width;
						}
						
						if (animateUVsOffset.y >= animaManager.SourceRect.height)
						{
							animateUVsOffset.y	-= animaManager.SourceRect.height;
						}
						else if (animateUVsOffset.y < -animaManager.SourceRect.height)
						{
							animateUVsOffset.y	+= animaManager.SourceRect.height;
						}
					}
				}
			}
			
			// passively fade in the control if triggered by a menu transition
			if (animateAlphaTime > 0.0f && animateAlphaTimeMax > 0.0f)
			{
				animateAlphaTime -= dt;
				if (animateAlphaTime <= 0.0f)
				{	// animation finished
					animateAlphaTime	= 0.0f;
					alpha 				= 1.0f;
					if (IsVisible)
					{
						pulseAlphaDirection	= savePulseAlphaDirection;
					}
				}
				else
				{	// animation in progress
					float temp	= 1.0f - Mathf.Clamp(animateAlphaTime / animateAlphaTimeMax, 0.0f, 1.0f);
					alpha		= GBUtils.BellCurveInterpolate(temp);
				}
			}
			else if (parentMenu != null && (parentMenu.masterAlpha >= 1.0f) && (pulseAlphaDirection != 0.0f))
			{
				pulseAlphaTime -= dt;
				if (pulseAlphaTime < 0.0f)
				{
					pulseAlphaTime		= pulseAlphaTimeMax;
					pulseAlphaDirection *= -1.0f;
				}
				
				float temp;
				if (pulseAlphaDirection > 0)
				{
					temp		= Mathf.Clamp(pulseAlphaTime / pulseAlphaTimeMax, 0.0f, 1.0f);
				}
				else
				{
					temp		= 1.0f -  Mathf.Clamp(pulseAlphaTime / pulseAlphaTimeMax, 0.0f, 1.0f);
				}
				alpha		= GBUtils.Lerp(GBUtils.BellCurveInterpolate(temp), 0.0f, 1.0f, pulseAlphaMin, pulseAlphaMax);
			}

			// update gameobjects
			UpdateGameObject();
		}
	}
	
	
	// a text label
	public class GBLabel : GBControl
	{
		/// <summary>
		/// Set by the constructor; fullScreenAnchor defaults to MiddleCenter and labelType to
		/// defaultType.
		/// </summary>
		public bool	fullScreen;
		public TextAnchor fullScreenAnchor;
		public labelTypes labelType;
		
		/// <summary>
		/// Labels draw without the sprite manager, so UpdateGameObject uses the plain GameObject
		/// path. TextID keeps the key while Text receives the localised string for it.
		/// </summary>
		public GBLabel(Rect position, string textID, bool visible, bool fullScreen, GBFont font)
		{
			type				= types.label;
			useSpriteManager	= false;
			rect				= position;
			SetFont(font);
			TextID				= textID;
			Text				= Localise(textID);
			isVisible			= visible;
			isActive			= true;
			this.fullScreen		= fullScreen;
			fullScreenAnchor	= TextAnchor.MiddleCenter;
			labelType			= labelTypes.defaultType;
			SetState(states.normal);
		}
	}

	// a text based button
	public partial class GBButton : GBControl
	{
		/// <summary>
		/// The optional heading label and icon images start as null in InitButton.
		/// </summary>
		public GBLabel heading;
		public buttonTypes	buttonType;
		public GBImage[] icons;

		/// <summary>
		/// The shorter constructors pass -1 for callback parameters they do not take, the same
		/// default Init uses.
		/// </summary>
		public GBButton(Rect position, string textID, bool visible, bool active, controlCallback clickCallback, GBFont font)
		{
			InitButton(position, textID, visible, active, clickCallback, -1, -1, font);
		}
		
		// initialise parameters
		public GBButton(Rect position, string textID, bool visible, bool active, controlCallback clickCallback, int clickCallbackParameter1, GBFont font)
		{
			InitButton(position, textID, visible, active, clickCallback, clickCallbackParameter1, -1, font);
		}
		
		// initialise parameters
		public GBButton(Rect position, string textID, bool visible, bool active, controlCallback clickCallback, int clickCallbackParameter1, int clickCallbackParameter2, GBFont font)
		{
			InitButton(position, textID, visible, active, clickCallback, clickCallbackParameter1, clickCallbackParameter2, font);
		}

		// initialise parameters
		public void InitButton(Rect position, string textID, bool visible, bool active, controlCallback clickCallback, int clickCallbackParameter1, int clickCallbackParameter2, GBFont font)
		{
			// Buttons draw through the shared sprite manager, scaled to fill their rect. The
			// method is public, so it can set up an existing button again with a new text,
			// callback or parameters.
			type					= types.button;
			useSpriteManager		= true;
			imageScaleMode			= GBGuiManager.imageScaleModes.scaleToFit;
			rect					= position;
			SetFont(font);
			TextID					= textID;
			Text					= GBGuiManager.Localise(textID);
			isVisible				= visible;
			isActive				= active;
			callback				= clickCallback;
			callbackParameter1		= clickCallbackParameter1;
			callbackParameter2		= clickCallbackParameter2;
			heading					= null;
			buttonType				= GBGuiManager.buttonTypes.defaultType;
			icons					= null;
			SetState(states.normal);
		}
			
		/// <summary>
		/// Base cleanup runs first and releases the shared resources; only then is the button's own
		/// icon reference dropped.
		/// </summary>
		public override void CleanUp()
		{
			base.CleanUp();
			
			icons = null;
		}
	}
}
