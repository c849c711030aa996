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

		/// <summary>Height of the glyphs; a glyph is half as wide.</summary>
		public float TextSize = 20f;

		/// <summary>How much wider an unwrapped line of the text is than the view.</summary>
		public float Diff_W
		{
			get { return WordWrap ? 0f : System.Math.Max(0f, Text.Length * TextSize / 2f - Width); }
		}
	}
}
