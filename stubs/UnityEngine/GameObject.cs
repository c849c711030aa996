// Stand-in for the Unity engine (UnityEngine.GameObject): an object of the scene holding components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live object of the scene, in creation order; the frame loop walks it.
		internal static readonly List<GameObject> s_all = new List<GameObject>();

		internal readonly List<Component> m_components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			s_all.Add(this);
			AddComponent(typeof(Transform));
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return GetComponent<Transform>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		// The first live object of that name, or null.
		public static GameObject Find(string name)
		{
			return s_all.Find(go => go.name == name);
		}

		// As the engine does: calls the method of that name, whatever its visibility, with the value on
		// every script of the object; an exception is logged, and so is a message with no receiver.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
			{
				MethodInfo method = null;
				for (Type t = script.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == methodName && m.GetParameters().Length == 1);
				}
				if (method == null)
				{
					continue;
				}
				received = true;
				try
				{
					method.Invoke(script, new[] { value });
				}
				catch (TargetInvocationException e)
				{
					Console.Error.WriteLine(e.InnerException);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// As the engine does: required components first, then Awake and OnEnable at once.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (need != null && GetComponent(need) == null)
					{
						AddComponent(need);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_gameObject = this;
			m_components.Add(component);
			Engine.Awake(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return m_components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in m_components)
			{
				if (c is T)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}
	}
}
