/*
 * Computes screen positions and sizes for every control of a menu from base sizes multiplied by
 * guiManager.guiDrawScale, so the whole layout scales with one factor. SetupLayout walks the
 * controls list twice. The first pass counts cursor rows, sets cursor offsets, measures centred
 * labels and counts team logos. The second pass gives each control its rect from those totals,
 * stacking middle items in a centred column and laying nine-patch pieces out as a 3×3 grid in list
 * order. Some results go into shared fields on guiManager, such as message-box label bounds, team
 * highlight positions and results x coordinates.
 */
using System;
using System.Collections;
using UnityEngine;
using ArabicSupport;

public partial class GBGuiManager
{
    public partial class GBMenu
    {
        /// <summary>
        /// Recomputes every rect from Screen.width, Screen.height and guiDrawScale, so it must run
        /// again after any of them changes. The first pass must finish before the second, because
        /// the column start, row spacing and label start all depend on totals gathered over the
        /// whole list.
        /// </summary>
        public void SetupLayout()
        {
            //set up all the positions and sizes in one place
            float middleButtonBand = 44f * guiManager.guiDrawScale;
            // Nominal size of a middle item. Its height drives the column height, and its width
            // may be narrowed later when bottom buttons are present.
            Vector2 middleButtonSize = new Vector2(baseMenuMiddleButtonWidth * guiManager.guiDrawScale, 44f * guiManager.guiDrawScale);
            float middleButtonSpaceY = 20f * guiManager.guiDrawScale; //space between middle buttons and spinners
            float middleButtonTopMin = 20f * guiManager.guiDrawScale; //minimum top border
            float middleButtonBottomMin = 10f * guiManager.guiDrawScale; //bottom border above bottom buttons
            float bottomButtonSizes = baseMenuBottomSideButtonSize * guiManager.guiDrawScale; //width and height for bottom buttons
            // Used as the width of the bottomLeftLanguage button rather than as an offset; that
            // button's flag icon is centred within this width.
            float bottomButtonOffsetX = 70f * guiManager.guiDrawScale;
            float menuOffsetYforFullScreen = 20f * guiManager.guiDrawScale; //border around full screen labels
            float menuWidth = 310f * guiManager.guiDrawScale;
            float menuHeight = 250f * guiManager.guiDrawScale;
            float menuBorderPadding = 20f * guiManager.guiDrawScale; //padding inside the dialog box
            float trophyOffsetYforFullscreenTopLabel = 70f * guiManager.guiDrawScale; //vertical offset of the results buttons from middle of screen
            float menuOffsetYforFullScreenBottomButtons = -2f * guiManager.guiDrawScale; //vertical text offset of the message box buttons
            float resultsButtonWidth = baseResultButtonWidth * guiManager.guiDrawScale;
            float resultsButtonOffsetYforFullscreenTopLabel = -2f * guiManager.guiDrawScale; //vertical text offset of the results buttons
            // Pause menus get a taller dialog: basePauseMenuHeight2 for the second pause menu,
            // otherwise 310 scaled, which makes that dialog a 310×310 square before scaling.
            if (isPauseMenu)
            {
                if (isPauseMenu2)
                {
                    menuHeight = basePauseMenuHeight2 * guiManager.guiDrawScale;
                }
                else
                {
                    menuHeight = 310f * guiManager.guiDrawScale;
                }
            }
            // The values below follow the same pattern of a base size times guiDrawScale; at a
            // scale of 2, for example, a 35 unit knob becomes 70 pixels.
            float middleIconWidth = baseMenuMiddleIconWidth * guiManager.guiDrawScale;
            float middleIconHeight = baseMenuMiddleIconHeight * guiManager.guiDrawScale;
            float middleIconTopBorder = baseMenuMiddleIconTopBorder * guiManager.guiDrawScale;
            float middleSliderBarWidth = baseMenuMiddleSliderBarWidth * guiManager.guiDrawScale;
            float middleSliderBarHeight = baseMenuMiddleSliderBarHeight * guiManager.guiDrawScale;
            float middleSliderKnobSize = 35f * guiManager.guiDrawScale;
            float middleSliderOffsetY = baseMenuMiddleSliderOffetY * guiManager.guiDrawScale;
            float headingBand = 50f * guiManager.guiDrawScale;
            // Team logos are squares of teamGroupWidth laid out in one row with
            // teamSpaceBetweenTeams between them; the row's total width is worked out after the
            // first pass.
            float teamSpaceBetweenTeams = 15f * guiManager.guiDrawScale;
            // Negative, so Screen.width/2 + teamMenuOffsetX is 140 scaled pixels left of centre.
            // The name bars and name labels use twice its absolute value as width, spanning 280
            // scaled pixels centred on the screen.
            float teamMenuOffsetX = -140f * guiManager.guiDrawScale;
            float teamGroupWidth = 44f * guiManager.guiDrawScale;
            float teamGroupLogoOffsetY = baseTeamSelectGroupLogoOffsetY * guiManager.guiDrawScale;
            float teamHighlightOffsetX = baseTeamSelectHighlightOffsetX * guiManager.guiDrawScale;
            float teamHighlightOffsetY = baseTeamSelectHighlightOffsetY * guiManager.guiDrawScale;
            float teamLabelYouOffsetY = baseTeamSelectYouOffsetY * guiManager.guiDrawScale;
            float teamLabelCpuOffsetY = baseTeamSelectCpuOffsetY * guiManager.guiDrawScale;
            float teamIconOffsetX = baseTeamSelectIconsHolderOffsetX * guiManager.guiDrawScale;
            float teamIconOffsetY = baseTeamSelectIconsHolderOffsetY * guiManager.guiDrawScale;
            float teamIconWidth = baseTeamSelectIconsHolderWidth * guiManager.guiDrawScale;
            float teamIconHeight = 59f * guiManager.guiDrawScale;
            float teamButtonOffsetX = baseTeamScrollButtonOffsetX * guiManager.guiDrawScale;
            float teamButtonOffsetY = baseTeamScrollButtonOffsetY * guiManager.guiDrawScale;
            float teamMugShotSize = baseTeamSelectMugShotSize * guiManager.guiDrawScale;
            float teamMugShotOffsetX1 = baseTeamSelectMugShotOffsetX1 * guiManager.guiDrawScale;
            float teamMugShotOffsetX2 = baseTeamSelectMugShotOffsetX2 * guiManager.guiDrawScale;
            float teamMugShotOffsetY = baseTeamSelectMugShotOffsetY * guiManager.guiDrawScale;
            float teamVsWidth = 96f * guiManager.guiDrawScale;
            float teamVsHeight = 50f * guiManager.guiDrawScale;
            float teamVsOffsetX = baseTeamSelectVsOffsetX * guiManager.guiDrawScale;
            float teamVsOffsetY = 40f * guiManager.guiDrawScale;
            float teamNameOffsetY = baseTeamSelectYouNameHeadingOffsetY * guiManager.guiDrawScale;
            float teamNameHeight = baseTeamSelectNameBarHeight * guiManager.guiDrawScale;
            float teamNameBarHeight = 96f * guiManager.guiDrawScale;
            float teamNameBarOffsetY2 = baseTeamSelectNameBarOffsetY2 * guiManager.guiDrawScale;
            float teamNameBarPaddingX = 4f * guiManager.guiDrawScale;
            // Only ever added to the y coordinates of the team name labels, lifting them half a
            // scaled pixel relative to their bars.
            float teamNameHighlightOffsetX = -0.5f * guiManager.guiDrawScale;
            float resultsTrophyWidth = baseResultsTrophyWidth * guiManager.guiDrawScale;
            float resultsTrophyHeight = baseResultsTrophyHeight * guiManager.guiDrawScale;
            float resultsTrophyOffsetX1 = baseResultsTrophyOffsetX1 * guiManager.guiDrawScale;
            float resultsTrophyOffsetX2 = baseResultsTrophyOffsetX2 * guiManager.guiDrawScale;
            float resultsTrophyOffsetY = baseResultsTrophyOffsetY * guiManager.guiDrawScale; 
            float resultsScoreWidth = 80f * guiManager.guiDrawScale;
            float resultsTeamLogoOffsetX1 = baseResultsTeamLogoOffsetX1 * guiManager.guiDrawScale;
            float resultsTeamLogoOffsetX2 = 10f * guiManager.guiDrawScale;
            float resultsTeamLogoOffsetY = baseResultsTeamLogoOffsetY * guiManager.guiDrawScale;
            float resultsScoreHeight = 20f * guiManager.guiDrawScale;
            float resultsScoreOffsetY = baseResultsScoreOffsetY * guiManager.guiDrawScale;
            float middleButtonNewWidth = baseMiddleButtonNewWidth * guiManager.guiDrawScale;
            float middleButtonNewHeight = baseMiddleButtonNewHeight * guiManager.guiDrawScale;
            float middleButtonNewTextOffY = -8f * guiManager.guiDrawScale;
            float middleHolderWidth = 250f * guiManager.guiDrawScale;
            float middleHolderHeight = baseMiddleHolderHeight * guiManager.guiDrawScale;
            float middleHolderOffsetX = -5f * guiManager.guiDrawScale;
            float middleHolderOffsetY = baseMiddleHolderOffsetY * guiManager.guiDrawScale;
            // Spinner arrow buttons and team scroll buttons share this square size.
            float decIncButtonSize = baseSpinnerButtonSize * guiManager.guiDrawScale;
            float decIncButtonPaddingX = -6f * guiManager.guiDrawScale;
            float middleHeadingTextOffsetY = baseMiddleHeadingOffsetY * guiManager.guiDrawScale;
            float middleSpinnerTextOffsetY = baseMiddleTextOffsetY * guiManager.guiDrawScale;
            float middleButtonTextOffsetY = baseMiddleButtonTextOffsetY * guiManager.guiDrawScale;
            float middleSliderDragWidth = baseSliderDragWidth * guiManager.guiDrawScale;
            float titleNameWidth = 250f * guiManager.guiDrawScale;
            float titleNameHeight = baseTitleNameHeight * guiManager.guiDrawScale;
            float titleNameOffsetY = 0f * guiManager.guiDrawScale;
            float titleLiteVersionOffsetY = baseTitleLiteVersionOffsetY * guiManager.guiDrawScale;

            float hudHalfTimeBgOffsetY = baseHudHalfTimeBgOffsetY * guiManager.guiDrawScale;
            // The half-time strip is 1.5 times the screen width and is centred, so a quarter of
            // the screen width hangs off each side. Unlike most values, the width is not
            // multiplied by guiDrawScale.
            float half_FullImageHalfTimeBgWidth = Screen.width * 1.5f;
            float half_FullImageHalfTimeBgHeight = 80f * guiManager.guiDrawScale;

            // At -2 scaled it both shortens the measured height of an aboutRole label in the first
            // pass and raises that label's rect by the same amount in the second.
            float aboutVersionOffsetY = -2f * guiManager.guiDrawScale; //extra vertical offset of the role label
            float aboutVersionOffsetYforFullScreen = baseAboutVersionOffsetY * guiManager.guiDrawScale;
            float aboutCopyrightOffsetYforFullScreen = 59f * guiManager.guiDrawScale;
            float flagOffsetY = baseFlagOffsetY * guiManager.guiDrawScale;

            float tapToContinueOffsetY = baseTapToContinueOffsetY * guiManager.guiDrawScale;           

            // State for stacking labels. fullScreenLabelYPos is the running top edge, labelHeight
            // is the most recent measured height, fullScreenLabelHeight is the tallest,
            // totalLabelHeight is the sum, and fullScreenLabelHeights holds each height in control
            // order.
            int fullScreenLabelCounter = 0;
            float fullScreenLabelYPos = Screen.height / 2f;
            float labelHeight = 0f;
            float fullScreenLabelHeight = 0f;
            float totalLabelHeight = 0f;
            // Centred dialog rect: at scale 1 on an 800×480 screen, a 310×250 box starts at (245,
            // 115).
            Rect dialogRect = new Rect((Screen.width / 2f) - (menuWidth / 2), (Screen.height / 2f) - (menuHeight / 2), menuWidth, menuHeight);
            // Created only when the first pass measures a label, and cleared and dropped at the
            // end of the method.
            ArrayList fullScreenLabelHeights = null;
            bool hasTitleLabel = false;
            int teamLogoCounter = 0;
            // Nine-patch state carried from one image to the next in the second pass: current row
            // and column (each 0 to 2), top-left corner of the next piece, and the target rect the
            // grid must fill.
            int ninePatchRow = 0;
            int ninePatchColumn = 0;
            Vector2 ninePatchPos = Vector2.zero;
            Rect ninePatchRect = new Rect(0f, 0f, 10f, 10f);

            // Dialog menus take dialogRect as their own rect. The background image and the
            // message-box nine-patch later read this rect.
            if (isDialog || isMsgBoxDialog)
            {
                //override the dialog box rect
                rect = dialogRect;

                if (isMsgBoxDialog)
                {
                    // -1 marks both bounds as unset, so the second pass records the first message
                    // label's y as the start; any negative value counts as unset.
                    guiManager.msfBoxLabelYStart = -1f;
                    guiManager.msfBoxLabelYEnd = -1f;
                }
            }

            //go through the menu and see how man buttons there are
            bool hasBottomButton = false;
            // Number of distinct rows among middle items. Consecutive top-level controls that
            // share a cursorIndex count as one row.
            int cursorCount = 0;
            int lastCursorIndex = -1;
            // The previous top-level control, kept so runs of equal cursorIndex can be flagged and
            // the second pass keeps them on one row.
            GBControl lastVisibleContolWithCursorIndex = null;
            foreach (GBControl control in controls)
            {
                // Each case sets where the selection cursor sits relative to a control, in scaled
                // pixels. cursorFlip is set on the controls that measure their cursor with
                // cursorOffsetRight.
                switch (control.type)
                {
                    case GBControl.types.button:
                        {
                            GBButton btn = (GBButton)control;
                            if (btn.buttonType == buttonTypes.middle)
                            {
                                // Counts a new row only when this cursorIndex differs from the
                                // last top-level control's index; indices 0, 0, 1 give a count of
                                // 2.
                                if(lastCursorIndex == -1 || lastCursorIndex != control.cursorIndex)
                                {
                                    cursorCount += 1;
                                }
                                btn.cursorOffsetLeft = -42.5f * guiManager.guiDrawScale;
                                btn.cursorOffsetY = -4.1667f * guiManager.guiDrawScale;
                            }
                            else if (btn.buttonType == buttonTypes.bottomLeft || btn.buttonType == buttonTypes.bottomRight || btn.buttonType == buttonTypes.bottomLeftLanguage
                                     ) //bottom buttons
                            {
                                // Any bottom button makes the column step cap the middle width, so
                                // middle items stay clear of the corner buttons.
                                hasBottomButton = true;
                                if (btn.buttonType == buttonTypes.bottomLeft)
                                {
                                    // Left-side bottom buttons flip the cursor and measure it from
                                    // the right; the bottomRight button measures from its left.
                                    btn.cursorFlip = true;
                                    btn.cursorOffsetRight = (35f) * guiManager.guiDrawScale;
                                    btn.cursorOffsetY = -4.1667f * guiManager.guiDrawScale;
                                }
                                else if (btn.buttonType == buttonTypes.bottomLeftLanguage) //bottom buttons
                                {
                                    btn.cursorFlip = true;
                                    btn.cursorOffsetRight = (baseCursorPosBottomLanguageButtonX) * guiManager.guiDrawScale;
                                    btn.cursorOffsetY = -4.1667f * guiManager.guiDrawScale;
                                }
                                else
                                {
                                    btn.cursorOffsetLeft = (baseCursorPosBottomRightButtonX) * guiManager.guiDrawScale;
                                    btn.cursorOffsetY = -4.1667f * guiManager.guiDrawScale;
                                }
                            }
                            else if (btn.buttonType == buttonTypes.leftMsgBox)
                            {
                                btn.cursorOffsetLeft = -42.5f * guiManager.guiDrawScale;
                                btn.cursorOffsetY = -4.1667f * guiManager.guiDrawScale;
                            }
                            else if (btn.buttonType == buttonTypes.rightMsgBox)
                            {
                                btn.cursorFlip = true;
                                btn.cursorOffsetRight = (baseCursorPosMsgBoxRightButtonX) * guiManager.guiDrawScale;
                                btn.cursorOffsetY = -4.1667f * guiManager.guiDrawScale;
                            }
                            else if (btn.buttonType == buttonTypes.leftResults || btn.buttonType == buttonTypes.rightResults)
                            {
                                // Both results buttons take their cursor from the left side with
                                // the same offset.
                                btn.cursorOffsetLeft = (baseCursorPosResultsLeftButtonX) * guiManager.guiDrawScale;
                                btn.cursorOffsetY = -4.1667f * guiManager.guiDrawScale;
                            }
                        }
                        break;

                    case GBControl.types.spinner:
                        {
                            GBSpinner spinner = (GBSpinner)control;
                            // Only middle spinners and sliders join the row count and get cursor
                            // offsets; other spinners and sliders are left untouched in this pass.
                            if (spinner.isMiddleSpinner)
                            {
                                if (lastCursorIndex == -1 || lastCursorIndex != control.cursorIndex)
                                {
                                    cursorCount += 1;
                                }
                                spinner.cursorOffsetLeft = -47.08333f * guiManager.guiDrawScale;
                                spinner.cursorOffsetY = (baseCursorPosSpinnerY) * guiManager.guiDrawScale;
                            }
                        }
                        break;

                    case GBControl.types.slider:
                        {
                            GBSlider slider = (GBSlider)control;
                            if (slider.isMiddleSlider)
                            {
                                if (lastCursorIndex == -1 || lastCursorIndex != control.cursorIndex)
                                {
                                    cursorCount += 1;
                                }
                                slider.cursorOffsetLeft = -47.08333f * guiManager.guiDrawScale;
                                slider.cursorOffsetY = (baseCursorPosSliderY) * guiManager.guiDrawScale;
                            }
                        }
                        break;

                    case GBControl.types.label:
                        {
                            GBLabel label = (GBLabel)control;
                            // Only full-screen labels anchored MiddleCenter are measured.
                            // LowerCenter labels get a fixed lower-third rect later and add
                            // nothing to the stack height.
                            if (label.fullScreen && label.fullScreenAnchor == TextAnchor.MiddleCenter)
                            {
                                if (label.GetFont() != null)
                                {
                                    // Line height is the font's LineHeight times font scale, label
                                    // text scale and draw scale. For example, LineHeight 30, font
                                    // scale 0.5, text scale 1.2 and draw scale 2 give 30 × 1.2 =
                                    // 36 pixels.
                                    float fullScreenLabelTextscale = label.GetFont().scale * label.GetTextScale() * guiManager.guiDrawScale;
                                    labelHeight = label.GetFont().LineHeight * fullScreenLabelTextscale;
                                    if (label.labelType == labelTypes.aboutRole)
                                    {
                                        labelHeight += aboutVersionOffsetY;
                                    }

                                    // The tallest height is kept as the step for any label that
                                    // has no entry in the list during the second pass.
                                    if (fullScreenLabelHeight < labelHeight)
                                    {
                                        fullScreenLabelHeight = labelHeight;
                                    }
                                    totalLabelHeight += labelHeight;

                                    if (fullScreenLabelHeights == null)
                                    {
                                        fullScreenLabelHeights = new ArrayList();
                                    }
                                    if (fullScreenLabelHeights != null)
                                    {
                                        fullScreenLabelHeights.Add(labelHeight);
                                    }

                                    // Recomputed after each label so it ends as the top of the
                                    // whole stack. border + (H − 2·border)/2 − total/2 reduces to
                                    // H/2 − total/2, so three 36 pixel labels on a 480 high screen
                                    // start at 240 − 54 = 186.
                                    fullScreenLabelYPos = (menuOffsetYforFullScreen) + (Screen.height - menuOffsetYforFullScreen * 2) / 2 - (totalLabelHeight / 2);
                                }
                            }
                            else if (label.labelType == labelTypes.msgBox)
                            {
                                // Message-box labels are measured the same way, without the
                                // aboutRole adjustment. They share the list, the running total and
                                // the start, so their stack is centred on the screen, which is
                                // also the centre of dialogRect.
                                if (label.GetFont() != null)
                                {
                                    float fullScreenLabelTextscale = label.GetFont().scale * label.GetTextScale() * guiManager.guiDrawScale;
                                    labelHeight = label.GetFont().LineHeight * fullScreenLabelTextscale;

                                    if (fullScreenLabelHeight < labelHeight)
                                    {
                                        fullScreenLabelHeight = labelHeight;
                                    }
                                    totalLabelHeight += labelHeight;

                                    if (fullScreenLabelHeights == null)
                                    {
                                        fullScreenLabelHeights = new ArrayList();
                                    }
                                    if (fullScreenLabelHeights != null)
                                    {
                                        fullScreenLabelHeights.Add(labelHeight);
                                    }

                                    fullScreenLabelYPos = (menuOffsetYforFullScreen) + (Screen.height - menuOffsetYforFullScreen * 2) / 2 - (totalLabelHeight / 2);
                                }
                            }
                            else if (label.labelType == labelTypes.menuHeading) //do this after
                            {
                                // Only recorded here. It later shifts the middle column down when
                                // there are four or more rows.
                                hasTitleLabel = true;
                            }
                        }
                        break;

                    case GBControl.types.image:
                        {
                            GBGuiManager.GBImage image = (GBGuiManager.GBImage)control;
                            if (image.imageType == imageTypes.teamGroupLogo)
                            {
                                // Logos are counted first so the row can be centred before any of
                                // them is placed.
                                teamLogoCounter += 1;
                            }
                            else if (image.imageType == imageTypes.teamDummy)
                            {
                                image.cursorOffsetLeft = (baseCursorPosTeamSelectX) * guiManager.guiDrawScale;
                                image.cursorOffsetY = (baseCursorPosTeamSelectY) * guiManager.guiDrawScale;
                            }
                        }
                        break;
                }

                // Only top-level controls update the run tracking, so controls with a
                // ParentControl neither break a run nor start one.
                if (control.ParentControl == null)
                {
                    lastCursorIndex = control.cursorIndex; //to check if spinner/slider changes the cursor index so we don't count it twice
                    // When two consecutive top-level controls share a cursorIndex other than -1,
                    // the earlier one is flagged so the second pass does not advance the column
                    // after it. The flag is only ever set here, never cleared.
                    if (lastVisibleContolWithCursorIndex != null && lastVisibleContolWithCursorIndex.cursorIndex == control.cursorIndex && control.cursorIndex != -1)
                    {
                        lastVisibleContolWithCursorIndex.sharePosWithNext = true;
                    }
                    lastVisibleContolWithCursorIndex = control;
                }
            }

            // Row width is n logos plus n−1 gaps. Three logos at scale 1 give 3×44 + 2×15 = 162,
            // so the row starts 81 pixels left of centre. Only logo images read the x start.
            float teamImagesTotalWidth = teamLogoCounter * teamGroupWidth + (teamLogoCounter - 1) * teamSpaceBetweenTeams;
            Vector2 teamItemPos = new Vector2(Screen.width / 2f - teamImagesTotalWidth / 2, Screen.height / 2f + teamGroupLogoOffsetY);
            // Reset so the second pass can reuse it as the logo index into
            // guiManager.teamSelectHighlightPos.
            teamLogoCounter = 0;

            //configure the middle items
            Vector2 middleItemPos = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 middleItemSize = Vector2.zero;
            // Gap between middle rows. It starts at middleButtonSpaceY and changes only if the
            // column would not fit on screen.
            float teamSpaceBetweenMenuItems = middleButtonSpaceY;
            float totalOverallButtonHeight = 0;
            float extraHeight = 0;
            if (cursorCount > 0)
            {
                middleItemSize = new Vector2(middleButtonSize.x, middleButtonSize.y);
                // Column height is n rows plus n−1 gaps; five rows at scale 1 give 5×44 + 4×20 =
                // 300.
                totalOverallButtonHeight = cursorCount * middleButtonSize.y + (cursorCount - 1) * middleButtonSpaceY;

                //get sure we are not too long for the screen
                if (cursorCount > 1 && totalOverallButtonHeight > Screen.height - middleButtonTopMin * 2)
                {
                    // Shrinks the gaps so the column exactly fills the screen height minus the top
                    // margin on both ends. On a 320 high screen the limit is 280, so the gaps
                    // become (280 − 220)/4 = 15. Row heights are never reduced, so if the rows
                    // alone exceed the limit the gap turns negative.
                    teamSpaceBetweenMenuItems = ((Screen.height - middleButtonTopMin * 2) - cursorCount * middleButtonSize.y) / (cursorCount - 1);
                    totalOverallButtonHeight = cursorCount * middleButtonSize.y + (cursorCount - 1) * teamSpaceBetweenMenuItems;
                }

                // With bottom buttons, the width is capped at the screen width minus both edge
                // margins, both corner buttons and one gap beside each. At scale 1 with, say, 60
                // pixel buttons on a 320 wide screen, the cap is 320 − 20 − 120 − 40 = 140.
                if (hasBottomButton && middleItemSize.x > Screen.width - middleButtonBottomMin * 2 - bottomButtonSizes * 2 - middleButtonSpaceY * 2)
                {
                    middleItemSize.x = (Screen.width - middleButtonBottomMin * 2 - bottomButtonSizes * 2 - middleButtonSpaceY * 2);
                } 

                // The shift moves the whole column down by half a row (22 scaled pixels), the same
                // amount for any count from four up.
                if (hasTitleLabel && cursorCount >= 4)
                {
                    extraHeight = middleButtonSize.y / 2; //account for the title if we have 4 or more items, this will centre the items nicely
                }

                // The column is centred horizontally on its possibly capped width and vertically
                // on its total height, plus any title shift.
                middleItemPos = new Vector2(Screen.width / 2f - middleItemSize.x / 2, Screen.height / 2f - totalOverallButtonHeight / 2 + extraHeight);
            }

            // adjustFullScreenLabelY nudges the label stack. The same nudge, added to the screen
            // centre, is stored in autoFullScreenLabelCentreY.
            fullScreenLabelYPos += (adjustFullScreenLabelY) * guiManager.guiDrawScale;
            autoFullScreenLabelCentreY = Screen.height / 2f + (adjustFullScreenLabelY * guiManager.guiDrawScale);

            //go through the menu and position things
            foreach (GBControl control in controls)
            {
                // Set by the middle-item branches below and acted on after the type blocks: the
                // heading to place above the item, and whether the column should advance.
                GBLabel pairedLabel = null;
                bool checkItemData1 = false;

                if (control.type == GBControl.types.label) //label block
                {
                    GBLabel label = (GBLabel)control;
                    if (label.fullScreen)
                    {
                        if (label.fullScreenAnchor == TextAnchor.MiddleCenter)
                        {
                            // fullScreenLabelCounter indexes the heights list from the first pass.
                            // It is shared with message-box labels, matching the first pass, which
                            // appended both kinds to the same list in control order.
                            if (fullScreenLabelHeights != null && fullScreenLabelCounter < fullScreenLabelHeights.Count)
                            {
                                label.rect = new Rect(menuOffsetYforFullScreen, fullScreenLabelYPos, Screen.width - menuOffsetYforFullScreen * 2, (float)fullScreenLabelHeights[fullScreenLabelCounter]);
                                if (label.labelType == labelTypes.aboutRole)
                                {
                                    label.rect.y += aboutVersionOffsetY;
                                }
                                
                                // Each label's top is the previous label's bottom, so the stack
                                // grows downward from the centred start. autoFullScreenLabelSpaceY
                                // ends up holding the last label's height.
                                fullScreenLabelYPos += (float)fullScreenLabelHeights[fullScreenLabelCounter];
                                autoFullScreenLabelSpaceY = (float)fullScreenLabelHeights[fullScreenLabelCounter];
                            }
                            else
                            {
                                // Used when the list has no entry for this label: the height is
                                // the last measured labelHeight and the step is the tallest
                                // measured height.
                                label.rect = new Rect(menuOffsetYforFullScreen, fullScreenLabelYPos, Screen.width - menuOffsetYforFullScreen * 2, labelHeight);
                                fullScreenLabelYPos += fullScreenLabelHeight;
                                autoFullScreenLabelSpaceY = fullScreenLabelHeight;
                            }
                            fullScreenLabelCounter += 1;
                        }
                        else if (label.fullScreenAnchor == TextAnchor.LowerCenter)
                        {
                            // LowerCenter labels fill the lower third, inset by the border. On a
                            // 480 high screen with a 20 pixel border, the rect starts at 480 − 160
                            // − 20 = 300 and is 140 high, ending 40 above the bottom.
                            label.rect = new Rect(menuOffsetYforFullScreen, Screen.height - (Screen.height / 3f) - menuOffsetYforFullScreen, Screen.width - menuOffsetYforFullScreen * 2, (Screen.height / 3f) - menuOffsetYforFullScreen);
                        }
                    }
                    else if (label.labelType == labelTypes.msgBox)
                    {
                        if (fullScreenLabelHeights != null && fullScreenLabelCounter < fullScreenLabelHeights.Count)
                        {
                            // Message labels are inset by menuBorderPadding within dialogRect
                            // horizontally, but take their y from the shared running stack.
                            label.rect = new Rect(dialogRect.x + menuBorderPadding, fullScreenLabelYPos, dialogRect.width - menuBorderPadding * 2, (float)fullScreenLabelHeights[fullScreenLabelCounter]);
                            fullScreenLabelYPos += (float)fullScreenLabelHeights[fullScreenLabelCounter];
                        }
                        else
                        {
                            label.rect = new Rect(dialogRect.x + menuBorderPadding, fullScreenLabelYPos, dialogRect.width - menuBorderPadding * 2, labelHeight);
                            fullScreenLabelYPos += fullScreenLabelHeight;
                        }
                        fullScreenLabelCounter += 1;

                        if (isMsgBoxDialog)
                        {
                            // The start is written only for the first message label since the
                            // reset. The end is overwritten each time, so it finishes at the top
                            // of the last message label.
                            if (guiManager.msfBoxLabelYStart < 0)
                            {
                                guiManager.msfBoxLabelYStart = label.rect.y;
                            }

                            guiManager.msfBoxLabelYEnd = label.rect.y;
                        }
                    }
                    else if (label.labelType == labelTypes.menuHeading)
                    {
                        // The heading sits at the top margin, centred with the nominal middle-item
                        // width, whatever the column position.
                        label.rect = new Rect(Screen.width / 2f - middleButtonSize.x / 2, middleButtonBottomMin, middleButtonSize.x, middleButtonSize.y);
                    }
                    else if (label.labelType == labelTypes.menuSubHeading)
                    {
                        label.rect = new Rect(Screen.width / 2f - middleButtonSize.x / 2, headingBand, middleButtonSize.x, middleButtonSize.y);
                    }
                    else if (label.labelType == labelTypes.teamSelectYouNameHeading)
                    {
                        // Team name labels and bars share an x 140 scaled pixels left of centre
                        // and a width of 280. This label and the left-side name are shifted right
                        // by teamNameBarPaddingX; the right-side name is narrowed by it instead.
                        label.rect = new Rect((Screen.width / 2f) + teamMenuOffsetX + teamNameBarPaddingX, (Screen.height / 2f) + teamNameOffsetY, Mathf.Abs(teamMenuOffsetX) * 2, teamNameHeight);
                    }
                    else if (label.labelType == labelTypes.teamSelectTeamNameLeft)
                    {
                        label.rect = new Rect( Screen.width / 2f + teamMenuOffsetX + teamNameBarPaddingX, Screen.height / 2f + teamNameBarHeight + teamNameHighlightOffsetX, Mathf.Abs(teamMenuOffsetX) * 2, teamNameHeight);
                    }
                    else if (label.labelType == labelTypes.teamSelectTeamNameRight)
                    {
                        label.rect = new Rect( Screen.width / 2f + teamMenuOffsetX, Screen.height / 2f + teamNameBarOffsetY2 + teamNameHighlightOffsetX, Mathf.Abs(teamMenuOffsetX) * 2 - teamNameBarPaddingX, teamNameHeight);
                    }
                    else if (label.labelType == labelTypes.teamSelectYou)
                    {
                        // Only size and y are set here, and x is zeroed. The width matches the
                        // highlight selector: one logo plus the highlight margin on both sides.
                        label.rect.width = teamGroupWidth + Mathf.Abs(teamHighlightOffsetX) * 2;
                        label.rect.height = teamGroupWidth / 2;
                        label.rect.x = 0;
                        label.rect.y = teamItemPos.y + teamLabelYouOffsetY;
                    }
                    else if (label.labelType == labelTypes.teamSelectCpu)
                    {
                        label.rect.width = teamGroupWidth + Mathf.Abs(teamHighlightOffsetX) * 2;
                        label.rect.height = teamGroupWidth / 2;
                        label.rect.x = 0;
                        // The Cpu label sits one logo height lower than the You label, each with
                        // its own extra offset.
                        label.rect.y = teamItemPos.y + teamGroupWidth + teamLabelCpuOffsetY;
                    }
                    else if (label.labelType == labelTypes.resultsScoreLeft)
                    {
                        // Score labels use the same x offsets as the results team logos, so each
                        // score lines up with its logo.
                        label.rect.x = Screen.width / 2f + resultsTeamLogoOffsetX1;
                        label.rect.y = Screen.height / 2f + resultsScoreOffsetY;
                        label.rect.width = resultsScoreWidth;
                        label.rect.height = resultsScoreHeight;
                    }
                    else if (label.labelType == labelTypes.resultsScoreRight)
                    {
                        label.rect.x = Screen.width / 2f + resultsTeamLogoOffsetX2;
                        label.rect.y = Screen.height / 2f + resultsScoreOffsetY;
                        label.rect.width = resultsScoreWidth;
                        label.rect.height = resultsScoreHeight;
                    }
                    else if (label.labelType == labelTypes.titleCopyright)
                    {
                        label.rect.x = menuOffsetYforFullScreen;
                        label.rect.y = Screen.height - menuOffsetYforFullScreen;
                        label.rect.width = Screen.width - menuOffsetYforFullScreen * 2;
                        label.rect.height = menuOffsetYforFullScreen;
                    }
                    else if (label.labelType == labelTypes.titleLiteVersion)
                    {
                        label.rect.x = menuOffsetYforFullScreen;
                        // The lite-version strip is one border high, placed one border plus
                        // titleLiteVersionOffsetY below the top.
                        label.rect.y = menuOffsetYforFullScreen + titleLiteVersionOffsetY;
                        label.rect.width = Screen.width - menuOffsetYforFullScreen * 2;
                        label.rect.height = menuOffsetYforFullScreen;
                    }
                    else if (label.labelType == labelTypes.languagePreview)
                    {
                        if (guiManager.languageMenuSpinner != null)
                        {
                            // Copies the rect the language spinner holds at this moment. It
                            // matches the current layout only if that spinner was already
                            // positioned, earlier in this loop or by an earlier layout.
                            label.rect = guiManager.languageMenuSpinner.rect;
                            label.TextOffsetY = middleSpinnerTextOffsetY;
                        }
                    }
                    else if (label.labelType == labelTypes.controlScheme)
                    {
                        if (guiManager.optionsMenu1ControlSchemeSpinner != null)
                        {
                            label.rect = guiManager.optionsMenu1ControlSchemeSpinner.rect;
                            label.TextOffsetY = middleSpinnerTextOffsetY;
                        }
                    }
                    else if (label.labelType == labelTypes.tapToContinue)
                    {
                        label.rect.x = menuOffsetYforFullScreen;
                        label.rect.y = Screen.height - menuOffsetYforFullScreen - tapToContinueOffsetY;
                        label.rect.width = Screen.width - menuOffsetYforFullScreen * 2;
                        label.rect.height = menuOffsetYforFullScreen;
                    }
                    else if (label.labelType == labelTypes.aboutVersion)
                    {
                        // aboutVersion and aboutCopyright take their height from labelHeight, the
                        // last height measured in the first pass, which is 0 when no label was
                        // measured.
                        label.rect = new Rect(menuOffsetYforFullScreen, aboutVersionOffsetYforFullScreen, Screen.width - menuOffsetYforFullScreen * 2, labelHeight);
                    }
                    else if (label.labelType == labelTypes.aboutCopyright)
                    {
                        label.rect = new Rect(menuOffsetYforFullScreen, aboutCopyrightOffsetYforFullScreen, Screen.width - menuOffsetYforFullScreen * 2, labelHeight);
                    }
                }
                else if (control.type == GBControl.types.button) //button block
                {
                    GBButton buttonControl = (GBButton)control;
                    if (buttonControl.buttonType == buttonTypes.middle) //middle buttons
                    {
                        checkItemData1 = true;
                        // Middle buttons use their own width and height and a −8 scaled lift, not
                        // middleItemSize, so the bottom-button width cap does not narrow them. The
                        // column still advances by middleItemSize.y after them.
                        buttonControl.rect = new Rect(middleItemPos.x, middleItemPos.y + middleButtonNewTextOffY, middleButtonNewWidth, middleButtonNewHeight);
                        pairedLabel = buttonControl.heading;
                        buttonControl.TextOffsetY = middleButtonTextOffsetY;
                    }
                    else if (buttonControl.buttonType == buttonTypes.bottomLeft) //bottom buttons
                    {
                        // Square bottom buttons sit in the bottom corners, middleButtonBottomMin
                        // in from both edges.
                        buttonControl.rect = new Rect(middleButtonBottomMin, Screen.height - middleButtonBottomMin - bottomButtonSizes, bottomButtonSizes, bottomButtonSizes);
                        //if we have icons, we should move them to mirror the button. THIS IS UGLY, and not robust - we just want to move the first one
                        if (buttonControl.icons != null && buttonControl.icons[0] != null)
                        {
                            buttonControl.icons[0].rect = buttonControl.rect;
                        }
                    }
                    else if (buttonControl.buttonType == buttonTypes.bottomLeftLanguage) //bottom buttons
                    {
                        buttonControl.rect = new Rect(middleButtonBottomMin, Screen.height - middleButtonBottomMin - bottomButtonSizes, bottomButtonOffsetX, bottomButtonSizes);
                        //if we have icons, we should move them to mirror the button. THIS IS UGLY, and not robust - we just want to move the first one
                        if (buttonControl.icons != null && buttonControl.icons[0] != null)
                        {
                            // The flag icon is centred within the wider button. With a 70 pixel
                            // button and a 40 pixel icon, it starts 15 pixels in from the button's
                            // left edge, then moves down by flagOffsetY.
                            buttonControl.icons[0].rect = new Rect(middleButtonBottomMin + bottomButtonOffsetX / 2 - bottomButtonSizes / 2, Screen.height - middleButtonBottomMin - bottomButtonSizes + flagOffsetY, bottomButtonSizes, bottomButtonSizes);
                        }
                    }
                    else if (buttonControl.buttonType == buttonTypes.bottomRight)//bottom buttons
                    {
                        buttonControl.rect = new Rect(Screen.width - middleButtonBottomMin - bottomButtonSizes, Screen.height - middleButtonBottomMin - bottomButtonSizes, bottomButtonSizes, bottomButtonSizes);
                        //if we have icons, we should move them to mirror the button. THIS IS UGLY, and not robust - we just want to move the first one
                        if (buttonControl.icons != null && buttonControl.icons[0] != null)
                        {
                            buttonControl.icons[0].rect = buttonControl.rect;
                        }
                    }
                    else if (buttonControl.buttonType == buttonTypes.leftMsgBox)//message box buttons
                    {
                        // The two message buttons split the padded dialog width around one gap. At
                        // scale 1, a 310 wide dialog gives (310 − 20 − 40)/2 = 125 each, with the
                        // left button at x + 20 and the right at x + 165. Both rest
                        // menuBorderPadding above the dialog's bottom.
                        float w = (dialogRect.width - middleButtonSpaceY - menuBorderPadding * 2) / 2;
                        buttonControl.rect = new Rect(dialogRect.x + menuBorderPadding, dialogRect.y + dialogRect.height - menuBorderPadding - middleButtonBand, w, middleButtonBand);
                        buttonControl.TextOffsetY = menuOffsetYforFullScreenBottomButtons;
                    }
                    else if (buttonControl.buttonType == buttonTypes.rightMsgBox)//message box buttons
                    {
                        float w = (dialogRect.width - middleButtonSpaceY - menuBorderPadding * 2) / 2;
                        buttonControl.rect = new Rect(dialogRect.x + dialogRect.width - menuBorderPadding - w, dialogRect.y + dialogRect.height - menuBorderPadding - middleButtonBand, w, middleButtonBand);
                        buttonControl.TextOffsetY = menuOffsetYforFullScreenBottomButtons;
                    }
                    else if (buttonControl.buttonType == buttonTypes.leftResults)//results buttons
                    {
                        // Results buttons sit either side of the screen centre with a
                        // middleButtonSpaceY gap between them, trophyOffsetYforFullscreenTopLabel
                        // below the centre.
                        buttonControl.rect = new Rect(Screen.width / 2f - middleButtonSpaceY / 2 - resultsButtonWidth, Screen.height / 2f + trophyOffsetYforFullscreenTopLabel, resultsButtonWidth, middleButtonBand);
                        buttonControl.TextOffsetY = resultsButtonOffsetYforFullscreenTopLabel;
                    }
                    else if (buttonControl.buttonType == buttonTypes.rightResults)//results buttons
                    {
                        buttonControl.rect = new Rect(Screen.width / 2f + middleButtonSpaceY / 2, Screen.height / 2f + trophyOffsetYforFullscreenTopLabel, resultsButtonWidth, middleButtonBand);
                        buttonControl.TextOffsetY = resultsButtonOffsetYforFullscreenTopLabel;
                    }
                    else if (buttonControl.buttonType == buttonTypes.teamScrollLeft)
                    {
                        // The scroll buttons mirror each other about the centre line. The left
                        // one's left edge is at centre + offset and the right one's right edge is
                        // at centre − offset.
                        buttonControl.rect = new Rect(Screen.width / 2f + teamButtonOffsetX, Screen.height / 2f + teamButtonOffsetY, decIncButtonSize, decIncButtonSize);
                    }
                    else if (buttonControl.buttonType == buttonTypes.teamScrollRight)
                    {
                        buttonControl.rect = new Rect(Screen.width / 2f - teamButtonOffsetX - decIncButtonSize, Screen.height / 2f + teamButtonOffsetY, decIncButtonSize, decIncButtonSize);
                    }
                    else if (buttonControl.buttonType == buttonTypes.teamDummy)
                    {
                        // The team dummy button is parked far outside the screen area.
                        buttonControl.rect = new Rect(-10000, -10000, 10, 10);
                    }
                    
                }
                else if (control.type == GBControl.types.spinner) //spinner block
                {
                    GBSpinner spinner = (GBSpinner)control;
                    if (spinner.isMiddleSpinner)
                    {
                        checkItemData1 = true;
                        // A middle spinner fills the current column slot. Its holder, arrow
                        // buttons and icons are all placed relative to that slot.
                        spinner.rect = new Rect(middleItemPos.x, middleItemPos.y, middleItemSize.x, middleItemSize.y);
                        pairedLabel = spinner.heading;
                        spinner.TextOffsetY = middleSpinnerTextOffsetY;
                        if (spinner.holder != null)
                        {
                            // The holder is offset from the slot by middleHolderOffsetX/Y and has
                            // a fixed 250 scaled width, not the slot's width.
                            spinner.holder.rect = new Rect(middleItemPos.x + middleHolderOffsetX, middleItemPos.y + middleHolderOffsetY, middleHolderWidth, middleHolderHeight);
                        }
                        if (spinner.decreaseButton != null)
                        {
                            // Arrow buttons are raised 6 scaled pixels. The decrease button starts
                            // 5 scaled pixels left of the slot, and the increase button mirrors
                            // it, ending 5 scaled pixels past the slot's right edge.
                            spinner.decreaseButton.rect = new Rect(middleItemPos.x + middleHolderOffsetX, middleItemPos.y + decIncButtonPaddingX, decIncButtonSize, decIncButtonSize);
                        }
                        if (spinner.increaseButton != null)
                        {
                            spinner.increaseButton.rect = new Rect(middleItemPos.x + middleItemSize.x - decIncButtonSize - middleHolderOffsetX, middleItemPos.y + decIncButtonPaddingX, decIncButtonSize, decIncButtonSize);
                        }

                        if (spinner.icons != null && spinner.icons.Length > 0)
                        {
                            foreach (GBGuiManager.GBImage icon in spinner.icons)
                            {
                                GBImage image = icon;
                                if (image != null)
                                {
                                    // Every icon gets the same rect, centred horizontally in the
                                    // slot below middleIconTopBorder, and each is set to
                                    // scaleToFitHeight.
                                    image.imageScaleMode = imageScaleModes.scaleToFitHeight;
                                    image.rect = new Rect(middleItemPos.x + middleItemSize.x / 2 - middleIconWidth / 2, middleItemPos.y + middleIconTopBorder, middleIconWidth, middleIconHeight);
                                }
                            }
                        }
                    }
                }
                else if (control.type == GBControl.types.slider) //slider block
                {
                    GBSlider slider = (GBSlider)control;
                    if (slider.isMiddleSlider)
                    {
                        checkItemData1 = true;
                        slider.rect = new Rect(middleItemPos.x, middleItemPos.y, middleItemSize.x, middleItemSize.y);
                        pairedLabel = slider.heading;
                        if (slider.holder != null)
                        {
                            slider.holder.rect = new Rect(middleItemPos.x + middleHolderOffsetX, middleItemPos.y + middleHolderOffsetY, middleHolderWidth, middleHolderHeight);
                        }

                        if (slider.sliderBar != null)
                        {
                            // The bar is centred in the slot and moved down by
                            // middleSliderOffsetY; the knob uses the same vertical shift.
                            slider.sliderBar.rect = new Rect(middleItemPos.x + (middleItemSize.x / 2) - middleSliderBarWidth / 2, middleItemPos.y + (middleItemSize.y / 2) - middleSliderBarHeight / 2 + middleSliderOffsetY, middleSliderBarWidth, middleSliderBarHeight);
                        }

                        if (slider.sliderKnob != null)
                        {
                            slider.sliderKnob.rect = new Rect(middleItemPos.x, middleItemPos.y + (middleItemSize.y / 2) - middleSliderKnobSize / 2 + middleSliderOffsetY, middleSliderKnobSize, middleSliderKnobSize);
                            // The hotspot is a middleButtonBand-sized square centred on the knob
                            // in knob-relative coordinates, reaching (44 − 35)/2 = 4.5 scaled
                            // pixels beyond each side.
                            slider.sliderKnob.Hotspot = new Rect(-((middleButtonBand - middleSliderKnobSize) / 2), -((middleButtonBand - middleSliderKnobSize) / 2), middleButtonBand, middleButtonBand);
                            // A 1 pixel high strip at the bar's vertical centre. Its width is the
                            // drag width minus one knob, and it starts half a knob in from the
                            // left edge of the centred drag area.
                            slider.sliderKnob.dragLimit = new Rect(middleItemPos.x + (middleItemSize.x / 2) - middleSliderDragWidth / 2 + (middleSliderKnobSize/2), middleItemPos.y + (middleItemSize.y / 2) + middleSliderOffsetY, middleSliderDragWidth - middleSliderKnobSize, 1);
                            // Re-applies the current value once the knob rect and drag limit for
                            // this layout are in place.
                            slider.SetValue(slider.sliderValue);
                        }
                    }
                }
                else if (control.type == GBControl.types.image) // image block
                {
                    GBImage image = (GBImage)control;
                    // The dialog's own background image takes the dialog rect set at the start.
                    if ((isDialog || isMsgBoxDialog) && image == imageBg)
                    {
                        image.rect = rect;
                    }
                    else if (image.imageType == imageTypes.teamGroupLogo)
                    {
                        image.rect.x = teamItemPos.x;
                        image.rect.y = teamItemPos.y;
                        image.rect.width = teamGroupWidth;
                        image.rect.height = teamGroupWidth;

                        // Records each logo's highlight position at the index of the logo's place
                        // in the row. Logos past the array's length are placed but not recorded.
                        if (guiManager.teamSelectHighlightPos != null && teamLogoCounter >= 0 && teamLogoCounter < guiManager.teamSelectHighlightPos.Length)
                        {
                            guiManager.teamSelectHighlightPos[teamLogoCounter].x = image.rect.x + teamHighlightOffsetX;
                            guiManager.teamSelectHighlightPos[teamLogoCounter].y = image.rect.y + teamHighlightOffsetY;
                        }

                        // Steps right by one logo and one gap for the next logo in the row.
                        teamItemPos.x += teamGroupWidth + teamSpaceBetweenTeams;
                        teamLogoCounter += 1;
                    }
                    else if (image.imageType == imageTypes.teamDummy)
                    {
                        // A 10×10 rect at the horizontal centre, on the logo row's y.
                        image.rect = new Rect(Screen.width / 2f, teamItemPos.y, 10, 10);
                    }
                    else if (image.imageType == imageTypes.teamHighlightSelector)
                    {
                        // Only the size is set: one logo plus the highlight offsets on each side.
                        // The position stays at the origin.
                        image.rect.x = 0;
                        image.rect.y = 0;
                        image.rect.width = teamGroupWidth + Mathf.Abs(teamHighlightOffsetX) * 2;
                        image.rect.height = teamGroupWidth + Mathf.Abs(teamHighlightOffsetY) * 2;
                    }
                    else if (image.imageType == imageTypes.vs)
                    {
                        image.rect.x = Screen.width / 2f + teamVsOffsetX;
                        image.rect.y = Screen.height / 2f + teamVsOffsetY;
                        image.rect.width = teamVsWidth;
                        image.rect.height = teamVsHeight;
                    }
                    else if (image.imageType == imageTypes.teamNameBarLeft)
                    {
                        // The bars share x and width with the name labels; their y uses
                        // teamNameBarHeight as an offset below the centre.
                        image.rect = new Rect(Screen.width / 2f + teamMenuOffsetX, Screen.height / 2f + teamNameBarHeight, Mathf.Abs(teamMenuOffsetX) * 2, teamNameHeight);
                    }
                    else if (image.imageType == imageTypes.teamNameBarRight)
                    {
                        image.rect = new Rect(Screen.width / 2f + teamMenuOffsetX, Screen.height / 2f + teamNameBarOffsetY2, Mathf.Abs(teamMenuOffsetX) * 2, teamNameHeight);
                    }
                    else if (image.imageType == imageTypes.teamMugShotLeft)
                    {
                        image.rect = new Rect(Screen.width / 2f + teamMugShotOffsetX1, Screen.height / 2f + teamMugShotOffsetY, teamMugShotSize, teamMugShotSize);
                    }
                    else if (image.imageType == imageTypes.teamMugShotRight)
                    {
                        image.rect = new Rect(Screen.width / 2f + teamMugShotOffsetX2, Screen.height / 2f + teamMugShotOffsetY, teamMugShotSize, teamMugShotSize);
                    }
                    else if (image.imageType == imageTypes.resultsTrophy)
                    {
                        image.rect = new Rect(Screen.width / 2f + resultsTrophyOffsetX1, Screen.height / 2f + resultsTrophyOffsetY, resultsTrophyWidth, resultsTrophyHeight); 
                        if (guiManager.resultsTrophyX != null)
                        {
                            // Both trophy x positions are stored on guiManager while this image
                            // takes the first, so the array needs at least two entries.
                            guiManager.resultsTrophyX[0] = Screen.width / 2f + resultsTrophyOffsetX1;
                            guiManager.resultsTrophyX[1] = Screen.width / 2f + resultsTrophyOffsetX2;
                        }
                    }
                    else if (image.imageType == imageTypes.resultsTeamLogo)
                    {
                        // A square of resultsScoreWidth, the same width as its score label.
                        image.rect = new Rect(Screen.width / 2f + resultsTeamLogoOffsetX1, Screen.height / 2f + resultsTeamLogoOffsetY, resultsScoreWidth, resultsScoreWidth);
                        if (guiManager.resultsTeamLogoX != null)
                        {
                            guiManager.resultsTeamLogoX[0] = Screen.width / 2f + resultsTeamLogoOffsetX1;
                            guiManager.resultsTeamLogoX[1] = Screen.width / 2f + resultsTeamLogoOffsetX2;
                        }
                    }
                    else if (image.imageType == imageTypes.image9x9_msgBoxBg || image.imageType == imageTypes.image9x9_hudHalfTimeBg)
                    {
                        if (image.animaManager != null)
                        {
                            // Piece sizes come from the first frame of the current animation. If
                            // that frame or its frameData is missing, the piece is skipped and the
                            // grid state does not advance.
                            GBAnimaManager.GBAnimaFrame frame = image.animaManager.GetFrame(image.animaManager.CurAnima, 0);
                            if (frame != null && frame.frameData != null)
                            {
                                // Pieces form a 3×3 grid in list order, left to right and then top
                                // to bottom. At the first piece of each grid, the target rect is
                                // chosen: the menu rect for message boxes, otherwise the half-time
                                // strip.
                                if (ninePatchColumn == 0 && ninePatchRow == 0)
                                {
                                    if (image.imageType == imageTypes.image9x9_msgBoxBg)
                                    {
                                        ninePatchRect = rect;
                                    }
                                    else
                                    {
                                        // The half-time strip is centred horizontally and offset
                                        // from the middle by hudHalfTimeBgOffsetY; its 80 scaled
                                        // height is shared by the three rows.
                                        ninePatchRect.x = Screen.width / 2f - half_FullImageHalfTimeBgWidth / 2;
                                        ninePatchRect.y = Screen.height / 2f + hudHalfTimeBgOffsetY;
                                        ninePatchRect.width = half_FullImageHalfTimeBgWidth;
                                        ninePatchRect.height = half_FullImageHalfTimeBgHeight;
                                    }
                                    ninePatchPos.x = ninePatchRect.x;
                                    ninePatchPos.y = ninePatchRect.y;
                                }

                                float w;
                                if (ninePatchColumn == 1)
                                {
                                    // The middle column stretches to the target width minus twice
                                    // this piece's own source width, and the middle row does the
                                    // same for height. That matches the edge widths only when the
                                    // pieces share a size. Corners and edges keep their source
                                    // size, not scaled by guiDrawScale. A 310×250 target with 16
                                    // pixel pieces gives columns 16, 278, 16 and rows 16, 218, 16.
                                    w = ninePatchRect.width - frame.frameData.sourceRect.width * 2;
                                }
                                else
                                {
                                    w =  frame.frameData.sourceRect.width;
                                }

                                float h;
                                if(ninePatchRow == 1)
                                {
                                    h = ninePatchRect.height - frame.frameData.sourceRect.height * 2;
                                }
                                else
                                {
                                    h = frame.frameData.sourceRect.height;
                                }
                                image.rect = new Rect(ninePatchPos.x, ninePatchPos.y, w, h);
                                
                                // After the third column, x returns to the left edge and y moves
                                // down by this row's height. After the third row, the row resets
                                // so the next nine pieces start a new grid, whose first piece
                                // reloads the position from its target rect.
                                if (ninePatchColumn == 2) //row complete
                                {
                                    ninePatchPos.x = ninePatchRect.x;
                                    ninePatchColumn = 0;
                                    ninePatchRow += 1;
                                    ninePatchPos.y += h;
                                    if (ninePatchRow >= 3) //last box
                                    {
                                        ninePatchRow = 0;
                                    }
                                }
                                else
                                {
                                    ninePatchPos.x += w;
                                    ninePatchColumn += 1;
                                }
                            }
                        }                        
                    }
                    else if (image.imageType == imageTypes.teamIconsHolderLeft)
                    {
                        // The two icon holders mirror each other about the screen's centre line.
                        image.rect = new Rect(Screen.width / 2f + teamIconOffsetX, Screen.height / 2f + teamIconOffsetY, teamIconWidth, teamIconHeight);
                    }
                    else if (image.imageType == imageTypes.teamIconsHolderRight)
                    {
                        image.rect = new Rect(Screen.width / 2f - teamIconOffsetX - teamIconWidth, Screen.height / 2f + teamIconOffsetY, teamIconWidth, teamIconHeight);
                    }
                    else if (image.imageType == imageTypes.titleName)
                    {
                        // The title image is centred horizontally at the top of the screen, since
                        // titleNameOffsetY is 0.
                        image.rect = new Rect(Screen.width / 2f - titleNameWidth / 2, titleNameOffsetY, titleNameWidth, titleNameHeight);
                    }
                    else if (image.imageType == imageTypes.cursor1)
                    {
                        // The cursor image gets a square of baseCursorSize scaled, at the origin.
                        image.rect = new Rect(0, 0, baseCursorSize * guiManager.guiDrawScale, baseCursorSize * guiManager.guiDrawScale);
                    }
                     
                }

                if (pairedLabel != null)
                {
                    // The heading sits in the gap above its item: one gap high, centred on the
                    // item's top edge, then shifted by middleHeadingTextOffsetY. With a 20 pixel
                    // gap it spans from 10 above to 10 below that edge.
                    pairedLabel.rect = new Rect(middleItemPos.x, middleItemPos.y - middleButtonSpaceY / 2 + middleHeadingTextOffsetY, middleItemSize.x, middleButtonSpaceY);
                }

                if (checkItemData1)
                {
                    if (!control.sharePosWithNext)
                    {
                        // Controls flagged in the first pass stay on the same row as the next one;
                        // the last control of a run moves the column on by one row and one gap.
                        middleItemPos.y += middleItemSize.y + teamSpaceBetweenMenuItems; //move y pos onto next middle item
                    }
                }
            }
            if (fullScreenLabelHeights != null)
            {
                // The heights list is only meaningful for this call, so it is dropped and the next
                // layout starts with none.
                fullScreenLabelHeights.Clear();
                fullScreenLabelHeights = null;
            }

            if (autoAdjustFullScreenLabels)
            {
                // Runs only after every full-screen label has its rect and both
                // autoFullScreenLabelCentreY and autoFullScreenLabelSpaceY are set.
                AutoAdjustFullScreenLabels();
            }

            Show(false, false);
        }//end SetupLayout
    }//end class 
}//end class
