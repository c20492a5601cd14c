/*
 * Turns the player's touches, tilt, mouse, keys or gamepad into one movement direction
 * (inputVector), a speed (inputSpeed) and a one-frame action flag (inputActionTap, plus
 * inputActionTapType on touch) for the rest of MainGame. SetDpadLayout places the on-screen
 * buttons for the chosen hand and stores six screen-space hit rectangles in the
 * dpadActionButtonRect fields. UpdateInput reads those rectangles when testing touches, so it must
 * run after SetDpadLayout, and the rectangles match the screen size from that call. UpdateInput
 * first clears the outputs and then fills them from a single source chosen by mobileBuild and
 * GBSettings.inputType. PostUpdateInput can then overwrite the direction from Unity's Horizontal
 * and Vertical axes.
 */
using System;
using UnityEngine;

public partial class MainGame : MonoBehaviour
{
    /// <summary>
    /// Mirrors the action-button panel to the opposite side from the dpad, then turns each named
    /// button's canvas position into a screen-pixel rectangle for touch hit-testing. Canvas units
    /// assume a 1080-pixel-high reference, so every length is scaled by Screen.height / 1080.
    /// </summary>
    public void SetDpadLayout()
    {
        // The button panel is shown before the null check, so it appears even when there is no
        // dpad, but then no layout is done.
        buttons.SetActive(true);
        if (dpad == null)
        {
            return;
        }
        // Right-handed: the dpad takes the left half and the buttons are anchored to the
        // bottom-right corner.
        if (GBSettings.touchLayout == touchLayoutRightHanded)
        {
            // Screen.width / 2 is integer division before the cast, so a 1081-pixel-wide screen
            // gives a 540-pixel-wide area.
            dpad.InputArea = new Rect(0f, 0f, (float)(Screen.width / 2), (float)Screen.height);
            RectTransform rightButtons = GameObject.Find("Right Buttons").GetComponent<RectTransform>();
            rightButtons.anchorMax = new Vector2(1f, 0f);
            rightButtons.anchorMin = new Vector2(1f, 0f);
            rightButtons.anchoredPosition = new Vector2(0f, 0f);
            // Anchoring each child at the right edge and forcing its x offset negative keeps it
            // inward from that edge, whatever side it sat on before.
            for (int i = 0; i < rightButtons.transform.childCount; i++)
            {
                rightButtons.transform.GetChild(i).GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0f);
                rightButtons.transform.GetChild(i).GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0f);
                rightButtons.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(-1f * Mathf.Abs(rightButtons.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x), rightButtons.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.y);
            }
            RectTransform button = GameObject.Find("Button X").GetComponent<RectTransform>();
            // x is measured from the right edge and y is flipped to count down from the top.
            // Example at 1920x1080 (scale 1), anchoredPosition (-300, 200), size 150x150: x = 1920
            // + (-300 - 75 + 50) = 1595, y = 1080 - (200 - 75) - 200 = 755.
            dpadActionButtonRect2 = new Rect(Screen.width + (button.anchoredPosition.x - button.rect.width / 2f + 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            // Width and height are only scaled to screen pixels in this second step; the first
            // step used canvas units.
            dpadActionButtonRect2 = new Rect(dpadActionButtonRect2.x, dpadActionButtonRect2.y, dpadActionButtonRect2.width * Screen.height / 1080f, dpadActionButtonRect2.height * Screen.height / 1080f);
            button = GameObject.Find("Button Square").GetComponent<RectTransform>();
            dpadActionButtonRect1 = new Rect(Screen.width + (button.anchoredPosition.x - button.rect.width / 2f + 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            dpadActionButtonRect1 = new Rect(dpadActionButtonRect1.x, dpadActionButtonRect1.y, dpadActionButtonRect1.width * Screen.height / 1080f, dpadActionButtonRect1.height * Screen.height / 1080f);
            button = GameObject.Find("Button Circle").GetComponent<RectTransform>();
            dpadActionButtonRect3 = new Rect(Screen.width + (button.anchoredPosition.x - button.rect.width / 2f + 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            dpadActionButtonRect3 = new Rect(dpadActionButtonRect3.x, dpadActionButtonRect3.y, dpadActionButtonRect3.width * Screen.height / 1080f, dpadActionButtonRect3.height * Screen.height / 1080f);
            button = GameObject.Find("Button Triangle").GetComponent<RectTransform>();
            dpadActionButtonRect4 = new Rect(Screen.width + (button.anchoredPosition.x - button.rect.width / 2f + 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            dpadActionButtonRect4 = new Rect(dpadActionButtonRect4.x, dpadActionButtonRect4.y, dpadActionButtonRect4.width * Screen.height / 1080f, dpadActionButtonRect4.height * Screen.height / 1080f);
            button = GameObject.Find("Button Keeper").GetComponent<RectTransform>();
            dpadActionButtonRect5 = new Rect(Screen.width + (button.anchoredPosition.x - button.rect.width / 2f + 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            dpadActionButtonRect5 = new Rect(dpadActionButtonRect5.x, dpadActionButtonRect5.y, dpadActionButtonRect5.width * Screen.height / 1080f, dpadActionButtonRect5.height * Screen.height / 1080f);
            button = GameObject.Find("Button Sprint").GetComponent<RectTransform>();
            dpadActionButtonRect6 = new Rect(Screen.width + (button.anchoredPosition.x - button.rect.width / 2f + 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            dpadActionButtonRect6 = new Rect(dpadActionButtonRect6.x, dpadActionButtonRect6.y, dpadActionButtonRect6.width * Screen.height / 1080f, dpadActionButtonRect6.height * Screen.height / 1080f);
        }
        else
        {
            // Left-handed: the same buttons are anchored to the bottom-left corner and the dpad
            // takes the right half.
            RectTransform rightButtons = GameObject.Find("Right Buttons").GetComponent<RectTransform>();
            rightButtons.anchorMax = new Vector2(0f, 0f);
            rightButtons.anchorMin = new Vector2(0f, 0f);
            rightButtons.anchoredPosition = new Vector2(0f, 0f);
            // The dpad area starts at half the screen width (integer division as above) and is
            // that wide.
            dpad.InputArea = new Rect((float)(Screen.width / 2), 0f, (float)(Screen.width / 2), (float)Screen.height);
            // Here each child's x offset is forced positive so it sits inward from the left edge.
            for (int j = 0; j < rightButtons.transform.childCount; j++)
            {
                rightButtons.transform.GetChild(j).GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
                rightButtons.transform.GetChild(j).GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                rightButtons.transform.GetChild(j).GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Abs(rightButtons.transform.GetChild(j).GetComponent<RectTransform>().anchoredPosition.x), rightButtons.transform.GetChild(j).GetComponent<RectTransform>().anchoredPosition.y);
            }
            RectTransform button = GameObject.Find("Button X").GetComponent<RectTransform>();
            // Same form as the right-handed rectangles, but x counts from the left edge (the
            // Screen.width * 0 term) and the 50-unit nudge is subtracted instead of added.
            dpadActionButtonRect2 = new Rect(Screen.width * 0 + (button.anchoredPosition.x - button.rect.width / 2f - 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            button = GameObject.Find("Button Circle").GetComponent<RectTransform>();
            dpadActionButtonRect3 = new Rect(Screen.width * 0 + (button.anchoredPosition.x - button.rect.width / 2f - 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            button = GameObject.Find("Button Triangle").GetComponent<RectTransform>();
            dpadActionButtonRect4 = new Rect(Screen.width * 0 + (button.anchoredPosition.x - button.rect.width / 2f - 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            button = GameObject.Find("Button Keeper").GetComponent<RectTransform>();
            dpadActionButtonRect5 = new Rect(Screen.width * 0 + (button.anchoredPosition.x - button.rect.width / 2f - 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            button = GameObject.Find("Button Sprint").GetComponent<RectTransform>();
            dpadActionButtonRect6 = new Rect(Screen.width * 0 + (button.anchoredPosition.x - button.rect.width / 2f - 50f) * Screen.height / 1080f, Screen.height - (button.anchoredPosition.y - button.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, button.rect.width, button.rect.height);
            RectTransform squareButton = GameObject.Find("Button Square").GetComponent<RectTransform>();
            // The square button's rectangle is built last here, but the scaling below covers it
            // just like the others.
            dpadActionButtonRect1 = new Rect(Screen.width * 0 + (squareButton.anchoredPosition.x - squareButton.rect.width / 2f - 50f) * Screen.height / 1080f, Screen.height - (squareButton.anchoredPosition.y - squareButton.rect.height / 2f) * Screen.height / 1080f - 400 * Screen.height / 1080f / 2f, squareButton.rect.width, squareButton.rect.height);
            // All six rectangles get their width and height scaled in one block, after every
            // position has been computed.
            dpadActionButtonRect2 = new Rect(dpadActionButtonRect2.x, dpadActionButtonRect2.y, dpadActionButtonRect2.width * Screen.height / 1080f, dpadActionButtonRect2.height * Screen.height / 1080f);
            dpadActionButtonRect1 = new Rect(dpadActionButtonRect1.x, dpadActionButtonRect1.y, dpadActionButtonRect1.width * Screen.height / 1080f, dpadActionButtonRect1.height * Screen.height / 1080f);
            dpadActionButtonRect3 = new Rect(dpadActionButtonRect3.x, dpadActionButtonRect3.y, dpadActionButtonRect3.width * Screen.height / 1080f, dpadActionButtonRect3.height * Screen.height / 1080f);
            dpadActionButtonRect4 = new Rect(dpadActionButtonRect4.x, dpadActionButtonRect4.y, dpadActionButtonRect4.width * Screen.height / 1080f, dpadActionButtonRect4.height * Screen.height / 1080f);
            dpadActionButtonRect5 = new Rect(dpadActionButtonRect5.x, dpadActionButtonRect5.y, dpadActionButtonRect5.width * Screen.height / 1080f, dpadActionButtonRect5.height * Screen.height / 1080f);
            dpadActionButtonRect6 = new Rect(dpadActionButtonRect6.x, dpadActionButtonRect6.y, dpadActionButtonRect6.width * Screen.height / 1080f, dpadActionButtonRect6.height * Screen.height / 1080f);
        }
    }

	/// <summary>
	/// Called at the start of every UpdateInput. Because of it, inputActionTap stays true only for
	/// the frame in which it is set, and the direction falls back to zero with speed 1.
	/// </summary>
	private void ClearInput(bool clearTimers)
	{
		inputVector = Vector2.zero;
		inputSpeed = 1f;
		inputActionTap = false;
    }

	/// <summary>
	/// Any value outside inputTypeMin..inputTypeMax is replaced with 0, so GBSettings.inputType
	/// always holds an in-range type.
	/// </summary>
	public static void SetInputType(int newType)
	{
		GBSettings.inputType = newType;
		if (GBSettings.inputType < inputTypeMin || GBSettings.inputType > inputTypeMax)
		{
			GBSettings.inputType = 0;
		}
	}

	/// <summary>
	/// Keeps the display awake (Unity's sleepTimeout value -1 means never sleep) and stores 15 in
	/// restoreScreenSleepTimoutDelay. The timeout is only written when it is not already -1.
	/// </summary>
	public static void WakeUpScreen()
	{
		restoreScreenSleepTimoutDelay = 15f;
		if (Screen.sleepTimeout != -1)
		{
			Screen.sleepTimeout = -1;
		}
	}

	/// <summary>
	/// Hands screen sleep back to the system setting (-2) only if WakeUpScreen had turned it off
	/// (-1).
	/// </summary>
	public static void RestoreScreenSleep()
	{
		if (Screen.sleepTimeout == -1)
		{
			Screen.sleepTimeout = -2;
		}
	}

	/// <summary>
	/// Builds this frame's input from scratch. The auto-switch countdown runs first, then exactly
	/// one input source is read, and at the end the speed is clamped to 0..inputVectorLength.
	/// </summary>
	private void UpdateInput(float dtU)
	{
		ClearInput(false);
        // While the delay is positive it only counts down and is clamped at zero.
        // AutoSwitchToJoystick is called only on later frames, when the delay is already zero, and
        // not in the frame the countdown reaches zero.
        if (autoSwitchToJoystickDelay > 0f)
        {
            autoSwitchToJoystickDelay -= dtU;
            if (autoSwitchToJoystickDelay < 0f)
            {
                autoSwitchToJoystickDelay = 0f;
            }
        }
        else
        {
            AutoSwitchToJoystick();
        }
        if (MainGame.mobileBuild)
        {
            // Tilt mode: only the first touch is checked, and only its Began phase counts as a
            // tap.
            if (GBSettings.inputType == inputTypeAccelerometer)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.touches[0];
                    if (touch.phase == TouchPhase.Began)
                    {
                        inputActionTap = true;
                    }
                }
                inputVector = FunkyCalibrate.GetAccelerometerXY();
                // Normalizing leaves a unit vector, or zero when there is no tilt. The tilt's
                // strength is dropped, and speed comes from inputAccelerometerSensitivity alone.
                // The y flip matches the y-down direction used by the other modes.
                inputVector.Normalize();
                inputVector.y = -inputVector.y;
                inputSpeed = inputAccelerometerSensitivity;
            }
            else if (GBSettings.inputType == inputTypeTouch && dpad != null && dpad.Enabled)
            {
                if (Input.touchCount < 1 && !MainGame.mobileBuild)
                {
                    chargerate = 0;
                }
                if (Input.touchCount < 2 && !MainGame.mobileBuild)
                {
                    sprint = false;
                }
                // Every break below ends the scan of the remaining touches for this frame, so the
                // first matching touch in Unity's touch order wins.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Ended)
                    {
                        // Any touch lifting anywhere schedules resetcharge 0.25 s later.
                        Invoke("resetcharge", 0.25f);
                    }
                    // When lastBallPlayer's team is human-controlled, the buttons for rectangles
                    // 1, 2 and 6 act. Otherwise only rectangles 3, 4 and 5 respond.
                    if (lastBallPlayer.team.isHumanControlled)
                    {
                        // Hit tests compare bottom-up touch coordinates against the top-down
                        // rectangles: y must lie in (Screen.height - rect.y - height,
                        // Screen.height - rect.y]. With the example rectangle at y 755 and height
                        // 150 on a 1080 screen, that is 175 < y <= 325.
                        if (touch.phase == TouchPhase.Ended && touch.position.x >= dpadActionButtonRect6.x && touch.position.x < dpadActionButtonRect6.x + dpadActionButtonRect6.width && touch.position.y <= Screen.height - dpadActionButtonRect6.y && touch.position.y > Screen.height - dpadActionButtonRect6.y - dpadActionButtonRect6.height)
                        {
                            sprint = false;
                            break;
                        }
                        // && binds tighter than ||, so releasing JoystickButton2 fires action 1
                        // without any touch on the button. It is still only checked while at least
                        // one touch reaches this line.
                        if (touch.phase == TouchPhase.Ended && touch.position.x >= dpadActionButtonRect1.x && touch.position.x < dpadActionButtonRect1.x + dpadActionButtonRect1.width && touch.position.y <= Screen.height - dpadActionButtonRect1.y && touch.position.y > Screen.height - dpadActionButtonRect1.y - dpadActionButtonRect1.height || Input.GetKeyUp(KeyCode.JoystickButton2))
                        {
                            inputActionTap = true;
                            inputActionTapType = 1;
                            break;
                        }
                        // Button 2 fires on touch-down, while button 1 above fires on release.
                        if (touch.phase == TouchPhase.Began && touch.position.x >= dpadActionButtonRect2.x && touch.position.x < dpadActionButtonRect2.x + dpadActionButtonRect2.width && touch.position.y <= Screen.height - dpadActionButtonRect2.y && touch.position.y > Screen.height - dpadActionButtonRect2.y - dpadActionButtonRect2.height)
                        {
                            inputActionTap = true;
                            inputActionTapType = 2;
                            break;
                        }
                    }
                    else
                    {
                        // Buttons 3, 4 and 5 all fire on touch-down.
                        if (touch.phase == TouchPhase.Began && touch.position.x >= dpadActionButtonRect3.x && touch.position.x < dpadActionButtonRect3.x + dpadActionButtonRect3.width && touch.position.y <= Screen.height - dpadActionButtonRect3.y && touch.position.y > Screen.height - dpadActionButtonRect3.y - dpadActionButtonRect3.height)
                        {
                            inputActionTap = true;
                            inputActionTapType = 3;
                            break;
                        }
                        if (touch.phase == TouchPhase.Began && touch.position.x >= dpadActionButtonRect4.x && touch.position.x < dpadActionButtonRect4.x + dpadActionButtonRect4.width && touch.position.y <= Screen.height - dpadActionButtonRect4.y && touch.position.y > Screen.height - dpadActionButtonRect4.y - dpadActionButtonRect4.height)
                        {
                            inputActionTap = true;
                            inputActionTapType = 4;
                            break;
                        }
                        if (touch.phase == TouchPhase.Began && touch.position.x >= dpadActionButtonRect5.x && touch.position.x < dpadActionButtonRect5.x + dpadActionButtonRect5.width && touch.position.y <= Screen.height - dpadActionButtonRect5.y && touch.position.y > Screen.height - dpadActionButtonRect5.y - dpadActionButtonRect5.height)
                        {
                            inputActionTap = true;
                            inputActionTapType = 5;
                            break;
                        }
                    }
                    if (lastBallPlayer.team.isHumanControlled)
                    {
                        // A touch held still on button 1 (or JoystickButton2 held down) charges
                        // the action, but only while the ball carrier is the controlled player.
                        if (touch.phase == TouchPhase.Stationary && ballPlayer == controlPlayer && touch.position.x >= dpadActionButtonRect1.x && touch.position.x < dpadActionButtonRect1.x + dpadActionButtonRect1.width && touch.position.y <= Screen.height - dpadActionButtonRect1.y && touch.position.y > Screen.height - dpadActionButtonRect1.y - dpadActionButtonRect1.height || Input.GetKey(KeyCode.JoystickButton2))
                        {
                            // When PlayerBeforeZone returns true for zone 4, action 1 fires at
                            // once with no charging.
                            if (PlayerBeforeZone(controlPlayer, 4, controlPlayer.team, true))
                            {
                                inputActionTap = true;
                                inputActionTapType = 1;
                            }
                            else if (chargerate >= 0.99f)
                            {
                                inputActionTap = true;
                                inputActionTapType = 1;
                            }
                            else
                            {
                                // Charge builds in game-time seconds. At 60 fps (deltaTime about
                                // 0.0167) it takes roughly 60 held frames to reach 0.99 and fire.
                                // resetcharge sets it back to zero.
                                chargerate += Time.deltaTime;
                            }
                            break;
                        }
                    }
                    if (lastBallPlayer.team.isHumanControlled)
                    {
                        // Holding still on button 6 sets sprint only when sprintlvl1 is true.
                        // Either way, the break stops later touches from clearing sprint in the
                        // same frame.
                        if (touch.phase == TouchPhase.Stationary && ballPlayer == controlPlayer && touch.position.x >= dpadActionButtonRect6.x && touch.position.x < dpadActionButtonRect6.x + dpadActionButtonRect6.width && touch.position.y <= Screen.height - dpadActionButtonRect6.y && touch.position.y > Screen.height - dpadActionButtonRect6.y - dpadActionButtonRect6.height)
                        {
                            if (sprintlvl1 == true)
                            {
                                sprint = true;
                            }
                            break;
                        }
                        else
                        {
                            // Any touch that reaches this line and is not held on button 6 clears
                            // sprint. So sprint survives only if the button-6 touch is scanned
                            // before the other touches.
                            sprint = false;
                        }
                    }
                    if (Input.GetMouseButtonDown(0))
                    {
                        if ((Input.mousePosition.x < Screen.width / 2 && GBSettings.touchLayout == touchLayoutRightHanded) || (Input.mousePosition.x > Screen.width / 2 && GBSettings.touchLayout == touchLayoutLeftHanded))
                        {
                            dpadder.GetComponent<UnityEngine.UI.Image>().enabled = true;
                            // Both axes are scaled by 1080 / Screen.height (1920 / 1.777777 is
                            // about 1080), turning the mouse pixel into reference-canvas units.
                            // For example, (200, 100) on a 540-high screen gives about (400, 200).
                            dpadder.GetComponent<RectTransform>().anchoredPosition = new Vector2(Input.mousePosition.x * 1920 / Screen.height / 1.777777f, Input.mousePosition.y * 1080 / Screen.height);
                        }
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        dpadder.GetComponent<UnityEngine.UI.Image>().enabled = false;
                    }
                }
                // The stick's y is negated so that up is negative, as with the keyboard and mouse
                // modes.
                inputVector.x = dpad.X;
                inputVector.y = -dpad.Y;
                // This copy of the dpad-marker logic runs after the loop. It therefore also runs
                // when there are no touches or when the loop ended early on a break.
                if (Input.GetMouseButtonDown(0))
                {
                    if ((Input.mousePosition.x < Screen.width / 2 && GBSettings.touchLayout == touchLayoutRightHanded) || (Input.mousePosition.x > Screen.width / 2 && GBSettings.touchLayout == touchLayoutLeftHanded))
                    {
                        dpadder.GetComponent<UnityEngine.UI.Image>().enabled = true;
                        dpadder.GetComponent<RectTransform>().anchoredPosition = new Vector2(Input.mousePosition.x * 1920 / Screen.height / 1.777777f, Input.mousePosition.y * 1080 / Screen.height);
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    dpadder.GetComponent<UnityEngine.UI.Image>().enabled = false;
                }
                // The direction becomes a unit vector (or zero), and the speed is fixed at
                // inputTouchSensitivity whatever the stick deflection.
                inputVector.Normalize();
                inputSpeed = inputTouchSensitivity;
            }
        }
        else if (GBSettings.inputType == inputTypeMouse)
        {
            // Mouse mode: a left or right press is a tap, and movement heads from the reference
            // point toward the cursor.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                inputActionTap = true;
            }
            // The cursor is flipped to top-down screen coordinates to match
            // controlPlayer.screenPos and the calibration point.
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            Vector2 offset = new Vector2(mousePos.x - inputMouseCalibration.x, mousePos.y - inputMouseCalibration.y);
            // After a player change, the calibration point is pulled along the line toward the
            // cursor until it is exactly inputMouseMaxPixelDistance away. With a limit of 100, a
            // cursor at (300, 0) and calibration at (0, 0), the point moves to (200, 0).
            if (inputMousePlayerChanged)
            {
                inputMousePlayerChanged = false;
                if (offset.magnitude > inputMouseMaxPixelDistance)
                {
                    Vector2 direction = offset.normalized;
                    inputMouseCalibration.x = mousePos.x - direction.x * inputMouseMaxPixelDistance;
                    inputMouseCalibration.y = mousePos.y - direction.y * inputMouseMaxPixelDistance;
                }
            }
            // When a controlled player exists, the offset is measured from that player's screen
            // position instead, so the calibration point only matters without one.
            if (controlPlayer != null)
            {
                offset = new Vector2(mousePos.x - controlPlayer.screenPos.x, mousePos.y - controlPlayer.screenPos.y);
            }
            // GBUtils.Lerp is given the offset length with the ranges
            // 0..inputMouseMaxPixelDistance and 0..inputVectorLength.
            inputSpeed = GBUtils.Lerp(offset.magnitude, 0f, inputMouseMaxPixelDistance, 0f, inputVectorLength);
            // At or below 0.2 the direction stays zero from ClearInput, even though inputSpeed
            // keeps its small value.
            if (inputSpeed > 0.2f)
            {
                inputSpeed *= inputMouseSensitivity;
                inputVector = offset.normalized;
            }
        }
        else if (GBSettings.inputType == inputTypeKeyboard)
        {
            if (Input.GetKeyDown(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.Space))
            {
                inputActionTap = true;
            }
            // Up wins over down and left wins over right when both are held. Negative y is up.
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
            {
                inputVector.y = -1f;
            }
            else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            {
                inputVector.y = 1f;
            }
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                inputVector.x = -1f;
            }
            else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                inputVector.x = 1f;
            }
            // Normalizing keeps diagonals from being faster: (1, -1) becomes about (0.707,
            // -0.707). Speed stays at 1 from ClearInput.
            inputVector.Normalize();
        }
        else if (GBSettings.inputType == inputTypeGamepad)
        {
            // Gamepad mode: any of the three Fire buttons taps, and the J1 axes steer.
            if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3"))
            {
                inputActionTap = true;
            }
            float joystickX = GetJoystickX();
            float joystickY = GetJoystickY();
            // Only non-zero axis values are copied, so a centred stick leaves that component at
            // zero. Unlike PostUpdateInput, y is not negated here.
            if (joystickX != 0f)
            {
                inputVector.x = joystickX;
            }
            if (joystickY != 0f)
            {
                inputVector.y = joystickY;
            }
            inputVector.Normalize();
        }
        // This clamp applies to every mode, for example capping mouse speed after the sensitivity
        // multiply.
        inputSpeed = Mathf.Clamp(inputSpeed, 0f, inputVectorLength);
    }

    /// <summary>
    /// Ends a charge: it zeroes chargerate, restores normal time, and undoes the doubled-size
    /// effect on tallp.
    /// </summary>
    private void resetcharge()
    {
        // Cancelling pending calls means that when several touches end within 0.25 s, the first
        // scheduled reset runs and the rest are dropped.
        CancelInvoke("resetcharge");
        chargerate = 0;
        Time.timeScale = 1f;
        // With timeScale back at 1 this sets the physics step to 0.02 s, keeping it proportional
        // to the time scale.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
        if (tallp != null)
        {
            // tallp is cleared after its scale is halved, so a later reset cannot halve it again.
            tallp.scale /= 2f;
            tallp = null;
        }
    }

	/// <summary>
	/// Overwrites each direction component with Unity's Horizontal/Vertical axis whenever that axis
	/// is non-zero, leaving the other component as UpdateInput set it.
	/// </summary>
	private void PostUpdateInput(float dtU)
	{
		if (Mathf.Abs(Input.GetAxis("Vertical")) > 0f)
		{
			// Vertical is negated to keep up as negative y. The result is not renormalized, so
			// both axes at full give length about 1.414.
			inputVector.y = -Input.GetAxis("Vertical");
		}
		if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0f)
		{
			inputVector.x = Input.GetAxis("Horizontal");
		}
	}

	/// <summary>
	/// On mobile builds the joystick axis reads are skipped and 0 is returned.
	/// </summary>
	public float GetJoystickX()
	{
		if (MainGame.mobileBuild)
		{
			return 0f;
		}
		return Input.GetAxis("Horizontal_J1");
	}

	public float GetJoystickY()
	{
		if (MainGame.mobileBuild)
		{
			return 0f;
		}
		return Input.GetAxis("Vertical_J1");
	}

	public bool GetJoystickActionButton()
	{
		// The action button is JoystickButton0 or JoystickButton1. Like every getter below, it
		// reports false on mobile builds.
		return !MainGame.mobileBuild && (Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.JoystickButton1));
	}

	public bool GetJoystickActionButtonDown()
	{
		return !MainGame.mobileBuild && (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1));
	}

	public bool GetJoystickBackButton()
	{
		// Back reads JoystickButton2, the same button the touch branch of UpdateInput treats as
		// action 1.
		return !MainGame.mobileBuild && Input.GetKey(KeyCode.JoystickButton2);
	}

	public bool GetJoystickBackButtonDown()
	{
		return !MainGame.mobileBuild && Input.GetKeyDown(KeyCode.JoystickButton2);
	}

	public bool GetJoystickStartButton()
	{
		return !MainGame.mobileBuild && Input.GetKey(KeyCode.JoystickButton3);
	}

	public bool GetJoystickStartButtonDown()
	{
		return !MainGame.mobileBuild && Input.GetKeyDown(KeyCode.JoystickButton3);
	}

	/// <summary>
	/// Escape is checked in LateUpdate, so it is read after every Update has run in the frame.
	/// </summary>
	private void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			paused();
		}
	}
    /// <summary>
    /// Moves control to the human team's goalkeeper, but only when keeperlvl1 is set. Otherwise the
    /// call does nothing.
    /// </summary>
    public void sw2keeper()
    {
        if (keeperlvl1)
        {
            SetControlPlayer(humanTeam.goalkeeper);
        }
    }

}
