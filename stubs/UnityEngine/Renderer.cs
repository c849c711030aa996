// Stand-in for the Unity engine (UnityEngine.Renderer): holds materials and sorting; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material[] materials = new Material[0];

		public string sortingLayerName = "Default";

		public int sortingOrder;

		// As the engine gives each copy of a model its own materials, a copy's colours are its own.
		internal override void CopyFrom(Component source, Dictionary<Object, Object> copies)
		{
			Renderer from = (Renderer)source;
			materials = new Material[from.materials.Length];
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i] = from.materials[i] == null ? null : new Material(from.materials[i]);
			}
			sortingLayerName = from.sortingLayerName;
			sortingOrder = from.sortingOrder;
		}
	}
}
