// Stand-in for the Unity engine (UnityEngine.UI, the uGUI library of Unity 4.6): the scripts only
// import the namespace and use none of its types; this base of its visible elements holds the
// namespace.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
	}
}
