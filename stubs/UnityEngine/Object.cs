// Stand-in for the Unity engine (UnityEngine.Object): the base of everything the engine holds. As
// in the engine, an object that has been destroyed compares equal to null and tests false.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string m_name;

		// Set at the end of the frame in which Destroy was called (Engine.Frame).
		internal bool m_destroyed;

		// A component shares the name of its GameObject, as in the engine.
		public string name
		{
			get
			{
				Component component = this as Component;
				if (component != null && component.m_gameObject != null)
				{
					return component.m_gameObject.name;
				}
				return m_name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && component.m_gameObject != null)
				{
					component.m_gameObject.name = value;
				}
				else
				{
					m_name = value;
				}
			}
		}

		// As the engine does: the object goes at the end of the frame (Engine.Frame); a GameObject
		// takes its components and children with it.
		public static void Destroy(Object obj)
		{
			if (obj != null && !Engine.s_destroyed.Contains(obj))
			{
				Engine.s_destroyed.Add(obj);
			}
		}

		// A copy of the object: a GameObject is copied with its components and children (see
		// GameObject.Clone), a component with its whole GameObject; other assets as they are
		// copied by Clone. The copy of a GameObject is in the scene and awake.
		public static Object Instantiate(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return original.Clone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null)
			{
				return original.Clone();
			}
			GameObject source = go ?? component.gameObject;
			GameObject copy = source.Clone(position, rotation);
			return go != null ? copy : copy.GetComponent(component.GetType());
		}

		// Application.LoadLevel leaves the object (a GameObject's whole tree, from its root) in place.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (go == null && component != null)
			{
				go = component.gameObject;
			}
			if (go != null)
			{
				go.transform.Root.gameObject.m_keepOnLoad = true;
			}
		}

		internal virtual Object Clone()
		{
			GameObject go = this as GameObject;
			if (go != null)
			{
				return go.Clone(null, null);
			}
			Component component = this as Component;
			if (component != null)
			{
				return component.gameObject.Clone(null, null).GetComponent(component.GetType());
			}
			Object copy = (Object)MemberwiseClone();
			copy.m_name = m_name + "(Clone)";
			return copy;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if (other != null && obj == null)
			{
				return false;
			}
			return this == obj;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_destroyed;
		}
	}
}
