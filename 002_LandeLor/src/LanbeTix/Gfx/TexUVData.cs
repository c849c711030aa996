namespace LanbeTix.Gfx
{
	/// <summary>
	/// One sprite of a texture pack: its rectangle as fractions of the texture.
	/// </summary>
	public class TexUVData
	{
		public string name;
		public float x;
		public float y;
		public float width;
		public float height;
	}
}
