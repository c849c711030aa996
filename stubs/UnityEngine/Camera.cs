// Stand-in for the Unity engine (UnityEngine.Camera): a perspective camera looking along its
// object's forward axis (+z) over the whole screen, 60 degrees high. It draws nothing; it only maps
// points between the world and the screen (pixels, origin at the bottom left, z the distance along
// the view).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private const float FieldOfView = 60f;

		public float nearClipPlane = 0.3f;

		// The layers it would draw.
		public int cullingMask = -1;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = view.z * HalfHeightAt1;
			float halfWidth = halfHeight * Aspect;
			return new Vector3(
				(view.x / halfWidth * 0.5f + 0.5f) * Screen.width,
				(view.y / halfHeight * 0.5f + 0.5f) * Screen.height,
				view.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = position.z * HalfHeightAt1;
			float halfWidth = halfHeight * Aspect;
			Vector3 view = new Vector3(
				(position.x / Screen.width * 2f - 1f) * halfWidth,
				(position.y / Screen.height * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.rotation * view;
		}

		// From the near plane, away from the camera through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}

		private float HalfHeightAt1
		{
			get { return (float)Math.Tan(FieldOfView * 0.5f * Math.PI / 180.0); }
		}

		private static float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}
	}
}
