// Stand-in for the Unity engine (UnityEngine.Ray): a half line from an origin, its direction of
// length 1.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_origin;
		private Vector3 m_direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		internal Vector3 origin
		{
			get { return m_origin; }
		}

		internal Vector3 direction
		{
			get { return m_direction; }
		}
	}
}
