// Stand-in for the Unity engine (UnityEngine.WWW): a web request. The request code that calls
// its members is not in the build yet; they come with it.
namespace UnityEngine
{
	public sealed class WWW
	{
	}
}
