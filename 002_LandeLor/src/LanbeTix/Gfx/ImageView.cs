namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view showing one sprite of a texture pack.
	/// </summary>
	public class ImageView : ViewBase
	{
		public TexUVList UVList;
		public TexUVData UVData;

		public void SetTexture(TexUVList list, TexUVData data)
		{
			UVList = list;
			UVData = data;
		}
	}
}
