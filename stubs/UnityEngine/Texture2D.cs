// Stand-in for the Unity engine (UnityEngine.Texture2D): a blank texture that only holds its size,
// as the stand-in renders nothing.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private readonly int m_width;

		private readonly int m_height;

		private static Texture2D s_white;

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		// The engine's 4 x 4 white texture.
		public static Texture2D whiteTexture
		{
			get
			{
				if (s_white == null)
				{
					s_white = new Texture2D(4, 4);
					s_white.name = "UnityWhite";
				}
				return s_white;
			}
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
