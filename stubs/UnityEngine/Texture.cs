// Stand-in for the Unity engine (UnityEngine.Texture): the base of textures; nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
