// Stand-in for Unity UI (UnityEngine.UI): InputField, keeps its text; onEndEdit is fired by whoever ends the edit.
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

		[SerializeField]
		string m_Text = string.Empty;

		[SerializeField]
		SubmitEvent m_OnEndEdit = new SubmitEvent();

		public SubmitEvent onEndEdit
		{
			get
			{
				return m_OnEndEdit;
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
				m_Text = value ?? string.Empty;
			}
		}
	}
}
