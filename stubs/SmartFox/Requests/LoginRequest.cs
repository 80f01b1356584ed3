// Stand-in for the SmartFoxServer 2X client (Sfs2X): login to a zone (an empty name logs in as a guest).
namespace Sfs2X.Requests
{
	public class LoginRequest : IRequest
	{
		public LoginRequest(string userName, string password, string zoneName)
		{
			UserName = userName ?? string.Empty;
			ZoneName = zoneName;
		}

		internal string UserName { get; private set; }

		internal string ZoneName { get; private set; }
	}
}
