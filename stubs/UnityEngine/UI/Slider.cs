// Stand-in for Unity UI (UnityEngine.UI): Slider, value clamped to min..max.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[SerializeField]
		float m_MinValue = 0f;

		[SerializeField]
		float m_MaxValue = 1f;

		[SerializeField]
		float m_Value;

		public float minValue
		{
			get
			{
				return m_MinValue;
			}
		}

		public float maxValue
		{
			get
			{
				return m_MaxValue;
			}
			set
			{
				if (m_MaxValue == value)
				{
					return;
				}
				m_MaxValue = value;
				Set(m_Value);
			}
		}

		public virtual float value
		{
			get
			{
				return m_Value;
			}
			set
			{
				Set(value);
			}
		}

		/// <summary>
		/// Unlike Unity's Slider, no onValueChanged event is fired when the value changes.
		/// </summary>
		void Set(float input)
		{
			m_Value = Mathf.Clamp(input, m_MinValue, m_MaxValue);
		}
	}
}
