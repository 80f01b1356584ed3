// Stand-in for the SmartFoxServer 2X client (Sfs2X): a command for the zone's (no room) or a room's server extension.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public class ExtensionRequest : IRequest
	{
		public ExtensionRequest(string extCmd, ISFSObject parameters) : this(extCmd, parameters, null, false)
		{
		}

		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room) : this(extCmd, parameters, room, false)
		{
		}

		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room, bool useUDP)
		{
			Cmd = extCmd;
			Parameters = parameters ?? new SFSObject();
			Room = room;
		}

		internal string Cmd { get; private set; }

		internal ISFSObject Parameters { get; private set; }

		internal Room Room { get; private set; }
	}
}
