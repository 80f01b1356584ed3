// Stand-in for the Unity engine (UnityEngine): CanvasGroup, the alpha and interaction switches of a UI subtree.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		float m_Alpha = 1f;

		[SerializeField]
		bool m_Interactable = true;

		[SerializeField]
		bool m_IgnoreParentGroups = false;

		public float alpha
		{
			get
			{
				return m_Alpha;
			}
			set
			{
				m_Alpha = Mathf.Clamp01(value);
			}
		}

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

		// No scene sets it.
		public bool ignoreParentGroups
		{
			get
			{
				return m_IgnoreParentGroups;
			}
		}
	}
}
