// Stand-in for the Unity engine (UnityEngine.Object): the base of everything the engine holds.
namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		// As the engine does: the object goes at the end of the frame (Engine.Frame).
		public static void Destroy(Object obj)
		{
			Engine.s_destroyed.Add(obj);
		}
	}
}
