// Stand-in for Unity UI (UnityEngine.UI): Text, keeps its string and colour.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField]
		string m_Text = string.Empty;

		public virtual string text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value ?? string.Empty;
			}
		}
	}
}
