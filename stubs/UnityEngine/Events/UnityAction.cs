// Stand-in for the Unity engine events (UnityEngine.Events): the UnityAction callback delegates.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);
}
