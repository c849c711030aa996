// Stand-in for the Unity engine's player loop: the host calls Frame() once a frame, and the engine
// sends the scripts' messages (Awake and OnEnable on AddComponent; Start, Update, LateUpdate and
// OnGUI each frame) by name, whatever their visibility, as Unity does, runs coroutines, hands on
// what the Java side posted and destroys objects at the end of the frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

		private static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();

		// Running coroutines, in start order.
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

		// What the Java side posted for the main thread (UnitySendMessage), run at the next frame.
		private static readonly Queue<Action> s_posted = new Queue<Action>();

		// Objects that Object.Destroy was called on, gone at the end of the frame.
		internal static readonly List<Object> s_destroyed = new List<Object>();

		internal static void Awake(Component component)
		{
			Send(component, "Awake");
			Send(component, "OnEnable");
		}

		// Queues an action for the start of the next frame, as the engine hands a call from a Java
		// thread on to the main thread.
		internal static void Post(Action action)
		{
			s_posted.Enqueue(action);
		}

		// Runs one frame: the next queued touch and the clock, what was posted before the frame, Start
		// for scripts that have not started, then Update, the coroutines, LateUpdate and OnGUI, and
		// the destroys. Scripts added during the frame start on the next one.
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
				if (script.enabled && s_started.Add(script))
				{
					Send(script, "Start");
				}
			}
			SendAll(scripts, "Update");
			StepCoroutines();
			SendAll(scripts, "LateUpdate");
			SendAll(scripts, "OnGUI");
			foreach (Object obj in s_destroyed)
			{
				GameObject go = obj as GameObject;
				Component component = obj as Component;
				if (go != null)
				{
					GameObject.s_all.Remove(go);
				}
				else if (component != null)
				{
					component.m_gameObject.m_components.Remove(component);
				}
			}
			s_destroyed.Clear();
		}

		// Runs frames until Application.Quit or the limit.
		public static void Run(int frameLimit)
		{
			for (int i = 0; i < frameLimit && !Application.s_quit; i++)
			{
				Frame();
			}
		}

		private static void SendAll(List<MonoBehaviour> scripts, string message)
		{
			foreach (MonoBehaviour script in scripts)
			{
				if (script.enabled)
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
