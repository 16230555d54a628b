// Stand-in for the Unity player: a console program that runs the game on the engine stand-in.
// Typed lines stand in for the device; log lines and device calls go to standard output.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		private const string HELP =
			"commands: tap X Y | down X Y | move X Y | up X Y | press NAME | key KEY | wait N | pause | resume | quit";

		public static int Main(string[] args)
		{
			Host.EchoLog = true;
			Boot.Start(args.Length > 0 ? args[0] : "player-save");
			Screens.Report();
			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (!Run(line.Trim())) break;
			}
			Host.Pause(true);
			Console.WriteLine("Player: quit");
			return 0;
		}

		/// <summary>One typed line; false when it asks to quit.</summary>
		public static bool Run(string line)
		{
			if (line.Length == 0 || line.StartsWith("#")) return true;
			Console.WriteLine("> " + line);
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "tap": Host.PointerDown(Point(w)); Step(1); Host.PointerUp(Point(w)); Step(1); break;
				case "down": Host.PointerDown(Point(w)); Step(1); break;
				case "move": Host.PointerMove(Point(w)); Step(1); break;
				case "up": Host.PointerUp(Point(w)); Step(1); break;
				case "press":
					if (!Host.PressButton(w[1])) Console.WriteLine("Player: nothing to press named " + w[1]);
					Step(1);
					break;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
					Host.KeyDown(key); Step(1); Host.KeyUp(key); Step(1);
					break;
				case "wait": Step(int.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "pause": Host.Pause(true); Step(1); break;
				case "resume": Host.Pause(false); Step(1); break;
				case "quit": return false;
				default: Console.WriteLine(HELP); break;
			}
			return true;
		}

		/// <summary>Runs frames, reporting the screens that appear and go.</summary>
		private static void Step(int frames)
		{
			for (int i = 0; i < frames && !Host.QuitRequested; i++)
			{
				Host.Step();
				Screens.Report();
			}
		}

		private static Vector2 Point(string[] w)
		{
			return new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
		}
	}
}
