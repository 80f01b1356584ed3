using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;

/// <summary>
/// The online session shared between ConnectionScreen and the multiplayer scene.
/// </summary>
public static class NetworkUtils
{
	public static SmartFox connection;
	public static Room connectedRoom;
	public static int localPlayerID;
	public static string localPlayerName = string.Empty;
	public static Dictionary<int, PlayerInfo> PlayersInRoom = new Dictionary<int, PlayerInfo>();

	public static bool IsConnected()
	{
		return connection != null && connection.IsConnected;
	}

	/// <summary>
	/// Safe to call at any time; the room and its players are forgotten so the next session starts
	/// clean.
	/// </summary>
	public static void Disconnect()
	{
		if (IsConnected())
		{
			connection.Disconnect();
		}
		connectedRoom = null;
		PlayersInRoom.Clear();
	}
}
