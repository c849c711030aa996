// Stand-in for the Unity engine (UnityEngine.KeyCode): keys by the engine's numbers; Escape is the
// back button of an Android device.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}
}
