using System;
using UnityEngine;

// Starts the game as Unity would on a phone: the loading scene, then the game scene, frame by frame.
// Options: --lite --korea --android --tablet (the scene settings), --prefs FILE (where PlayerPrefs
// are kept), --seed N (the random seed). Then it reads one command a line from standard input:
//   tap X Y | hold X Y [X Y ...] N | drag X1 Y1 X2 Y2 | key NAME | wait N | screen
// X, Y in the 480 x 320 screen from the top-left.
public static class Program
{
	public static int Main(string[] args)
	{
		HostOptions options = new HostOptions();
		for(int i=0;i<args.Length;i++) {
			if(args[i] == "--lite")
				options.lite = true;
			else if(args[i] == "--korea")
				options.korea = true;
			else if(args[i] == "--android")
				options.android = true;
			else if(args[i] == "--tablet")
				options.tablet = true;
			else if(args[i] == "--prefs" && i + 1 < args.Length)
				Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", args[++i]);
			else if(args[i] == "--seed" && i + 1 < args.Length)
				UnityEngine.Random.seed = int.Parse(args[++i]);
			else {
				Console.Error.WriteLine("usage: dotnet run --project example [--lite] [--korea] [--android] [--tablet] [--prefs FILE] [--seed N]");
				return 2;
			}
		}
		EngineHost.Output = Console.WriteLine;
		GameHost.Start(options);
		GameHost.PrintScreen(Console.Out);
		string line;
		while((line = Console.ReadLine()) != null)
			GameHost.Run(line, Console.Out);
		return 0;
	}
}
