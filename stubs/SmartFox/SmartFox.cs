// Stand-in for the SmartFoxServer 2X client (Sfs2X): the connection object. It talks to the in-process ServerStandIn
// started on a host:port; with ThreadSafeMode on, events wait in a queue until ProcessEvents, else they are dispatched
// at once.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
	public class SmartFox
	{
		private const float PingInterval = 4f;
		private const int LagQueueSize = 10;

		private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		private readonly Queue<BaseEvent> events = new Queue<BaseEvent>();
		private readonly Queue<int> lagValues = new Queue<int>();
		private ServerStandIn.Session session;
		private bool lagMonitor;
		private float lastPing;

		public SmartFox()
		{
			ThreadSafeMode = true;
		}

		public bool ThreadSafeMode { get; set; }

		public bool IsConnected
		{
			get { return session != null; }
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> list;
			if (!listeners.TryGetValue(eventType, out list))
			{
				list = new List<EventListenerDelegate>();
				listeners[eventType] = list;
			}
			list.Add(listener);
		}

		public void RemoveAllEventListeners()
		{
			listeners.Clear();
		}

		public void Connect(string host, int port)
		{
			if (session != null)
				return;

			session = ServerStandIn.Connect(this, host, port);

			Dictionary<string, object> args = new Dictionary<string, object>();
			args["success"] = session != null;
			if (session == null)
				args["errorMessage"] = "Connection failed: no server at " + host + ":" + port;
			Receive(SFSEvent.CONNECTION, args);
		}

		public void Disconnect()
		{
			if (session == null)
				return;

			ServerStandIn.Disconnect(session);
			Lost("manual");
		}

		public void InitUDP(string udpHost, int udpPort)
		{
			if (session == null || session.udp)
				return;

			bool success = ServerStandIn.InitUdp(session, udpHost, udpPort);

			Dictionary<string, object> args = new Dictionary<string, object>();
			args["success"] = success;
			Receive(SFSEvent.UDP_INIT, args);
		}

		public void Send(IRequest request)
		{
			if (session == null)
				return;

			if (request is LoginRequest)
				ServerStandIn.Login(session, (LoginRequest)request);
			else if (request is JoinRoomRequest)
				ServerStandIn.Join(session, (JoinRoomRequest)request);
			else if (request is ExtensionRequest)
				ServerStandIn.Extension(session, (ExtensionRequest)request);
		}

		public List<Room> GetRoomListFromGroup(string groupId)
		{
			if (session == null)
				return new List<Room>();
			return ServerStandIn.RoomsOfGroup(session, groupId);
		}

		public void EnableLagMonitor(bool enabled)
		{
			// As the real client: the lag monitor needs a login to the zone.
			if (enabled && (session == null || session.user == null))
				return;

			lagMonitor = enabled;
			lastPing = UnityEngine.Time.time;
			lagValues.Clear();
		}

		public void ProcessEvents()
		{
			TickLagMonitor();

			if (events.Count == 0)
				return;

			BaseEvent[] batch = events.ToArray();
			events.Clear();
			foreach (BaseEvent evt in batch)
				Dispatch(evt);
		}

		// From the server stand-in: the connection ended (reason "manual" after Disconnect, "unknown" when the server stops).
		internal void Lost(string reason)
		{
			session = null;
			lagMonitor = false;
			lagValues.Clear();

			Dictionary<string, object> args = new Dictionary<string, object>();
			args["reason"] = reason;
			Receive(SFSEvent.CONNECTION_LOST, args);
		}

		// From the server stand-in: the answer to the last lag ping. lagValue is the average round trip of the last pings, in ms of game time.
		internal void Pong()
		{
			lagValues.Enqueue((int)((UnityEngine.Time.time - lastPing) * 1000f));
			if (lagValues.Count > LagQueueSize)
				lagValues.Dequeue();

			int sum = 0;
			foreach (int value in lagValues)
				sum += value;

			Dictionary<string, object> args = new Dictionary<string, object>();
			args["lagValue"] = sum / lagValues.Count;
			Receive(SFSEvent.PING_PONG, args);
		}

		// From the server stand-in: an event for this client.
		internal void Receive(string type, Dictionary<string, object> args)
		{
			BaseEvent evt = new SFSEvent(type, args);
			if (ThreadSafeMode)
				events.Enqueue(evt);
			else
				Dispatch(evt);
		}

		private void TickLagMonitor()
		{
			if (!lagMonitor || session == null)
				return;

			float now = UnityEngine.Time.time;
			if (now < lastPing)
				lastPing = now;
			if (now - lastPing < PingInterval)
				return;

			lastPing = now;
			ServerStandIn.Ping(session);
		}

		private void Dispatch(BaseEvent evt)
		{
			List<EventListenerDelegate> list;
			if (!listeners.TryGetValue(evt.Type, out list))
				return;

			foreach (EventListenerDelegate listener in list.ToArray())
				listener(evt);
		}
	}
}
