// Stand-in for the Unity engine (UnityEngine.Material): shader properties by name; renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		// Unity 4 makes a material from shader source; the source is kept as its name here.
		public Material(string contents)
		{
			name = contents;
		}

		// A copy with the same properties.
		internal Material(Material source)
		{
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
		}

		public Color GetColor(string propertyName)
		{
			Color color;
			m_colors.TryGetValue(propertyName, out color);
			return color;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}
	}
}
