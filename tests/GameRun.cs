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

		public void Dispose() { _player.Quit(); }
	}
}
