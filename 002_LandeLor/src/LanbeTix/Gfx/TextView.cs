namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view showing a text.
	/// </summary>
	public class TextView : ViewBase
	{
		private string m_text = "";

		/// <summary>
		/// The text; a view of variable size takes the width of its text plus the margin.
		/// </summary>
		public string Text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? "";
				if (IsVariableViewSize)
				{
					Width = m_text.Length * TextSize / 2f + VariableViewSizeMargine;
				}
			}
		}

		public bool IsVariableViewSize;
		public float VariableViewSizeMargine;

		/// <summary>Opacity of the text while it fades.</summary>
		public float Alpha = 1f;

		/// <summary>Whether the text wraps at the view's width.</summary>
		public bool WordWrap = true;

		/// <summary>Height of the glyphs; a glyph is half as wide.</summary>
		public float TextSize = 20f;

		/// <summary>How much wider an unwrapped line of the text is than the view.</summary>
		/// <summary>Ends a fade, showing the text fully.</summary>
		public void FadeStop()
		{
			Alpha = 1f;
		}

		public float Diff_W
		{
			get { return WordWrap ? 0f : System.Math.Max(0f, Text.Length * TextSize / 2f - Width); }
		}
	}
}
