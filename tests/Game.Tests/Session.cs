using System;
using System.IO;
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

	public Session(string dataPath = null)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(output);
		UnityEngine.Random.InitState(1);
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
		Host = new Host(DataPath);
		Assert.Null(Host.StartError);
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
