// Stand-in for the Unity engine (UnityEngine.Renderer): holds materials and sorting; draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material[] materials = new Material[0];

		public string sortingLayerName = "Default";

		public int sortingOrder;
	}
}
