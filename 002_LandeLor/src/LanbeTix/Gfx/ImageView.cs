namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view showing one sprite of a texture pack.
	/// </summary>
	public class ImageView : ViewBase
	{
		public TexUVList UVList;
		public TexUVData UVData;

		/// <summary>Gives another image view this one's sprite, size and visibility.</summary>
		public void CopyTo(ImageView dest)
		{
			dest.SetTexture(UVList, UVData);
			dest.Width = Width;
			dest.Height = Height;
			dest.enabled = enabled;
			dest.Show = Show;
			dest.IsRender = IsRender;
		}

		public void SetTexture(TexUVList list, TexUVData data)
		{
			UVList = list;
			UVData = data;
		}
	}
}
