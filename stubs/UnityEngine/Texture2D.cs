// Stand-in for the Unity engine (UnityEngine.Texture2D): a blank texture that only holds its size,
// as the stand-in renders nothing.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private readonly int m_width;

		private readonly int m_height;

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		public int width
		{
			get { return m_width; }
		}

		public int height
		{
			get { return m_height; }
		}
	}
}
