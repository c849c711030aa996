namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view showing a text.
	/// </summary>
	public class TextView : ViewBase
	{
		public string Text = "";

		/// <summary>Whether the text wraps at the view's width.</summary>
		public bool WordWrap = true;
	}
}
