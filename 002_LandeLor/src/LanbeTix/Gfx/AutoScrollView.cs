namespace LanbeTix.Gfx
{
	/// <summary>
	/// A frame whose contents, set side by side, scroll across it by themselves; with the content
	/// scroll area they stay within their own width.
	/// </summary>
	public class AutoScrollView : AbsoluteLayout
	{
		public enum EScrollArea
		{
			frame,
			content,
		}

		public EScrollArea ScrollArea = EScrollArea.frame;

		private float m_contentsWidth;

		/// <summary>Puts a view right of the last content.</summary>
		public void AddViewInContentsX(ViewBase view)
		{
			view.Parent = this;
			view.X = m_contentsWidth;
			m_contentsWidth += view.Width;
		}
	}
}
