// Stand-in for the SmartFoxServer 2X client (Sfs2X): the names of the events the client dispatches.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	/// <summary>
	/// Only ten event names exist here; the real SFSEvent defines many more, such as
	/// PUBLIC_MESSAGE.
	/// </summary>
	public class SFSEvent : BaseEvent
	{
		public static readonly string CONNECTION = "connection";
		public static readonly string CONNECTION_LOST = "connectionLost";
		public static readonly string LOGIN = "login";
		public static readonly string LOGIN_ERROR = "loginError";
		public static readonly string ROOM_JOIN = "roomJoin";
		public static readonly string ROOM_JOIN_ERROR = "roomJoinError";
		public static readonly string USER_EXIT_ROOM = "userExitRoom";
		public static readonly string UDP_INIT = "udpInit";
		public static readonly string PING_PONG = "pingPong";
		public static readonly string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, IDictionary<string, object> args) : base(type, args)
		{
		}
	}
}
