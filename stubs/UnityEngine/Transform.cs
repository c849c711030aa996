// Stand-in for the Unity engine (UnityEngine.Transform): position, rotation and scale of an object,
// relative to its parent, and the tree of objects. The world values compose the parents' as the
// engine does for uniform scales (a non-uniform scale under a rotated parent is not skewed).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_parent;

		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition;

		internal Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		// As the engine does, the object keeps its place, rotation and scale in the world; it turns
		// active or inactive with its new parent.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent == value)
				{
					return;
				}
				for (Transform t = value; t != null; t = t.m_parent)
				{
					if (t == this)
					{
						Debug.LogError("Cannot set the parent of " + name + " to one of its own children");
						return;
					}
				}
				bool wasActive = gameObject.activeInHierarchy;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = LossyScale;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
				localScale = m_parent == null ? worldScale : Vector3.Scale(worldScale, Reciprocal(m_parent.LossyScale));
				if (gameObject.activeInHierarchy != wasActive)
				{
					gameObject.ActiveChanged(!wasActive);
				}
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return m_children[index];
		}

		// The top of the tree (Object.DontDestroyOnLoad keeps a whole tree).
		internal Transform Root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		internal Vector3 LossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.LossyScale, localScale); }
		}

		internal Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(LossyScale, point);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			return Vector3.Scale(Reciprocal(LossyScale), Quaternion.Inverse(rotation) * (point - position));
		}

		// The tree itself is built by GameObject.Clone; only the local values are taken here.
		internal override void CopyFrom(Component source, Dictionary<Object, Object> copies)
		{
			Transform from = (Transform)source;
			localPosition = from.localPosition;
			localRotation = from.localRotation;
			localScale = from.localScale;
		}

		private static Vector3 Reciprocal(Vector3 v)
		{
			return new Vector3(v.x == 0f ? 0f : 1f / v.x, v.y == 0f ? 0f : 1f / v.y, v.z == 0f ? 0f : 1f / v.z);
		}
	}
}
