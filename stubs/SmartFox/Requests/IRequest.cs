// Stand-in for the SmartFoxServer 2X client (Sfs2X): what SmartFox.Send accepts.
namespace Sfs2X.Requests
{
	public interface IRequest
	{
	}
}
