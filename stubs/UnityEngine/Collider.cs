// Stand-in for the Unity engine (UnityEngine.Collider): the stand-in's colliders are boxes, of
// `size` around `center` in the object's own space (as a BoxCollider), turned and scaled with it.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 center;

		public Vector3 size = new Vector3(1f, 1f, 1f);

		// True when the ray meets the box within maxDistance of its origin; hit.distance is how far.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			// In the box's own space; t stays the world parameter along ray.direction.
			Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 ahead = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
			float near = 0f;
			float far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float half = Math.Abs(size[axis]) * 0.5f;
				if (Math.Abs(ahead[axis]) < 1e-9f)
				{
					if (Math.Abs(origin[axis]) > half)
					{
						return false;
					}
					continue;
				}
				float t1 = (-half - origin[axis]) / ahead[axis];
				float t2 = (half - origin[axis]) / ahead[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
				{
					return false;
				}
			}
			if (near > maxDistance)
			{
				return false;
			}
			hitInfo.m_distance = near;
			return true;
		}
	}
}
