/*
 * Builds compound menu controls (a spinner with arrow buttons, a slider with bar and knob, and
 * bottom-corner buttons), registers them with the menu, and stacks the menu's centred full-screen
 * labels vertically. Each Add method creates its control with a 10-by-10 rect at the origin, flags
 * its role, and calls AddControl for the control and its sub-parts. It also picks an animation for
 * each part. Some parts are reparented under the owning control's game object so they move with
 * it. AutoAdjustFullScreenLabels walks the control list twice: first to count labels, then to set
 * their y positions in the same order.
 */
using UnityEngine;
using System;

public partial class GBGuiManager
{
	public partial class GBMenu
	{
		public GBSpinner AddMiddleSpinner(string headingID, string textID, bool hasIcon, bool visible, bool active, controlCallback clickLeftCallback, controlCallback clickRightCallback, GBFont font)
		{
			GBSpinner spinner = new GBSpinner(new Rect(0, 0, 10, 10), headingID, textID, hasIcon, visible, active, clickLeftCallback, clickRightCallback, font);

			if (spinner != null)
			{
				spinner.isMiddleSpinner = true;

				// The body text is scaled to 0.82, while the heading below is scaled to 0.65.
				spinner.SetTextScale(0.82F);
				
				AddControl(spinner);
				
				spinner.holder = AddImage(new Rect(0, 0, 10, 10), visible);
				
				if ((spinner.holder != null) && (spinner.holder.animaManager != null))
				{
					spinner.holder.animaManager.SetAnimation("holder01");
					
					if ((spinner.holder.SmGameObject != null) && (spinner.SmGameObject != null))
					{
						// ParentControl and the transform parent are set only when both game
						// objects exist; otherwise the part stays registered but is not attached
						// to the spinner's transform.
						spinner.holder.ParentControl = spinner;
						spinner.holder.SmGameObject.transform.parent = spinner.SmGameObject.transform;
					}
				}
				
				// The arrow buttons come from the spinner itself; this method only registers them,
				// animates them and parents them.
				if (spinner.increaseButton != null)
				{
					AddControl(spinner.increaseButton);
					
					if (spinner.increaseButton.animaManager != null)
						spinner.increaseButton.animaManager.SetAnimation("button_arrow_right01");
					
					if ((spinner.increaseButton.SmGameObject != null) && (spinner.SmGameObject != null))
					{
						spinner.increaseButton.ParentControl = spinner;
						spinner.increaseButton.SmGameObject.transform.parent = spinner.SmGameObject.transform;
					}
				}
				
				if (spinner.decreaseButton != null)
				{
					AddControl(spinner.decreaseButton);
					
					if (spinner.decreaseButton.animaManager != null)
						spinner.decreaseButton.animaManager.SetAnimation("button_arrow_left01");
					
					if ((spinner.decreaseButton.SmGameObject != null) && (spinner.SmGameObject != null))
					{
						spinner.decreaseButton.ParentControl = spinner;
						spinner.decreaseButton.SmGameObject.transform.parent = spinner.SmGameObject.transform;
					}
				}

				// The heading gets a single self colour mode before it is registered.
				if (spinner.heading != null)
				{
					spinner.heading.SetTextColourMode(spriteColourModes.selfSingleColour);
					spinner.heading.SetTextScale(0.65F);
					
					AddControl(spinner.heading);
					
					if ((spinner.heading.SmGameObject != null) && (spinner.SmGameObject != null))
					{
						spinner.heading.ParentControl = spinner;
						spinner.heading.SmGameObject.transform.parent = spinner.SmGameObject.transform;
					}
				}
			}
			
			return spinner;
		}

		public GBSlider AddMiddleSlider(string headingID, float value, float minValue, float maxValue, bool visible, bool active, controlCallback callback, GBFont font)
		{
			GBSlider slider = new GBSlider(new Rect(0, 0, 10, 10), headingID, value, minValue, maxValue, visible, active, callback, font);
			
			if (slider != null)
			{
				slider.isMiddleSlider = true;
				
				// The holder, bar and knob are all added as images before the slider itself is
				// added.
				slider.holder = AddImage(new Rect(0, 0, 10, 10), visible);
				
				if ((slider.holder != null) && (slider.holder.animaManager != null))
					slider.holder.animaManager.SetAnimation("holder01");
				
				slider.sliderBar = AddImage(new Rect(0, 0, 10, 10), visible);
				
				if ((slider.sliderBar != null) && (slider.sliderBar.animaManager != null))
					slider.sliderBar.animaManager.SetAnimation("slider_bar");
				
				slider.sliderKnob = AddImage(new Rect(0, 0, 10, 10), visible);
				
				if ((slider.sliderKnob != null) && (slider.sliderBar.animaManager != null))
				{
					// Of the slider's three images, only the knob is made draggable.
					slider.sliderKnob.canDrag = true;
					slider.sliderKnob.animaManager.SetAnimation("slider_knob");
				}
				
				AddControl(slider);
				
				// Unlike the spinner's heading, this heading is registered but not reparented
				// under the slider's game object.
				if (slider.heading != null)
				{
					slider.heading.SetTextColourMode(spriteColourModes.selfSingleColour);
					slider.heading.SetTextScale(0.65F);
					
					AddControl(slider.heading);
				}
			}
			
			return slider;
		}

		public GBButton AddBottomLeftButton(bottomButtonTypes buttonType, bool visible, bool active, controlCallback clickCallback)
		{
			GBButton button = new GBButton(new Rect(0 , 0 , 10 , 10), null, visible, active, clickCallback, null);
			
			if (button != null)
			{
				// The menu places the control by the bottomLeft role unless the language case
				// below replaces it.
				button.buttonType = buttonTypes.bottomLeft;

				AddControl(button);

				if (button.animaManager != null)
				{
					if (buttonType == bottomButtonTypes.quit)
					{
						button.animaManager.SetAnimation("button_quit01");
					}
					else if (buttonType == bottomButtonTypes.language)
					{
						// Only the left-side language button gets its own role, and only when an
						// animation manager exists, because the role change sits inside that
						// check.
						button.buttonType = buttonTypes.bottomLeftLanguage;
						button.animaManager.SetAnimation("button_small01");
					}
					else
					{
						button.animaManager.SetAnimation("button_arrow_left02");
					}
				}
			}

			return button;
		}

		public GBButton AddBottomRightButton(bottomButtonTypes buttonType, bool visible, bool active, controlCallback clickCallback)
		{
			GBButton button = new GBButton(new Rect(0 , 0 , 10 , 10), null, visible, active, clickCallback, null);

			if (button != null)
			{
				button.buttonType = buttonTypes.bottomRight;
				
				AddControl(button);
				
				if (button.animaManager != null)
				{
					if (buttonType == bottomButtonTypes.quit)
					{
						button.animaManager.SetAnimation("button_quit01");
					}
					else if (buttonType == bottomButtonTypes.language)
					{
						button.animaManager.SetAnimation("button_small01");
					}
					else
					{
						button.animaManager.SetAnimation("button_arrow_right02");
					}
				}
			}
			
			return button;
		}

		public void AutoAdjustFullScreenLabels()
		{
			// A null or empty control list leaves the layout untouched.
			if ((controls == null) || (controls.Count <= 0))
				return;
			
			// labelNum counts every centred full-screen label, including those with empty text.
			int labelNum = 0;
			// Holds the 1-based position of the last counted label with non-empty text, or 0 if
			// none has text.
			int centeredLabelIndex = 0;

			foreach(GBGuiManager.GBControl control in controls)
			{
				if ((control != null) && (control.type == GBControl.types.label))
				{
					GBGuiManager.GBLabel label = (GBGuiManager.GBLabel)control;
					
					if ((label.fullScreen) && (label.fullScreenAnchor == TextAnchor.MiddleCenter))
					{
						labelNum++;

						if (!string.IsNullOrEmpty (label.Text))
						{
							centeredLabelIndex = labelNum;
						}
					}
				}	
			}		

			float curY = 0;
			float offsetY;
			// A per-language spacing multiplier, looked up by the current language index.
			float offSetFinalHelp = GBLocalisation.scaleOffsetBetweenYHelp[GBSettings.languageIndex];
			
			offsetY = autoFullScreenLabelSpaceY * offSetFinalHelp;
			curY = autoFullScreenLabelCentreY;
			// The start is shifted up by half of (index + 1) steps; for example, with centre 300,
			// step 40 and index 3, curY = 300 - 40 * 2 = 220.
			curY -= offsetY * ((centeredLabelIndex + 1) / 2.0F);
			
			// The second pass visits labels in the same order as the counting pass, so positions
			// follow list order.
			foreach(GBGuiManager.GBControl control in controls)
			{
				if ((control != null) && (control.type == GBControl.types.label))
				{
					GBGuiManager.GBLabel label = (GBGuiManager.GBLabel)control;
					
					if ((label.fullScreen) && (label.fullScreenAnchor == TextAnchor.MiddleCenter))
					{
						// Each matching label, including those with empty text, takes the next
						// slot; in the example they land at 220, 260, 300 and so on.
						label.rect.y = curY;
						curY += offsetY;
					}
				}	
			}
		}	
	} //GBMenu End here
}
