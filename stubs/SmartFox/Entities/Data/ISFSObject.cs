// Stand-in for the SmartFoxServer 2X client (Sfs2X): the interface of a key/value data object.
namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		void PutInt(string key, int val);

		void PutFloat(string key, float val);

		void PutBool(string key, bool val);

		void PutUtfString(string key, string val);
	}
}
