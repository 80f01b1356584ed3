// Stand-in for the SmartFoxServer 2X client (Sfs2X): an event and its parameters, as listeners receive it.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, IDictionary<string, object> args)
		{
			Type = type;
			Params = args ?? new Dictionary<string, object>();
		}

		public string Type { get; private set; }

		public IDictionary<string, object> Params { get; private set; }
	}
}
