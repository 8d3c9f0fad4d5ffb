/*
 * Drives the show and hide animation of one menu screen. CustomStart measures the screen and lays
 * out the logos, the zoom overlay and the player-select buttons. It also records each animated
 * object's resting position and offset position. appearOverTime and disappearOverTime only pick a
 * state and reset the timer; Update then interpolates every frame, fading the background, scaling
 * the overlay and sliding objects between offset and rest. When an animation finishes, Update
 * reports it to MainMenuController or the loading screen controller. Loading description screens
 * split appearing into a right-moving phase, a timed wait and an up-moving phase.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Positions are kept in parallel lists: entry i of a positions list belongs to entry i of the
/// matching object list, so the lists must stay the same length and in the same order.
/// </summary>
public class MenuAnimationControllerUniversal : MonoBehaviour {
    public bool isMainMenuFirstScreen;
    public bool hasStartedShowingMainMenuOnce; // for the start screen: to know if it needs to make the music audible in the loading screen
    bool mainMenuHasAppearedAtLeastOnce; // for the start screen: to know if appearance should be longer
    /// <summary>
    /// Seconds during which the first main menu screen holds its animation timer still on its first
    /// appearance; see the first-screen check in Update.
    /// </summary>
    public float waitTimeBeforeFirstAppearanceDuration = 0.1f;
    float waitTimeBeforeFirstAppearancePassed;

    public bool isMainLoadingScreen;
    bool firstLoadingScreenMusicStarted;
    public LoadingScreenMenuController loadingScreenMenuController;

    public GameObject OverlayZoomGraphic;
    public RageSplineManipulator OverlayZoomGraphicManipulator;
    /// <summary>
    /// Multiplier from the resting overlay scale to the zoomed scale. For example, a factor of 3
    /// with a resting scale of (1,1,1) gives (3,3,3), which is the size the overlay starts from
    /// when appearing and ends at when disappearing.
    /// </summary>
    public float overlayZoomGraphicLocalScaleScaleFactor;
    Vector3 overlayZoomGraphicStandardLocalScale;
    Vector3 overlayZoomGraphicMaxLocalScale;
    Vector3 overlayZoomGraphicStandardLocalPosition;
    public bool gamePauseScreenAnimationController;

    /// <summary>
    /// When set, the overlay is parented to the first right-moving object and slides with it
    /// instead of zooming, except during a quit or restart disappearance.
    /// </summary>
    public bool onlyMoveInNoZoomIn;
    /// <summary>
    /// Set on each disappearance from the gameQuit and gameRestart flags; it chooses the disappear
    /// duration and whether the fade and zoom run.
    /// </summary>
    bool gameQuitAnimation;

    public bool adjustOverlayZoomGraphicToScreenSize;
    public float overlayZoomGraphicScreenShareNormal;
    public GameObject blackBorderForZoomGraphic;
    public RageSplineManipulator blackBorderManipulator;
    /// <summary>
    /// Filled in CustomStart before the overlay geometry is built, because the border shape reads
    /// it.
    /// </summary>
    float blackBorderWidth;
    public float blackBorderWidthAt480;
    public float blackBorderWidthAt1080;
    bool visible;

    public bool managesLogos;
	public GameObject allLogos;
    public GameObject Logo_16x9;
    public PreviewAvatarScale Logo_Avatar_16x9;
    public GameObject Logo_16x10;
    public PreviewAvatarScale Logo_Avatar_16x10;
    public GameObject Logo_4x3;
    public PreviewAvatarScale Logo_Avatar_4x3;
    public GameObject Logo_5x4;
    public PreviewAvatarScale Logo_Avatar_5x4;

    public GameObject Credits_Logo_4x3;
    public PreviewAvatarScale Credits_Logo_Avatar_4x3;
    public GameObject Credits_Logo_16x10;
    public PreviewAvatarScale Credits_Logo_Avatar_16x10;

    public GameObject generalMenuBackground;
    /// <summary>
    /// When adjusting to screen size, CustomStart indexes entries 0 and 1, so that mode needs at
    /// least two lines.
    /// </summary>
    public List<GameObject> fadeLines = new List<GameObject>();

    public CircleAvatar circleAvatar;
    public RageSpline FadingBackground;
    /// <summary>
    /// Evaluated only when reverseBackgroundFade is set; the normal fade is linear.
    /// </summary>
    public AnimationCurve fadingCurve;
    /// <summary>
    /// Cast to a byte for the alpha channel, so it is meant to lie between 0 and 255.
    /// </summary>
    public float fadingBackgroundMaximumAlpha;
    public bool useBlackBorder = true;
    public bool reverseBackgroundFade;

    public GameObject onlyRightMovingObject;
    public GameObject onlyUpMovingObject;

    Vector3 onlyRightMovingObjectStandardPosition;
    Vector3 onlyRightMovingObjectMaxPosition;
    Vector3 onlyUpMovingObjectStandardPosition;
    Vector3 onlyUpMovingObjectMaxPosition;

    public float waitForLoadingAnimationDuration;
    float waitedForLoadingAnimationTime;

    public List<UIAnchor> UIAnchors = new List<UIAnchor>();
    public List<GameObject> allBackgroundGraphics = new List<GameObject>();
    /// <summary>
    /// Hidden background graphics keep their x and y and are only moved along z to this depth.
    /// </summary>
    float backgroundGraphicInvisibilityDepth = 6000;
    List<Vector3> allBackgroundGraphicsInvisibilityPositions = new List<Vector3>();
    List<Vector3> allBackgroundGraphicsVisiblePositions = new List<Vector3>();

    public List<GameObject> objectsMovingRight = new List<GameObject>();
    /// <summary>
    /// Read by index alongside objectsMovingRight, so it needs at least as many entries. On loading
    /// description screens, entry 0 is also the shift of onlyRightMovingObject.
    /// </summary>
    public List<float> objectsMovingRightMoveDistances = new List<float>();
    List<Vector3> objectsMovintRightStandardPositions = new List<Vector3>();
    List<Vector3> objectsMovintRightMaxPositions = new List<Vector3>();

    public List<GameObject> objectsMovingLeft = new List<GameObject>();
    /// <summary>
    /// Added to x unchanged, so a leftward move needs a negative distance.
    /// </summary>
    public List<float> objectsMovingLeftMoveDistances = new List<float>();
    List<Vector3> objectsMovintLeftStandardPositions = new List<Vector3>();
    List<Vector3> objectsMovintLeftMaxPositions = new List<Vector3>();

    public List<GameObject> objectsMovingUp = new List<GameObject>();
    public List<float> objectsMovingUpMoveDistances = new List<float>();
    List<Vector3> objectsMovintUpStandardPositions = new List<Vector3>();
    List<Vector3> objectsMovintUpMaxPositions = new List<Vector3>();

    public List<GameObject> objectsMovingDown = new List<GameObject>();
    /// <summary>
    /// Added to y unchanged, so a downward move needs a negative distance.
    /// </summary>
    public List<float> objectsMovingDownMoveDistances = new List<float>();
    List<Vector3> objectsMovintDownStandardPositions = new List<Vector3>();
    List<Vector3> objectsMovintDownMaxPositions = new List<Vector3>();



    /// <summary>
    /// Holds the right, left, up and down objects in that order, built once in CustomStart. The
    /// animation loops read only these combined lists.
    /// </summary>
    List<GameObject> allMovingObjects = new List<GameObject>();
    List<Vector3> allMovingObjectsStandardPositions = new List<Vector3>();
    List<Vector3> allMovingObjectsMaxPositions = new List<Vector3>();

    public AnimationState animationState;
    /// <summary>
    /// Seconds since the current animation phase began. It is reset by appearOverTime and
    /// disappearOverTime and advanced in Update.
    /// </summary>
    float animationTimePassed;
    /// <summary>
    /// Used only for quit or restart disappearances; every other disappearance runs for
    /// animationDurationAppearTotal (see Update).
    /// </summary>
    public float animationDurationDisappearTotal;
    public float longerAnimationDurationDisappearTotal; // for after menu browse completion
    /// <summary>
    /// Divisor for moving objects when onlyMoveInNoZoomIn is set outside a quit. Because Lerp
    /// clamps, a value shorter than the phase makes them arrive early and hold there.
    /// </summary>
    public float onlyPauseMoveRightDisappearContinueDuration;
    public float animationDurationAppearTotal;
    public float longerAnimationDurationAppearTotal; // for loading first loading screen and when a song is finished
    /// <summary>
    /// Set by useLongerAppearingDurationNextTime and cleared as soon as an appearance phase runs
    /// past its duration.
    /// </summary>
    bool useLongerAnimationDurationAppear;
    /// <summary>
    /// Passed back to MainMenuController when the disappearance ends, so it knows which screen
    /// follows.
    /// </summary>
    MenuAnimationControllerUniversal successor;

    public LoadingDescriptionButtonCombiner loadingDescriptionButton;
    public LoadingDescriptionScreenController loadingDescriptionController;

    /// <summary>
    /// appearing and disappearing are the general phases. On loading description screens,
    /// onlyRightAppearing, waitingForLoadingAnimation and onlyUpAndCircleAppearing run in that
    /// order. done means idle; in that state circleAvatar gets its regular updates.
    /// </summary>
    public enum AnimationState {
        appearing, disappearing, done, onlyRightAppearing, onlyUpAndCircleAppearing, waitingForLoadingAnimation
    }
    public bool isFadeInAndOutOfGameController;
    public bool isLoadingDescriptionScreen;
    public bool fadeEverythingInAtTheSameTimeAnyway;
    /// <summary>
    /// Makes completion wait one more frame after the time runs out, so the final, fully
    /// interpolated pose is drawn before the screen is reported as appeared.
    /// </summary>
    bool renderedAfterAppereance;
    public bool isFirstCreditsScreen;

    public RageSplineManipulator playerSelectNextButtonBackground;
    public BoxCollider playerSelectNextButtonBackgroundCollider;
    public GameObject playerSelectNextButtonSpreader;

    public RageSplineManipulator playerSelectNextGreyButtonBackground;
    public GameObject playerSelectNextGreyButtonSpreader;

    public RageSplineManipulator playerSelectBackButtonBackground;
    public BoxCollider playerSelectBackButtonBackgroundCollider;
    public GameObject playerSelectBackButtonSpreader;
    public ButtonNormal playerSelectNextButton;
    public ButtonNormal playerSelectNextGreyButton;
    public ButtonNormal playerSelectBackButton;
    public PlayerSelectInfoText playerSelectInfoText;
    public BoxCollider blockingColliderButtons;

    public MapSelectScoreTables mapSelectScoreTables;
    public MapNameDisplay mapNameDisplayNormal;
    public MapNameDisplay mapNameDisplayPractice;
    public MapAndModifierDisplay mapAndModifierDisplay;
    public ModifierDisplay modifierDisplay;
    public TeachPlayerToPauseByTouch teachPlayerToPauseByTouch;

    /// <summary>
    /// Layout sizes in the same units as the 500-high reference layout that CustomStart scales to
    /// the screen.
    /// </summary>
    public float buttonHeight = 48;
    public float playerSelectButtonDistanceFromRightSide = 12;
    public float playerSelectButtonHeightDistanceBetweenButtons = 24;
    public float playerSelectButtonDistanceFromCenter = 48;

    public GameObject ScreenParent;
    public UniversalGameController gameController;

    /// <summary>
    /// Must run once before appearOverTime or disappearOverTime, because it fills every position
    /// list they index, and it ends with the screen hidden. The lists are only appended to, so the
    /// stored positions are the ones objects have at this call.
    /// </summary>
    public void CustomStart() {
        if (useBlackBorder) {
            blackBorderWidth = NoTochscreenBackground.LerpBlackBorderWithRegardToScreenHeight(blackBorderWidthAt480, blackBorderWidthAt1080);
        }

        // Anchors are laid out first, so the local positions captured further down are the
        // anchored ones.
        for (int i = 0; i < UIAnchors.Count; i++) {
            UIAnchors[i].Awake();
            UIAnchors[i].Start();
        }

	    // if the screen is not 16:9, displays another logo
        if (managesLogos) {
            // For example, a 1920x1080 screen gives 1920 / 1080 = 1.778.
            float screenAspectRatio = ((float)Screen.width) / ((float)Screen.height);
            if (!isFirstCreditsScreen) {
                // Thresholds are tested from widest down and the first match wins. 1920x1080
                // (1.778) picks 16x9, 1280x800 (1.6) picks 16x10, 1024x768 (1.333) picks 4x3, and
                // 1280x1024 (1.25) falls through to 5x4.
                if (screenAspectRatio > 1.7391304347826086956521739130435f) {
                    Logo_16x9.SetActive(true);
                    Logo_16x10.SetActive(false);
                    Logo_4x3.SetActive(false);
                    Logo_5x4.SetActive(false);

                    // The avatar is started and its meshes rebuilt only after its logo object has
                    // been activated.
                    Logo_Avatar_16x9.CustomStart();
                    Logo_Avatar_16x9.updateMeshes();
                }
                else if (screenAspectRatio > 1.4545454545454545454545454545455f) {
                    Logo_16x9.SetActive(false);
                    Logo_16x10.SetActive(true);
                    Logo_4x3.SetActive(false);
                    Logo_5x4.SetActive(false);

                    Logo_Avatar_16x10.CustomStart();
                    Logo_Avatar_16x10.updateMeshes();
                }
                else if (screenAspectRatio > 1.3114754098360655737704918032787f) {
                    Logo_16x9.SetActive(false);
                    Logo_16x10.SetActive(false);
                    Logo_4x3.SetActive(true);
                    Logo_5x4.SetActive(false);

                    Logo_Avatar_4x3.CustomStart();
                    Logo_Avatar_4x3.updateMeshes();
                }
                else { // 5:4 is the worst common scaling - WXGA(n), UVGA, OLED TouchWall does scale the sides
                    Logo_16x9.SetActive(false);
                    Logo_16x10.SetActive(false);
                    Logo_4x3.SetActive(false);
                    Logo_5x4.SetActive(true);

                    Logo_Avatar_5x4.CustomStart();
                    Logo_Avatar_5x4.updateMeshes();
                }
            }
            else {
                // The credits screen always uses the 4x3 logo, and the other logo objects are left
                // as they are.
                Credits_Logo_4x3.SetActive(true);

                Credits_Logo_Avatar_4x3.CustomStart();
                Credits_Logo_Avatar_4x3.updateMeshes();
            }
        }

        
        // Scales a reference layout 500 units high to the screen. With 1920x1080 and a screen
        // share of 0.8, heightScreenFactor is 2.16, widthAfterMenu is 888.9 and the padding is 500
        // - 400 = 100, so widthOfBlackBorderAfterMenu is 788.9.
        if (adjustOverlayZoomGraphicToScreenSize) {
            float heightBeforeMenu = 500;
            float heightScreenFactor = Screen.height / heightBeforeMenu;

            float zoomSize = overlayZoomGraphicScreenShareNormal;
            float paddingBeforeMenu = zoomSize * heightBeforeMenu;

            float widthAfterMenu = Screen.width / heightScreenFactor;

            float refinedPaddingBeforeMenu = heightBeforeMenu - paddingBeforeMenu;

            float widthOfBlackBorderAfterMenu = widthAfterMenu - refinedPaddingBeforeMenu;


            // In this mode the resting scale is fixed at one, and only the scale factor sets the
            // zoom.
            overlayZoomGraphicStandardLocalScale = new Vector3(1, 1, 1);
            overlayZoomGraphicMaxLocalScale = overlayZoomGraphicStandardLocalScale * overlayZoomGraphicLocalScaleScaleFactor;

            // Half heights of the overlay shape: 200 at the inner corners and 170 at the outer
            // sides, a 30-unit bevel. With the example width, outerSide is 394.4, innerSide is
            // 364.4 and sideSpreader is -15.
            float topHeight = 400 / 2;
            float bottomHeight = 340 / 2;

            // -(200 + 170) / 2 + buttonHeight / 2 gives -161 for a button height of 48; this
            // becomes the back button's y.
            float topLeftPosition = - (topHeight + bottomHeight) / 2 + buttonHeight / 2;

            float outerSide = widthOfBlackBorderAfterMenu / 2;
            float widthOfBlackBorderAfterMenuTopHalf = outerSide - (topHeight - bottomHeight);
            float innerSide = widthOfBlackBorderAfterMenuTopHalf;
            float sideSpreader = - (outerSide - innerSide) / 2;

            float bottomLeftxPosition = innerSide;
            float bottomLeftyPosition = -bottomHeight;
    
            List<Vector3> points = new List<Vector3>();

            // The eight corners of a beveled rectangle, starting at the upper-left outer side and
            // going clockwise. The border below reuses the same order.
            points.Add(new Vector3(-outerSide, bottomHeight));
            points.Add(new Vector3(-innerSide, topHeight));
            points.Add(new Vector3(innerSide, topHeight));
            points.Add(new Vector3(outerSide, bottomHeight));
            points.Add(new Vector3(outerSide, -bottomHeight));
            points.Add(new Vector3(innerSide, -topHeight));
            points.Add(new Vector3(-innerSide, -topHeight));
            points.Add(new Vector3(-outerSide, -bottomHeight));

            OverlayZoomGraphicManipulator.setMeshPoints(points);

            if (useBlackBorder) {
                blackBorderManipulator.gameObject.SetActive(true);
                // The border shape grows by the full border width at the top and outer sides and
                // by half of it at the bottom and inner corners.
                topHeight = topHeight + blackBorderWidth;
                bottomHeight = bottomHeight + blackBorderWidth / 2;
                outerSide = outerSide + blackBorderWidth;
                innerSide = innerSide + blackBorderWidth / 2;

                points = new List<Vector3>();
                
                points.Add(new Vector3(-outerSide, bottomHeight));
                points.Add(new Vector3(-innerSide, topHeight));
                points.Add(new Vector3(innerSide, topHeight));
                points.Add(new Vector3(outerSide, bottomHeight));
                points.Add(new Vector3(outerSide, -bottomHeight));
                points.Add(new Vector3(innerSide, -topHeight));
                points.Add(new Vector3(-innerSide, -topHeight));
                points.Add(new Vector3(-outerSide, -bottomHeight));

                blackBorderManipulator.setMeshPoints(points);
            }
            else {
                blackBorderManipulator.gameObject.SetActive(false);
            }

            // Both fade lines take the computed width in x and keep their y and z scale.
            fadeLines[0].transform.localScale = new Vector3(widthOfBlackBorderAfterMenu, fadeLines[0].transform.localScale.y, fadeLines[0].transform.localScale.z);
            fadeLines[1].transform.localScale = new Vector3(widthOfBlackBorderAfterMenu, fadeLines[1].transform.localScale.y, fadeLines[1].transform.localScale.z);



            // rightInner is the x of the buttons' right edge, inset from the half width;
            // rightOuter lies a further playerSelectButtonDistanceFromCenter inward. A half width
            // of 394.4, an inset of 12 and a distance of 48 give 382.4 and 334.4.
            float rightInner = widthOfBlackBorderAfterMenu / 2 - playerSelectButtonDistanceFromRightSide;
            float rightOuter = rightInner - playerSelectButtonDistanceFromCenter;

            // The second argument is -(width - distanceFromCenter) / 4, e.g. -(788.9 - 48) / 4 =
            // -185.2.
            playerSelectInfoText.initialize(overlayZoomGraphicScreenShareNormal, -(widthOfBlackBorderAfterMenu - playerSelectButtonDistanceFromCenter) / 2 / 2);

            float distanceToMoveUp = topLeftPosition;


            // -788.9 / 2 + 48 = -346.4 in the example. All three button spreaders get this x.
            float leftButtonSpreaderForZoom = (-widthOfBlackBorderAfterMenu / 2) + playerSelectButtonDistanceFromCenter;


            playerSelectBackButton.gameObject.transform.localPosition = new Vector3(
                 rightInner
                , distanceToMoveUp
                , playerSelectBackButton.gameObject.transform.localPosition.z
            );

            List<Vector3> pointsButton = new List<Vector3>();


            // The back button shape is in the button's own space. It runs from x = -rightOuter +
            // distance (-286.4 in the example) to 0 at the right edge, and is buttonHeight tall.
            pointsButton.Add(new Vector2(
                - rightOuter + playerSelectButtonDistanceFromCenter
                , buttonHeight / 2
            ));

            pointsButton.Add(new Vector2(
                0
                , buttonHeight / 2
            ));
            // Subtracting the button's own y converts the overlay's lower side height into button
            // space: -170 - (-161) = -9.
            pointsButton.Add(new Vector2(
                0
                , bottomLeftyPosition - distanceToMoveUp 
            ));
            // This corner is shifted left by sideSpreader (15 units in the example), which slants
            // the lower right edge.
            pointsButton.Add(new Vector2(
                sideSpreader
                , -(buttonHeight / 2 )
            ));

            pointsButton.Add(new Vector2(
                - rightOuter + playerSelectButtonDistanceFromCenter
                , -(buttonHeight / 2 )
            ));

            playerSelectBackButtonBackground.setMeshPoints(pointsButton);

            playerSelectBackButtonSpreader.transform.localPosition = new Vector3(
                leftButtonSpreaderForZoom
                , 0
                , playerSelectBackButtonSpreader.transform.localPosition.z
            );


            // The collider is centered at -rightInner / 2. Its width is innerSide + 2 *
            // sideSpreader, i.e. 364.4 - 30 = 334.4 in the example.
            playerSelectBackButtonBackgroundCollider.center = new Vector3(
                -rightInner / 2
                , 0
                ,0
            );

            playerSelectBackButtonBackgroundCollider.size = new Vector3(
                bottomLeftxPosition + sideSpreader * 2
                , buttonHeight
                , 1
            );

            float distanceAfterFirstButton = distanceToMoveUp;
            // The step between buttons uses a fixed 48 plus the spacing, not buttonHeight. With a
            // spacing of 24, the next button sits 72 above the back button, at -89 in the example.
            float buttonVerticalDistance = (48 + playerSelectButtonHeightDistanceBetweenButtons);

            distanceToMoveUp += buttonVerticalDistance;

            // Midpoint of the two button heights (-125 in the example); it centers the blocking
            // collider.
            distanceAfterFirstButton = (distanceAfterFirstButton + distanceToMoveUp) / 2;

            playerSelectNextButton.gameObject.transform.localPosition = new Vector3(
                 rightInner
                , distanceToMoveUp
                , playerSelectNextButton.gameObject.transform.localPosition.z
            );


            // A plain rectangle shared by the next button and the grey next button.
            List<Vector3> pointsButtonNext = new List<Vector3>();


            pointsButtonNext.Add(new Vector2(
                - rightOuter + playerSelectButtonDistanceFromCenter
                , buttonHeight / 2
            ));

            pointsButtonNext.Add(new Vector2(
                0
                , buttonHeight / 2
            ));
            pointsButtonNext.Add(new Vector2(
                0
                , -(buttonHeight / 2 )
            ));

            pointsButtonNext.Add(new Vector2(
                - rightOuter + playerSelectButtonDistanceFromCenter
                , -(buttonHeight / 2 )
            ));

            playerSelectNextButtonBackground.setMeshPoints(pointsButtonNext);

            playerSelectNextButtonSpreader.transform.localPosition = new Vector3(
                leftButtonSpreaderForZoom
                , 0
                , playerSelectNextButtonSpreader.transform.localPosition.z
            );


            playerSelectNextButtonBackgroundCollider.center = new Vector3(
                - rightInner/ 2
                , 0
                , 0
            );

            playerSelectNextButtonBackgroundCollider.size = new Vector3(
                bottomLeftxPosition + sideSpreader * 2
                , buttonHeight
                , 1
            );



            // The grey next button takes the same position and shape as the next button.
            playerSelectNextGreyButton.gameObject.transform.localPosition = new Vector3(
                rightInner
                , distanceToMoveUp
                , playerSelectNextGreyButton.gameObject.transform.localPosition.z
            );

            playerSelectNextGreyButtonBackground.setMeshPoints(pointsButtonNext);

            playerSelectNextGreyButtonSpreader.transform.localPosition = new Vector3(
                leftButtonSpreaderForZoom
                , 0
                , playerSelectNextGreyButtonSpreader.transform.localPosition.z
            );


            // Covers x from 0 to rightInner and a height of two buttons plus two spacings,
            // centered between both buttons.
            blockingColliderButtons.center = new Vector3(
                rightInner / 2
                , distanceAfterFirstButton
                , 0
            );

            blockingColliderButtons.size = new Vector3(
                rightInner
                , buttonHeight * 2 + playerSelectButtonHeightDistanceBetweenButtons * 2
                , 1
            );

            // Buttons are initialized only after their positions and meshes are set.
            playerSelectNextButton.initialize(true);
            playerSelectNextGreyButton.initialize(true);
            playerSelectBackButton.initialize(true);


        } else if(OverlayZoomGraphic != null) {
            // Without screen fitting, the resting scale and position come from the scene. The max
            // scale is taken before a fade controller zeroes x and y, so that controller's overlay
            // shrinks to nothing when appearing and grows from nothing to full zoom when
            // disappearing.
            overlayZoomGraphicStandardLocalScale = OverlayZoomGraphic.transform.localScale;
            overlayZoomGraphicStandardLocalPosition = OverlayZoomGraphic.transform.localPosition;
            overlayZoomGraphicMaxLocalScale = overlayZoomGraphicStandardLocalScale * overlayZoomGraphicLocalScaleScaleFactor;

            if (isFadeInAndOutOfGameController) {
                overlayZoomGraphicStandardLocalScale.x = 0;
                overlayZoomGraphicStandardLocalScale.y = 0;
            }
        }

        // Stores a visible and a hidden position for each background graphic, at matching indices.
        for (int i = 0; i < allBackgroundGraphics.Count; i++) {
            Vector3 standardPosition = allBackgroundGraphics[i].transform.localPosition;
            allBackgroundGraphicsVisiblePositions.Add(standardPosition);
            allBackgroundGraphicsInvisibilityPositions.Add(new Vector3(standardPosition.x, standardPosition.y, backgroundGraphicInvisibilityDepth));
        }

        // Appending the two loading objects lets them move with everything else. Their shift comes
        // from the same index in the distance list, so that list needs one more entry.
        if (isLoadingDescriptionScreen && fadeEverythingInAtTheSameTimeAnyway) {
            objectsMovingRight.Add(onlyRightMovingObject);
        }

        if (objectsMovingRight.Count > 0) {
            for (int i = 0; i < objectsMovingRight.Count; i++) {
                Vector3 standardPosition = objectsMovingRight[i].transform.localPosition;
                objectsMovintRightStandardPositions.Add(standardPosition);
                objectsMovintRightMaxPositions.Add(standardPosition + new Vector3(objectsMovingRightMoveDistances[i], 0, 0));

                allMovingObjects.Add(objectsMovingRight[i]);
                allMovingObjectsStandardPositions.Add(standardPosition);
                allMovingObjectsMaxPositions.Add(standardPosition + new Vector3(objectsMovingRightMoveDistances[i], 0, 0));
            }
        }
        if (isLoadingDescriptionScreen) {
            // Uses the first right distance, so objectsMovingRightMoveDistances must not be empty
            // on loading description screens.
            onlyRightMovingObjectStandardPosition = onlyRightMovingObject.transform.localPosition;
            onlyRightMovingObjectMaxPosition = onlyRightMovingObjectStandardPosition + new Vector3(objectsMovingRightMoveDistances[0], 0, 0);
        }
        if (objectsMovingLeft.Count > 0) {
            for (int i = 0; i < objectsMovingLeft.Count; i++) {
                Vector3 standardPosition = objectsMovingLeft[i].transform.localPosition;
                objectsMovintLeftStandardPositions.Add(standardPosition);
                objectsMovintLeftMaxPositions.Add(standardPosition + new Vector3(objectsMovingLeftMoveDistances[i], 0, 0));

                allMovingObjects.Add(objectsMovingLeft[i]);
                allMovingObjectsStandardPositions.Add(standardPosition);
                allMovingObjectsMaxPositions.Add(standardPosition + new Vector3(objectsMovingLeftMoveDistances[i], 0, 0));
            }
        }

        if (isLoadingDescriptionScreen && fadeEverythingInAtTheSameTimeAnyway) {
            objectsMovingUp.Add(onlyUpMovingObject);
        }

        if (objectsMovingUp.Count > 0) {
            for (int i = 0; i < objectsMovingUp.Count; i++) {
                Vector3 standardPosition = objectsMovingUp[i].transform.localPosition;
                objectsMovintUpStandardPositions.Add(standardPosition);
                objectsMovintUpMaxPositions.Add(standardPosition + new Vector3(0, objectsMovingUpMoveDistances[i], 0));

                allMovingObjects.Add(objectsMovingUp[i]);
                allMovingObjectsStandardPositions.Add(standardPosition);
                allMovingObjectsMaxPositions.Add(standardPosition + new Vector3(0, objectsMovingUpMoveDistances[i], 0));
            }
        }
        if (isLoadingDescriptionScreen) {
            onlyUpMovingObjectStandardPosition = onlyUpMovingObject.transform.localPosition;
            // Uses the first up distance, so objectsMovingUpMoveDistances must not be empty on
            // loading description screens.
            onlyUpMovingObjectMaxPosition = onlyUpMovingObjectStandardPosition + new Vector3(0, objectsMovingUpMoveDistances[0], 0);
        }
        if (objectsMovingDown.Count > 0) {
            for (int i = 0; i < objectsMovingDown.Count; i++) {
                Vector3 standardPosition = objectsMovingDown[i].transform.localPosition;
                objectsMovintDownStandardPositions.Add(standardPosition);
                objectsMovintDownMaxPositions.Add(standardPosition + new Vector3(0, objectsMovingDownMoveDistances[i], 0));

                allMovingObjects.Add(objectsMovingDown[i]);
                allMovingObjectsStandardPositions.Add(standardPosition);
                allMovingObjectsMaxPositions.Add(standardPosition + new Vector3(0, objectsMovingDownMoveDistances[i], 0));
            }
        }

        // The state is set before takeAppearingStartPosition reads it, so the right-only object is
        // placed at its offset here.
        animationState = AnimationState.done;
        if (circleAvatar != null) {
            circleAvatar.StartCustom();
        }
        if (isLoadingDescriptionScreen && !isMainLoadingScreen) {
            loadingDescriptionController.CustomStart();
        }
        // Child displays are prepared first; dissappearCompletely then hides the screen, leaving
        // moving objects at their offsets.
        takeAppearingStartPosition();

        if (mapAndModifierDisplay != null) {
            mapAndModifierDisplay.CustomStart();
        }

        dissappearCompletely();

        // A fade controller starts inactive; appearOverTime and disappearOverTime activate it
        // again.
        if(isFadeInAndOutOfGameController) {
            OverlayZoomGraphic.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Affects only the next appearance phase; Update clears the flag when that phase ends.
    /// </summary>
    public void useLongerAppearingDurationNextTime() {
        useLongerAnimationDurationAppear = true;
    }

    /// <summary>
    /// Puts everything in its first appearing frame: overlay zoomed out, moving objects at their
    /// offsets and the background fade at its starting alpha. It reads animationState, so callers
    /// set the state first.
    /// </summary>
    void takeAppearingStartPosition() {
        if (OverlayZoomGraphic != null) {
            if (onlyMoveInNoZoomIn) {
                // Parenting under the first right-moving object makes the overlay slide with it,
                // with resting scale and position applied in that parent's space. This requires
                // objectsMovingRight to be non-empty.
                OverlayZoomGraphic.transform.parent = objectsMovingRight[0].transform;
                OverlayZoomGraphic.transform.localScale = overlayZoomGraphicStandardLocalScale;
                OverlayZoomGraphic.transform.localPosition = overlayZoomGraphicStandardLocalPosition;
            }
            else {
                OverlayZoomGraphic.transform.localScale = overlayZoomGraphicMaxLocalScale;
            }
        }

        for (int i = 0; i < allBackgroundGraphics.Count; i++) {
            allBackgroundGraphics[i].transform.localPosition = allBackgroundGraphicsVisiblePositions[i];
        }

        if (isLoadingDescriptionScreen && !fadeEverythingInAtTheSameTimeAnyway) {
            // In the up phase the right-only object has already arrived, so only the up-moving
            // object is reset.
            if (animationState != AnimationState.onlyUpAndCircleAppearing) {
                onlyRightMovingObject.transform.localPosition = onlyRightMovingObjectMaxPosition;
            }
            onlyUpMovingObject.transform.localPosition = onlyUpMovingObjectMaxPosition;
        }
        else {
            for (int i = 0; i < allMovingObjects.Count; i++) {
                allMovingObjects[i].transform.localPosition = allMovingObjectsMaxPositions[i];
            }
        }

        if (isLoadingDescriptionScreen) {
            if (!isMainLoadingScreen) {
                loadingDescriptionController.prepareForVisibility();
            }
            loadingDescriptionButton.resetToLoadingState();
        }
        if (playerSelectInfoText != null) {
            playerSelectInfoText.prepareForShow();
        }
        if (mapSelectScoreTables != null) {
            mapSelectScoreTables.prepareForVisibility();
        }

        if (mapNameDisplayNormal != null) {
            // Play mode shows the map and modifier display; any other mode shows the practice name
            // display and the score tables.
            if (MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Play) {
                mapAndModifierDisplay.gameObject.SetActive(true);
                mapNameDisplayPractice.gameObject.SetActive(false);
                mapSelectScoreTables.gameObject.SetActive(false);

                mapNameDisplayNormal.prepareForVisibility();
                modifierDisplay.prepareForVisibility();
            }
            else {
                mapAndModifierDisplay.gameObject.SetActive(false);
                mapNameDisplayPractice.gameObject.SetActive(true);
                mapSelectScoreTables.gameObject.SetActive(true);

                mapNameDisplayPractice.prepareForVisibility();
            }
        }

        if (FadingBackground != null) {
            Color32 fillColor = FadingBackground.GetFillColor1();
            // The alpha starts at the maximum for a reversed fade and at zero otherwise, matching
            // the first value each Lerp in Update returns.
            if (reverseBackgroundFade) {
                fillColor.a = (byte)fadingBackgroundMaximumAlpha;
            }
            else {
                fillColor.a = 0;
            }
            FadingBackground.SetFillColor1(fillColor);
            FadingBackground.RefreshMesh(false, false, false);
        }

        if(circleAvatar != null) {
            circleAvatar.ResetForAppearingStartPosition();
        }
    }

    /// <summary>
    /// Hides the screen without animation: background graphics go to the hidden depth, moving
    /// objects to their offsets, and the logos are switched off.
    /// </summary>
    void dissappearCompletely() {
        for (int i = 0; i < allBackgroundGraphics.Count; i++) {
            allBackgroundGraphics[i].transform.localPosition = allBackgroundGraphicsInvisibilityPositions[i];
        }

        if (isLoadingDescriptionScreen) {
            onlyRightMovingObject.transform.localPosition = onlyRightMovingObjectMaxPosition;
            onlyUpMovingObject.transform.localPosition = onlyUpMovingObjectMaxPosition;
        }
        else {
            for (int i = 0; i < allMovingObjects.Count; i++) {
                allMovingObjects[i].transform.localPosition = allMovingObjectsMaxPositions[i];
            }
        }

		if(allLogos != null)
			allLogos.SetActive(false);
    }

    /// <summary>
    /// Only selects the phase and resets the timer; the motion itself happens in Update.
    /// </summary>
    public void appearOverTime() {

        if (!isMainLoadingScreen) {
            AudioManager.Instance.MenuScreenAppearAnimation(this);
        }
               

        if (gamePauseScreenAnimationController) {
            AudioManager.Instance.PutMusicInBackgroundMode();
        }
        // Runs only on the first appearance of the first main menu screen, because the flag is
        // then set.
        if (isMainMenuFirstScreen && !hasStartedShowingMainMenuOnce) {
            AudioManager.Instance.PutMusicInForegroundMode();
            AudioManager.Instance.AllowFullSoundVolume();
            hasStartedShowingMainMenuOnce = true;
        }

		if(allLogos != null)
            allLogos.SetActive(true);

        ScreenParent.SetActive(true);

        // Cleared so completion waits for one extra frame (see Update).
        renderedAfterAppereance = false;

        if (isFadeInAndOutOfGameController) {
            this.gameObject.SetActive(true);
            OverlayZoomGraphic.SetActive(true);

            MainMenuController.Instance.DisableMouseDuringGame();
        }

        if (generalMenuBackground != null) {
            generalMenuBackground.SetActive(false);
        }

        animationTimePassed = 0;

        if (isLoadingDescriptionScreen && !fadeEverythingInAtTheSameTimeAnyway) {
            // A second call made during the wait, which Update makes, starts the up phase.
            // Otherwise the right-only phase starts.
            if (animationState == AnimationState.waitingForLoadingAnimation) {
                animationState = AnimationState.onlyUpAndCircleAppearing;
            }
            else {
                animationState = AnimationState.onlyRightAppearing;
                if (!isMainLoadingScreen) {
                    AudioManager.Instance.LoadingStartButtonPlaceholder_ForDescriptionScreen_Appearing();
                }
            }
        }
        else {
            animationState = AnimationState.appearing;
        }
        // Runs after the state is chosen, because it skips resetting the right-only object in the
        // up phase.
        takeAppearingStartPosition();

        if (gameController != null) {
            gameController.PauseScreenAppearing();
        }
    }

    /// <summary>
    /// Starts a disappearance that Update runs. When it ends, Update reports to MainMenuController
    /// with the given successor.
    /// </summary>
    public void disappearOverTime(MenuAnimationControllerUniversal successor, bool gameQuit, bool gameRestart) {

        AudioManager.Instance.MenuScreenDisappearAnimation(this);

        if (gamePauseScreenAnimationController && !gameQuit && !isFirstCreditsScreen) {
            AudioManager.Instance.PutMusicInForegroundMode();
        }

        if (isFadeInAndOutOfGameController) {
            this.gameObject.SetActive(true);
            OverlayZoomGraphic.gameObject.SetActive(true);
        }

        // A quit or restart takes the overlay back under this transform, undoing the parenting
        // done with onlyMoveInNoZoomIn, so it zooms instead of sliding.
        if (gameQuit || gameRestart) {
            if (!isFadeInAndOutOfGameController) {
                OverlayZoomGraphic.transform.parent = this.transform;
            }
            gameQuitAnimation = true;
        }
        else {
            gameQuitAnimation = false;
        }

        animationTimePassed = 0;
        animationState = AnimationState.disappearing;
        this.successor = successor;

        if (circleAvatar != null) {
            circleAvatar.stopMoving();
        }

	    if (gamePauseScreenAnimationController && teachPlayerToPauseByTouch != null) {
	        teachPlayerToPauseByTouch.HideMessageOverTime(true);
	    }
    }

    public void disappearOverTime(MenuAnimationControllerUniversal sucessor) {
        disappearOverTime(sucessor, false, false);
    }

    /// <summary>
    /// Advances the active phase, interpolates positions, scale and alpha, and switches state once
    /// the time runs out.
    /// </summary>
    void Update() {

        // For example, with a wait of 0.5 s at 60 fps the up phase starts after about 31 frames.
        if (isLoadingDescriptionScreen && animationState == AnimationState.waitingForLoadingAnimation) {
            waitedForLoadingAnimationTime += Time.deltaTime;
            if (waitedForLoadingAnimationTime > waitForLoadingAnimationDuration) {
                appearOverTime();
            }
        }

        // Until the first main menu screen has appeared, only the wait timer runs at first. With
        // 0.1 s at 60 fps, animationTimePassed stays still for about six frames.
        if (isMainMenuFirstScreen && !mainMenuHasAppearedAtLeastOnce &&  !(waitTimeBeforeFirstAppearancePassed > waitTimeBeforeFirstAppearanceDuration)) {
            waitTimeBeforeFirstAppearancePassed += Time.deltaTime;
        }
        else if (animationState != AnimationState.done) {
            // A fade controller's timer does not advance while an advertisement is showing.
            if (!isFadeInAndOutOfGameController || !AdvertisementManager.GetInstance().IsShowingAdRightNow()) {
                animationTimePassed += GlobalData.getRealTimePassed();
            }
        }

        if (animationState == AnimationState.disappearing) {

            // A normal disappearance uses the appear duration; a quit or restart uses the
            // disappear duration.
            float totalDisappearancetime = gameQuitAnimation ? animationDurationDisappearTotal : animationDurationAppearTotal;
            
            if (FadingBackground != null && !gameQuitAnimation) {
                Color32 fillColor = FadingBackground.GetFillColor1();
                fillColor.a = (byte)Mathf.Lerp(fadingBackgroundMaximumAlpha, 0, animationTimePassed / totalDisappearancetime);
                if (reverseBackgroundFade) {
                    // Mathf.Lerp clamps its factor, so the alpha stops at its end value. For
                    // example, a maximum of 200 at half time gives 100 in the linear case.
                    fillColor.a = (byte)Mathf.Lerp(0, fadingBackgroundMaximumAlpha, fadingCurve.Evaluate(animationTimePassed / totalDisappearancetime));
                }
                else {
                    fillColor.a = (byte)Mathf.Lerp(fadingBackgroundMaximumAlpha, 0, animationTimePassed / totalDisappearancetime);
                }
                FadingBackground.SetFillColor1(fillColor);
                FadingBackground.RefreshMesh(false, false, false);
            }

            // Lerp runs from resting to zoomed scale, the reverse of appearing; its factor is
            // clamped to one once time passes the total.
            Vector3 currentOverlayZoomGraphicScale = Vector3.Lerp(overlayZoomGraphicStandardLocalScale, overlayZoomGraphicMaxLocalScale, animationTimePassed / totalDisappearancetime);
            if (OverlayZoomGraphic != null) {
                // An overlay that slides with its parent is not scaled, unless it is a quit
                // animation.
                if(!onlyMoveInNoZoomIn || gameQuitAnimation) {
                    OverlayZoomGraphic.transform.localScale = currentOverlayZoomGraphicScale;
                }
            }
            
            if (blackBorderForZoomGraphic != null) {
                blackBorderForZoomGraphic.transform.localScale = currentOverlayZoomGraphicScale;
            }

            if (isLoadingDescriptionScreen && !fadeEverythingInAtTheSameTimeAnyway) {
                onlyRightMovingObject.transform.localPosition = Vector3.Lerp(onlyRightMovingObjectStandardPosition, onlyRightMovingObjectMaxPosition, animationTimePassed / totalDisappearancetime);
                onlyUpMovingObject.transform.localPosition = Vector3.Lerp(onlyUpMovingObjectStandardPosition, onlyUpMovingObjectMaxPosition, animationTimePassed / totalDisappearancetime);
            }
            else {
                for (int i = 0; i < allMovingObjects.Count; i++) {
                    // For example, with 0.2 s here and a 0.4 s phase, objects reach their offsets
                    // at 0.2 s and stay there.
                    float modifierTotalDisappearanceTime = (onlyMoveInNoZoomIn && !gameQuitAnimation)
                        ? onlyPauseMoveRightDisappearContinueDuration
                        : totalDisappearancetime
                    ;

                    allMovingObjects[i].transform.localPosition = Vector3.Lerp(allMovingObjectsStandardPositions[i], allMovingObjectsMaxPositions[i], animationTimePassed / modifierTotalDisappearanceTime);
                }
            }
            if (circleAvatar != null) {
                circleAvatar.adjustDistanceToCenter();
            }

            // Completion first hides the screen, resets objects and sets done, and only then
            // notifies MainMenuController, so the successor starts from a settled state.
            if (animationTimePassed > totalDisappearancetime) {
                if (gameController != null && !gameQuitAnimation) {
                    gameController.PauseScreenDisappearing();
                }
                ScreenParent.SetActive(false);
                if (isFadeInAndOutOfGameController) {
                    this.gameObject.SetActive(false);
                    OverlayZoomGraphic.gameObject.SetActive(false);
                }
                if (generalMenuBackground != null) {
                    generalMenuBackground.SetActive(true);
                }
                animationState = AnimationState.done;
			    dissappearCompletely();
                MainMenuController.Instance.menuScreenDisappeared(this, successor);
            }
        }
        else if (animationState == AnimationState.appearing || (isLoadingDescriptionScreen && (animationState == AnimationState.onlyRightAppearing || animationState == AnimationState.onlyUpAndCircleAppearing))) {

            // The first appearance of the first main menu screen also uses the longer duration.
            bool shouldHaveLongerAppereance = useLongerAnimationDurationAppear || 
                (isMainMenuFirstScreen && !mainMenuHasAppearedAtLeastOnce);
            float totalAppearanceTime = (shouldHaveLongerAppereance) ? 
                longerAnimationDurationAppearTotal : animationDurationAppearTotal;

            if (FadingBackground != null) {
                Color32 fillColor = FadingBackground.GetFillColor1();

                if (reverseBackgroundFade) {
                    // A reversed fade goes from the maximum alpha to zero, shaped by fadingCurve.
                    fillColor.a = (byte)Mathf.Lerp(fadingBackgroundMaximumAlpha, 0, fadingCurve.Evaluate(animationTimePassed / totalAppearanceTime));
                }
                else {
                    fillColor.a = (byte)Mathf.Lerp(0, fadingBackgroundMaximumAlpha, animationTimePassed / totalAppearanceTime);
                }
                FadingBackground.SetFillColor1(fillColor);
                FadingBackground.RefreshMesh(false, false, false);
            }

            Vector3 currentOverlayZoomGraphicScale = Vector3.Lerp(overlayZoomGraphicMaxLocalScale, overlayZoomGraphicStandardLocalScale, animationTimePassed / totalAppearanceTime);

            // The overlay does not zoom during the right-only phase. The black border below scales
            // in every appearing phase.
            if (animationState == AnimationState.appearing || animationState == AnimationState.onlyUpAndCircleAppearing) { 
                if (OverlayZoomGraphic != null && !onlyMoveInNoZoomIn) {
                    OverlayZoomGraphic.transform.localScale = currentOverlayZoomGraphicScale;
                }
            }

            if (blackBorderForZoomGraphic != null) {
                blackBorderForZoomGraphic.transform.localScale = currentOverlayZoomGraphicScale;
            }

            if (animationState == AnimationState.onlyRightAppearing) {
                onlyRightMovingObject.transform.localPosition = Vector3.Lerp(onlyRightMovingObjectMaxPosition, onlyRightMovingObjectStandardPosition, animationTimePassed / totalAppearanceTime);
            }else if(animationState == AnimationState.onlyUpAndCircleAppearing) {
                onlyUpMovingObject.transform.localPosition = Vector3.Lerp(onlyUpMovingObjectMaxPosition, onlyUpMovingObjectStandardPosition, animationTimePassed / totalAppearanceTime);
            }
            else {
                for (int i = 0; i < allMovingObjects.Count; i++) {
                    allMovingObjects[i].transform.localPosition = Vector3.Lerp(allMovingObjectsMaxPositions[i], allMovingObjectsStandardPositions[i], animationTimePassed / totalAppearanceTime);
                }
            }

            if(circleAvatar != null) {
                circleAvatar.adjustDistanceToCenter();
            }

            // The first frame past the end only sets renderedAfterAppereance; completion happens
            // on the next frame.
            if (animationTimePassed > totalAppearanceTime) {
                if (isLoadingDescriptionScreen && !fadeEverythingInAtTheSameTimeAnyway) {
                    if (animationState == AnimationState.onlyRightAppearing) {
                        // The right-only phase moves on to the wait whether or not a frame has
                        // rendered.
                        animationState = AnimationState.waitingForLoadingAnimation;
                        waitedForLoadingAnimationTime = 0;
                    }
                    else if (renderedAfterAppereance) {
                        animationState = AnimationState.done;
                        if (!isMainLoadingScreen) {
                            // The main loading screen reports to its own controller instead of
                            // MainMenuController.
                            MainMenuController.Instance.menuScreenAppeared(this);
                        }
                        else {
                            loadingScreenMenuController.menuScreenAppeared();
                        }
                    }
                }
                else if (renderedAfterAppereance) {
                    animationState = AnimationState.done;
                    
                    MainMenuController.Instance.menuScreenAppeared(this);
                    if (isMainMenuFirstScreen) {
                        mainMenuHasAppearedAtLeastOnce = true;
                    }

                    // A fade controller turns itself and its overlay off once it has appeared, so
                    // Update stops running for it.
                    if(isFadeInAndOutOfGameController) {
                        this.gameObject.SetActive(false);
                        OverlayZoomGraphic.gameObject.SetActive(false);
                    }

                    if (circleAvatar != null) {
                        circleAvatar.moveAgain();
                    }
                }
                renderedAfterAppereance = true;
                // This runs at the end of every appearance phase, so on loading description
                // screens the up phase already uses the normal duration.
                useLongerAnimationDurationAppear = false;
            }
        }
        else if (animationState == AnimationState.done && circleAvatar != null) {
            // circleAvatar receives its per-frame update only while the screen is idle.
            circleAvatar.UpdateCustom();
        }
    }

    void FixedUpdate() {
        // The same rule applies to circleAvatar's physics-step update.
        if (animationState == AnimationState.done && circleAvatar != null) {
            circleAvatar.FixedUpdateCustom(false, true);
        }
    }

    /// <summary>
    /// Enables the start button on the loading description button once loading is finished.
    /// </summary>
    internal void gameOrMenuLoadingCompleted() {
        loadingDescriptionButton.activateStartButton();
    }
}
