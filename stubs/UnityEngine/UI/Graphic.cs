// Stand-in for Unity UI (UnityEngine.UI): Graphic and MaskableGraphic, a UI element with a colour; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		Color m_Color = Color.white;

		public virtual Color color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
