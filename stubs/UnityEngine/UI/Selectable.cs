// Stand-in for Unity UI (UnityEngine.UI): Selectable, the base of the controls, interactable by itself and through parent CanvasGroups.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField]
		bool m_Interactable = true;

		public bool interactable
		{
			get
			{
				return m_Interactable;
			}
			set
			{
				m_Interactable = value;
			}
		}

		// As Unity: interactable, and no enabled CanvasGroup above (up to one that ignores its parents) forbids it.
		public virtual bool IsInteractable()
		{
			return m_Interactable && GroupsAllowInteraction();
		}

		bool GroupsAllowInteraction()
		{
			Transform t = transform;
			while (t != null)
			{
				bool stop = false;
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (!group.enabled)
					{
						continue;
					}
					if (!group.interactable)
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						stop = true;
					}
				}
				if (stop)
				{
					break;
				}
				t = t.parent;
			}
			return true;
		}
	}
}
