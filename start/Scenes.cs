// The scenes, built in code as Unity's scene files would hold them: the objects the scripts look
// up, their serialized fields, button handlers and the events the Animator clips raise.
using UnityEngine;

namespace Start
{
	public static partial class Scenes
	{
		public static void Register()
		{
			EngineHost.RegisterScene(Player.FirstScene, LoaderScene);
			EngineHost.RegisterScene("StartScene", StartScene);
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
			loader.sceneToLoad = "StartScene";
			loader.framerate60 = true;
			loader.progressElement = progress;
			progress.animationComplete.AddListener(loader.ActivateScene);
		}

		private static void StartScene()
		{
			Build.Camera();
			Build.Canvas("StartCanvas");
		}
	}
}
