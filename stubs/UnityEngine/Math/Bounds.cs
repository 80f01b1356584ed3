// Stand-in for the Unity engine (UnityEngine): Bounds, an axis-aligned box (center and extents).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		/// <summary>
		/// Read-only here; in Unity center and extents can also be set.
		/// </summary>
		public Vector3 center => m_Center;
		public Vector3 extents => m_Extents;

		public bool Equals(Bounds other) => center.Equals(other.center) && extents.Equals(other.extents);

		public override bool Equals(object other) => other is Bounds b && Equals(b);

		public override int GetHashCode() => center.GetHashCode() ^ (extents.GetHashCode() << 2);

		public override string ToString() => "Center: " + m_Center.ToString() + ", Extents: " + m_Extents.ToString();
	}
}
