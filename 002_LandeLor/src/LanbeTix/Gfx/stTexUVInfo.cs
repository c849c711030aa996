namespace LanbeTix.Gfx
{
	/// <summary>
	/// A sprite with the pack it is in.
	/// </summary>
	public struct stTexUVInfo
	{
		public TexUVList UVList;
		public TexUVData UVData;
	}
}
