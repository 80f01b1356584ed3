// Stand-in for Unity's social API (UnityEngine.SocialPlatforms): the player signed in on the device.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	internal class LocalUser : ILocalUser
	{
		public string userName { get; private set; }
		public bool authenticated { get; private set; }

		public LocalUser()
		{
			userName = Environment.UserName;
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("[social] signed in as " + userName);
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
