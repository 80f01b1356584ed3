// Stand-in for the Unity engine (UnityEngine.UIElements): the namespace a script imports; nothing in it is used.
namespace UnityEngine.UIElements
{
	public class VisualElement
	{
	}
}
