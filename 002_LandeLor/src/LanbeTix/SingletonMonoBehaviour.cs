using UnityEngine;

namespace LanbeTix
{
	/// <summary>
	/// One component per type, kept across scene loads: on a GameObject of the type's name made on
	/// first use, or the first one added by hand.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_instance;

		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					go.AddComponent<T>();
				}
				return s_instance;
			}
		}

		// The instance is taken as it is made, before its Awake runs, so that an Awake that uses
		// Instance finds it rather than making a second one.
		protected SingletonMonoBehaviour()
		{
			if (s_instance == null)
			{
				s_instance = this as T;
			}
		}
	}
}
