// MainScene as its scene file would hold it: the game manager, the bones' container and the canvas
// of words, buttons and screens around them, with the prefabs that the scripts instantiate.
using EZObjectPools;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// Used as the count of bone colours. It sizes every colour sprite and char colour array,
		/// and the words view's particle list. ColorBlanks casts each index below it to
		/// Constants.BoneColor.
		/// </summary>
		const int kBoneColors = 5;

		/// <summary>
		/// Builds the whole main scene in dependency order: the game manager and its prefabs first,
		/// then the canvas and its views, then the buttons, then the screens and device fitting.
		/// Rotation comes last so that every object it lists already exists.
		/// </summary>
		private static void MainScene()
		{
			var cam = Build.Camera();
			var manager = Build.Object<MainGameManager>("GameManager");
			// The bones container is an empty object at the scene root. The manager gets only its
			// transform, which is where spawned bones are parented.
			manager.bonesContainer = Build.Object("BonesContainer").transform;
			// Each prefab method returns a template object. The manager keeps it and later clones
			// it, so nothing built here is a live bone.
			manager.bonePrefab = BonePrefab();
			manager.flyingOnlyBonePrefab = FlyingBonePrefab();
			manager.lightArrowPrefab = LightArrowPrefab();
			manager.referenceBackgroundImage = Build.Blank();
			Background();
			FontSprites();

			var canvas = Build.Canvas("MainCanvas");
			var canvasRt = (RectTransform)canvas.transform;
			var popups = Toolbox.Instance.popupManager;
			// The popup manager is shared through Toolbox, not created here. The pot popup prefab
			// is handed to it right after its canvases are set up.
			Canvases(popups, canvas);
			popups.potPopupPrefab = PotPopupPrefab();

			// The words view receives the manager so its show-animation event can call back into
			// it. The view must therefore be built after the manager exists.
			manager.wordsView = WordsView(canvas.transform, manager);
			manager.waterdropPrefab = Build.Prefab("Waterdrop", true);
			manager.waterdropPrefab.AddComponent<Image>().sprite = Build.Blank();

			// The score is drawn with sprite characters, not a text component. It uses
			// 40-unit-wide glyphs placed under the Chars child, and the font sprites come from
			// FontSprites.
			var score = Build.UI<TextField>("ScoreText", canvas.transform, new Vector2(0, 880), new Vector2(400, 80));
			score.charsContainer = Build.UI("Chars", score.transform).transform;
			score.charWidth = 40;
			// The score sits at (0, 880) in portrait. RotationChanger records that place and moves
			// it to (-700, 400) beside the field in landscape.
			RotationChanger<UIRectRotationChangerButton>(score.gameObject, canvasRt, new Vector2(-700, 400));
			// Fields assigned through Build.Set are passed by their name as a string. A renamed
			// field in MainGameManager will not show up as a compile error here.
			Build.Set(manager, "scoreText", score);
			var star = Build.UI<Image>("ScoreStar", canvas.transform, new Vector2(250, 880));
			Build.Set(manager, "scoreStar", star.gameObject);
			// The lightings overlay is added after the score and star. That keeps it later among
			// the canvas children than both.
			manager.scoreLightingsController = ScoreLightings(canvas.transform);
			Build.Set(manager, "_charsStackViewController", CharsStack(canvas.transform, canvasRt));

			var buttons = Build.Object<MainSceneButtonsManager>("ButtonsManager");
			manager.buttonsManager = buttons;
			buttons.mainSceneMainCanvas = canvas.gameObject;
			// The home button calls StopLevel on the manager directly. The buttons manager keeps
			// only its GameObject, so that it can hide and show it.
			buttons.homebookButton = Build.Button("HomeButton", canvas.transform, manager.StopLevel, new Vector2(-450, 880)).gameObject;
			// The hint button component is stored in both the manager and the buttons manager.
			// PotButton reads buttons.hintsButton, so this line must run before PotButton is
			// called.
			manager.hintButton = buttons.hintsButton = HintButton(canvas.transform, manager);
			// The restart button sits inside its own container with an Animator. The container,
			// not the button, is what the win screen and the tutorial lists show and hide.
			manager.restartButtonContainer = Build.UI("RestartButtonContainer", canvas.transform, new Vector2(-420, -850));
			manager.restartButtonContainer.AddComponent<Animator>();
			manager.restartButton = Build.Button("RestartButton", manager.restartButtonContainer.transform, manager.RestartLevel).gameObject;
			// The pot button is returned as its controller. Its transform and the controller
			// itself are then stored in two separate manager fields.
			var pot = PotButton(canvas.transform, canvasRt, buttons);
			Build.Set(manager, "_potTr", pot.transform);
			Build.Set(manager, "_potCtrl", pot);
			Build.Set(manager, "leafPrefab", LeafPrefab());
			// The appearance script is added to the buttons manager object but points at the pot
			// button's GameObject.
			Build.Set(buttons.gameObject.AddComponent<RewardPotButtonAppearVer1_1>(), "_potButton", pot.gameObject);
			buttons.shopPrefab = ShopPrefab();
			buttons.inboxPrefab = InboxPrefab();
			var shopButton = Build.Button("ShopButton", canvas.transform, buttons.ShopButtonPressed, new Vector2(450, 700)).gameObject;
			// Four objects are hidden for the win screen. The after-tutorial list is the same
			// minus the hints button, so that button is handled apart from the others once the
			// tutorial ends.
			buttons.buttonsToHideForWinScreen = new[] { buttons.homebookButton, manager.restartButtonContainer, buttons.hintsButton.gameObject, shopButton };
			buttons.buttonsAfterTutorial = new[] { buttons.homebookButton, manager.restartButtonContainer, shopButton };

			// Each of the three screens is built inactive by its own method. Only the unlock
			// screen is assigned through a normal field.
			Build.Set(manager, "_blackRestartPanel", BlackRestartPanel(canvas.transform, manager));
			Build.Set(manager, "winLevelScreen", WinScreen(canvas.transform, manager));
			manager.unlockLevelScreen = UnlockScreen(canvas.transform, manager);
			canvas.gameObject.AddComponent<iPhoneXUIScaler>();
			// A tall phone's notch: the home button moves under it, the hints button and its count shrink.
			var homeMove = buttons.homebookButton.AddComponent<iPhoneXAutoMove>();
			// Portrait pushes the home button 90 units down. Landscape pushes it 90 units to the
			// right, away from the side the notch then sits on.
			Build.Set(homeMove, "_offsetPortrait", new Vector3(0, -90, 0));
			Build.Set(homeMove, "_offsetLandscape", new Vector3(90, 0, 0));
			var hintsScale = buttons.hintsButton.gameObject.AddComponent<iPhoneXAutoScale>();
			Build.Set(hintsScale, "_scaleOnPortrait", true);
			// In portrait the hints button is drawn at 90 percent of its size.
			Build.Set(hintsScale, "_portraitScaleFactor", 0.9f);
			var hintsSize = buttons.hintsButton.kolvoText.gameObject.AddComponent<iPhoneXTextSize>();
			Build.Set(hintsSize, "_text", buttons.hintsButton.kolvoText);
			Build.Set(hintsSize, "repositionAtStart", true);
			// The hint count's text size in portrait is set to 50. Its margin, set below, is 10,
			// and both are applied when the scene starts.
			Build.Set(hintsSize, "_portIphoneX", 50f);
			var hintsMargins = buttons.hintsButton.kolvoText.gameObject.AddComponent<iPhoneXTMProMargins>();
			Build.Set(hintsMargins, "_text", buttons.hintsButton.kolvoText);
			Build.Set(hintsMargins, "repositionAtStart", true);
			Build.Set(hintsMargins, "_portIphoneX", 10f);
			// On a tablet the words sit lower.
			var wordsPlace = manager.wordsView.gameObject.AddComponent<UIRectPositionChanger>();
			Build.Set(wordsPlace, "_repositionAtStart", true);
			// The view's current place, (0, 600), is stored as the phone position. It is then
			// briefly moved to (0, 520) to store the tablet position, and put back at (0, 600).
			Places(wordsPlace, "_positionIphone", "_positionIpad", new Vector2(0, 520));
			// Both reposition events start empty, with no listeners attached here.
			wordsPlace.OnRepositionStart = new UnityEngine.Events.UnityEvent();
			wordsPlace.OnRepositionEnd = new UnityEngine.Events.UnityEvent();
			// These objects are the ones told to re-lay themselves when the device turns. The
			// popup manager is passed separately because its canvases are switched rather than
			// repositioned.
			Rotation(popups, manager.gameObject, manager.wordsView.gameObject, score.gameObject, pot.gameObject, canvas.gameObject,
				buttons.homebookButton, buttons.hintsButton.gameObject, buttons.hintsButton.kolvoText.gameObject);
		}

		/// <summary>A letter tile: its sprite and collider, the letter, shadows, fog, ice, the bomb timer and the wood corner.</summary>
		private static GameObject BonePrefab()
		{
			// The bone is built as a world-space prefab, using the non-UI form of Build.Prefab.
			var go = Build.Prefab("Bone");
			go.AddComponent<SpriteRenderer>().sprite = Build.Blank();
			go.AddComponent<BoxCollider2D>();
			var anim = go.AddComponent<Animator>();
			// When the Boom clip reaches 1 second it fires BangEnded. That event is what ends a
			// bone's explosion animation.
			anim.AddClipEvent("Boom", 1f, "BangEnded");
			var bc = go.AddComponent<BoneController>();
			// The bone, its shadow and its light box each get their own ChangeSpriteController.
			// Each has its own freshly made colour blanks, so the three are recoloured
			// independently.
			ColorSprites(go.AddComponent<ChangeSpriteController>());

			var shadow = BoneSprite("Shadow", go.transform);
			ColorSprites(shadow.gameObject.AddComponent<ChangeSpriteController>());
			bc.shadow = shadow.gameObject;
			var lightBox = BoneSprite("LightBox", go.transform);
			ColorSprites(lightBox.gameObject.AddComponent<ChangeSpriteController>());
			// The light box renderer starts disabled. The big shadow below starts the same way, so
			// neither shows until the bone's controller turns it on.
			lightBox.enabled = false;
			bc.lightBox = lightBox.gameObject;
			bc.bigShadow = BoneSprite("BigShadow", go.transform).gameObject;
			bc.bigShadow.GetComponent<SpriteRenderer>().enabled = false;
			bc.hotspot = Build.Object("Hotspot", go.transform);
			bc.hotspot.AddComponent<Animator>();
			bc.centerObject = Build.Object("Center", go.transform).transform;
			// The pyh particle object is created inside the bone but starts inactive. The
			// explosion effect, by contrast, is a separate prefab that removes itself after 1
			// second.
			bc.pyhParticle = Build.Object<ParticleSystem>("PyhParticle", go.transform).gameObject;
			bc.pyhParticle.SetActive(false);
			bc.explosionParticle = Effect("Explosion", false);
			Build.Set(bc, "_mainChar", Build.Tmp<TextMeshPro>("Letter", go.transform));
			bc.fogRenderer = BoneSprite("Fog", go.transform);
			// The fog starts at alpha 0, fully transparent white. Showing fog means raising that
			// alpha, with the regular or gem fog sprite.
			bc.fogRenderer.color = new Color(1, 1, 1, 0);
			bc.fogSpriteRegular = Build.Blank();
			bc.fogSpriteGem = Build.Blank();

			var ice = Build.Object<Animator>("Ice", go.transform);
			ice.gameObject.AddComponent<SpriteRenderer>().sprite = Build.Blank();
			// Ice, the bomb timer and the wood corner are children of every bone. The first two
			// start inactive, so a plain bone shows none of them until its controller enables
			// them.
			ice.gameObject.SetActive(false);
			bc.boneIce = ice.gameObject;

			var bomb = Build.Object<BombTimerController>("BombTimer", go.transform);
			bomb.gameObject.AddComponent<Animator>();
			Build.Set(bomb, "bgSprite", BoneSprite("BombBack", bomb.transform));
			var timerText = Build.Object<TextMesh>("Time", bomb.transform);
			timerText.gameObject.AddComponent<Animator>();
			Build.Set(bomb, "timerText", timerText);
			var onTimeEnd = new UnityEngine.Events.UnityEvent();
			// When the bomb timer runs out, its event calls BombBang on this same bone's
			// controller. Each bone prefab is wired to its own bomb.
			onTimeEnd.AddListener(bc.BombBang);
			Build.Set(bomb, "onTimeEnd", onTimeEnd);
			bomb.gameObject.SetActive(false);
			bc.bombTimerController = bomb;

			var corner = Build.Object<WoodCornerController>("WoodCorner", go.transform);
			corner.gameObject.AddComponent<Animator>();
			corner.woodCorner = BoneSprite("Corner", corner.transform).gameObject;
			// The corner number is drawn twice, as a shadow copy and a white copy. The shadow is
			// created first, so the white text is the later sibling.
			corner.numberShadow = Build.Object<TextMesh>("NumberShadow", corner.transform);
			corner.numberWhite = Build.Object<TextMesh>("Number", corner.transform);
			bc.woodCornerCtrl = corner;
			return go;
		}

		/// <summary>Blank art for the bone colours, named by colour so that show tells them.</summary>
		private static UnityEngine.Sprite[] ColorBlanks()
		{
			// Each call makes a new array of blanks, so every controller gets its own sprites. The
			// naming runs over indices 0 to 4. An index with no BoneColor member would be named by
			// its number, as enum ToString does.
			var sprites = Build.Blanks(kBoneColors);
			for (int i = 0; i < kBoneColors; i++) sprites[i].name = ((Constants.BoneColor)i).ToString();
			return sprites;
		}

		/// <summary>A sprite child that keeps its sorting order beside its bone's.</summary>
		private static SpriteRenderer BoneSprite(string name, Transform parent)
		{
			var sr = Build.Sprite(name, parent);
			// SortOrderMover is added to every child made through this method. Plain Build.Sprite
			// children do not get one.
			sr.gameObject.AddComponent<SortOrderMover>();
			return sr;
		}

		/// <summary>
		/// Fills one controller's colour tables. Two separate ColorBlanks arrays are used, for the
		/// normal and filled looks. Both char colour arrays are five default colours, all channels
		/// zero. There are no char objects, because the bone's letter is a separate TextMeshPro.
		/// </summary>
		private static void ColorSprites(ChangeSpriteController csc)
		{
			csc.colorSprites = ColorBlanks();
			csc.filledColorSprites = ColorBlanks();
			csc.charColors = new Color[kBoneColors];
			csc.filledCharColors = new Color[kBoneColors];
			csc.charObjects = new TextMeshPro[0];
		}

		/// <summary>A particle effect that removes itself once played.</summary>
		private static GameObject Effect(string name, bool ui)
		{
			var go = Build.Prefab(name, ui);
			go.AddComponent<ParticleSystem>();
			// Each effect destroys itself 1 second after it is spawned. Word particles, the
			// explosion and the flash all rely on this instead of being cleaned up by their
			// spawner.
			Build.Set(go.AddComponent<DestroyAfter>(), "timeToDestroy", 1f);
			return go;
		}

		/// <summary>The copy of a multi-letter bone's letter that flies to the frames.</summary>
		private static GameObject FlyingBonePrefab()
		{
			var go = Build.Prefab("FlyingBone");
			go.AddComponent<SpriteRenderer>().sprite = Build.Blank();
			go.AddComponent<Animator>();
			go.AddComponent<AudioSource>();
			ColorSprites(go.AddComponent<ChangeSpriteController>());
			var fbc = go.AddComponent<FlyingBoneController>();
			// The sh clip is an empty AudioClip that carries only a name.
			fbc.shSound = new AudioClip { name = "sh" };
			Build.Set(fbc, "_mainChar", Build.Tmp<TextMeshPro>("Letter", go.transform));
			return go;
		}

		/// <summary>
		/// The arrow prefab shown between bones. All four straight directions share one blank
		/// sprite, and all four diagonals share another.
		/// </summary>
		private static GameObject LightArrowPrefab()
		{
			var go = Build.Prefab("LightArrow");
			go.AddComponent<SpriteRenderer>();
			var la = go.AddComponent<LightArrowController>();
			la.leftSprite = la.rightSprite = la.upSprite = la.downSprite = Build.Blank();
			la.leftUpSprite = la.leftDownSprite = la.rightUpSprite = la.rightDownSprite = Build.Blank();
			return go;
		}

		/// <summary>
		/// Builds the two background halves, 5 units deep, above and below the centre at y 2.5 and
		/// -2.5. The cloud, twinkle and lights sit one unit nearer, at z 4. Every sprite set it is
		/// given holds three blanks.
		/// </summary>
		private static void Background()
		{
			var bg = Build.Object<BackgroundController>("Background");
			Build.Set(bg, "_upBGRenderer", Build.Sprite("UpBG", bg.transform, new Vector3(0, 2.5f, 5)));
			Build.Set(bg, "_downBGRenderer", Build.Sprite("DownBG", bg.transform, new Vector3(0, -2.5f, 5)));
			var cloud = Build.Sprite("Cloud", bg.transform, new Vector3(-1, 4, 4)).gameObject.AddComponent<ObjectMover>();
			cloud.direction = ObjectMover.MoveDirection.Horizontal;
			// The cloud drifts sideways at a speed of 0.2, swinging 0.5 units either way.
			cloud.xSpeed = 0.2f;
			cloud.xAmpl = 0.5f;
			var hiRes = Build.Blank();
			hiRes.name = "HiRes";
			// Find looks the child up by the name given to it above. Renaming UpBG in that call
			// would make Find return null and throw here.
			bg.transform.Find("UpBG").gameObject.AddComponent<ChangeSpriteByDevice>().newSprite = hiRes;
			Build.Sprite("Twinkle", bg.transform, new Vector3(1.5f, 3.5f, 4)).gameObject.AddComponent<SpriteRandomEnabler>();
			var lights = Build.Sprite("Lights", bg.transform, new Vector3(0, 0, 4));
			lights.gameObject.AddComponent<Animator>();
			lights.gameObject.AddComponent<BGLightsController>();
			foreach (var field in new[] { "_upBGSprites", "_downBGSprites", "_upBGDailySprites", "_downBGDailySprites" })
				Build.Set(bg, field, Build.Blanks(3));
		}

		/// <summary>The sprite font that TextField draws the score with, one sprite a character.</summary>
		private static void FontSprites()
		{
			var cash = Build.Object<SpritesCash>("SpritesCash");
			// The characters are mapped to sprites by position. For example, sprite 0 is named "0"
			// and sprite 10 is named "*", so there are 15 sprites in all.
			var chars = "0123456789*#+-/";
			var sprites = Build.Blanks(chars.Length);
			for (int i = 0; i < chars.Length; i++) sprites[i].name = chars[i].ToString();
			Build.Set(cash, "spritesFonts", sprites);
		}

		/// <summary>The frames of the floor's words: three lines in a container that slides in and out.</summary>
		private static WordsViewController WordsView(Transform canvas, MainGameManager manager)
		{
			// The view is 1000 by 420 at (0, 600). Its moving container is the same size and
			// starts centred on it.
			var view = Build.UI<WordsViewController>("WordsView", canvas, new Vector2(0, 600), new Vector2(1000, 420));
			var moving = Build.UI("MovingContainer", view.transform, Vector2.zero, new Vector2(1000, 420));
			Build.Set(view, "_movingContainer", moving.transform);
			var lines = new GameObject[3];
			for (int i = 0; i < lines.Length; i++)
			{
				// The three lines are 130 high, with their centres at y 140, 0 and -140. That
				// leaves 10 units between them and fills the 420-unit container.
				lines[i] = Build.UI("Line" + i, moving.transform, new Vector2(0, 140 - 140 * i), new Vector2(1000, 130));
				lines[i].AddComponent<HorizontalLayoutGroup>();
			}
			Build.Set(view, "_lineObjects", lines);
			var word = Build.Prefab("Word", true);
			word.AddComponent<HorizontalLayoutGroup>();
			word.AddComponent<WordFrameControllerVer1_1>();
			Build.Set(view, "_wordPrefab", word);
			Build.Set(view, "_framePrefab", FramePrefab());
			var particles = new GameObject[kBoneColors];
			// One word particle is made per bone colour, WordParticle0 to WordParticle4. Each is a
			// UI effect that removes itself after 1 second.
			for (int i = 0; i < particles.Length; i++) particles[i] = Effect("WordParticle" + i, true);
			Build.Set(view, "_particles", particles);
			Build.Set(view, "_mainGameManager", manager);
			Build.Set(view, "_timeToHide", 0.3f);
			Build.Set(view, "_timeToPauseHide", 0.3f);
			view.OnWordsShowAnimationEnded = new UnityEngine.Events.UnityEvent();
			// When the words finish showing, the view calls the manager's
			// OnWordsShowAnimationEnded handler.
			view.OnWordsShowAnimationEnded.AddListener(manager.OnWordsShowAnimationEnded);
			return view;
		}

		/// <summary>One letter's frame: the hint letter, the solved letter and the ice over it.</summary>
		private static GameObject FramePrefab()
		{
			var go = Build.Prefab("Frame", true);
			go.AddComponent<Image>().sprite = Build.Blank();
			go.AddComponent<Animator>();
			var frame = go.AddComponent<EmptyFrameControllerUIVer1_1>();
			// HintChar is created before Char, and both are handed to the colour controller in
			// that order. Recolouring touches both the hint letter and the solved letter.
			var hint = Build.Tmp<TextMeshProUGUI>("HintChar", go.transform);
			var regular = Build.Tmp<TextMeshProUGUI>("Char", go.transform);
			frame.hintCharObject = hint.gameObject;
			frame.regularCharObject = regular.gameObject;
			var csc = go.AddComponent<ChangeSpriteControllerUI>();
			csc.colorSprites = ColorBlanks();
			csc.filledColorSprites = ColorBlanks();
			csc.charColors = new Color[kBoneColors];
			csc.filledCharColors = new Color[kBoneColors];
			csc.charObjects = new Text[0];
			csc.charTMPObjects = new[] { hint, regular };
			var ice = Build.UI<Image>("Ice", go.transform);
			// The frame's ice image starts inactive. Its three sprites are held by the colour
			// controller, not by the frame.
			ice.gameObject.SetActive(false);
			Build.Set(csc, "_iceSprites", Build.Blanks(3));
			Build.Set(csc, "_iceImg", ice);
			return go;
		}

		/// <summary>
		/// Builds the screen-sized layer that score lightings fly across. Its size comes from
		/// Screen.width and Screen.height at the moment the scene is built.
		/// </summary>
		private static ScoreLightingsController ScoreLightings(Transform canvas)
		{
			var lightings = Build.UI<ScoreLightingsController>("ScoreLightings", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height));
			Build.Set(lightings, "parent", (RectTransform)lightings.transform);
			var template = Build.Prefab("ScoreLighting", true);
			template.AddComponent<Image>().sprite = Build.Blank();
			// Each lighting disables itself 2 seconds after it is shown. The pool works from this
			// template and may grow, since AutoResize is set.
			template.AddComponent<TimedDisable>().DisableTime = 2f;
			lightings.objectPool = lightings.gameObject.AddComponent<EZObjectPool>();
			lightings.objectPool.Template = template;
			lightings.objectPool.AutoResize = true;
			lightings.flyDistance = 300f;
			// Lightings fly 300 units, with a gap of 100.
			lightings.flyDistanceGap = 100f;
			return lightings;
		}

		/// <summary>The bar that shows the selected letters, in portrait or beside the field in landscape.</summary>
		private static CharsStackViewController CharsStack(Transform canvas, RectTransform canvasRt)
		{
			// The stack's bar sits at (0, 300) in a 600 by 120 rect.
			var stack = Build.UI<CharsStackViewController>("CharsStack", canvas, new Vector2(0, 300), new Vector2(600, 120));
			foreach (var back in new[] { "_landscapeBackLeft", "_landscapeBackRight", "_portraitLeftBack", "_portraitRightBack" })
			{
				// Each child is named from its field with the leading underscore removed. For
				// example, "_portraitLeftBack" becomes "portraitLeftBack".
				var img = Build.UI<Image>(back.TrimStart('_'), stack.transform);
				img.sprite = Build.Blank();
				img.gameObject.SetActive(false);
				Build.Set(stack, back, (RectTransform)img.transform);
			}
			foreach (var text in new[] { "_portraitTextObject", "_landscapeLeftTextObject", "_landscapeRightTextObject" })
			{
				// The text names also drop "Object". For example, "_landscapeLeftTextObject"
				// becomes "landscapeLeftText".
				var tmp = Build.Tmp<TextMeshProUGUI>(text.TrimStart('_').Replace("Object", ""), stack.transform);
				tmp.gameObject.SetActive(false);
				Build.Set(stack, text, tmp);
			}
			Build.Set(stack, "_mainCanvas", canvasRt);
			// All three position fields record the stack's current place, (0, 300). Unlike Places,
			// the stack is not moved between the saves.
			Build.Positions(stack, "_landscapeLeftPosition", "_landscapeRightPosition", "_portraitPosition");
			return stack;
		}

		/// <summary>
		/// The hint button sits at (420, -850) and calls HintButtonPressed on the manager. The
		/// image it swaps between four state sprites is the button's own Image.
		/// </summary>
		private static HintsButtonManagerUI HintButton(Transform canvas, MainGameManager manager)
		{
			var button = Build.Button("HintButton", canvas, manager.HintButtonPressed, new Vector2(420, -850));
			var hints = button.gameObject.AddComponent<HintsButtonManagerUI>();
			hints.kolvoText = Build.Tmp<TextMeshProUGUI>("HintsNumber", button.transform);
			hints.sprToChange = button.GetComponent<Image>();
			hints.particleToShow = Build.Object<ParticleSystem>("HintEffect", button.transform);
			hints.plusSign = Build.UI("Plus", button.transform);
			hints.stateSprites = Build.Blanks(4);
			return hints;
		}

		private static PotButtonController PotButton(Transform canvas, RectTransform canvasRt, MainSceneButtonsManager buttons)
		{
			// The button is made without a handler, because the controller that handles it is
			// added to the button itself afterwards.
			var button = Build.Button("PotButton", canvas, null, new Vector2(-420, -650));
			var pot = button.gameObject.AddComponent<PotButtonController>();
			button.onClick.AddListener(pot.PotButtonPressed);
			Build.Set(pot, "_spineAnim", Build.UI<SkeletonGraphic>("PotAnimation", button.transform));
			Build.Set(pot, "_kolvoText", Build.Tmp<TextMeshProUGUI>("LeavesNumber", button.transform));
			Build.Set(pot, "_hintsButtonSpr", buttons.hintsButton.transform);
			// Both hint-button fields get the same transform.
			Build.Set(pot, "_hintsButtonContainer", buttons.hintsButton.transform);
			var potion = Build.Prefab("Potion", true);
			potion.AddComponent<Image>().sprite = Build.Blank();
			potion.AddComponent<Animator>();
			// A potion's removal timer does not start on its own when the potion is created.
			potion.AddComponent<RemoveObject>().startTimerFromStart = false;
			Build.Set(pot, "_potionPrefab", potion);
			Build.Set(pot, "_btnManager", buttons);
			// The pot moves from (-420, -650) in portrait to (-700, -300) in landscape.
			RotationChanger<UIRectRotationChangerButton>(button.gameObject, canvasRt, new Vector2(-700, -300));
			return pot;
		}

		/// <summary>
		/// Builds the leaf prefab that the manager spawns. It has a sprite renderer and a set of
		/// three sprites.
		/// </summary>
		private static GameObject LeafPrefab()
		{
			var go = Build.Prefab("Leaf");
			var leaf = go.AddComponent<LeafController>();
			Build.Set(leaf, "_sr", go.AddComponent<SpriteRenderer>());
			Build.Set(leaf, "_sprites", Build.Blanks(3));
			return go;
		}

		/// <summary>A rect that takes its portrait place, or in landscape its place beside the field.</summary>
		private static T RotationChanger<T>(GameObject go, RectTransform canvasRt, Vector2 landscapePlace) where T : UIRectRotationChanger
		{
			// The changer is added to the object it repositions and is measured against the main
			// canvas rect.
			var changer = go.AddComponent<T>();
			changer.mainCanvas = canvasRt;
			// The score hides while the device turns, so the changer checks the canvas itself.
			Build.Set(changer, "startAutoCheckAtStart", true);
			// With auto-check on from the start, the changer polls the canvas every 0.1 seconds.
			Build.Set(changer, "checkPeriod", 0.1f);
			Places(changer, "portraitPosition", "landscapePosition", landscapePlace);
			return changer;
		}

		/// <summary>Saves the rect's place in one field and, moved to the other place, in the other, as the inspector would.</summary>
		private static void Places(Component target, string field, string otherField, Vector2 otherPlace)
		{
			// The target must sit on a UI object. A plain Transform here makes the cast throw.
			var rt = (RectTransform)target.transform;
			var place = rt.anchoredPosition;
			Build.Positions(target, field);
			rt.anchoredPosition = otherPlace;
			Build.Positions(target, otherField);
			// Putting the first place back means the object starts in the place stored in the
			// first field.
			rt.anchoredPosition = place;
		}

		/// <summary>The panel that tells how to restart a level that can't be solved, with its two example words.</summary>
		private static GameObject BlackRestartPanel(Transform canvas, MainGameManager manager)
		{
			var panel = Build.UI<BlackRestartPanelController>("BlackRestartPanel", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height));
			// The restart text starts empty at (0, 300). Its content comes from the
			// Popups/RestartText localisation key.
			var text = Build.Tmp<TextMeshProUGUI>("RestartText", panel.transform, "", new Vector2(0, 300));
			Build.Set(panel, "_text2LocalizationParamsManager", Build.Localized(text, "Popups/RestartText"));
			foreach (var word in new[] { "_charsLeftWord1", "_charsLeftWord2", "_charsRightWord1", "_charsRightWord2" })
			{
				var chars = new TextMeshProUGUI[4];
				// Each of the four example words gets four letter slots, named like
				// charsLeftWord1_0, so the panel holds 16 letter texts in all.
				for (int i = 0; i < chars.Length; i++) chars[i] = Build.Tmp<TextMeshProUGUI>(word.TrimStart('_') + "_" + i, panel.transform);
				Build.Set(panel, word, chars);
			}
			// The panel's button calls the same RestartLevel handler as the restart button.
			Build.Button("BlackRestartButton", panel.transform, manager.RestartLevel, new Vector2(0, -500));
			panel.gameObject.SetActive(false);
			return panel.gameObject;
		}

		/// <summary>The win screen: the cheer word, the level count of the pack and the next level button.</summary>
		private static GameObject WinScreen(Transform canvas, MainGameManager manager)
		{
			var screen = Build.UI("WinLevelScreen", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height));
			var win = screen.AddComponent<WinSceneButtonsManager>();
			win.mainGameManager = manager;
			win.royallyObject = Build.Object("CheerWord", screen.transform);
			win.royallyObject.AddComponent<TextMesh>();
			var cheer = win.royallyObject.AddComponent<WinScreenCheerWordController>();
			cheer.leftBullet = Build.Object("LeftBullet", win.royallyObject.transform).transform;
			cheer.rightBullet = Build.Object("RightBullet", win.royallyObject.transform).transform;
			win.textLevelsInPack = Build.Object<TextMesh>("LevelsInPack", screen.transform);
			var flashes = Flashes(screen.transform);
			Build.Set(win, "_levelPackFlashes", flashes);
			var panel = Build.Object<ObjectAppear>("WinPanel", screen.transform);
			panel.normPosInPortrait = new Vector2(0.5f, 0.6f);
			// The win panel uses the same normalised place, (0.5, 0.6), in both portrait and
			// landscape.
			panel.normPosInLanscape = new Vector2(0.5f, 0.6f);
			panel.whatToEnable = new MonoBehaviour[0];
			panel.onAppearEnd = new UnityEngine.Events.UnityEvent();
			// The flashes are built inactive. This listener turns them on only when the win panel
			// finishes appearing, so they follow the panel rather than showing with the screen.
			panel.onAppearEnd.AddListener(() => flashes.SetActive(true));
			win._objectsToAppear = new[] { panel };
			Build.Button("NextLevelButton", screen.transform, win.NextLevelButtonPressed, new Vector2(0, -600));
			screen.SetActive(false);
			return screen;
		}

		/// <summary>A popup's animator: it raises JustAppeared as it comes in and DisappearAnimationComplete once its Disappear clip ends.</summary>
		private static void PopupAnimator(GameObject popup)
		{
			var anim = popup.AddComponent<Animator>();
			// Events are added at 0.3 seconds into both the entry clip and the Disappear clip.
			anim.AddClipEvent(Animator.Entry, 0.3f, "JustAppeared");
			anim.AddClipEvent("Disappear", 0.3f, "DisappearAnimationComplete");
		}

		/// <summary>The pot popup: leaves gathered, Yes turns them into hints, two info pages with arrows, close and the inbox.</summary>
		private static GameObject PotPopupPrefab()
		{
			var go = Build.Prefab("PotPopup", true);
			PopupAnimator(go);
			var pot = go.AddComponent<PotPopupController>();
			pot.popupType = PopupManager.PopupType.Pot;
			var yes = Build.Button("PotYesButton", go.transform, pot.YesPressed, new Vector2(0, -300));
			// The OK label is a child of the button, so the mover can shift it 5 units down as the
			// button is pressed.
			var yesText = Build.Text("PotYesText", yes.transform, "OK");
			var mover = yes.gameObject.AddComponent<ButtonObjectsMover>();
			mover.objectsToMove = new[] { yesText.gameObject };
			mover.offset = new Vector2(0, -5);
			Build.Set(pot, "_yesButton", yes);
			Build.Set(pot, "_yesButtonText", yesText);
			Build.Set(pot, "_yesButtonTextMover", mover);
			Build.Button("PotCloseButton", go.transform, pot.ClosePressed, new Vector2(350, 450));
			Build.Button("SwapButton", go.transform, pot.SwapButtonPressed, new Vector2(0, -450));
			Build.Set(pot, "_numberText", Build.Tmp<TextMeshProUGUI>("PotLeaves", go.transform, "", new Vector2(0, 100)));
			// The ready and filling texts share the place (0, 200), as do the two pages at (0,
			// 300). Only one of each pair is meant to show at a time.
			Build.Set(pot, "_bonusReadyText", Build.Text("BonusReady", go.transform, "BONUS READY", new Vector2(0, 200)).gameObject);
			Build.Set(pot, "_bonusFilledText", Build.Text("BonusFilling", go.transform, "FILL THE POT", new Vector2(0, 200)).gameObject);
			// The left and right arrows sit at x -400 and x 400 and turn the popup's pages.
			Build.Set(pot, "_leftButtonController", PageButton("PotLeftButton", go.transform, pot.LeftButtonPressed, new Vector2(-400, 0)));
			Build.Set(pot, "_rightButtonController", PageButton("PotRightButton", go.transform, pot.RightButtonPressed, new Vector2(400, 0)));
			Build.Set(pot, "_disk", Build.UI<Image>("PotDisk", go.transform).gameObject);
			Build.Set(pot, "_page1", Build.Text("PotPage1", go.transform, "EXTRA WORDS FILL THE POT WITH LEAVES", new Vector2(0, 300)).gameObject);
			Build.Set(pot, "_page2", Build.Text("PotPage2", go.transform, "A FULL POT GIVES A HINT", new Vector2(0, 300)).gameObject);
			return go;
		}

		/// <summary>A popup's page arrow with the mark that shows while it can be pressed.</summary>
		private static LeftRightButtonUIController PageButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, Vector2 position)
		{
			var button = Build.Button(name, parent, onClick, position);
			var arrow = button.gameObject.AddComponent<LeftRightButtonUIController>();
			Build.Set(arrow, "_button", button);
			// The mark is a child image of the arrow button, kept by the arrow controller beside
			// the button itself.
			Build.Set(arrow, "_buttonMark", Build.UI<Image>("Mark", button.transform).gameObject);
			return arrow;
		}

		/// <summary>The pack's ten zippers, coloured up to the level just won, with the flash on the last.</summary>
		private static GameObject Flashes(Transform parent)
		{
			var flashes = Build.Object<LevelPackFlashesController>("LevelPackFlashes", parent);
			// There are exactly ten zippers, Zipper0 to Zipper9, all sharing the one coloured
			// sprite.
			flashes.zippers = new GameObject[10];
			for (int i = 0; i < flashes.zippers.Length; i++) flashes.zippers[i] = Build.Sprite("Zipper" + i, flashes.transform).gameObject;
			flashes.coloredSprite = Build.Blank();
			flashes.flashParticle = Effect("Flash", false);
			Build.Set(flashes, "selfAnim", flashes.gameObject.AddComponent<Animator>());
			// The Mage animator is a child of the flashes object, while selfAnim sits on the
			// flashes object itself.
			Build.Set(flashes, "mageAnim", Build.Object<Animator>("Mage", flashes.transform));
			flashes.gameObject.SetActive(false);
			return flashes.gameObject;
		}

		/// <summary>The screen of a pack unlocked by its keyword: the scroll with the next pack's logo and name.</summary>
		private static GameObject UnlockScreen(Transform canvas, MainGameManager manager)
		{
			var screen = Build.UI("UnlockLevelScreen", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height));
			var scroll = Build.UI<ScrollAnimator>("Scroll", screen.transform);
			scroll.packLogo = Build.UI<Image>("PackLogo", scroll.transform, new Vector2(0, 200));
			scroll.packName = Build.Tmp<TextMeshProUGUI>("PackName", scroll.transform);
			// The OK button hides the screen through the manager. The screen starts inactive, like
			// the others.
			Build.Button("UnlockOkButton", screen.transform, manager.HideUnlockLevelScreen, new Vector2(0, -500));
			screen.SetActive(false);
			return screen;
		}

		/// <summary>The shop: four hint packs and the big one with their prices, discounts and timers, restore, VIP and back.</summary>
		private static GameObject ShopPrefab()
		{
			var go = Build.Prefab("Shop", true);
			((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			go.AddComponent<Animator>();
			var shop = go.AddComponent<ShopCanvasController>();
			shop.bottlesText = Build.Text("ShopHints", go.transform, "", new Vector2(0, 800));
			shop.sprToScale = shop.bottlesText.gameObject;
			var table = Build.UI<VerticalLayoutGroup>("ShopTable", go.transform);
			Build.Set(shop, "_tableLayoutGroup", table);
			shop.regularElementControllers = new ShopTableElementController[4];
			shop.regularElementButtons = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// The four packs are placed at y 500, 250, 0 and -250, inside a vertical layout
				// group.
				var element = Build.UI<ShopTableElementController>("ShopPack" + i, table.transform, new Vector2(0, 500 - 250 * i));
				element.hintsNumberText = Build.Text("Hints", element.transform, "");
				element.hintsText = Build.Text("HintsWord", element.transform, "");
				element.commentText = Build.Text("Comment", element.transform, "");
				element.discountText = Build.Text("Discount", element.transform, "");
				element.centerElement = Build.UI("Center", element.transform);
				element.specialOfferBlock = Build.UI("SpecialOffer", element.transform);
				element.specialOfferHintsNumberText = Build.Text("Plus", element.specialOfferBlock.transform, "");
				// The timer text is nested as SpecialOffer, then TimerBlock, then TimerHolder,
				// then Timer. The whole offer block starts inactive.
				var timerHolder = Build.UI("TimerHolder", Build.UI("TimerBlock", element.specialOfferBlock.transform).transform);
				element.specialOfferTimerText = Build.Text("Timer", timerHolder.transform, "");
				element.specialOfferBlock.SetActive(false);
				element.TimerZero = new UnityEngine.Events.UnityEvent();
				// When any element's offer timer reaches zero, the shop's TimerFinishedOnElement
				// is called.
				element.TimerZero.AddListener(shop.TimerFinishedOnElement);
				var buy = Build.Button("BuyPack" + i, element.transform, null);
				// Each buy button passes its own index, 0 to 3, to BuyHintsPressed. The big pack
				// below passes 4.
				Build.OnClick(buy, shop, "BuyHintsPressed", i);
				element.priceText = Build.Text("Price", buy.transform, "");
				shop.regularElementControllers[i] = element;
				shop.regularElementButtons[i] = buy.gameObject;
			}
			var big = Build.Button("BuyBigPack", go.transform, null, new Vector2(0, -550));
			Build.OnClick(big, shop, "BuyHintsPressed", 4);
			Build.Set(shop, "_hintsOnFlag", Build.Text("BigHints", big.transform, ""));
			Build.Set(shop, "_bigInappPrice", Build.Text("BigPrice", big.transform, ""));
			Build.Set(shop, "_bigInappDiscount", Build.Text("BigDiscount", big.transform, ""));
			// The big pack's spins label is localised with the Popups/ShopBigSpins key.
			Build.Set(shop, "_spinsBigInappLoc", Build.Localized(Build.Text("BigSpins", big.transform, ""), "Popups/ShopBigSpins"));
			shop.restoreButton = Build.Button("RestoreButton", go.transform, shop.RestorePurchasesPressed, new Vector2(-350, -800)).gameObject;
			shop.nowFreeBlock = Build.UI("NowFree", go.transform);
			shop.purchaseRemovesAds = Build.Text("RemovesAds", go.transform, "A purchase removes the ads", new Vector2(0, -700)).gameObject;
			Build.Set(shop, "_vipButton", Build.Button("VipButton", go.transform, shop.VIPButtonPressed, new Vector2(350, -800)).transform);
			Build.Set(shop, "_backButton", Build.Button("ShopBackButton", go.transform, shop.BackButtonPressed, new Vector2(-450, 850)).transform);
			Build.Set(shop, "_linesToDisableInLandscape", new GameObject[0]);
			Build.Set(shop, "_roulettePicAnimator", Build.UI<Animator>("RoulettePic", go.transform));
			foreach (var flying in new[] { "_potionPrefab", "_chipPrefab" })
			{
				// The prefab names drop the underscore, giving potionPrefab and chipPrefab. Like
				// the pot's potion, they do not start their removal timer on their own.
				var prefab = Build.Prefab(flying.TrimStart('_'), true);
				prefab.AddComponent<Image>().sprite = Build.Blank();
				prefab.AddComponent<Animator>();
				prefab.AddComponent<RemoveObject>().startTimerFromStart = false;
				Build.Set(shop, flying, prefab);
			}
			return go;
		}

		/// <summary>The scene's rotation manager: it fits the camera to the screen's aspect, switches the portrait and
		/// landscape canvases and tells the objects that re-lay themselves.</summary>
		private static void Rotation(PopupManager popups, params GameObject[] targets)
		{
			var rotation = Build.Object<RotationManager>("RotationManager");
			// The rotation manager's reference image is a blank of 1125 by 1000. The game
			// manager's reference image is a separate plain blank.
			rotation.referenceBackgroundImage = Build.Blank(1125, 1000);
			rotation.repositionTargets = targets;
			// This string is the message name the listed targets are told with when the layout
			// changes.
			rotation.repositionMessage = "RepositionNow";
			rotation.onRotateNow = new UnityEngine.Events.UnityEvent();
			rotation.portraitCanvas = popups.portraitCanvas.gameObject;
			rotation.landscapeCanvas = popups.landscapeCanvas.gameObject;
			// The portrait and landscape popup canvases each get both a CanvasScaler and an
			// AspectCanvasScaler.
			foreach (var half in new[] { popups.portraitCanvas, popups.landscapeCanvas })
			{
				half.gameObject.AddComponent<CanvasScaler>();
				half.gameObject.AddComponent<AspectCanvasScaler>();
			}
		}
	}
}
