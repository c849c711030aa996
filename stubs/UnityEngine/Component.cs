// Stand-in for the Unity engine (UnityEngine.Component): a part attached to a GameObject.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public Renderer renderer
		{
			get { return m_gameObject.renderer; }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_gameObject.GetComponents<T>();
		}
	}

	// Stand-in for the Unity engine: a component that can be enabled and disabled.
	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// Stand-in for the Unity engine: the base of scripts; the frame loop (Engine) sends its messages
	// and runs their coroutines.
	public class MonoBehaviour : Behaviour
	{
		// The first step runs at once; the later ones run in Engine.Frame, after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.s_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in Engine.s_coroutines)
			{
				if (coroutine.m_owner == this && coroutine.m_routine == routine)
				{
					coroutine.m_done = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in Engine.s_coroutines)
			{
				if (coroutine.m_owner == this)
				{
					coroutine.m_done = true;
				}
			}
		}
	}
}
