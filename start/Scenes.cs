// The scenes, built in code as Unity's scene files would hold them: the objects the scripts look
// up, their serialized fields, button handlers and the events the Animator clips raise.
using HM.TimeManagerSingleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each scene name maps to the method that builds it; Player.Boot calls this before booting
		/// FirstScene, so the loader name is known when the engine starts.
		/// </summary>
		public static void Register()
		{
			EngineHost.RegisterScene(Player.FirstScene, LoaderScene);
			EngineHost.RegisterScene(SceneSwitcher.kStartScene, StartScene);
			EngineHost.RegisterScene(SceneSwitcher.kLevelsScene, LevelsScene);
			EngineHost.RegisterScene(SceneSwitcher.kMainScene, MainScene);
			EngineHost.RegisterScene(kDebugScene, DebugScene);
		}

		/// <summary>The debug screens a tester opens from the settings: the ad test buttons and the FPS overlay.</summary>
		public const string kDebugScene = "DebugScene";

		private static void DebugScene()
		{
			Build.Camera();
			Build.Object<TestAdmob>("TestAdmob");
			// The check keeps a second FPSCounter from being built when an active one already
			// exists.
			if (Object.FindObjectOfType<FPSCounter>() == null) Build.Object<FPSCounter>("FPSCounter");
			var canvas = Build.Canvas("DebugCanvas");
			// The handler reads Toolbox.Instance when the button is pressed, so the Toolbox that
			// StartScene builds must exist by then.
			Build.Button("DebugBack", canvas.transform, () => Toolbox.Instance.sceneSwitcher.SwitchToLevelsScene(false), new Vector2(-450, 850));
		}

		/// <summary>The loader: NextSceneLoader loads StartScene while the progress element animates.</summary>
		private static void LoaderScene()
		{
			Build.Camera();
			var canvas = Build.Canvas("LoaderCanvas");
			var progressGo = Build.UI("ProgressElement", canvas.transform);
			var animator = progressGo.AddComponent<Animator>();
			// The clip named End raises AnimationComplete half a second in, on the object that
			// also carries the ProgressElementController added next.
			animator.AddClipEvent("End", 0.5f, "AnimationComplete");
			var progress = progressGo.AddComponent<ProgressElementController>();

			var loader = Build.Object<NextSceneLoader>("SceneLoader");
			loader.sceneToLoad = SceneSwitcher.kStartScene;
			loader.framerate60 = true;
			loader.progressElement = progress;
			// The progress controller's animationComplete event calls ActivateScene, so the start
			// scene is activated only once that event fires.
			progress.animationComplete.AddListener(loader.ActivateScene);
		}

		/// <summary>The start screen, and the managers that live on through every scene.</summary>
		private static void StartScene()
		{
			// Managers runs before the camera and canvas, so the Toolbox and the managers built
			// with it exist when the start screen's objects are created.
			var switcher = Managers();

			Build.Camera();
			var canvas = Build.Canvas("StartCanvas");
			Build.Text("Title", canvas.transform, "WORDS", new Vector2(0, 400));
			Build.Button("PlayButton", canvas.transform, switcher.PlayPressed, new Vector2(0, -200));
			var version = Build.Text("VersionText", canvas.transform, "v. VERSION", new Vector2(0, -850));
			var changer = version.gameObject.AddComponent<VersionChanger>();
			// The field names go to Build.Set as strings, so renaming _textToModify or
			// _strToSearchAndReplace in VersionChanger is not caught by the compiler here.
			Build.Set(changer, "_textToModify", version);
			Build.Set(changer, "_strToSearchAndReplace", "VERSION");
		}

		/// <summary>Toolbox with the managers found on it, and the managers that register themselves.</summary>
		private static SceneSwitcher Managers()
		{
			var toolbox = Build.Object<Toolbox>("Toolbox");
			// The SceneSwitcher, LevelsDBManager, TutorialManager, ParseManager, InAppManager and
			// MissionsManager go on the Toolbox object itself, while the other managers each get
			// their own object.
			var switcher = toolbox.gameObject.AddComponent<SceneSwitcher>();
			var curtainCanvas = Build.Canvas("CurtainCanvas");
			// The curtain canvas moves under the Toolbox, keeping its world position, and its
			// sorting order of 100 draws it above canvases with a lower order.
			curtainCanvas.transform.SetParent(toolbox.transform, true);
			curtainCanvas.sortingOrder = 100;
			// The curtain image is sized to the screen as it is at build time and starts hidden; a
			// later rotate does not resize it here.
			switcher.leavesCurtain = Build.UI<Image>("LeavesCurtain", curtainCanvas.transform, Vector2.zero, new Vector2(Screen.width, Screen.height)).gameObject;
			switcher.leavesCurtain.SetActive(false);
			toolbox.gameObject.AddComponent<LevelsDBManager>();
			Tutorial(toolbox.gameObject.AddComponent<TutorialManager>());
			var parse = toolbox.gameObject.AddComponent<ParseManager>();
			toolbox.gameObject.AddComponent<InAppManager>();
			toolbox.gameObject.AddComponent<MissionsManager>();

			Build.Object<TimeManager>("TimeManager");
			Build.Object<WordsDBManager>("WordsDBManager");
			Build.Assets<InAudioNode>(Build.Object<SoundManagerController>("SoundManager"));
			// FindObjectOfType looks the sound manager up again, which is the one built just above
			// unless another already exists.
			Build.Assets<InMusicGroup>(Object.FindObjectOfType<SoundManagerController>());
			Popups(Build.Object<PopupManager>("PopupManager"));
			Build.Object<FacebookManager>("FacebookManager").parseManager = parse;
			var offers = Build.Object<SpecialOfferManager>("SpecialOfferManager");
			offers.onNewDiscountStarted = new UnityEngine.Events.UnityEvent();
			// The PopupManager built by the Popups call must exist before this lookup, or it
			// returns null and the listener line throws; onDiscountEnded gets an event but no
			// listener.
			offers.onNewDiscountStarted.AddListener(Object.FindObjectOfType<PopupManager>().OnDiscountStarted);
			offers.onDiscountEnded = new UnityEngine.Events.UnityEvent();
			return switcher;
		}

		/// <summary>The tutorial's comment bubbles (tail up and down), its moving hand and the light on a button.</summary>
		private static void Tutorial(TutorialManager tutorial)
		{
			tutorial.commentUpPrefab = CommentPrefab("CommentUp", CommentController.Hvost.Up);
			tutorial.commentDownPrefab = CommentPrefab("CommentDown", CommentController.Hvost.Down);
			tutorial.movingHandPrefab = Build.Prefab("TutorialHand");
			tutorial.movingHandPrefab.AddComponent<SpriteRenderer>().sprite = Build.Blank();
			// The hand's Animator is added in the same expression and handed to the controller's
			// _selfAnimator field.
			Build.Set(tutorial.movingHandPrefab.AddComponent<TutorialMovingHandController>(), "_selfAnimator", tutorial.movingHandPrefab.AddComponent<Animator>());
			tutorial.lightPrefab = Build.Prefab("TutorialLight", true);
			tutorial.lightPrefab.AddComponent<Image>().sprite = Build.Blank();
		}

		/// <summary>A comment bubble; a tap on it shows its next string, and on the last one closes it.</summary>
		private static GameObject CommentPrefab(string name, CommentController.Hvost tail)
		{
			var go = Build.Prefab(name, true);
			var comment = go.AddComponent<CommentController>();
			// A Button on the bubble's root forwards each click to ShowNextString.
			go.AddComponent<Button>().onClick.AddListener(comment.ShowNextString);
			Build.Set(comment, "_hvostPos", tail);
			// Each child is stored in the controller through a field name given as a string: the
			// picture, the text container with its text, and the dots and cross images.
			Build.Set(comment, "_commentPicTr", (RectTransform)Build.UI<Image>("Picture", go.transform).transform);
			var container = Build.UI("TextContainer", go.transform);
			Build.Set(comment, "_textContainer", container);
			Build.Set(comment, "_textObject", Build.Text("Text", container.transform, ""));
			Build.Set(comment, "_dotsImage", Build.UI<Image>("Dots", go.transform).gameObject);
			Build.Set(comment, "_crossImage", Build.UI<Image>("Cross", go.transform).gameObject);
			// Both events are created explicitly, giving listeners an event object to attach to.
			comment.onCommentDestroy = new UnityEngine.Events.UnityEvent();
			comment.onStartCommentDestroy = new UnityEngine.Events.UnityEvent();
			return go;
		}

		/// <summary>The popups both scenes show, each with its Yes and Close buttons.</summary>
		private static void Popups(PopupManager popups)
		{
			// Each prefab field of the PopupManager gets its own built popup; most come from Popup
			// with a type and text, the rest from dedicated builders.
			popups.notifyPopupPrefab = Popup("NotifyPopup", PopupManager.PopupType.Notification, "Turn on notifications?");
			popups.ratePopupPrefab = Popup("RatePopup", PopupManager.PopupType.Rate, "Do you like the game? Rate us!");
			popups.resetProgressPopupPrefab = Popup("ResetProgressPopup", PopupManager.PopupType.ResetProgress, "Reset all progress?");
			popups.languagePopupPrefab = LanguagePopup();
			popups.newsPopupPrefab = NewsPopup();
			popups.vipPopupPrefab = VipPopup("VipPopup");
			popups.vipPopupFramePrefab = VipPopup("VipPopupFrame");
			popups.offerPopupPrefab = OfferPopup();
			popups.facebookSignInPopupPrefab = Popup("FacebookSignInPopup", PopupManager.PopupType.FacebookSignIn, "Sign in with Facebook and play with your friends");
			popups.failedToConnectPopupPrefab = Popup("FailedToConnectPopup", PopupManager.PopupType.FailedToConnectToFB, "Could not connect to Facebook");
			popups.friendsMessageSentPopupPrefab = Popup("FriendsMessageSentPopup", PopupManager.PopupType.FriendsMessageSent, "Your leaves are on their way");
			popups.friendsMesssageNotSendPopupPrefab = Popup("FriendsMessageNotSentPopup", PopupManager.PopupType.FriendsMessageNotSent, "The leaves could not be sent");
			popups.gotFriendsLeavesAndAskForPopupPrefab = GiftsPopup();
		}

		/// <summary>The inbox screen: a row a friend with its toggle, Send, Ask and Back.</summary>
		private static GameObject InboxPrefab()
		{
			var go = Build.Prefab("Inbox", true);
			((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			var inbox = go.AddComponent<InboxCanvasController>();
			// rowsContainer points at the Friends vertical layout and rowPrefab at the controller
			// on the FriendRow prefab.
			inbox.rowsContainer = Build.UI<VerticalLayoutGroup>("Friends", go.transform, new Vector2(0, 200)).transform;
			var row = Build.Prefab("FriendRow", true);
			var friend = row.AddComponent<ScrollFBUserSendLeavesController>();
			var toggle = row.AddComponent<Toggle>();
			// A change of the row's Toggle is passed on to the friend controller's OnValueChanged,
			// and the same Toggle is stored in its _toggle field.
			toggle.onValueChanged.AddListener(friend.OnValueChanged);
			Build.Set(friend, "_toggle", toggle);
			var picture = Build.UI<AsyncImageLoader>("Picture", row.transform);
			// The Picture object gets an Image next to its AsyncImageLoader, and a blank sprite as
			// placeholder.
			picture.gameObject.AddComponent<Image>();
			picture.placeHolder = Build.Blank();
			Build.Set(friend, "_imageLoader", picture);
			inbox.rowPrefab = friend;
			inbox.sendButton = Build.Button("InboxSend", go.transform, inbox.SendPressed, new Vector2(-250, -600));
			inbox.askButton = Build.Button("InboxAsk", go.transform, inbox.AskPressed, new Vector2(250, -600));
			Build.Button("InboxBack", go.transform, inbox.BackPressed, new Vector2(-450, 850));
			return go;
		}

		/// <summary>A PopupController popup: its text, Yes and Close, and the animator that ends its Disappear clip.</summary>
		private static GameObject Popup(string name, PopupManager.PopupType type, string text)
		{
			// Every popup from here has children named YesButton and CloseButton, which GiftsPopup
			// looks up by those names.
			var go = Build.Prefab(name, true);
			PopupAnimator(go);
			var popup = go.AddComponent<PopupController>();
			popup.popupType = type;
			popup.upText = Build.Text("UpText", go.transform, text, new Vector2(0, 200)).gameObject;
			// downText is an empty UI object and str10Text an empty text when the controller
			// receives them.
			popup.downText = Build.UI("DownText", go.transform);
			popup.str10Text = Build.Text("Str10", go.transform, "");
			var yes = Build.Button("YesButton", go.transform, popup.YesPressed, new Vector2(0, -300));
			popup.yesButtonText = Build.Text("YesText", yes.transform, "YES");
			Build.Button("CloseButton", go.transform, popup.ClosePressed, new Vector2(350, 450));
			return go;
		}

		/// <summary>The language popup: arrows through the languages, whose name shows in the language itself.</summary>
		private static GameObject LanguagePopup()
		{
			var go = Build.Prefab("LanguagePopup", true);
			PopupAnimator(go);
			var language = go.AddComponent<LanguagePopupController>();
			language.popupType = PopupManager.PopupType.Language;
			// The arrow buttons built by PageButton go into _leftButton and _rightButton, 400
			// units either side of centre.
			Build.Set(language, "_leftButton", PageButton("LanguageLeft", go.transform, language.LeftButtonPressed, new Vector2(-400, 0)));
			Build.Set(language, "_rightButton", PageButton("LanguageRight", go.transform, language.RightButtonPressed, new Vector2(400, 0)));
			// The language name text carries an I2 Localize component with the term
			// Popups/LanguageName, so its content comes from localization rather than the empty
			// string given here.
			Build.Text("LanguageName", go.transform, "").gameObject.AddComponent<I2.Loc.Localize>().mTerm = "Popups/LanguageName";
			Build.Button("LanguageOk", go.transform, language.YesPressed, new Vector2(0, -300));
			Build.Button("LanguageClose", go.transform, language.ClosePressed, new Vector2(350, 450));
			return go;
		}

		private static GameObject NewsPopup()
		{
			var go = Build.Prefab("NewsPopup", true);
			PopupAnimator(go);
			var news = go.AddComponent<NewsPopupController>();
			news.popupType = PopupManager.PopupType.News;
			Build.Set(news, "mainText", Build.Text("NewsText", go.transform, "", new Vector2(0, 200)));
			// Ok and Close sit where the other popups put theirs: Yes at (0, -300) and Close at
			// (350, 450).
			Build.Button("NewsOk", go.transform, news.YesPressed, new Vector2(0, -300));
			Build.Button("NewsClose", go.transform, news.ClosePressed, new Vector2(350, 450));
			return go;
		}

		/// <summary>The VIP subscription popup: week, month and year plans with their prices, and close.</summary>
		private static GameObject VipPopup(string name)
		{
			var go = Build.Prefab(name, true);
			PopupAnimator(go);
			var vip = go.AddComponent<VipPopupController>();
			// The hints-per-day text is wrapped by Build.Localized with its term before it is
			// stored.
			Build.Set(vip, "_hintsPerDayParams", Build.Localized(Build.Text("VipHintsPerDay", go.transform, "", new Vector2(0, 350)), "Popups/VipHintsPerDay"));
			var plans = Build.UI<VerticalLayoutGroup>("VipPlans", go.transform);
			Build.Set(vip, "_buttonsContainerLayoutGroup", plans);
			foreach (var plan in new[] { "week", "month", "year" })
			{
				// Week picks BuyWeeekPressed, month BuyMonthPressed and year BuyYearPressed; the
				// cast gives the inner conditional a delegate type.
				UnityEngine.Events.UnityAction buy = plan == "week" ? vip.BuyWeeekPressed : plan == "month" ? (UnityEngine.Events.UnityAction)vip.BuyMonthPressed : vip.BuyYearPressed;
				// For "month" this builds the button VipMonth and stores it in _monthSubscrButton,
				// with its TMP price text in _monthButtonText.
				var button = Build.Button("Vip" + char.ToUpper(plan[0]) + plan.Substring(1), plans.transform, buy);
				Build.Set(vip, "_" + plan + "SubscrButton", button);
				Build.Set(vip, "_" + plan + "ButtonText", Build.Tmp<TextMeshProUGUI>("Price", button.transform));
			}
			var trial = Build.Tmp<TextMeshProUGUI>("VipTrial", go.transform, "", new Vector2(0, -400));
			// The trial text is stored twice: as the week button's subtext and, wrapped with the
			// Popups/VipTrial term, as its localization.
			Build.Set(vip, "_weekButtonSubText", trial);
			Build.Set(vip, "_weekButtonSubtextLocalization", Build.Localized(trial, "Popups/VipTrial"));
			Build.Set(vip, "_ded", Build.UI<Image>("VipWizard", go.transform).gameObject);
			Build.Button("VipClose", go.transform, vip.ClosePressed, new Vector2(350, 450));
			return go;
		}

		/// <summary>The special offer: the discounted pack's hints, its price and the offer's countdown.</summary>
		private static GameObject OfferPopup()
		{
			var go = Build.Prefab("OfferPopup", true);
			PopupAnimator(go);
			var offer = go.AddComponent<OfferPopupController>();
			offer.popupType = PopupManager.PopupType.Offer;
			// The discount, hint count and plus texts are built empty and stored by field name.
			Build.Set(offer, "_discountText", Build.Text("OfferDiscount", go.transform, "", new Vector2(0, 300)));
			Build.Set(offer, "_numberOfHintsText", Build.Text("OfferHints", go.transform, "", new Vector2(0, 150)));
			Build.Set(offer, "_plusText", Build.Text("OfferPlus", go.transform, "", new Vector2(150, 150)));
			var buy = Build.Button("OfferBuy", go.transform, offer.BuyButtonPressed, new Vector2(0, -300));
			Build.Set(offer, "_buyButton", buy);
			// The price text is a child of the buy button but is stored in its own field.
			Build.Set(offer, "_buyButtonText", Build.Text("OfferPrice", buy.transform, ""));
			var timer = Build.UI<TimerController>("OfferTimer", go.transform, new Vector2(0, 0));
			timer.timerText = Build.Text("OfferTimeLeft", timer.transform, "");
			timer.TimerZero = new UnityEngine.Events.UnityEvent();
			// When the timer raises TimerZero the offer's OnTimerEnded runs; the event is created
			// here before the listener is added.
			timer.TimerZero.AddListener(offer.OnTimerEnded);
			Build.Set(offer, "_timerController", timer);
			Build.Button("OfferClose", go.transform, offer.ClosePressed, new Vector2(350, 450));
			return go;
		}

		/// <summary>The friends' gifts: the leaves they sent and the ones they ask for, with their avatars; Yes takes and sends.</summary>
		private static GameObject GiftsPopup()
		{
			var go = Popup("GiftsPopup", PopupManager.PopupType.GotFriendsLeavesAndAskFor, "Gifts from your friends");
			var popup = go.GetComponent<PopupController>();
			var gifts = go.AddComponent<GotFriendsLeavesAndAskForController>();
			Build.Set(gifts, "_popupController", popup);
			// These lookups depend on the child names Popup gives its buttons; under other names
			// Find returns null and GetComponent throws NullReferenceException.
			var yes = go.transform.Find("YesButton").GetComponent<Button>();
			// Removing PopupController's YesPressed before adding the gifts handler leaves Yes
			// calling only YesButtonPressed.
			yes.onClick.RemoveListener(popup.YesPressed);
			yes.onClick.AddListener(gifts.YesButtonPressed);
			Build.Set(gifts, "_yesButton", yes);
			Build.Set(gifts, "_closeButton", go.transform.Find("CloseButton").GetComponent<Button>());
			foreach (var block in new[] { "ask", "send" })
			{
				// "ask" builds AskedFor at y 0 and fills _askBlock, _askBlockLay and _askNumber;
				// "send" builds Sent at y 100 with the matching _send fields.
				var layout = Build.UI<HorizontalLayoutGroup>(block == "ask" ? "AskedFor" : "Sent", go.transform, new Vector2(0, block == "ask" ? 0 : 100));
				Build.Set(gifts, "_" + block + "Block", layout.gameObject);
				Build.Set(gifts, "_" + block + "BlockLay", layout);
				Build.Set(gifts, "_" + block + "Number", Build.Tmp<TextMeshProUGUI>("Number", layout.transform));
			}
			var avas = Build.UI<FBPopupLeavesAvasContainerController>("Avas", go.transform, new Vector2(0, -150));
			// Four avatar slots, each hidden at build, each with an image loader on a blank
			// placeholder and three child markers: Sends, Asks and SendsAndAsks.
			var avaObjects = new GameObject[4];
			for (int i = 0; i < avaObjects.Length; i++)
			{
				var ava = Build.UI<PopupFBAvaController>("Ava" + i, avas.transform);
				var loader = ava.gameObject.AddComponent<AsyncImageLoader>();
				ava.gameObject.AddComponent<Image>();
				loader.placeHolder = Build.Blank();
				Build.Set(ava, "_loader", loader);
				Build.Set(ava, "_sendPic", Build.UI("Sends", ava.transform));
				Build.Set(ava, "_askPic", Build.UI("Asks", ava.transform));
				Build.Set(ava, "_sendaskPic", Build.UI("SendsAndAsks", ava.transform));
				ava.gameObject.SetActive(false);
				avaObjects[i] = ava.gameObject;
			}
			Build.Set(avas, "_avas", avaObjects);
			Build.Set(avas, "_layGroup", avas.gameObject.AddComponent<HorizontalLayoutGroup>());
			// The spacing array has four values, as many as there are avatar slots.
			Build.Set(avas, "_spacings", new float[] { 0, 10, 20, 30 });
			Build.Set(gifts, "_avasContainerCtrl", avas);
			return go;
		}
	}
}
