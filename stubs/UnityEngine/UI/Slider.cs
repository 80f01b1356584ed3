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
			set
			{
				if (m_MinValue == value)
				{
					return;
				}
				m_MinValue = value;
				Set(m_Value);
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

		float ClampValue(float input)
		{
			return Mathf.Clamp(input, m_MinValue, m_MaxValue);
		}

		void Set(float input)
		{
			m_Value = ClampValue(input);
		}
	}
}
