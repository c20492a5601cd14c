/*
 * Builds the control-settings block of an options menu and keeps the created widgets in fields of
 * this partial class. CreateControlSchemeControls adds, in order, a scheme spinner, two scheme
 * description labels, a calibrate button and a layout spinner to the given menu, and wires each to
 * game callbacks, key bindings and cursor-navigation ids. FreeControlSchemeControls later clears
 * those same fields.
 */
using UnityEngine;

public partial class GBGuiManager 
{
	#region Options1 Menu

	/// <summary>
	/// The integer parameters are cursor ids: each control gets its own id plus the ids of its
	/// neighbours, so the caller decides how cursor movement links these controls to the rest of
	/// the menu.
	/// </summary>
	private void CreateControlSchemeControls(GBMenu menu, int schemeGuiId, int schemeGuiIdUp, int schemeGuiIdDown, int schemeGuiIdAlternativeUp, int schemeGuiIdAlternativeDown, int calibrateGuiId, int calibrateGuiIdUp, int calibrateGuiIdDown, int calibrateGuiIdLeft, int calibrateGuiIdRight, int layoutGuiId, int layoutGuiIdUp, int layoutGuiIdDown)
	{
		int index = 0;
		GBMenu m = menu;
		
		optionsMenu1ControlSchemeSpinner = m.AddMiddleSpinner("CONTROLS", string.Empty, false, true, true, mainGame.callbackOptionsMenu1ControlSchemeDecrease, mainGame.callbackOptionsMenu1ControlSchemeIncrease, fontMain);
		if (optionsMenu1ControlSchemeSpinner != null)
		{
			if (optionsMenu1ControlSchemeSpinner.decreaseButton != null) {
				// Resetting index puts each button's single key binding in slot 0; the
				// post-increment leaves 1, which is never read before the next reset.
				index = 0;
				optionsMenu1ControlSchemeSpinner.decreaseButton.SetKeyPressCode(index++, GBInputKey.keyCodes.left, true);
			}
			if (optionsMenu1ControlSchemeSpinner.increaseButton != null) {
				index = 0;
				optionsMenu1ControlSchemeSpinner.increaseButton.SetKeyPressCode(index++, GBInputKey.keyCodes.right, true);
			}
			// The scheme spinner only links up and down, with -1 for left and right; the
			// alternative cursor data supplies a second up/down pair.
			optionsMenu1ControlSchemeSpinner.SetCursorData(schemeGuiId, schemeGuiIdUp, schemeGuiIdDown, -1, -1);
			optionsMenu1ControlSchemeSpinner.SetAlternativeCursorData(schemeGuiIdAlternativeUp, schemeGuiIdAlternativeDown, -1, -1);
		}

		// One label per scheme description text key, stored at indices 0 and 1 of the
		// controlScheme array.
		controlScheme = new GBLabel[2];
		if (controlScheme != null)
		{
			index = 0;
			controlScheme[index] = m.AddLabel(new Rect(0, 0, 10, 10), "CONTROLS_MOBILE01", true, false, fontMain);
			GBLabel lbl = controlScheme[index];
			if (lbl != null) {
				// Tagging the label with the controlScheme label type marks it apart from other
				// labels in the manager.
				lbl.labelType = GBGuiManager.labelTypes.controlScheme;

				// Indices 0 to 7 each get a text scale factor; some come from manager fields and
				// the rest are fixed literals.
				lbl.SetLanguageScale(0, spinnerTextControlAccelerometerScale);
				lbl.SetLanguageScale(1, spinnerTextControlAccelerometerScale);
				lbl.SetLanguageScale(2, 0.6f);
				lbl.SetLanguageScale(3, spinnerTextControlAccelerometerScaleItalian);
				lbl.SetLanguageScale(4, 0.82f);
				lbl.SetLanguageScale(5, 0.77f);
				lbl.SetLanguageScale(6, 0.77f);
				lbl.SetLanguageScale(7, 0.77f);
				lbl = null;
			}

			index = 1;
			controlScheme[index] = m.AddLabel(new Rect(0, 0, 10, 10), "CONTROLS_MOBILE02", true, false, fontMain);
			lbl = controlScheme[index];
			if (lbl != null) {
				lbl.labelType = GBGuiManager.labelTypes.controlScheme;

				// The second label uses 0.82 everywhere except index 5, which drops to 0.77.
				lbl.SetLanguageScale(0, 0.82f);
				lbl.SetLanguageScale(1, 0.82f);
				lbl.SetLanguageScale(2, 0.82f);
				lbl.SetLanguageScale(3, 0.82f);
				lbl.SetLanguageScale(4, 0.82f);
				lbl.SetLanguageScale(5, 0.77f);
				lbl.SetLanguageScale(6, 0.82f);
				lbl.SetLanguageScale(7, 0.82f);
				
				lbl = null;
			}
		}
		
		// The calibrate button answers the action key, runs callbackShowCalibrate, and is the only
		// control here given left and right cursor neighbours.
		optionsMenu1CalibrateButton = m.AddMiddleButton(null, "CALIBRATE", false, true, true, mainGame.callbackShowCalibrate, fontMain);
		GBButton button = optionsMenu1CalibrateButton;
		if (button != null)
		{
			index = 0;
			button.SetKeyPressCode(index++, GBInputKey.keyCodes.action, true);
			button.SetCursorData(calibrateGuiId, calibrateGuiIdUp, calibrateGuiIdDown, calibrateGuiIdLeft, calibrateGuiIdRight);

			button = null;
		}

		// Both arrows use the same toggle callback, so decreasing and increasing the layout have
		// the same effect.
		optionsMenu1ControlLayoutSpinner = m.AddMiddleSpinner("CONTROLS_MOBILE_LAYOUT", string.Empty, false, true, true, mainGame.callbackOptionsMenu1ControlLayoutToggle, mainGame.callbackOptionsMenu1ControlLayoutToggle, fontMain);
		if (optionsMenu1ControlLayoutSpinner != null)
		{
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(0, 0.80f);
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(1, 0.82f);
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(2, 0.75f);
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(3, 0.82f);
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(4, 0.82f);
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(5, 0.77f);
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(6, 0.82f);
			optionsMenu1ControlLayoutSpinner.SetLanguageScale(7, 0.82f);
			
			// The heading is scaled apart from the spinner body: 0.65 for indices 0 to 6, and a
			// field value for index 7.
			if (optionsMenu1ControlLayoutSpinner.heading != null)
			{
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(0, 0.65f);
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(1, 0.65f);
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(2, 0.65f);
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(3, 0.65f);
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(4, 0.65f);
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(5, 0.65f);
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(6, 0.65f);
				optionsMenu1ControlLayoutSpinner.heading.SetLanguageScale(7, spinnerHeadingControlLayoutScaleSpanish);
			}

			if (optionsMenu1ControlLayoutSpinner.decreaseButton != null) {
				index = 0;
				optionsMenu1ControlLayoutSpinner.decreaseButton.SetKeyPressCode(index++, GBInputKey.keyCodes.left, true);
			}
			if (optionsMenu1ControlLayoutSpinner.increaseButton != null) {
				index = 0;
				optionsMenu1ControlLayoutSpinner.increaseButton.SetKeyPressCode(index++, GBInputKey.keyCodes.right, true);
			}
			
			optionsMenu1ControlLayoutSpinner.SetCursorData(layoutGuiId, layoutGuiIdUp, layoutGuiIdDown, -1, -1);
		}
	}

	/// <summary>
	/// This only sets the four fields to null and makes no call on the menu that holds the
	/// controls.
	/// </summary>
	private void FreeControlSchemeControls()
	{
		optionsMenu1ControlSchemeSpinner = null;
		optionsMenu1ControlLayoutSpinner = null;
		optionsMenu1CalibrateButton = null;
		controlScheme = null;
	}
	#endregion
}
