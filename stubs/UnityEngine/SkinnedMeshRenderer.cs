// Stand-in for the Unity engine (UnityEngine.SkinnedMeshRenderer): the renderer of a model that
// bends with its bones.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
	}
}
