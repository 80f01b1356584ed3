// Stand-in for Unity UI (UnityEngine.UI): InputField, keeps its text; a change fires onValueChanged; onEndEdit is fired by whoever ends the edit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		string m_Text = string.Empty;

		[SerializeField]
		SubmitEvent m_OnEndEdit = new SubmitEvent();

		[SerializeField]
		OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		public SubmitEvent onEndEdit
		{
			get
			{
				return m_OnEndEdit;
			}
			set
			{
				m_OnEndEdit = value;
			}
		}

		public OnChangeEvent onValueChanged
		{
			get
			{
				return m_OnValueChanged;
			}
			set
			{
				m_OnValueChanged = value;
			}
		}

		public string text
		{
			get
			{
				return m_Text;
			}
			set
			{
				SetText(value);
			}
		}

		void SetText(string value)
		{
			if (m_Text == value)
			{
				return;
			}
			if (value == null)
			{
				value = string.Empty;
			}
			m_Text = value;
			m_OnValueChanged.Invoke(m_Text);
		}
	}
}
