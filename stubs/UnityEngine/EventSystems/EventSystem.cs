// Stand-in for the Unity event system (UnityEngine.EventSystems): EventSystem, the current one is the last enabled.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				for (int i = systems.Count - 1; i >= 0; i--)
				{
					if (systems[i] == null)
					{
						systems.RemoveAt(i);
					}
				}
				return systems.Count > 0 ? systems[systems.Count - 1] : null;
			}
		}

		void OnEnable()
		{
			systems.Remove(this);
			systems.Add(this);
		}

		void OnDisable()
		{
			systems.Remove(this);
		}
	}
}
