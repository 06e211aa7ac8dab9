/*
 * Starts the game as Unity would on an Android device: makes the scene, runs its messages and
 * frames, and reads commands from standard input, one a line.
 *   dotnet run --project Host -- [--screen WxH] [--dpi N] [--paid] [--debug] [--data DIR]
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game from the command line. It reads options into Screen and local flags, sets the
/// Android platform and a data folder, builds the scene, starts GameInit and runs one frame. Then
/// it carries out one command per line of standard input until quit or end of input. Either way it
/// ends by broadcasting OnApplicationQuit.
/// </summary>
public static class Program
{
	const string Help = "commands: click ACTION | tap X Y | drag X1 Y1 X2 Y2 | pinch M | wait SECONDS | pause | resume | show | quit";

	public static int Main(string[] args)
	{
		bool paid = false, debug = false;
		string data = "data";
		for (int i = 0; i < args.Length; ++i)
		{
			switch (args[i])
			{
				case "--screen":
					// --screen takes WIDTHxHEIGHT; for example, 1280x720 sets width 1280 and
					// height 720.
					string[] size = args[++i].Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					break;
				case "--dpi": Screen.dpi = float.Parse(args[++i]); break;
				case "--paid": paid = true; break;
				case "--debug": debug = true; break;
				case "--data": data = args[++i]; break;
				// Any other argument prints usage and exits with code 2 before anything is built.
				default:
					Console.Error.WriteLine("usage: Host [--screen WxH] [--dpi N] [--paid] [--debug] [--data DIR]");
					return 2;
			}
		}
		// The platform and data path are set before the scene is built or started.
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = Path.GetFullPath(data);
		Directory.CreateDirectory(Application.persistentDataPath);

		GameScene.Build(paid, debug);
		EngineLoop.Begin(typeof(GameInit));
		EngineLoop.Frame();
		Console.WriteLine(Help);

		string line;
		// Each line is trimmed and split on spaces, with empty words dropped; the loop stops when
		// Command returns false or input ends.
		while ((line = Console.ReadLine()) != null && Command(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
		{
		}
		EngineLoop.Broadcast("OnApplicationQuit");
		return 0;
	}

	/// <summary>Carries out one command; false for quit.</summary>
	static bool Command(string[] words)
	{
		if (words.Length == 0) return true;
		try
		{
			switch (words[0])
			{
				case "click":
					// Action names match without regard to case.
					GUIController.GUIAction action = (GUIController.GUIAction)Enum.Parse(typeof(GUIController.GUIAction), words[1], true);
					if (!GameScene.Click(action)) Console.WriteLine(action + " is not on screen");
					break;
				case "tap": GameScene.Tap(float.Parse(words[1]), float.Parse(words[2])); break;
				case "drag": GameScene.Drag(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4])); break;
				case "pinch": GameScene.Pinch(float.Parse(words[1])); break;
				case "wait": EngineLoop.Run(float.Parse(words[1])); break;
				case "pause": EngineLoop.Broadcast("OnApplicationPause", true); break;
				case "resume": EngineLoop.Broadcast("OnApplicationPause", false); break;
				case "show": Console.WriteLine(GameScene.Show()); break;
				case "quit": return false;
				default: Console.WriteLine(Help); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Console.WriteLine(Help);
		}
		return true;
	}
}
