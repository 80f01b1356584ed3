// Stand-in for Unity UI (UnityEngine.UI): ScrollRect, keeps its content; nothing scrolls on screen.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField]
		RectTransform m_Content;

		public RectTransform content
		{
			get
			{
				return m_Content;
			}
			set
			{
				m_Content = value;
			}
		}
	}
}
