// Stand-in for the Unity player: a console program that runs the game on the engine stand-in.
// Typed lines stand in for the device; log lines, device calls and what is shown go to standard
// output. Arguments: the save folder, then the device language (a SystemLanguage name).
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		private const string HELP =
			"commands: tap X Y | down X Y | move X Y | up X Y | stroke X1 Y1 X2 Y2 | press NAME [N] | look | key KEY | wait N | pause | resume | quit";

		public static int Main(string[] args)
		{
			Host.EchoLog = true;
			SystemLanguage language = args.Length > 1 ? (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[1], true) : SystemLanguage.Japanese;
			Boot.Start(args.Length > 0 ? args[0] : "player-save", language);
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
				case "stroke": Stroke(Point(w), Point(w, 3)); break;
				case "press":
					int index = w.Length > 2 ? int.Parse(w[2], CultureInfo.InvariantCulture) : 0;
					if (!Host.PressButton(w[1], index)) Console.WriteLine("Player: nothing to press named " + string.Join(" ", w, 1, w.Length - 1));
					Step(1);
					break;
				case "look": Screens.Look(); break;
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

		private const int STROKE_STEPS = 6;

		/// <summary>A stroke on the screen: down, six moves along the line and up, a frame each.</summary>
		public static void Stroke(Vector2 from, Vector2 to)
		{
			Host.PointerDown(from); Step(1);
			for (int i = 1; i <= STROKE_STEPS; i++) { Host.PointerMove(Vector2.Lerp(from, to, (float)i / STROKE_STEPS)); Step(1); }
			Host.PointerUp(to); Step(1);
		}

		private static Vector2 Point(string[] w, int at = 1)
		{
			return new Vector2(float.Parse(w[at], CultureInfo.InvariantCulture), float.Parse(w[at + 1], CultureInfo.InvariantCulture));
		}
	}
}
