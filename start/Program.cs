// The start program: plays Unity's part. It boots the loader scene, then reads commands from
// standard input, one a line, and runs frames between them.
using System;

namespace Start
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var player = new Player(Console.Out);
			player.Boot();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!player.Do(line)) break;
			}
			player.Quit();
			return 0;
		}
	}
}
