// The start: a console program that plays Unity's part, reading the player's commands from standard input.
using System;
using UnityEngine;

/// <summary>
/// Loads MainScene, then runs commands, one a line, until the input ends or the application quits.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		bool echo = Console.IsInputRedirected;
		Host host = new Host();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
			{
				Console.Out.WriteLine("> " + line.Trim());
			}
			host.Do(line);
		}
		if (!EngineHost.QuitRequested)
		{
			try
			{
				Application.Quit();
			}
			catch (Exception e)
			{
				Host.Report(e);
			}
		}
		return 0;
	}
}
