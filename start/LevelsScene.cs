// LevelsScene as its scene file would hold it: the level book with a page of pack tiles, the page
// arrows, the swipe area, the page indicator, the page-turn animation and the bookmark.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// Sets how many pack tiles one page holds and the length of manager.packViews. The tile
		/// layout in LevelsScene is a two-by-two grid worked out from i % 2 and i &lt; 2, so a
		/// value above 4 would put tile 4 on tile 2's spot, tile 5 on tile 3's, and so on.
		/// </summary>
		const int kPacksOnPage = 4;

		/// <summary>
		/// Builds the whole levels scene in memory, and the order of steps matters. The popup
		/// canvases and popup prefabs go to the popup manager first. The arrows, page indicator and
		/// page-turn animator must be on the manager before BookPages, which reads them and
		/// subscribes to the animator's events. Every object handed to Rotation must already exist
		/// when it is called.
		/// </summary>
		private static void LevelsScene()
		{
			var cam = Build.Camera();
			var canvas = Build.Canvas("LevelsCanvas");
			var popups = Toolbox.Instance.popupManager;
			// Gives the popup manager its main, portrait and landscape canvases before any popup
			// prefab is made for it.
			Canvases(popups, canvas);
			// Each orientation gets its own prefab of the same popup; the two copies differ only
			// by their object names.
			popups.newHintsPopupPrefabPortrait = NewHintsPopup("NewHintsPopup");
			popups.newHintsPopupPrefabLandscape = NewHintsPopup("NewHintsPopupLandscape");
			popups.dailyPuzzlePortraitPopupPrefab = DailyPuzzlePopup("DailyPuzzlePopup", popups);
			popups.dailyPuzzleLandscapePopupPrefab = DailyPuzzlePopup("DailyPuzzlePopupLandscape", popups);
			popups.roulettePopupPrefab = RoulettePopup();

			var manager = Build.Object<LevelsSceneManager>("LevelsSceneManager");
			manager.packViews = new LevelPackViewController[kPacksOnPage];
			// Traced positions: i=0 gives (-1.3, 1.6), i=1 gives (1.3, 1.6), i=2 gives (-1.3,
			// -1.4) and i=3 gives (1.3, -1.4). Even indexes go on the left, and the first two go
			// on the upper row.
			for (int i = 0; i < kPacksOnPage; i++)
				manager.packViews[i] = PackTile(i, new Vector3(i % 2 == 0 ? -1.3f : 1.3f, i < 2 ? 1.6f : -1.4f, 0));
			// Both arrows sit at y -3.6, one on each side, at z -1, in front of the tiles at z 0.
			// Each sends its message name, PreviousPage or NextPage, to the manager's object.
			manager.leftPageButton = PageArrow("LeftArrow", new Vector3(-2.2f, -3.6f, -1), manager, "PreviousPage");
			manager.rightPageButton = PageArrow("RightArrow", new Vector3(2.2f, -3.6f, -1), manager, "NextPage");

			// The swipe area sits at z 1, behind the tiles and arrows, and spans 5.6 by 8 world
			// units around the origin. The next lines read a BoxCollider2D from this object,
			// although only SwipeDetector is added here.
			manager.swipeDetector = Build.Object<SwipeDetector>("SwipeArea");
			manager.swipeDetector.transform.position = new Vector3(0, 0, 1);
			manager.swipeDetector.GetComponent<BoxCollider2D>().size = new Vector2(5.6f, 8f);
			// Pointer down starts the drag and pointer up ends it, so the detector gets both ends
			// of a swipe from one trigger.
			var swipe = manager.swipeDetector.gameObject.AddComponent<EventTrigger>();
			swipe.pointerDown.AddListener(manager.swipeDetector.OnDragStart);
			swipe.pointerUp.AddListener(manager.swipeDetector.OnDragEnd);

			// Places the page indicator on the canvas, 850 units below the canvas centre. Its
			// left, right and vertical anchors are the arrow transforms, which is why the arrows
			// are built before it.
			manager.pagesIndicator = Build.UI<PagesIndicatorController>("PagesIndicator", canvas.transform, new Vector2(0, -850));
			manager.pagesIndicator.pageText = Build.Text("PageText", manager.pagesIndicator.transform, "");
			manager.pagesIndicator.leftAnchor = manager.leftPageButton.transform;
			manager.pagesIndicator.rightAnchor = manager.rightPageButton.transform;
			manager.pagesIndicator.vertAnchor = manager.rightPageButton.transform;
			// numberText and _image are filled through Build.Set, which searches the type and its
			// base types by reflection. It throws ArgumentException when no field has the given
			// name, so renaming either field stops the scene from building.
			var people = Build.UI<PeopleIndicatorController>("PeopleIndicator", canvas.transform, new Vector2(0, 850));
			Build.Set(people, "numberText", Build.Text("PeopleText", people.transform, ""));
			Build.Set(people, "_image", people.gameObject.AddComponent<Image>());
			manager.peopleIndicator = people;
			// This must be set before BookPages runs, because BookPages adds listeners to this
			// animator's RightPageMoveFinised and LeftPageMoveFinised events.
			manager.pageListAnimator = PageTurn();
			var bookmark = Bookmark(manager);
			manager.leaderboardPrefab = Leaderboard();
			manager.inboxPrefab = InboxPrefab();
			// BookPages takes the camera for its private _mainCamera field. It also reads the
			// arrows and page indicator already set on the manager.
			var book = BookPages(cam, manager);
			Settings(canvas.transform);
			var bottomMenu = BottomMenu(canvas);
			Missions(canvas.transform);
			// Passes the popup manager, the book, the bookmark, the swipe area, the page turn and
			// the bottom menu to Rotation. All of them are built by the calls above.
			Rotation(popups, book.gameObject, bookmark.gameObject, manager.swipeDetector.gameObject, manager.pageListAnimator.gameObject, bottomMenu.gameObject);
			// The roulette button opens the roulette popup at once. The popup manager keeps its
			// RectTransform as currentRouletteButton. A RouletteButtonIndicator on the button gets
			// the SpinsBadge image object as its private indicator field.
			var roulette = Build.Button("RouletteButton", canvas.transform, () => popups.ShowRoulettePopupNow(), new Vector2(450, 850));
			popups.currentRouletteButton = (RectTransform)roulette.transform;
			Build.Set(roulette.gameObject.AddComponent<RouletteButtonIndicator>(), "indicator", Build.UI<Image>("SpinsBadge", roulette.transform).gameObject);
		}

		/// <summary>A pack's tile: its play block, number, name, logo, ten stars, selection and friends' avatars.</summary>
		private static LevelPackViewController PackTile(int index, Vector3 position)
		{
			// Tiles have no parent, so the position set here is a world position.
			var go = Build.Object("Pack" + index);
			go.transform.position = position;
			var anim = go.AddComponent<Animator>();
			// Passes the Jump clip name, the time 0.5 and the method name AfterAnimateAction to
			// AddClipEvent, the way a clip event is saved on an animation.
			anim.AddClipEvent("Jump", 0.5f, "AfterAnimateAction");
			var view = go.AddComponent<LevelPackViewController>();
			var block = Build.Sprite("PlayPack" + index, go.transform);
			// The play block's 2 by 2.4 collider is the part of the tile that takes presses; the
			// other parts are sprites without colliders.
			block.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2.4f);
			block.gameObject.AddComponent<LevelPackViewBlockPlayButtonController>();
			view.roundButton = block.gameObject;
			view.shadow = Build.Sprite("Shadow", go.transform).gameObject;
			view.selectionFrame = Build.Sprite("SelectionFrame", go.transform).gameObject;
			view.selectionAnimation = Build.Sprite("SelectionAnimation", go.transform).gameObject;
			view.selectionAnimation.AddComponent<RotateInfinit>();
			view.packLogo = Build.Sprite("Logo", go.transform).gameObject;
			view.packLogo.AddComponent<RotateObject>();
			view.stars = Build.Object("Stars", go.transform);
			// Adds ten star sprites under Stars, all at its origin. The two arrays below each hold
			// two blank sprites.
			for (int i = 0; i < 10; i++) Build.Sprite("star" + i, view.stars.transform);
			view.activeStarsSprites = Build.Blanks(2);
			view.inactiveStarsSprites = Build.Blanks(2);
			view.packName = Build.Object<TextMesh>("PackName", go.transform);
			view.numberFront = Build.Object<TextMesh>("Number", go.transform);
			view.numberFrontWhite = Build.Object<TextMesh>("NumberWhite", go.transform);
			view.numberBack = Build.Object<TextMesh>("NumberBack", go.transform);
			view.avasController = Build.Object<FBAvasContainerController>("Avas", go.transform);
			// Makes three avatar slots, each with its own AsyncImageLoader and a blank placeholder
			// sprite. They start inactive.
			view.avasController.avas = new BookFBAvaController[3];
			for (int i = 0; i < view.avasController.avas.Length; i++)
			{
				var ava = Build.Sprite("Ava" + i, view.avasController.transform).gameObject.AddComponent<BookFBAvaController>();
				ava.loader = ava.gameObject.AddComponent<AsyncImageLoader>();
				ava.loader.placeHolder = Build.Blank();
				ava.gameObject.SetActive(false);
				view.avasController.avas[i] = ava;
			}
			return view;
		}

		/// <summary>A page arrow: a pressable sprite that sends its message to the scene manager.</summary>
		private static LeftRightBookButtonController PageArrow(string name, Vector3 position, LevelsSceneManager manager, string message)
		{
			// The arrows are built with no parent, so the given position is in world space.
			var button = SpriteButton(name, null, position, manager.gameObject, message);
			var arrow = button.gameObject.AddComponent<LeftRightBookButtonController>();
			arrow.shadow = Build.Sprite("Shadow", button.transform);
			arrow.activeColor = Build.Sprite("ActiveColor", button.transform);
			return arrow;
		}

		/// <summary>A pressable sprite that sends its message to the target on a press.</summary>
		private static SimpleButtonController SpriteButton(string name, Transform parent, Vector3 position, GameObject target, string message)
		{
			// Build.Sprite sets localPosition, so the position is world space with a null parent
			// and local to the parent otherwise.
			var sr = Build.Sprite(name, parent, position);
			sr.gameObject.AddComponent<BoxCollider2D>();
			var button = sr.gameObject.AddComponent<SimpleButtonController>();
			button.whoToNotify = target;
			button.messageString = message;
			button.animatePressing = false;
			// Wires the press to the button's PointerDown and PointerUp. Bookmark later fetches
			// this same EventTrigger with GetComponent to add one more pointer-down listener.
			Press(sr.gameObject, button.PointerDown, button.PointerUp);
			return button;
		}

		/// <summary>Pointer handlers on a sprite, as an EventTrigger in the scene holds them.</summary>
		private static void Press(GameObject go, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up)
		{
			// Adds a fresh trigger with only down and up listeners; no other pointer events are
			// wired.
			var trigger = go.AddComponent<EventTrigger>();
			trigger.pointerDown.AddListener(down);
			trigger.pointerUp.AddListener(up);
		}

		/// <summary>The turning page: its border, stretch and bend parts and the points it moves between.</summary>
		private static PageListAnimator PageTurn()
		{
			// The page is made of three groups, border, stretch and bend. Each group has an upper
			// sprite at y 4 and a lower one at y -4, so the two are 8 apart, the same as
			// maxHeight.
			var page = Build.Object<PageListAnimator>("PageTurn");
			page.borderObject = Build.Object("Border", page.transform).transform;
			page.stretchObject = Build.Object("Stretch", page.transform).transform;
			page.bendObject = Build.Object("Bend", page.transform).transform;
			page.borderUp = Build.Sprite("BorderUp", page.borderObject, new Vector3(0, 4, 0)).transform;
			page.borderDown = Build.Sprite("BorderDown", page.borderObject, new Vector3(0, -4, 0)).transform;
			page.stretchingUp = Build.Sprite("StretchingUp", page.stretchObject, new Vector3(0, 4, 0)).transform;
			page.stretchingDown = Build.Sprite("StretchingDown", page.stretchObject, new Vector3(0, -4, 0)).transform;
			page.bendUp = Build.Sprite("BendUp", page.bendObject, new Vector3(0, 4, 0)).transform;
			page.bendDown = Build.Sprite("BendDown", page.bendObject, new Vector3(0, -4, 0)).transform;
			page.shadow = Build.Sprite("PageShadow", page.transform).transform;
			// The movement points have no parent, so they use world positions. Start is at x 2.8
			// and middle at the origin. The end is at -2.8 in portrait and -5.6 in landscape,
			// twice as far from the middle.
			page.startPoint = Build.Object("StartPoint", null).transform;
			page.startPoint.position = new Vector3(2.8f, 0, 0);
			page.middlePoint = Build.Object("MiddlePoint", null).transform;
			page.endPointPortrait = Build.Object("EndPointPortrait", null).transform;
			page.endPointPortrait.position = new Vector3(-2.8f, 0, 0);
			page.endPointLandscape = Build.Object("EndPointLandscape", null).transform;
			page.endPointLandscape.position = new Vector3(-5.6f, 0, 0);
			page.maxHeight = 8f;
			// New UnityEvents are created here so that BookPages can add listeners to them;
			// without them, those AddListener calls would have no event to add to.
			page.RightPageMoveFinised = new UnityEngine.Events.UnityEvent();
			page.LeftPageMoveFinised = new UnityEngine.Events.UnityEvent();
			return page;
		}

		/// <summary>The bookmark: its button opens it on the completion circle, the score and a close button.</summary>
		private static BookmarkController Bookmark(LevelsSceneManager manager)
		{
			var bookmark = Build.Object<BookmarkController>("Bookmark");
			// The landscape position swaps the two portrait coordinates: (0.85, 0.93) becomes
			// (0.93, 0.85).
			bookmark.normPosInPortrait = new Vector2(0.85f, 0.93f);
			bookmark.normPosInLandscape = new Vector2(0.93f, 0.85f);
			bookmark.openedButtonSprite = Build.Blank();
			bookmark.closedButtonSprite = Build.Blank();
			Build.Set(bookmark, "_andrGCSprite", Build.Blank());
			// The open button sends BMDown to the bookmark. A second pointer-down listener on the
			// same trigger also sends GoingDown.
			var open = SpriteButton("BookmarkButton", bookmark.transform, new Vector3(0, 0, -1), bookmark.gameObject, "BMDown");
			bookmark.bmSprite = open.GetComponent<SpriteRenderer>();
			open.GetComponent<EventTrigger>().pointerDown.AddListener(() => bookmark.SendMessage("GoingDown"));
			// Stacks the up, middle and down parts one unit apart, at y 0, -1 and -2.
			bookmark.upPart = Build.Sprite("UpPart", bookmark.transform).gameObject;
			bookmark.middlePart = Build.Sprite("MiddlePart", bookmark.transform, new Vector3(0, -1, 0)).gameObject;
			bookmark.downPart = Build.Sprite("DownPart", bookmark.transform, new Vector3(0, -2, 0)).gameObject;
			bookmark.newInfoSign = Build.Object("NewInfoSign", bookmark.transform);
			bookmark.inboxSign = Build.Object("InboxSign", bookmark.transform);
			var moving = Build.Object<BookmarkMovingBlockController>("MovingBlock", bookmark.transform);
			moving.bonusHintSign = Build.Object("BonusHintSign", moving.transform);
			bookmark.movingBlockContainer = moving.gameObject;
			bookmark.scoreObject = Build.Object<TextMesh>("Score", bookmark.transform).gameObject;
			bookmark.lineSprite = Build.Sprite("Line", bookmark.transform).gameObject;
			Build.Set(bookmark, "_smallIcons", Build.Object("SmallIcons", bookmark.transform));

			var buttons = Build.Object("BookmarkButtons", bookmark.transform);
			bookmark.buttonsContainer = buttons;
			// The completion circle fills its image radially over a full turn, takes 1 second to
			// draw and does not start by itself.
			var circle = Build.Object<CompletedCircleController>("CompletedCircle", buttons.transform);
			circle.procentText = Build.Object<TextMesh>("Percent", circle.transform);
			circle.fillingCircleScript = Build.Object<Image>("Circle", circle.transform).gameObject.AddComponent<SpriteAppear>();
			circle.fillingCircleScript.timeToDraw = 1f;
			circle.fillingCircleScript.fillMethod = Image.FillMethod.Radial360;
			circle.fillingCircleScript.startImmediat = false;
			bookmark.circleController = circle;
			// The private fields of the bookmark's opened contents go through Build.Set, so each
			// name must match a field on BookmarkController or a base type.
			Build.Set(bookmark, "_completedText", Build.Object("CompletedText", buttons.transform));
			Build.Set(bookmark, "_gcImage", Build.Object<Image>("GameCenter", buttons.transform));
			bookmark.bonusHintsObject = Build.Object("BonusHints", buttons.transform);
			bookmark.bonusHintsText = Build.Object<Text>("BonusHintsText", bookmark.bonusHintsObject.transform);
			Build.Set(bookmark, "_leadersContainer", Build.Object("Leaders", buttons.transform));
			Build.Set(bookmark, "_leadersText", Build.Object("LeadersText", buttons.transform));
			Build.Set(bookmark, "_webGlLeaderButton", Build.Object("WebLeaderButton", buttons.transform));
			// The leaders button sends LeadersButtonPressed to the scene manager, not to the
			// bookmark.
			SpriteButton("LeadersButton", buttons.transform, new Vector3(0, -2, -1), manager.gameObject, "LeadersButtonPressed");
			// The close button sends BMUp, and its extra pointer-down listener sends GoingStart,
			// mirroring the open button's pair.
			var close = SpriteButton("CloseBookmark", buttons.transform, new Vector3(0, -3, -1), bookmark.gameObject, "BMUp");
			close.GetComponent<EventTrigger>().pointerDown.AddListener(() => bookmark.SendMessage("GoingStart"));
			// Hides the opened contents, so at first only the bookmark button and its parts show.
			buttons.SetActive(false);
			return bookmark;
		}

		/// <summary>The book's page blocks and edges, that the rebuilder lays out for the screen's aspect
		/// and whose edges change as the page turns.</summary>
		private static LevelsBookRebuilder BookPages(Camera cam, LevelsSceneManager manager)
		{
			var book = Build.Object<LevelsBookRebuilder>("Book");
			Build.Set(book, "_mainCamera", cam);
			book.sceneManager = manager;
			// Turns on automatic layout with a 0.1 delay and hands the book the arrows and the
			// page indicator, which it moves with the pages.
			book.useAutoPos = true;
			book.posDelay = 0.1f;
			book.leftPageButton = manager.leftPageButton.gameObject;
			book.rightPageButton = manager.rightPageButton.gameObject;
			book.pagesIndicator = manager.pagesIndicator.transform;
			// Each of the eighteen fields gets a sprite named after it with the first letter
			// upper-cased; for example, upRightRightPage becomes UpRightRightPage. Nine fields
			// belong to the right page and nine to the left.
			foreach (var field in new[] { "upRightRightPage", "upLeftRightPage", "downRightRightPage", "downLeftRightPage", "rightRightPage", "leftRightPage",
				"downRightPage", "upRightPage", "unmoveableElementsRightPage", "upRightLeftPage", "upLeftLeftPage", "downRightLeftPage", "downLeftLeftPage",
				"rightLeftPage", "leftLeftPage", "downLeftPage", "upLeftPage", "unmoveableElementsLeftPage" })
				Build.Set(book, field, Build.Sprite(char.ToUpper(field[0]) + field.Substring(1), book.transform).transform);
			// The two page-list points sit below the book's centre, at local y -3.2 and -4.
			book.pageListCtrlPUp = Build.Object("PageListUp", book.transform).transform;
			book.pageListCtrlPUp.localPosition = new Vector3(0, -3.2f, 0);
			book.pageListCtrlPDown = Build.Object("PageListDown", book.transform).transform;
			book.pageListCtrlPDown.localPosition = new Vector3(0, -4f, 0);
			book.posPortraitLeftPage = new Vector2(-10, 0);
			// Chained assignments give the up and down offsets 0.12 each, and the left and right
			// offsets 0.05 each.
			book.upOffsetPortrait = book.downOffsetPortrait = 0.12f;
			book.leftOffsetPortrait = book.rightOffsetPortrait = 0.05f;
			// Each of the five edge fields gets two blank sprites.
			foreach (var edges in new[] { "upRightEdges", "downRightEdges", "upLeftEdges", "downLeftEdges", "pageDownEdges" })
				Build.Set(book, edges, Build.Blanks(2));
			// When the page turn finishes a right move, the book runs ChangeEdgesRightLeftNow, and
			// a left move runs ChangeEdgesLeftRightNow. Both depend on the events created in
			// PageTurn.
			manager.pageListAnimator.RightPageMoveFinised.AddListener(book.ChangeEdgesRightLeftNow);
			manager.pageListAnimator.LeftPageMoveFinised.AddListener(book.ChangeEdgesLeftRightNow);
			return book;
		}

		/// <summary>The settings button and its panel: music, sound and haptics toggles, language, rate us and reset progress.</summary>
		private static void Settings(Transform canvas)
		{
			var popups = Toolbox.Instance.popupManager;
			// The 800 by 1000 panel is built before the settings button, so the button's lambda
			// can capture it.
			var panel = Build.UI<SettingsController>("SettingsPanel", canvas, Vector2.zero, new Vector2(800, 1000));
			// Each click on the settings button flips the panel between shown and hidden.
			Build.Button("SettingsButton", canvas, () => panel.gameObject.SetActive(!panel.gameObject.activeSelf), new Vector2(-450, 850));
			// The toggles are stacked 150 apart, from y 300 down to 0. The language, rate and
			// reset buttons continue the column at -150, -300 and -450.
			panel.musicToggle = Toggle("MusicToggle", panel, "MusicOn", "MusicOff", new Vector2(0, 300));
			panel.soundToggle = Toggle("SoundToggle", panel, "SoundOn", "SoundOff", new Vector2(0, 150));
			panel.hapticsToggle = Toggle("HapticsToggle", panel, "HapticsOn", "HapticsOff", new Vector2(0, 0));
			Build.Button("LanguageButton", panel.transform, popups.ShowLanguagePopup, new Vector2(0, -150));
			Build.Button("RateButton", panel.transform, popups.ShowRateUsPopupNow, new Vector2(0, -300));
			Build.Button("ResetProgressButton", panel.transform, popups.ShowResetProgressPopup, new Vector2(0, -450));
			// The debug button loads the scene named by kDebugScene through SceneManager.
			Build.Button("DebugButton", panel.transform, () => UnityEngine.SceneManagement.SceneManager.LoadScene(kDebugScene), new Vector2(-250, -450));
			CrossPromoTile(panel.transform);
			// Hides the panel after its children are built; it stays hidden until the settings
			// button is pressed.
			panel.gameObject.SetActive(false);
		}

		/// <summary>An on/off button that sends its message to the settings panel.</summary>
		private static UISwitchedButtonController Toggle(string name, SettingsController panel, string on, string off, Vector2 position)
		{
			// A null onClick makes Build.Button add no listener, so the toggle's own OnClick,
			// added next, is the only one.
			var button = Build.Button(name, panel.transform, null, position);
			var toggle = button.gameObject.AddComponent<UISwitchedButtonController>();
			button.onClick.AddListener(toggle.OnClick);
			toggle.spr = Build.UI<Image>("Icon", button.transform).gameObject;
			// The inner and outer sprites share one blank for the on state and another for the off
			// state.
			toggle.outerOnSprite = toggle.innerOnSprite = Build.Blank();
			toggle.outerOffSprite = toggle.innerOffSprite = Build.Blank();
			// The panel's object receives the on and off message names, for example MusicOn and
			// MusicOff for the music toggle.
			toggle.targetObject = panel.gameObject;
			toggle.targetMessageOn = on;
			toggle.targetMessageOff = off;
			return toggle;
		}

		/// <summary>The scene's canvas for popups, with its portrait and landscape halves for the popups made twice.</summary>
		private static void Canvases(PopupManager popups, Canvas canvas)
		{
			popups.mainCanvas = (RectTransform)canvas.transform;
			// The portrait half takes the screen size, and the landscape half swaps width and
			// height. For example, a 1080 by 1920 screen gives a 1920 by 1080 landscape canvas.
			popups.portraitCanvas = (RectTransform)Build.UI("PortraitCanvas", canvas.transform, Vector2.zero, new Vector2(Screen.width, Screen.height)).transform;
			popups.landscapeCanvas = (RectTransform)Build.UI("LandscapeCanvas", canvas.transform, Vector2.zero, new Vector2(Screen.height, Screen.width)).transform;
			// Only the portrait half starts active.
			popups.landscapeCanvas.gameObject.SetActive(false);
		}

		/// <summary>The bottom menu: the daily puzzle, the free bag, the rewarded video with their cooldowns, and the hints count.</summary>
		private static DownUIBlockController BottomMenu(Canvas canvas)
		{
			var down = Build.Object<DownUIBlockController>("DownUIBlock");
			// The bottom menu sits at world y -4.4 and z -1, under the book and in front of it.
			down.transform.position = new Vector3(0, -4.4f, -1);
			down.mainCanvas = canvas;
			// The buttons sit 1.4 apart at x -2.1, -0.7, 0.7 and 2.1. Each of the first three gets
			// a press handler and a timer-finished handler on the controller, and its timer goes
			// straight into the controller's field through out.
			down.bonusPuzzleButton = MenuButton("DailyPuzzleButton", down, down.BonusPuzzleButtonPressed, -2.1f, out down.bonusPuzzleButtonTimer, down.BonusPuzzleButtonTimerFinished);
			down.bagButton = MenuButton("BagButton", down, down.BagButtonPressed, -0.7f, out down.bagButtonTimer, down.BagButtonTimerFinished);
			down.videoADButton = MenuButton("VideoButton", down, down.VideoADButtonPressed, 0.7f, out down.videoADButtonTimer, down.VideoADButtonTimerFinished);
			down.videoAdButtonSign = Build.Object("NoVideoSign", down.videoADButton.transform);
			down.videoSAnim = Build.Object<Spine.Unity.SkeletonAnimation>("VideoAnimation", down.videoADButton.transform);
			// The hints count button gets no press handler and no timer callback. MenuButton still
			// builds a timer for it, but that timer is dropped in noTimer.
			down.buyHintsButton = MenuButton("HintsCountButton", down, null, 2.1f, out ButtonTimerController noTimer, null);
			var hints = down.buyHintsButton.AddComponent<ShopHintsButtonController>();
			hints.hintsNumberText = Build.Object<TextMesh>("HintsCount", down.buyHintsButton.transform);
			hints.buttonSpineAnim = Build.Object<Spine.Unity.SkeletonAnimation>("HintsAnimation", down.buyHintsButton.transform);
			hints.bgLight = Build.Object("Light", down.buyHintsButton.transform);
			hints.bgLight2 = Build.Object("Light2", down.buyHintsButton.transform);
			hints.bgParticle = Build.Object("Particle", down.buyHintsButton.transform);
			// sprToScale is the hints count button's object itself.
			down.sprToScale = down.buyHintsButton;
			down.leftDevider = Build.Sprite("LeftDivider", down.transform).gameObject;
			down.middleDevider = Build.Sprite("MiddleDivider", down.transform).gameObject;
			down.rightDevider = Build.Sprite("RightDivider", down.transform).gameObject;
			// Builds two potion prefabs, one for world space and one for the canvas.
			down.potionPrefab = Potion(false);
			down.potionPrefabUI = Potion(true);
			return down;
		}

		/// <summary>A bottom-menu button: a sprite that reacts to a press, with its cooldown timer.</summary>
		private static GameObject MenuButton(string name, DownUIBlockController down, UnityEngine.Events.UnityAction handler, float x, out ButtonTimerController timer, UnityEngine.Events.UnityAction timerFinished)
		{
			var button = Build.Sprite(name, down.transform, new Vector3(x, 0, 0)).gameObject;
			var reaction = button.AddComponent<ButtonReaction>();
			// Creates a new UnityEvent before any listener is added to it; a null handler leaves
			// it empty.
			reaction.onClick = new UnityEngine.Events.UnityEvent();
			if (handler != null) reaction.onClick.AddListener(handler);
			// The timer is a child of the button, and its block with the time text stays hidden
			// after building.
			timer = Build.Object<ButtonTimerController>("Timer", button.transform);
			timer.timerBlock = Build.Object("TimerBlock", timer.transform);
			timer.timerText = Build.Object<TextMesh>("TimeLeft", timer.timerBlock.transform);
			timer.timerBlock.SetActive(false);
			// Creates a fresh event before adding the finish callback; a null callback leaves it
			// empty.
			timer.onTimerFinished = new UnityEngine.Events.UnityEvent();
			if (timerFinished != null) timer.onTimerFinished.AddListener(timerFinished);
			return button;
		}

		/// <summary>A potion that flies into the hints count, in the world or on the canvas.</summary>
		private static GameObject Potion(bool ui)
		{
			// With ui true, Build.Prefab starts from a RectTransform object, so the canvas potion
			// gets an Image and the world potion gets a SpriteRenderer.
			var potion = Build.Prefab(ui ? "PotionUI" : "Potion", ui);
			if (ui) potion.AddComponent<Image>().sprite = Build.Blank(); else potion.AddComponent<SpriteRenderer>().sprite = Build.Blank();
			potion.AddComponent<Animator>();
			// RemoveObject is set with startTimerFromStart false.
			potion.AddComponent<RemoveObject>().startTimerFromStart = false;
			return potion;
		}

		/// <summary>The popup of hints or spins received (bag, video, roulette, missions), with its bottles and the video's steps.</summary>
		private static GameObject NewHintsPopup(string name)
		{
			var go = Build.Prefab(name, true);
			var anim = go.AddComponent<Animator>();
			var popup = go.AddComponent<NewHintsCanvasController>();
			// The caption sits at y 300, the text under it at 200, OK at -300, and back at the top
			// right, (350, 450).
			popup.freeHints = Build.Text("NewHintsCaption", go.transform, "", new Vector2(0, 300));
			popup.subCaption = Build.Text("NewHintsText", go.transform, "", new Vector2(0, 200));
			popup.freeHintsBlock = Build.UI("FreeHints", go.transform);
			popup.okButton = Build.Button("NewHintsOk", go.transform, popup.OkButtonPressed, new Vector2(0, -300)).gameObject;
			popup.backButton = Build.Button("NewHintsBack", go.transform, popup.BackButtonPressed, new Vector2(350, 450)).gameObject;
			popup.sandClockImage = Build.UI<Image>("SandClock", go.transform).gameObject;
			popup.timerText = Build.Text("NewHintsTimer", popup.sandClockImage.transform, "");
			var bottles = Build.UI("Bottles", go.transform);
			// bottlesContainer and chipsContainer are private, so they are set by reflection.
			Build.Set(popup, "bottlesContainer", bottles);
			Build.Set(popup, "chipsContainer", Build.UI<Image>("Chips", go.transform).gameObject);
			foreach (var field in new[] { "bottle1Controller", "bottle2Controller" })
			{
				// For "bottle1Controller", Substring(0, 7) gives "bottle1", so the two objects are
				// named bottle1 and bottle2. Each fluid image gets five blank sprites.
				var bottle = Build.UI<NewHintsBottleController>(field.Substring(0, 7), bottles.transform);
				Build.Set(bottle, "fluidImage", Build.UI<Image>("Fluid", bottle.transform));
				Build.Set(bottle, "fluidImagesArray", Build.Blanks(5));
				Build.Set(popup, field, bottle);
			}
			popup.videoLabelContainer = Build.UI("VideoSteps", go.transform);
			// There are five video steps. dropsText[i] is the same Text object as step i's
			// dropText, so both arrays refer to one text per step.
			popup.videoLabelsControllers = new WeekElementController[5];
			popup.dropsText = new Text[5];
			for (int i = 0; i < 5; i++)
			{
				popup.videoLabelsControllers[i] = WeekElement("VideoStep" + i, popup.videoLabelContainer.transform);
				popup.dropsText[i] = popup.videoLabelsControllers[i].dropText;
			}
			// The video steps start hidden.
			popup.videoLabelContainer.SetActive(false);
			return go;
		}

		/// <summary>One day (or video step) of a week row: its reward drop, opened when reached.</summary>
		private static WeekElementController WeekElement(string name, Transform parent)
		{
			var day = Build.UI<WeekElementController>(name, parent);
			// Each day shows an Image on its own object and a Drop child holding its Reward text.
			// It also gets a DayParticle effect and a blank opened picture.
			day.selfImage = day.gameObject.AddComponent<Image>();
			day.drop = Build.UI("Drop", day.transform);
			day.dropText = Build.Text("Reward", day.drop.transform, "");
			day.particle = Effect("DayParticle", true);
			day.openedPic = Build.Blank();
			return day;
		}

		/// <summary>The daily puzzle popup: the seven days with their rewards, the day's caption, OK for the reward and close.</summary>
		private static GameObject DailyPuzzlePopup(string name, PopupManager popups)
		{
			var go = Build.Prefab(name, true);
			go.AddComponent<Animator>();
			var daily = go.AddComponent<DailyPuzzleViewController>();
			// The caption field holds the Localize component added to the text, not the Text
			// itself.
			daily.caption = Build.Text("DailyCaption", go.transform, "", new Vector2(0, 300)).gameObject.AddComponent<I2.Loc.Localize>();
			daily.days = new WeekElementController[7];
			// All seven days are built with WeekElement's default position.
			for (int i = 0; i < 7; i++) daily.days[i] = WeekElement("Day" + i, go.transform);
			Build.Button("DailyOk", go.transform, daily.OkPressed, new Vector2(0, -300));
			// Close goes through the popup manager's PopupClosePressed, while OK calls the popup's
			// own OkPressed.
			Build.Button("DailyClose", go.transform, popups.PopupClosePressed, new Vector2(350, 450));
			return go;
		}

		/// <summary>The roulette: a strip of prizes (hints, nothing, spins) that a spin turns, the spins left and the refill timer.</summary>
		private static GameObject RoulettePopup()
		{
			var go = Build.Prefab("RoulettePopup", true);
			PopupAnimator(go);
			var roulette = go.AddComponent<PopupRouletteController>();
			// The roulette is given a start speed of 4000, a speed to stop of 300 and a drag of
			// 1.5.
			roulette.startSpeed = 4000f;
			roulette.speedToStop = 300f;
			roulette.drag = 1.5f;
			roulette.container = Build.UI("Strip", go.transform).transform;
			// Each slot's value becomes that element's hints, and positive values get a "+n" text.
			// So slot 1 shows "+1", slot 2 "+2" and slot 4 "+3", and the other four show nothing.
			var prizes = new[] { 0, 1, 2, 0, 3, 0, 0 };
			roulette.rouletteElements = new RectTransform[prizes.Length];
			for (int i = 0; i < prizes.Length; i++)
			{
				// Prizes are spaced 380 apart along the strip, from Prize0 at x 0 to Prize6 at x
				// 2280.
				var element = Build.UI<ElementController>("Prize" + i, roulette.container, new Vector2(i * 380, 0));
				element.hints = prizes[i];
				element.elementPic = Build.UI<Image>("Picture", element.transform).transform;
				Build.Set(element, "_drop", Build.UI<Image>("Drop", element.transform));
				Build.Set(element, "_dropText", Build.Text("Hints", element.transform, prizes[i] > 0 ? "+" + prizes[i] : ""));
				roulette.rouletteElements[i] = (RectTransform)element.transform;
			}
			// Slots 5 and 6 also serve as the two coin controllers. Their texts are found by the
			// child name "Hints" given above, so renaming that child makes Find return null and
			// the GetComponent call throw.
			roulette.coin1controller = roulette.rouletteElements[5].GetComponent<ElementController>();
			roulette.coin2controller = roulette.rouletteElements[6].GetComponent<ElementController>();
			roulette.coin1text = roulette.coin1controller.transform.Find("Hints").GetComponent<Text>();
			roulette.coin2text = roulette.coin2controller.transform.Find("Hints").GetComponent<Text>();
			// The spin button holds the SPIN text, the sand clock and the timer text as children.
			roulette.spinButton = Build.Button("SpinButton", go.transform, roulette.SpinButtonPressed, new Vector2(0, -300));
			roulette.spinText = Build.Text("Spin", roulette.spinButton.transform, "SPIN").gameObject;
			roulette.sandClock = Build.UI<Image>("SandClock", roulette.spinButton.transform).gameObject;
			roulette.timerText = Build.Text("SpinTimer", roulette.spinButton.transform, "");
			roulette.closeButton = Build.Button("RouletteClose", go.transform, roulette.CloseButtonPressed, new Vector2(350, 450)).gameObject;
			var spinsLeft = Build.Text("SpinsLeft", go.transform, "", new Vector2(0, 300));
			// Gives the spins-left text the term Popups/SpinsLeft and a parameters component; the
			// returned parameters are not kept here.
			Build.Localized(spinsLeft, "Popups/SpinsLeft");
			roulette.youHaveText = spinsLeft.gameObject;
			// The spins-left and no-spins texts share y 300.
			roulette.youDontHaveText = Build.Text("NoSpins", go.transform, "NO SPINS LEFT", new Vector2(0, 300)).gameObject;
			roulette.chipPrefab = Potion(true);
			return go;
		}

		/// <summary>The missions button with its badge, and the missions screen it opens: a card a mission, with progress or a claim button.</summary>
		private static void Missions(Transform canvas)
		{
			var screen = Build.UI<MissionsScreenController>("MissionsScreen", canvas, Vector2.zero, new Vector2(900, 1400));
			var button = Build.Button("MissionsButton", canvas, () => screen.gameObject.SetActive(true), new Vector2(450, 700));
			Build.Set(button.gameObject.AddComponent<MissionsButtonIndicator>(), "indicator", Build.UI<Image>("MissionsBadge", button.transform).gameObject);
			// Makes one card for each one-time mission plus six more. Cards are placed 100 apart
			// downward from y 600; for example, card 3 sits at y 300.
			screen.cards = new MissionContainerController[MissionsDB.onetimeMissions.Length + 6];
			for (int i = 0; i < screen.cards.Length; i++)
			{
				var card = screen.cards[i] = Build.UI<MissionContainerController>("Mission" + i, screen.transform, new Vector2(0, 600 - 100 * i));
				var anim = card.gameObject.AddComponent<Animator>();
				// Both change clips, ChangeByLeft and ChangeByRight, call OnOutOfScreen at time
				// 0.3.
				anim.AddClipEvent("ChangeByLeft", 0.3f, "OnOutOfScreen");
				anim.AddClipEvent("ChangeByRight", 0.3f, "OnOutOfScreen");
				var task = Build.Text("Task", card.transform, "");
				Build.Set(card, "taskText", task);
				// taskText, taskLocParams and taskLocalize all refer to components on the same
				// Task object.
				Build.Set(card, "taskLocParams", task.gameObject.AddComponent<I2.Loc.LocalizationParamsManager>());
				Build.Set(card, "taskLocalize", task.gameObject.AddComponent<I2.Loc.Localize>());
				var progress = Build.UI("Progress", card.transform);
				Build.Set(card, "progressContainer", progress);
				Build.Set(card, "progressBar", Build.UI<Image>("Bar", progress.transform));
				Build.Set(card, "progressText", Build.Text("Percent", progress.transform, ""));
				var claim = Build.Button("Claim" + i, card.transform, null);
				// Build.OnClick adds a PersistentCall that carries the card index. Pressing Claim3
				// calls screen.ClaimPressed(3) by reflection, and because its text is null, the
				// int is passed.
				Build.OnClick(claim, screen, "ClaimPressed", i);
				Build.Set(card, "claimButtonContainer", claim.gameObject);
				Build.Set(card, "selectSign", Build.UI<Image>("Done", card.transform).gameObject);
				// For each reward, this builds a RewardHints or RewardSpins text and sets the
				// hintsRewardText or spinsRewardText field. It also sets hintsLocParams or
				// spinsLocParams from the parameters returned by Build.Localized.
				foreach (var reward in new[] { "hints", "spins" })
				{
					var text = Build.Text(reward == "hints" ? "RewardHints" : "RewardSpins", card.transform, "");
					Build.Set(card, reward + "RewardText", text);
					Build.Set(card, reward + "LocParams", Build.Localized(text, reward == "hints" ? "Missions/RewardHints" : "Missions/RewardSpins"));
				}
			}
			Build.Button("MissionsClose", screen.transform, () => screen.gameObject.SetActive(false), new Vector2(400, 650));
			// The missions screen starts hidden; the missions button shows it and MissionsClose
			// hides it again.
			screen.gameObject.SetActive(false);
		}

		/// <summary>The friends' leaderboard: sign in while signed out; the top three and the rest of the friends with their scores.</summary>
		private static GameObject Leaderboard()
		{
			// Build.UI gives the prefab a 200 by 100 size, which the next line replaces with the
			// screen size.
			var go = Build.Prefab("Leaderboard", true);
			((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			go.AddComponent<Animator>();
			var board = go.AddComponent<FBLeaderboardCanvasController>();
			var connect = Build.UI("ConnectView", go.transform);
			Build.Set(board, "_connectCanvas", connect);
			board.fbHintsText = Build.Text("SignInHints", connect.transform, "");
			var connectButton = Build.Button("FacebookConnect", connect.transform, board.FbConnectButtonPressed, new Vector2(0, -200));
			board.fbConnectButtonRedLine = Build.UI("RedLine", connectButton.transform);
			var top = Build.UI("TopList", go.transform);
			Build.Set(board, "_topListCanvas", top);
			board.leaders = new GameObject[3];
			board.leaderNames = new Text[3];
			board.leaderUserpics = new AsyncImageLoader[3];
			board.leaderScore = new Text[3];
			for (int i = 0; i < 3; i++)
			{
				// Builds three leader slots named Leader1 to Leader3 (i + 1), at y 600, 450 and
				// 300.
				board.leaders[i] = Build.UI("Leader" + (i + 1), top.transform, new Vector2(0, 600 - 150 * i));
				board.leaderNames[i] = Build.Text("Name", board.leaders[i].transform, "");
				board.leaderUserpics[i] = Build.UI<AsyncImageLoader>("Picture", board.leaders[i].transform);
				board.leaderUserpics[i].gameObject.AddComponent<Image>();
				board.leaderScore[i] = Build.Text("Score", board.leaders[i].transform, "");
			}
			board.scrollContentTopList = Build.UI("Others", top.transform);
			board.scrollTopListContentLayout = board.scrollContentTopList.AddComponent<LayoutElement>();
			// The leader row is a separate prefab with no parent. Its "Me" frame starts hidden,
			// and lpIndexBG is an Image on the row itself.
			var row = Build.Prefab("LeaderRow", true);
			var user = row.AddComponent<ScrollFBUserController>();
			user.imageLoader = Build.UI<AsyncImageLoader>("Picture", row.transform);
			user.imageLoader.gameObject.AddComponent<Image>();
			user.lpIndex = Build.Text("Place", row.transform, "");
			user.scoreText = Build.Text("Score", row.transform, "");
			user.samePackFrame = Build.UI("Me", row.transform);
			user.samePackFrame.SetActive(false);
			user.lpIndexBG = row.AddComponent<Image>();
			board.scrollTopListUserPrefab = row;
			// The invite list, like the list of other friends, gets a LayoutElement on its content
			// object.
			board.scrollContentInviteList = Build.UI("InviteList", top.transform);
			board.scrollInviteContentLayout = board.scrollContentInviteList.AddComponent<LayoutElement>();
			Build.Button("InviteFriends", top.transform, board.InviteMoreFriendsButtonPressed, new Vector2(0, -700));
			Build.Button("LeaderboardBack", go.transform, board.BackButtonPressed, new Vector2(-450, 850));
			return go;
		}

		/// <summary>The cross-promo tile: More games looks the game up at the tile's address, a local answer here, and the tile opens its store link.</summary>
		private static void CrossPromoTile(Transform parent)
		{
			// The tile sits at (250, -450), and its More games button goes on the parent above it,
			// at (250, -300).
			var tile = Build.UI<AsyncIconBlockLoader>("CrossPromoTile", parent, new Vector2(250, -450));
			// Turns the Resources/CrossPromo folder under the app's base directory into a file
			// URI. The trailing "/" keeps the folder as the last part of the address.
			tile.iTunesURL = new System.Uri(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "CrossPromo") + "/").AbsoluteUri;
			tile.imageLoader = Build.UI<AsyncImageLoader>("Icon", tile.transform);
			tile.imageLoader.gameObject.AddComponent<Image>();
			tile.gameName = Build.Text("GameName", tile.transform, "");
			tile.priceBlock = (RectTransform)Build.UI("PriceBlock", tile.transform).transform;
			tile.gamePrice = Build.Text("GamePrice", tile.priceBlock, "");
			// OnClick is given the text "1.json", so its PersistentCall passes that string to
			// LoadIconBlockIOS instead of the int 0.
			Build.OnClick(Build.Button("MoreGamesButton", parent, null, new Vector2(250, -300)), tile, "LoadIconBlockIOS", 0, "1.json");
			// A press on the tile itself calls OpenAppURL through a Button added to the tile.
			tile.gameObject.AddComponent<Button>().onClick.AddListener(tile.OpenAppURL);
		}
	}
}
