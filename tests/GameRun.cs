// Drives the game the way the start program does: a fresh save folder, a fixed seed, the commands.
using System;
using System.IO;
using Start;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class GameRun : IDisposable
	{
		public readonly string SaveDir;
		private readonly Player _player = new Player(TextWriter.Null);

		public GameRun(string saveDir = null)
		{
			SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
			Environment.SetEnvironmentVariable("GAME_SEED", "7");
			_player.Boot();
		}

		public GameRun Do(params string[] commands)
		{
			foreach (var c in commands) _player.Do(c);
			return this;
		}

		public string Show() { return _player.Show(); }

		/// <summary>Once the game has started: a player who has passed the tutorial (its bag step too) and opened the packs up to
		/// this one, and plays it.</summary>
		public StatePersister PastTutorial(int pack)
		{
			Do("wait 3");
			var sp = Toolbox.Instance.statePersister;
			for (int level = 0; level < 10; level++) sp.SetLevelAsPassed(0, level);
			while (sp.LastOpenedLevelPack < pack) sp.UnlockNewLevelPack();
			sp.TutorialBagPassed = true;
			sp.CurrentLevelPack = pack;
			return sp;
		}

		/// <summary>A private field of a script, as the inspector's debug view reads it.</summary>
		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
		}

		/// <summary>The names of the bones that spell the level's word number i, in order.</summary>
		public static string[] BonesOfWord(int i)
		{
			var manager = UnityEngine.Object.FindObjectOfType<MainGameManager>();
			var positions = Field<System.Collections.Generic.List<System.Collections.Generic.List<SerializableVector3>>>(manager, "_positionsOnThisLevel")[i];
			var bones = UnityEngine.Object.FindObjectsOfType<BoneController>();
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(positions, p =>
				System.Linq.Enumerable.First(bones, b => b.gameFieldCoords == (UnityEngine.Vector3)p).name));
		}

		public void Dispose() { _player.Quit(); }
	}
}
