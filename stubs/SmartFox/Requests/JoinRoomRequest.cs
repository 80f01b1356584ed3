// Stand-in for the SmartFoxServer 2X client (Sfs2X): join a room (the game gives its name; leaves the room joined before).
namespace Sfs2X.Requests
{
	public class JoinRoomRequest : IRequest
	{
		public JoinRoomRequest(object id)
		{
			Id = id;
		}

		internal object Id { get; private set; }
	}
}
