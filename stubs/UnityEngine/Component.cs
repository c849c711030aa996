// Stand-in for the Unity engine (UnityEngine.Component): a part attached to a GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		// Awake has been sent (Engine.Awake); it is sent once, when the object is first active.
		internal bool m_awoken;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public Collider collider
		{
			get { return m_gameObject.GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return m_gameObject.GetComponent<Camera>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_gameObject.GetComponents<T>();
		}

		// What the engine itself does when the component turns on or off (the scripts' OnEnable and
		// OnDisable are sent by Engine).
		internal virtual void Enabled()
		{
		}

		internal virtual void Disabled()
		{
		}

		// Instantiate: takes the source's values, as the engine copies what it serializes. An engine
		// component copies all its fields; a script its public and [SerializeField] fields, not
		// those marked [NonSerialized]. A reference to an object of the copied tree goes to its
		// copy, also inside an array.
		internal virtual void CopyFrom(Component source, Dictionary<Object, Object> copies)
		{
			bool engineType = GetType().Namespace == typeof(Component).Namespace;
			for (Type t = GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(engineType || serialized))
					{
						continue;
					}
					field.SetValue(this, CopyValue(field.GetValue(source), copies));
				}
			}
			Behaviour behaviour = this as Behaviour;
			if (behaviour != null)
			{
				behaviour.m_enabled = ((Behaviour)source).m_enabled;
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			Object obj = value as Object;
			Object copy;
			if (!ReferenceEquals(obj, null) && copies.TryGetValue(obj, out copy))
			{
				return copy;
			}
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copied = (Array)array.Clone();
				for (int i = 0; i < copied.Length; i++)
				{
					copied.SetValue(CopyValue(copied.GetValue(i), copies), i);
				}
				return copied;
			}
			return value;
		}
	}
}
