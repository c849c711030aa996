// Stand-in for the Unity engine's player loop: the host calls Frame() once a frame, and the engine
// sends the scripts' messages by name, whatever their visibility, as Unity does: Awake (once) and
// OnEnable when a component is added to an active object or its object turns active, OnDisable when
// it turns off; Start, Update, LateUpdate and OnGUI each frame to the enabled scripts of active
// objects; OnDisable and OnDestroy when destroyed; OnApplicationQuit after Application.Quit. It runs
// coroutines, advances animations, hands on what the Java side posted, destroys objects and loads
// the scene that Application.LoadLevel asked for at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

		private static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);

		// Running coroutines, in start order.
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

		// What the Java side posted for the main thread (UnitySendMessage), run at the next frame.
		private static readonly Queue<Action> s_posted = new Queue<Action>();

		// Objects that Object.Destroy was called on, gone at the end of the frame.
		internal static readonly List<Object> s_destroyed = new List<Object>();

		private static bool s_quitSent;

		// Awake the first time, then OnEnable if the component is enabled and its object active.
		internal static void Awake(Component component)
		{
			if (!component.m_awoken)
			{
				component.m_awoken = true;
				Send(component, "Awake");
			}
			Behaviour behaviour = component as Behaviour;
			if (!component.m_destroyed && (behaviour == null || behaviour.m_enabled) && component.gameObject.activeInHierarchy)
			{
				Enable(component);
			}
		}

		internal static void Enable(Component component)
		{
			Send(component, "OnEnable");
			component.Enabled();
		}

		internal static void Disable(Component component)
		{
			Send(component, "OnDisable");
			component.Disabled();
		}

		// The component's object turns inactive: OnDisable if it was on, and its coroutines stop.
		internal static void Deactivate(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			if (component.m_awoken && (behaviour == null || behaviour.m_enabled))
			{
				Disable(component);
			}
			StopCoroutines(component);
		}

		// Queues an action for the start of the next frame, as the engine hands a call from a Java
		// thread on to the main thread.
		internal static void Post(Action action)
		{
			s_posted.Enqueue(action);
		}

		// Runs one frame: the next queued touch and the clock, what was posted before the frame, Start
		// for scripts that have not started, then Update, the coroutines, the animations, LateUpdate
		// and OnGUI, the destroys, a scene load and the quit. Scripts added during the frame start on
		// the next one.
		public static void Frame()
		{
			Input.NextFrame();
			Time.NextFrame();
			for (int n = s_posted.Count; n > 0; n--)
			{
				s_posted.Dequeue()();
			}
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				scripts.AddRange(go.GetComponents<MonoBehaviour>());
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (IsLive(script) && s_started.Add(script))
				{
					Send(script, "Start");
				}
			}
			SendAll(scripts, "Update");
			StepCoroutines();
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (Animation animation in go.GetComponents<Animation>())
					{
						if (animation.m_enabled)
						{
							animation.Advance(Time.deltaTime);
						}
					}
				}
			}
			SendAll(scripts, "LateUpdate");
			SendAll(scripts, "OnGUI");
			// A destroy asked for by OnDestroy goes in the same pass.
			for (int i = 0; i < s_destroyed.Count; i++)
			{
				DestroyNow(s_destroyed[i]);
			}
			s_destroyed.Clear();
			if (Application.s_levelToLoad != null)
			{
				string level = Application.s_levelToLoad;
				Application.s_levelToLoad = null;
				LoadScene(level);
			}
			if (Application.s_quit && !s_quitSent)
			{
				s_quitSent = true;
				List<MonoBehaviour> all = new List<MonoBehaviour>();
				foreach (GameObject go in GameObject.s_all.ToArray())
				{
					all.AddRange(go.GetComponents<MonoBehaviour>());
				}
				foreach (MonoBehaviour script in all)
				{
					if (IsLive(script))
					{
						Send(script, "OnApplicationQuit");
					}
				}
				PlayerPrefs.SaveOnQuit();
			}
		}

		// Runs frames until Application.Quit or the limit.
		public static void Run(int frameLimit)
		{
			for (int i = 0; i < frameLimit && !Application.s_quit; i++)
			{
				Frame();
			}
		}

		// Application.LoadLevel, at the end of the frame: the scene is the file
		// 002_LandeLor/Assets/Scenes/<name>.scene (see PrefabFile); without one, it is an object of
		// that name with the script of that name, and a "Main Camera" with a Camera, as a new scene
		// of the engine has. A name with neither a file nor a script loads nothing and logs an error,
		// as the engine does for a scene not in the build. Every object not kept by DontDestroyOnLoad
		// goes first.
		private static void LoadScene(string name)
		{
			string text = null;
			string root = Resources.FindRepoRoot();
			string path = root == null ? null : Path.Combine(root, "002_LandeLor", "Assets", "Scenes", name + ".scene");
			if (path != null && File.Exists(path))
			{
				text = File.ReadAllText(path);
			}
			else
			{
				Type script = PrefabFile.FindComponentType(name);
				if (script == null || !typeof(MonoBehaviour).IsAssignableFrom(script))
				{
					Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
					return;
				}
				text = "object " + name + "\n\t" + name + "\nobject Main Camera\n\tCamera\n";
			}
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (go.transform.m_parent == null && !go.m_keepOnLoad && !go.m_destroyed)
				{
					DestroyTree(go);
				}
			}
			Application.loadedLevelName = name;
			PrefabFile.ReadScene(name, text);
		}

		private static bool IsLive(MonoBehaviour script)
		{
			return !script.m_destroyed && script.m_awoken && script.m_enabled && script.gameObject.activeInHierarchy;
		}

		private static void SendAll(List<MonoBehaviour> scripts, string message)
		{
			foreach (MonoBehaviour script in scripts)
			{
				if (IsLive(script) && s_started.Contains(script))
				{
					Send(script, message);
				}
			}
		}

		// Steps each coroutine whose wait is over; those started during this pass wait a frame.
		private static void StepCoroutines()
		{
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				if (coroutine.IsReady())
				{
					coroutine.Step();
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		private static void StopCoroutines(Component component)
		{
			foreach (Coroutine coroutine in s_coroutines)
			{
				if (ReferenceEquals(coroutine.m_owner, component))
				{
					coroutine.m_done = true;
				}
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				DestroyTree(go);
			}
			else if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (component != null)
			{
				DestroyComponent(component, component.gameObject.activeInHierarchy);
				component.m_gameObject.m_components.Remove(component);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		// The object, its children first, out of the scene and out of its parent.
		private static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			bool active = go.activeInHierarchy;
			foreach (Component component in go.m_components.ToArray())
			{
				DestroyComponent(component, active);
			}
			go.m_destroyed = true;
			GameObject.s_all.Remove(go);
			if (go.transform.m_parent != null)
			{
				go.transform.m_parent.m_children.Remove(go.transform);
			}
		}

		private static void DestroyComponent(Component component, bool active)
		{
			if (active)
			{
				Deactivate(component);
			}
			else
			{
				StopCoroutines(component);
			}
			if (component.m_awoken)
			{
				Send(component, "OnDestroy");
			}
			component.m_destroyed = true;
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null)
			{
				s_started.Remove(script);
			}
		}

		private static void Send(Component component, string message)
		{
			if (!(component is MonoBehaviour))
			{
				return;
			}
			Type type = component.GetType();
			string key = type.FullName + ":" + message;
			MethodInfo method;
			if (!s_messages.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_messages[key] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				// As the engine does: the exception is logged and the frame goes on.
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
