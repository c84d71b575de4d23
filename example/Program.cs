using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Dart.GameApp.Example
{
	/// <summary>
	/// Starts the game as the Unity player would, runs it in real time and reads commands from standard input:
	/// click NAME [N], toggle NAME on|off, drag X1 Y1 X2 Y2 (world units), key escape, wait SECONDS, show, quit.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			BlockingCollection<string> lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();

			MainScene.Build();
			Player player = new Player(true);
			player.Frame();

			while (!FrameDriver.QuitRequested)
			{
				if (lines.TryTake(out string line))
				{
					Console.WriteLine("> " + line);
					if (!player.Run(line)) break;
				}
				else if (lines.IsCompleted) break;
				else player.Frame();
			}
			Application.Quit();
		}
	}
}
