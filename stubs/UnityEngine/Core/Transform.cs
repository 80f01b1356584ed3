// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (hierarchy, local and world placement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component
	{
		[NonSerialized]
		internal Transform parentTransform;
		[NonSerialized]
		internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized]
		internal Vector3 localPos = Vector3.zero;
		[NonSerialized]
		internal Quaternion localRot = Quaternion.identity;
		[NonSerialized]
		internal Vector3 localScl = Vector3.one;

		internal Transform()
		{
		}

		// Hierarchy

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!(t.parentTransform is null))
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (IsNull(p))
			{
				p = null;
			}
			if (ReferenceEquals(p, parentTransform))
			{
				return;
			}
			for (Transform up = p; !(up is null); up = up.parentTransform)
			{
				if (ReferenceEquals(up, this))
				{
					Debug.LogError("Cannot make a transform a child of itself or of its own children.");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			EngineHost.ChangeHierarchy(gameObject, () =>
			{
				if (!(parentTransform is null))
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = p;
				version++;
				if (!(p is null))
				{
					p.children.Add(this);
				}
				if (worldPositionStays)
				{
					rotation = worldRot;
					position = worldPos;
					Vector3 ps = p is null ? Vector3.one : p.lossyScale;
					localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
					version++;
				}
			});
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next is null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		// Placement

		public Vector3 localPosition
		{
			get { return localPos; }
			set
			{
				localPos = value;
				version++;
			}
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set
			{
				localRot = value;
				version++;
			}
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set
			{
				localScl = value;
				version++;
			}
		}

		// World placement, cached until any transform changes (version).
		internal static int version;
		[NonSerialized]
		int cachedVersion = -1;
		[NonSerialized]
		Vector3 worldPos;
		[NonSerialized]
		Quaternion worldRot;
		[NonSerialized]
		Vector3 worldScale;
		[NonSerialized]
		Vector3 mx;
		[NonSerialized]
		Vector3 my;
		[NonSerialized]
		Vector3 mz;

		// Columns of the local-to-world 3x3 matrix (rotation and scale), and the world position.
		void UpdateWorld()
		{
			if (cachedVersion == version)
			{
				return;
			}
			Vector3 cx = localRot * new Vector3(localScl.x, 0f, 0f);
			Vector3 cy = localRot * new Vector3(0f, localScl.y, 0f);
			Vector3 cz = localRot * new Vector3(0f, 0f, localScl.z);
			if (parentTransform is null)
			{
				worldPos = localPos;
				worldRot = localRot;
				worldScale = localScl;
				mx = cx;
				my = cy;
				mz = cz;
			}
			else
			{
				Transform p = parentTransform;
				p.UpdateWorld();
				worldPos = p.Apply(localPos) + p.worldPos;
				worldRot = p.worldRot * localRot;
				worldScale = Vector3.Scale(p.worldScale, localScl);
				mx = p.Apply(cx);
				my = p.Apply(cy);
				mz = p.Apply(cz);
			}
			cachedVersion = version;
		}

		Vector3 Apply(Vector3 v)
		{
			return mx * v.x + my * v.y + mz * v.z;
		}

		public Vector3 position
		{
			get
			{
				UpdateWorld();
				return worldPos;
			}
			set
			{
				localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
				version++;
			}
		}

		public Quaternion rotation
		{
			get
			{
				UpdateWorld();
				return worldRot;
			}
			set
			{
				localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
				version++;
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				UpdateWorld();
				return worldScale;
			}
		}

		/// <summary>
		/// eulerAngles here, and forward below, can only be read; in Unity both also have setters
		/// that turn the object.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTransform is null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		// In the object's own axes.
		public void Translate(Vector3 translation)
		{
			position += TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				localRot = localRot * q;
				version++;
			}
			else
			{
				Quaternion r = rotation;
				rotation = r * (Quaternion.Inverse(r) * q * r);
			}
		}

		// The scripts turn around a world axis (Space.World).
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			// relativeTo is ignored, so Space.Self also turns about the world axis, unlike Unity,
			// which then turns about the object's own axes.
			rotation = Quaternion.AngleAxis(angle, axis.normalized) * rotation;
		}
	}

	// A plain rectangle: its size around its centre (pivot 0.5, 0.5), and anchoredPosition as the local x/y.
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		[NonSerialized]
		internal Vector2 rectSize = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		internal void TakeOver(Transform old)
		{
			localPos = old.localPos;
			localRot = old.localRot;
			localScl = old.localScl;
			parentTransform = old.parentTransform;
			if (!(parentTransform is null))
			{
				parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			}
			foreach (Transform c in old.children)
			{
				c.parentTransform = this;
				children.Add(c);
			}
			old.children.Clear();
			old.parentTransform = null;
			old.destroyed = true;
			version++;
			EngineHost.Touch();
		}

		public Rect rect
		{
			get { return new Rect(-rectSize.x * 0.5f, -rectSize.y * 0.5f, rectSize.x, rectSize.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
			{
				rectSize = new Vector2(size, rectSize.y);
			}
			else
			{
				rectSize = new Vector2(rectSize.x, size);
			}
		}
	}
}
