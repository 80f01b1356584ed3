// Stand-in for the Unity engine events (UnityEngine.Events): UnityEvent and UnityEvent<T>, runtime listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		// Listeners added from code (not serialized: a copied object does not keep them, as in Unity).
		[NonSerialized]
		List<Delegate> calls = new List<Delegate>();

		List<Delegate> Calls
		{
			get
			{
				if (calls == null)
				{
					calls = new List<Delegate>();
				}
				return calls;
			}
		}

		protected void AddCall(Delegate call)
		{
			if (call != null)
			{
				Calls.Add(call);
			}
		}

		// A copy, so that listeners may add or remove listeners while the event runs.
		protected Delegate[] Snapshot()
		{
			return Calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in Snapshot())
			{
				((UnityAction)call)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in Snapshot())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}
}
