// Stand-in for the SmartFoxServer 2X client (Sfs2X): the server stand-in, an in-process server that a host starts
// on a host:port. It does the server's own part (connections, guest login to the zone, the rooms of group "default",
// room join, UDP init, lag pings, connection lost, users leaving), records every extension request, and delivers the
// extension responses the operator gives. No game logic.
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
	public static class ServerStandIn
	{
		private const string DefaultGroup = "default";
		private const int RoomCount = 3;
		private const int RoomMaxUsers = 10;

		// One client connection, as the server sees it.
		internal class Session
		{
			internal SmartFox client;
			internal User user;
			internal Room room;
			internal bool udp;
		}

		private static readonly List<Session> sessions = new List<Session>();
		private static readonly List<Room> rooms = new List<Room>();
		private static readonly List<string> log = new List<string>();
		private static string address;
		private static int nextUserId;

		public static bool Running { get; private set; }

		public static IReadOnlyList<string> Log
		{
			get { return log; }
		}

		// Starts the server on host:port (TCP and UDP). Starting it again on the same address does nothing;
		// on another address the running server stops first. Each start has a fresh log, rooms and user ids.
		public static void Start(string host, int port)
		{
			string at = Address(host, port);
			if (Running)
			{
				if (at == address)
					return;
				Stop();
			}

			address = at;
			Running = true;
			nextUserId = 1;
			log.Clear();
			rooms.Clear();
			for (int i = 1; i <= RoomCount; i++)
				rooms.Add(new Room(i, "Room " + i, DefaultGroup, RoomMaxUsers));
		}

		// Stops the server: every connected client gets CONNECTION_LOST.
		public static void Stop()
		{
			if (!Running)
				return;

			Running = false;
			List<Session> dropped = new List<Session>(sessions);
			sessions.Clear();
			foreach (Room room in rooms)
				room.users.Clear();
			foreach (Session session in dropped)
				session.client.Lost("unknown");
		}

		// The operator's extension response: each "KEY=VALUE" goes into the params as text (a value in double quotes
		// loses them). It reaches every client logged in to the zone; returns how many.
		public static int Send(string cmd, IEnumerable<string> keyValues)
		{
			List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
			if (keyValues != null)
			{
				foreach (string keyValue in keyValues)
					pairs.Add(ParsePair(keyValue));
			}

			int reached = 0;
			foreach (Session session in new List<Session>(sessions))
			{
				if (session.user == null)
					continue;

				SFSObject data = new SFSObject();
				foreach (KeyValuePair<string, string> pair in pairs)
					data.PutText(pair.Key, pair.Value);

				Dictionary<string, object> args = new Dictionary<string, object>();
				args["cmd"] = cmd;
				args["params"] = data;
				session.client.Receive(SFSEvent.EXTENSION_RESPONSE, args);
				reached++;
			}
			return reached;
		}

		// The user with this id leaves its room: the others in the room get USER_EXIT_ROOM. An id that no connected
		// client has (a player the operator plays) leaves every room: all users in rooms are told. Returns how many.
		public static int Leave(int userId)
		{
			foreach (Session session in sessions)
			{
				if (session.user != null && session.user.Id == userId)
					return session.room == null ? 0 : LeaveRoom(session);
			}

			User gone = new User(userId, "Guest#" + userId);
			int told = 0;
			foreach (Session session in new List<Session>(sessions))
			{
				if (session.room == null)
					continue;
				session.client.Receive(SFSEvent.USER_EXIT_ROOM, UserArgs(gone, session.room));
				told++;
			}
			return told;
		}

		internal static Session Connect(SmartFox client, string host, int port)
		{
			if (!Running || Address(host, port) != address)
				return null;

			Session session = new Session();
			session.client = client;
			sessions.Add(session);
			return session;
		}

		internal static void Disconnect(Session session)
		{
			if (!sessions.Remove(session))
				return;
			if (session.room != null)
				LeaveRoom(session);
		}

		internal static void Login(Session session, LoginRequest request)
		{
			string error = null;
			if (session.user != null)
				error = "Already logged in as " + session.user.Name;
			else if (string.IsNullOrEmpty(request.ZoneName))
				error = "Zone name is empty";
			else if (request.UserName != string.Empty && FindUser(request.UserName) != null)
				error = "User name is already logged in: " + request.UserName;

			if (error != null)
			{
				session.client.Receive(SFSEvent.LOGIN_ERROR, ErrorArgs(error));
				return;
			}

			int id = nextUserId++;
			string name = request.UserName == string.Empty ? "Guest#" + id : request.UserName;
			session.user = new User(id, name);

			Dictionary<string, object> args = new Dictionary<string, object>();
			args["user"] = session.user;
			session.client.Receive(SFSEvent.LOGIN, args);
		}

		internal static void Join(Session session, JoinRoomRequest request)
		{
			Room room = FindRoom(request.Id);
			string error = null;
			if (session.user == null)
				error = "Not logged in";
			else if (room == null)
				error = "Room does not exist: " + request.Id;
			else if (room == session.room)
				error = "Already joined in Room " + room.Name;
			else if (room.UserCount >= room.MaxUsers)
				error = "Room is full: " + room.Name;

			if (error != null)
			{
				session.client.Receive(SFSEvent.ROOM_JOIN_ERROR, ErrorArgs(error));
				return;
			}

			if (session.room != null)
				LeaveRoom(session);

			room.users.Add(session.user);
			session.room = room;

			Dictionary<string, object> args = new Dictionary<string, object>();
			args["room"] = room;
			session.client.Receive(SFSEvent.ROOM_JOIN, args);
		}

		internal static bool InitUdp(Session session, string host, int port)
		{
			if (session.user == null || Address(host, port) != address)
				return false;
			session.udp = true;
			return true;
		}

		// A zone extension request (no room) or a room extension request; the server takes it only from a logged-in
		// user, and a room request only from a user in that room.
		internal static void Extension(Session session, ExtensionRequest request)
		{
			string line = request.Cmd;
			string data = ((SFSObject)request.Parameters).Describe();
			if (data != string.Empty)
				line += " " + data;

			if (session.user == null)
			{
				Console.WriteLine("SmartFox server: dropped (not logged in): " + line);
				return;
			}
			if (request.Room != null && request.Room != session.room)
			{
				Console.WriteLine("SmartFox server: dropped (" + session.user.Name + " is not in " + request.Room.Name + "): " + line);
				return;
			}

			log.Add(line);
		}

		internal static void Ping(Session session)
		{
			session.client.Pong();
		}

		internal static List<Room> RoomsOfGroup(Session session, string groupId)
		{
			List<Room> list = new List<Room>();
			if (session.user == null)
				return list;
			foreach (Room room in rooms)
			{
				if (room.GroupId == groupId)
					list.Add(room);
			}
			return list;
		}

		private static int LeaveRoom(Session session)
		{
			Room room = session.room;
			room.users.Remove(session.user);
			session.room = null;

			int told = 0;
			foreach (User other in new List<User>(room.users))
			{
				SessionOf(other).client.Receive(SFSEvent.USER_EXIT_ROOM, UserArgs(session.user, room));
				told++;
			}
			return told;
		}

		private static Session SessionOf(User user)
		{
			foreach (Session session in sessions)
			{
				if (session.user == user)
					return session;
			}
			return null;
		}

		private static User FindUser(string name)
		{
			foreach (Session session in sessions)
			{
				if (session.user != null && session.user.Name == name)
					return session.user;
			}
			return null;
		}

		// The game joins rooms by name.
		private static Room FindRoom(object id)
		{
			foreach (Room room in rooms)
			{
				if (id is string && room.Name == (string)id)
					return room;
			}
			return null;
		}

		private static Dictionary<string, object> UserArgs(User user, Room room)
		{
			Dictionary<string, object> args = new Dictionary<string, object>();
			args["user"] = user;
			args["room"] = room;
			return args;
		}

		private static Dictionary<string, object> ErrorArgs(string message)
		{
			Dictionary<string, object> args = new Dictionary<string, object>();
			args["errorMessage"] = message;
			return args;
		}

		private static KeyValuePair<string, string> ParsePair(string keyValue)
		{
			int equals = keyValue == null ? -1 : keyValue.IndexOf('=');
			if (equals <= 0)
				throw new ArgumentException("expected KEY=VALUE, got '" + keyValue + "'");

			string key = keyValue.Substring(0, equals).Trim();
			string value = keyValue.Substring(equals + 1);
			if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
				value = value.Substring(1, value.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
			return new KeyValuePair<string, string>(key, value);
		}

		private static string Address(string host, int port)
		{
			string name = (host ?? string.Empty).Trim().ToLowerInvariant();
			if (name == "localhost")
				name = "127.0.0.1";
			return name + ":" + port;
		}
	}
}
