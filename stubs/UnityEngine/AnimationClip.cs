// Stand-in for the Unity engine (UnityEngine.AnimationClip): a named motion of a known length; it
// moves nothing.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		private readonly float m_length;

		internal AnimationClip(string name, float length)
		{
			this.name = name;
			m_length = length;
		}

		// Seconds.
		public float length
		{
			get { return m_length; }
		}
	}
}
