// Stand-in for the Unity engine (UnityEngine.TextAsset): a data file loaded from a bundle or from
// Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_bytes); }
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}

		// As the engine gives it: the text.
		public override string ToString()
		{
			return text;
		}
	}
}
