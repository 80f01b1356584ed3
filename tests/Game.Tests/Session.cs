using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the start on a fresh data folder: MainScene loaded through play/'s builders, commands as typed.
/// </summary>
public sealed class Session : IDisposable
{
	public readonly string DataPath;
	public Host Host;
	private readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;
	private static readonly List<string> botNames = new List<string>(GameValues_Manager.Names);

	public Session(string dataPath = null)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(output);
		UnityEngine.Random.InitState(1);
		Launch();
	}

	/// <summary>A new launch: the game's static state starts as a new process has it.</summary>
	private void Launch()
	{
		GameValues_Manager.Names = new List<string>(botNames);
		foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			typeof(InAppManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		Host = new Host(DataPath);
		Assert.Null(Host.StartError);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
		{
			Host.Do(line);
		}
		return output.ToString();
	}

	/// <summary>Quits as the player does and starts again on the same data folder.</summary>
	public void Restart()
	{
		Host.Do("quit");
		Launch();
	}

	public static T Find<T>(string tag) where T : Component
	{
		return GameObject.FindWithTag(tag).GetComponent<T>();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		EngineHost.Reset();
	}
}
