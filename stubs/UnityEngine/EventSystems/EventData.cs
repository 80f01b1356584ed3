// Stand-in for the Unity event system (UnityEngine.EventSystems): PointerEventData, what a finger press carries.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public PointerEventData()
		{
			pointerId = -1;
			position = Vector2.zero;
		}

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public bool dragging { get; set; }
	}
}
