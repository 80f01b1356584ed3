// Stand-in for the SmartFoxServer 2X client (Sfs2X): a user logged in to the zone.
namespace Sfs2X.Entities
{
	public class User
	{
		internal User(int id, string name)
		{
			Id = id;
			Name = name;
		}

		public int Id { get; private set; }

		public string Name { get; private set; }

		public override string ToString()
		{
			return "[User: " + Name + ", Id: " + Id + "]";
		}
	}
}
