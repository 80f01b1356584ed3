// Stand-in for the SmartFoxServer 2X client (Sfs2X): a room of the zone, with the users in it.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
	public class Room
	{
		internal readonly List<User> users = new List<User>();

		internal Room(int id, string name, string groupId, int maxUsers)
		{
			Id = id;
			Name = name;
			GroupId = groupId;
			MaxUsers = maxUsers;
		}

		public int Id { get; private set; }

		public string Name { get; private set; }

		public string GroupId { get; private set; }

		public int MaxUsers { get; private set; }

		public int UserCount
		{
			get { return users.Count; }
		}

		public override string ToString()
		{
			return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]";
		}
	}
}
