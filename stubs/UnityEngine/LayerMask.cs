// Stand-in for the Unity engine (UnityEngine.LayerMask): layer names. The engine's own layers have
// their numbers; the project's own layers (its tag manager settings) take the user layers from 8
// up in the order they are first asked for, so a name keeps its number for the run.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class LayerMask
	{
		private static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
		};

		private static int s_nextUserLayer = 8;

		// -1 for an empty name, or when the 24 user layers are all taken.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			int layer;
			if (!s_layers.TryGetValue(layerName, out layer))
			{
				if (s_nextUserLayer > 31)
				{
					return -1;
				}
				layer = s_nextUserLayer++;
				s_layers[layerName] = layer;
			}
			return layer;
		}
	}
}
