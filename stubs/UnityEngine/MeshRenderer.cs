// Stand-in for the Unity engine (UnityEngine.MeshRenderer): the renderer of a still model.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
