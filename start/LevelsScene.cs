// LevelsScene as its scene file would hold it: the level book with a page of pack tiles, the page
// arrows, the swipe area, the page indicator, the page-turn animation and the bookmark.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
	public static partial class Scenes
	{
		const int kPacksOnPage = 4;

		private static void LevelsScene()
		{
			var cam = Build.Camera();
			var canvas = Build.Canvas("LevelsCanvas");
			var popups = Toolbox.Instance.popupManager;
			popups.mainCanvas = popups.portraitCanvas = popups.landscapeCanvas = (RectTransform)canvas.transform;

			var manager = Build.Object<LevelsSceneManager>("LevelsSceneManager");
			manager.packViews = new LevelPackViewController[kPacksOnPage];
			for (int i = 0; i < kPacksOnPage; i++)
				manager.packViews[i] = PackTile(i, new Vector3(i % 2 == 0 ? -1.3f : 1.3f, i < 2 ? 1.6f : -1.4f, 0));
			manager.leftPageButton = PageArrow("LeftArrow", new Vector3(-2.2f, -3.6f, -1), manager, "PreviousPage");
			manager.rightPageButton = PageArrow("RightArrow", new Vector3(2.2f, -3.6f, -1), manager, "NextPage");

			manager.swipeDetector = Build.Object<SwipeDetector>("SwipeArea");
			manager.swipeDetector.transform.position = new Vector3(0, 0, 1);
			manager.swipeDetector.GetComponent<BoxCollider2D>().size = new Vector2(5.6f, 8f);
			var swipe = manager.swipeDetector.gameObject.AddComponent<EventTrigger>();
			swipe.pointerDown.AddListener(manager.swipeDetector.OnDragStart);
			swipe.pointerUp.AddListener(manager.swipeDetector.OnDragEnd);

			manager.pagesIndicator = Build.UI<PagesIndicatorController>("PagesIndicator", canvas.transform, new Vector2(0, -850));
			manager.pagesIndicator.pageText = Build.Text("PageText", manager.pagesIndicator.transform, "");
			manager.pagesIndicator.leftAnchor = manager.leftPageButton.transform;
			manager.pagesIndicator.rightAnchor = manager.rightPageButton.transform;
			manager.pagesIndicator.vertAnchor = manager.rightPageButton.transform;
			var people = Build.UI<PeopleIndicatorController>("PeopleIndicator", canvas.transform, new Vector2(0, 850));
			Build.Set(people, "numberText", Build.Text("PeopleText", people.transform, ""));
			Build.Set(people, "_image", people.gameObject.AddComponent<Image>());
			manager.peopleIndicator = people;
			manager.pageListAnimator = PageTurn();
			Bookmark();
			BookPages(cam, manager);
			Settings(canvas.transform);
		}

		/// <summary>A pack's tile: its play block, number, name, logo, ten stars, selection and friends' avatars.</summary>
		private static LevelPackViewController PackTile(int index, Vector3 position)
		{
			var go = Build.Object("Pack" + index);
			go.transform.position = position;
			var anim = go.AddComponent<Animator>();
			anim.AddClipEvent("Jump", 0.5f, "AfterAnimateAction");
			var view = go.AddComponent<LevelPackViewController>();
			var block = Build.Sprite("PlayPack" + index, go.transform);
			block.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2.4f);
			block.gameObject.AddComponent<LevelPackViewBlockPlayButtonController>();
			view.roundButton = block.gameObject;
			view.shadow = Build.Sprite("Shadow", go.transform).gameObject;
			view.selectionFrame = Build.Sprite("SelectionFrame", go.transform).gameObject;
			view.selectionAnimation = Build.Sprite("SelectionAnimation", go.transform).gameObject;
			view.packLogo = Build.Sprite("Logo", go.transform).gameObject;
			view.stars = Build.Object("Stars", go.transform);
			for (int i = 0; i < 10; i++) Build.Sprite("star" + i, view.stars.transform);
			view.activeStarsSprites = Build.Blanks(2);
			view.inactiveStarsSprites = Build.Blanks(2);
			view.packName = Build.Object<TextMesh>("PackName", go.transform);
			view.numberFront = Build.Object<TextMesh>("Number", go.transform);
			view.numberFrontWhite = Build.Object<TextMesh>("NumberWhite", go.transform);
			view.numberBack = Build.Object<TextMesh>("NumberBack", go.transform);
			view.avasController = Build.Object<FBAvasContainerController>("Avas", go.transform);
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
			var sr = Build.Sprite(name, null, position);
			var button = sr.gameObject.AddComponent<SimpleButtonController>();
			button.whoToNotify = manager.gameObject;
			button.messageString = message;
			button.animatePressing = false;
			Press(sr.gameObject, button.PointerDown, button.PointerUp);
			var arrow = sr.gameObject.AddComponent<LeftRightBookButtonController>();
			arrow.shadow = Build.Sprite("Shadow", sr.transform);
			arrow.activeColor = Build.Sprite("ActiveColor", sr.transform);
			return arrow;
		}

		/// <summary>Pointer handlers on a sprite, as an EventTrigger in the scene holds them.</summary>
		private static void Press(GameObject go, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up)
		{
			var trigger = go.AddComponent<EventTrigger>();
			trigger.pointerDown.AddListener(down);
			trigger.pointerUp.AddListener(up);
		}

		/// <summary>The turning page: its border, stretch and bend parts and the points it moves between.</summary>
		private static PageListAnimator PageTurn()
		{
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
			page.startPoint = Build.Object("StartPoint", null).transform;
			page.startPoint.position = new Vector3(2.8f, 0, 0);
			page.middlePoint = Build.Object("MiddlePoint", null).transform;
			page.endPointPortrait = Build.Object("EndPointPortrait", null).transform;
			page.endPointPortrait.position = new Vector3(-2.8f, 0, 0);
			page.endPointLandscape = Build.Object("EndPointLandscape", null).transform;
			page.endPointLandscape.position = new Vector3(-5.6f, 0, 0);
			page.maxHeight = 8f;
			page.RightPageMoveFinised = new UnityEngine.Events.UnityEvent();
			page.LeftPageMoveFinised = new UnityEngine.Events.UnityEvent();
			return page;
		}

		/// <summary>The bookmark: its button opens it on the completion circle, the score and a close button.</summary>
		private static void Bookmark()
		{
			var bookmark = Build.Object<BookmarkController>("Bookmark");
			bookmark.normPosInPortrait = new Vector2(0.85f, 0.93f);
			bookmark.normPosInLandscape = new Vector2(0.93f, 0.85f);
			bookmark.openedButtonSprite = Build.Blank();
			bookmark.closedButtonSprite = Build.Blank();
			Build.Set(bookmark, "_andrGCSprite", Build.Blank());
			bookmark.bmSprite = Build.Sprite("BookmarkButton", bookmark.transform, new Vector3(0, 0, -1));
			bookmark.bmSprite.gameObject.AddComponent<BoxCollider2D>();
			var open = bookmark.bmSprite.gameObject.AddComponent<SimpleButtonController>();
			open.whoToNotify = bookmark.gameObject;
			open.messageString = "BMDown";
			open.animatePressing = false;
			Press(open.gameObject, open.PointerDown, open.PointerUp);
			open.GetComponent<EventTrigger>().pointerDown.AddListener(() => bookmark.SendMessage("GoingDown"));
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
			var circle = Build.Object<CompletedCircleController>("CompletedCircle", buttons.transform);
			circle.procentText = Build.Object<TextMesh>("Percent", circle.transform);
			circle.fillingCircleScript = Build.Object<Image>("Circle", circle.transform).gameObject.AddComponent<SpriteAppear>();
			circle.fillingCircleScript.timeToDraw = 1f;
			circle.fillingCircleScript.fillMethod = Image.FillMethod.Radial360;
			circle.fillingCircleScript.startImmediat = false;
			bookmark.circleController = circle;
			Build.Set(bookmark, "_completedText", Build.Object("CompletedText", buttons.transform));
			Build.Set(bookmark, "_gcImage", Build.Object<Image>("GameCenter", buttons.transform));
			bookmark.bonusHintsObject = Build.Object("BonusHints", buttons.transform);
			bookmark.bonusHintsText = Build.Object<Text>("BonusHintsText", bookmark.bonusHintsObject.transform);
			Build.Set(bookmark, "_leadersContainer", Build.Object("Leaders", buttons.transform));
			Build.Set(bookmark, "_leadersText", Build.Object("LeadersText", buttons.transform));
			Build.Set(bookmark, "_webGlLeaderButton", Build.Object("WebLeaderButton", buttons.transform));
			var close = Build.Sprite("CloseBookmark", buttons.transform, new Vector3(0, -3, -1));
			close.gameObject.AddComponent<BoxCollider2D>();
			var closeButton = close.gameObject.AddComponent<SimpleButtonController>();
			closeButton.whoToNotify = bookmark.gameObject;
			closeButton.messageString = "BMUp";
			closeButton.animatePressing = false;
			Press(close.gameObject, closeButton.PointerDown, closeButton.PointerUp);
			close.GetComponent<EventTrigger>().pointerDown.AddListener(() => bookmark.SendMessage("GoingStart"));
			buttons.SetActive(false);
		}

		/// <summary>The book's page blocks and edges, that the rebuilder lays out for the screen's aspect
		/// and whose edges change as the page turns.</summary>
		private static void BookPages(Camera cam, LevelsSceneManager manager)
		{
			var book = Build.Object<LevelsBookRebuilder>("Book");
			Build.Set(book, "_mainCamera", cam);
			book.sceneManager = manager;
			book.useAutoPos = true;
			book.posDelay = 0.1f;
			book.leftPageButton = manager.leftPageButton.gameObject;
			book.rightPageButton = manager.rightPageButton.gameObject;
			book.pagesIndicator = manager.pagesIndicator.transform;
			foreach (var field in new[] { "upRightRightPage", "upLeftRightPage", "downRightRightPage", "downLeftRightPage", "rightRightPage", "leftRightPage",
				"downRightPage", "upRightPage", "unmoveableElementsRightPage", "upRightLeftPage", "upLeftLeftPage", "downRightLeftPage", "downLeftLeftPage",
				"rightLeftPage", "leftLeftPage", "downLeftPage", "upLeftPage", "unmoveableElementsLeftPage" })
				Build.Set(book, field, Build.Sprite(char.ToUpper(field[0]) + field.Substring(1), book.transform).transform);
			book.pageListCtrlPUp = Build.Object("PageListUp", book.transform).transform;
			book.pageListCtrlPUp.localPosition = new Vector3(0, -3.2f, 0);
			book.pageListCtrlPDown = Build.Object("PageListDown", book.transform).transform;
			book.pageListCtrlPDown.localPosition = new Vector3(0, -4f, 0);
			book.posPortraitLeftPage = new Vector2(-10, 0);
			book.upOffsetPortrait = book.downOffsetPortrait = 0.12f;
			book.leftOffsetPortrait = book.rightOffsetPortrait = 0.05f;
			foreach (var edges in new[] { "upRightEdges", "downRightEdges", "upLeftEdges", "downLeftEdges", "pageDownEdges" })
				Build.Set(book, edges, Build.Blanks(2));
			manager.pageListAnimator.RightPageMoveFinised.AddListener(book.ChangeEdgesRightLeftNow);
			manager.pageListAnimator.LeftPageMoveFinised.AddListener(book.ChangeEdgesLeftRightNow);
		}

		/// <summary>The settings button and its panel: music, sound and haptics toggles, language, rate us and reset progress.</summary>
		private static void Settings(Transform canvas)
		{
			var popups = Toolbox.Instance.popupManager;
			var panel = Build.UI<SettingsController>("SettingsPanel", canvas, Vector2.zero, new Vector2(800, 1000));
			Build.Button("SettingsButton", canvas, () => panel.gameObject.SetActive(!panel.gameObject.activeSelf), new Vector2(-450, 850));
			panel.musicToggle = Toggle("MusicToggle", panel, "MusicOn", "MusicOff", new Vector2(0, 300));
			panel.soundToggle = Toggle("SoundToggle", panel, "SoundOn", "SoundOff", new Vector2(0, 150));
			panel.hapticsToggle = Toggle("HapticsToggle", panel, "HapticsOn", "HapticsOff", new Vector2(0, 0));
			Build.Button("LanguageButton", panel.transform, popups.ShowLanguagePopup, new Vector2(0, -150));
			Build.Button("RateButton", panel.transform, popups.ShowRateUsPopupNow, new Vector2(0, -300));
			Build.Button("ResetProgressButton", panel.transform, popups.ShowResetProgressPopup, new Vector2(0, -450));
			panel.gameObject.SetActive(false);
		}

		/// <summary>An on/off button that sends its message to the settings panel.</summary>
		private static UISwitchedButtonController Toggle(string name, SettingsController panel, string on, string off, Vector2 position)
		{
			var button = Build.Button(name, panel.transform, null, position);
			var toggle = button.gameObject.AddComponent<UISwitchedButtonController>();
			button.onClick.AddListener(toggle.OnClick);
			toggle.spr = Build.UI<Image>("Icon", button.transform).gameObject;
			toggle.outerOnSprite = toggle.innerOnSprite = Build.Blank();
			toggle.outerOffSprite = toggle.innerOffSprite = Build.Blank();
			toggle.targetObject = panel.gameObject;
			toggle.targetMessageOn = on;
			toggle.targetMessageOff = off;
			return toggle;
		}
	}
}
