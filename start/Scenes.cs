// The scenes, built in code as Unity's scene files would hold them: the objects the scripts look
// up, their serialized fields, button handlers and the events the Animator clips raise.
using HM.TimeManagerSingleton;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public static partial class Scenes
	{
		public static void Register()
		{
			EngineHost.RegisterScene(Player.FirstScene, LoaderScene);
			EngineHost.RegisterScene(SceneSwitcher.kStartScene, StartScene);
			EngineHost.RegisterScene(SceneSwitcher.kLevelsScene, LevelsScene);
			EngineHost.RegisterScene(SceneSwitcher.kMainScene, MainScene);
		}

		/// <summary>The loader: NextSceneLoader loads StartScene while the progress element animates.</summary>
		private static void LoaderScene()
		{
			Build.Camera();
			var canvas = Build.Canvas("LoaderCanvas");
			var progressGo = Build.UI("ProgressElement", canvas.transform);
			var animator = progressGo.AddComponent<Animator>();
			animator.AddClipEvent("End", 0.5f, "AnimationComplete");
			var progress = progressGo.AddComponent<ProgressElementController>();

			var loader = Build.Object<NextSceneLoader>("SceneLoader");
			loader.sceneToLoad = SceneSwitcher.kStartScene;
			loader.framerate60 = true;
			loader.progressElement = progress;
			progress.animationComplete.AddListener(loader.ActivateScene);
		}

		/// <summary>The start screen, and the managers that live on through every scene.</summary>
		private static void StartScene()
		{
			var switcher = Managers();

			Build.Camera();
			var canvas = Build.Canvas("StartCanvas");
			Build.Text("Title", canvas.transform, "WORDS", new Vector2(0, 400));
			Build.Button("PlayButton", canvas.transform, switcher.PlayPressed, new Vector2(0, -200));
			var version = Build.Text("VersionText", canvas.transform, "v. VERSION", new Vector2(0, -850));
			var changer = version.gameObject.AddComponent<VersionChanger>();
			Build.Set(changer, "_textToModify", version);
			Build.Set(changer, "_strToSearchAndReplace", "VERSION");
		}

		/// <summary>Toolbox with the managers found on it, and the managers that register themselves.</summary>
		private static SceneSwitcher Managers()
		{
			var toolbox = Build.Object<Toolbox>("Toolbox");
			var switcher = toolbox.gameObject.AddComponent<SceneSwitcher>();
			var curtainCanvas = Build.Canvas("CurtainCanvas");
			curtainCanvas.transform.SetParent(toolbox.transform, true);
			curtainCanvas.sortingOrder = 100;
			switcher.leavesCurtain = Build.UI<Image>("LeavesCurtain", curtainCanvas.transform, Vector2.zero, new Vector2(Screen.width, Screen.height)).gameObject;
			switcher.leavesCurtain.SetActive(false);
			toolbox.gameObject.AddComponent<LevelsDBManager>();
			toolbox.gameObject.AddComponent<TutorialManager>();
			var parse = toolbox.gameObject.AddComponent<ParseManager>();
			toolbox.gameObject.AddComponent<InAppManager>();
			toolbox.gameObject.AddComponent<MissionsManager>();

			Build.Object<TimeManager>("TimeManager");
			Build.Object<WordsDBManager>("WordsDBManager");
			Build.Assets<InAudioNode>(Build.Object<SoundManagerController>("SoundManager"));
			Build.Assets<InMusicGroup>(Object.FindObjectOfType<SoundManagerController>());
			Build.Object<PopupManager>("PopupManager");
			Build.Object<FacebookManager>("FacebookManager").parseManager = parse;
			Build.Object<SpecialOfferManager>("SpecialOfferManager");
			return switcher;
		}

		private static void LevelsScene()
		{
			Build.Camera();
			Build.Canvas("LevelsCanvas");
		}

		private static void MainScene()
		{
			Build.Camera();
			Build.Canvas("MainCanvas");
		}
	}
}
