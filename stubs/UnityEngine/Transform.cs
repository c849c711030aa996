// Stand-in for the Unity engine (UnityEngine.Transform): position, rotation and scale of an object.
namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
	}
}
