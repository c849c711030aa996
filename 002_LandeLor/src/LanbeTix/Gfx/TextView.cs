namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view showing a text.
	/// </summary>
	public class TextView : ViewBase
	{
		public string Text = "";
	}
}
