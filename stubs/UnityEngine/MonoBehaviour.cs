// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): the base of scripts; the frame loop
// (Engine) sends its messages and runs their coroutines. Coroutines stop when the script's object
// turns inactive or the script is destroyed.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// The first step runs at once; the later ones run in Engine.Frame, after Update. As the
		// engine does, an inactive object starts none (an error is logged and null returned).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.s_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}
}
