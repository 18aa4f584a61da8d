using System;
using System.IO;

/// <summary>
/// Usage: Host [--scene NAME] [--speed N] [--frames N] [SCRIPT]
/// Starts the game at NAME (default "_Start_"), runs the script's lines (a file, or "-" for
/// standard input) and then frames until the app quits or N frames (default 600) have run.
/// --speed runs the frames N times faster than real time.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "_Start_", script = null;
		double speed = 1;
		int frames = 600;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--scene": scene = args[++i]; break;
				case "--speed": speed = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
				case "--frames": frames = int.Parse(args[++i]); break;
				default: script = args[i]; break;
			}
		}
		var runner = new Runner(Console.Out, speed);
		runner.Launch(scene);
		if (script != null)
		{
			TextReader reader = script == "-" ? Console.In : new StreamReader(script);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (!runner.Run(line))
				{
					bool quit = UnityEngine.PlayerLoop.QuitRequested;
					UnityEngine.PlayerLoop.Reset();
					return quit ? 0 : 1;
				}
			}
		}
		for (int i = 0; i < frames; i++)
		{
			if (!runner.Frame()) { break; }
		}
		// The app closes: every object is destroyed, as Unity does on quit.
		UnityEngine.PlayerLoop.Reset();
		return 0;
	}
}
