// Stand-in for the Unity engine (UnityEngine): Canvas, the root of a UI tree; it draws nothing.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}
