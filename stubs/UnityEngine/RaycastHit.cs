// Stand-in for the Unity engine (UnityEngine.RaycastHit): where a ray met a collider.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal float m_distance;

		// From the ray's origin to the hit, in world units.
		public float distance
		{
			get { return m_distance; }
		}
	}
}
