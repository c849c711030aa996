namespace LanbeTix.Gfx
{
	/// <summary>
	/// One sprite of a texture pack: its rectangle in pixels and as fractions of the texture.
	/// </summary>
	public class TexUVData
	{
		public string name;
		public float x;
		public float y;
		public float width;
		public float height;
		public int pixelX;
		public int pixelY;
		public int pixelWidth;
		public int pixelHeight;
	}
}
