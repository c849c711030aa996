// Stand-in for the Unity engine (UnityEngine.GameObject): an object of the scene holding components,
// with a place in the Transform tree. An inactive object (SetActive(false), or under an inactive
// parent) gets no messages: its scripts do not update, and Awake waits until it is active. A
// prefab (a `.prefab` file, see PrefabFile) is a GameObject outside the scene: it gets no message
// and GameObject.Find does not see it; Instantiate puts a copy of it in the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live object of the scene, children included, in creation order; the frame loop
		// walks it.
		internal static readonly List<GameObject> s_all = new List<GameObject>();

		internal readonly List<Component> m_components = new List<Component>();

		private bool m_activeSelf = true;

		private int m_layer;

		// False for a prefab: an asset, not an object of the scene.
		internal readonly bool m_inScene;

		// Set on a root object by DontDestroyOnLoad.
		internal bool m_keepOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_inScene = inScene;
			if (inScene)
			{
				s_all.Add(this);
			}
			AddComponent(typeof(Transform));
		}

		public Transform transform
		{
			get { return (Transform)m_components[0]; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		// 0 to 31; see LayerMask.NameToLayer.
		public int layer
		{
			get { return m_layer; }
			set
			{
				if (value < 0 || value > 31)
				{
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
					return;
				}
				m_layer = value;
			}
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		// Active itself and under active parents, in the scene.
		public bool activeInHierarchy
		{
			get
			{
				for (GameObject go = this; go != null; go = go.transform.m_parent == null ? null : go.transform.m_parent.gameObject)
				{
					if (!go.m_activeSelf)
					{
						return false;
					}
				}
				return m_inScene;
			}
		}

		// As the engine does: the objects that this turns on get Awake (once) and OnEnable, those it
		// turns off OnDisable, and their coroutines stop.
		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			if (activeInHierarchy != wasActive)
			{
				ActiveChanged(!wasActive);
			}
		}

		// Sends the messages for this tree turning active or inactive; children whose own flag is off
		// stay as they were.
		internal void ActiveChanged(bool active)
		{
			foreach (Component component in m_components.ToArray())
			{
				if (active)
				{
					Engine.Awake(component);
				}
				else
				{
					Engine.Deactivate(component);
				}
			}
			foreach (Transform child in transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf)
				{
					child.gameObject.ActiveChanged(active);
				}
			}
		}

		// The first active object of the scene with that name, or null.
		public static GameObject Find(string name)
		{
			return s_all.Find(go => !go.m_destroyed && go.name == name && go.activeInHierarchy);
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

		// As the engine does: required components first, then Awake and OnEnable at once when the
		// object is active (else when it turns active).
		public Component AddComponent(Type type)
		{
			AddRequiredComponents(type, true);
			Component component = AddComponentAlone(type);
			if (activeInHierarchy)
			{
				Engine.Awake(component);
			}
			return component;
		}

		// The component without its Awake: the prefab and scene reader wakes the whole tree once it
		// is built.
		internal Component AddComponentAsleep(Type type)
		{
			AddRequiredComponents(type, false);
			return AddComponentAlone(type);
		}

		private void AddRequiredComponents(Type type, bool awake)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (need != null && GetComponent(need) == null)
					{
						if (awake)
						{
							AddComponent(need);
						}
						else
						{
							AddComponentAsleep(need);
						}
					}
				}
			}
		}

		private Component AddComponentAlone(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_gameObject = this;
			m_components.Add(component);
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

		// Instantiate: a copy of this object, its components and its children, in the scene, named
		// "<name>(Clone)", at the position and rotation given (else this one's), with no parent. A
		// component's fields are copied as the engine copies what it serializes (a script's public
		// and [SerializeField] fields); a reference to an object of the copied tree goes to its copy.
		// The copy is awake once it is whole.
		internal GameObject Clone(Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(null, copies);
			copy.name = name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				Component source = pair.Key as Component;
				if (source != null)
				{
					((Component)pair.Value).CopyFrom(source, copies);
				}
			}
			copy.transform.position = position ?? transform.position;
			copy.transform.rotation = rotation ?? transform.rotation;
			if (copy.activeInHierarchy)
			{
				copy.ActiveChanged(true);
			}
			return copy;
		}

		private GameObject CopyTree(Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name, true);
			copy.m_activeSelf = m_activeSelf;
			copy.m_layer = m_layer;
			copy.transform.m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(copy.transform);
			}
			copies[this] = copy;
			foreach (Component component in m_components)
			{
				Component made = component is Transform ? copy.transform : copy.AddComponentAlone(component.GetType());
				copies[component] = made;
			}
			foreach (Transform child in transform.m_children)
			{
				child.gameObject.CopyTree(copy.transform, copies);
			}
			return copy;
		}
	}
}
