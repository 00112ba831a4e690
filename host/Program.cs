// The start: plays the part of the Unity player for the game's scripts. Builds the scenes in code,
// loads the first one and runs frames as the typed commands ask (see Player).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		bool amazon = false;
		string scene = "LoadingScene";
		string data = Path.Combine(Environment.CurrentDirectory, "savedata");
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--amazon": amazon = true; break;
				case "--data": data = args[++i]; break;
				case "--scene": scene = args[++i]; break;
				default:
					Console.Error.WriteLine("usage: Host [--amazon] [--data FOLDER] [--scene NAME]");
					return 2;
			}
		}
		Player player = Player.Start(data, amazon, scene);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Console.WriteLine(player.Execute(line));
		}
		return 0;
	}
}
