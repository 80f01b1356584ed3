// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshProUGUI and TextMeshPro keep their text and colour; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField]
		protected string m_text = string.Empty;

		public virtual string text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value ?? string.Empty;
			}
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
