// Stand-in for the Unity engine (UnityEngine.AudioSource and AudioClip): holds what it is asked to
// play and plays nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool loop;

		// 0 to 1.
		public float volume = 1f;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
