using UnityEngine;

/// <summary>
/// Developer log for errors in the game flow.
/// </summary>
public static class DebugCanvas
{
	public static void Log(string message)
	{
		Debug.Log("[DebugCanvas] " + message);
	}
}
