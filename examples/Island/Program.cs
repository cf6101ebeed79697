// The example host: starts the game and reads commands from stdin, one a line:
// wait SECONDS, click TEXT, tap NAME, drag DX DY, scroll AMOUNT, screen, quit (also at end of input).
// Frames of a wait take real time, as the entities' timers count real seconds.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

IslandScene.Start(args.Length > 0 ? args[0] : "island.prefs");
string line;
while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
{
	string[] words = line.Trim().Split(' ', 2);
	string rest = words.Length > 1 ? words[1].Trim() : "";
	float Number(int index) { return float.Parse(rest.Split(' ')[index], CultureInfo.InvariantCulture); }
	switch (words[0])
	{
		case "": break;
		case "wait":
			for (float t = 0; t < Number(0); t += 0.1f)
			{
				Engine.Step(0.1f);
				Thread.Sleep(100);
			}
			break;
		case "click": if (!Engine.Click(rest)) System.Console.WriteLine("no button " + rest); break;
		case "tap": if (!IslandScene.Tap(rest)) System.Console.WriteLine("no object " + rest); break;
		case "drag": IslandScene.Drag(Number(0), Number(1)); break;
		case "scroll": IslandScene.Scroll(Number(0)); break;
		case "screen": System.Console.WriteLine(Engine.Screen()); break;
		default: System.Console.WriteLine("unknown command " + words[0]); break;
	}
}
Engine.Quit();
