// Stand-in for the Unity engine (UnityEngine.AnimationState): one clip of an Animation, with its
// play time.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal readonly AnimationClip m_clip;

		// Playing.
		internal bool m_enabled;

		private float m_time;

		internal AnimationState(AnimationClip clip)
		{
			m_clip = clip;
		}

		// Seconds into the clip.
		public float time
		{
			get { return m_time; }
			set { m_time = value; }
		}

		public float length
		{
			get { return m_clip.length; }
		}
	}
}
