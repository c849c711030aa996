using System.Collections.Generic;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view that holds other layouts' roots as its contents, one under (or beside) another, and
	/// shows them through its frame at the scroll position.
	/// </summary>
	public class ScrollView : AbsoluteLayout
	{
		private List<ViewBase> m_contents = new List<ViewBase>();

		public float ScrollPosX;
		public float ScrollPosY;

		public List<ViewBase> Contents
		{
			get { return m_contents; }
		}

		public float ContentHeight
		{
			get
			{
				float h = 0f;
				foreach (ViewBase v in m_contents)
				{
					h += v.Height;
				}
				return h;
			}
		}

		/// <summary>Puts a root under the last content.</summary>
		public void AddViewInContentsY(ViewBase view)
		{
			view.X = -ScrollPosX;
			view.Y = ContentHeight - ScrollPosY;
			view.Parent = this;
			m_contents.Add(view);
		}

		public void RemoveViewInContents(ViewBase view)
		{
			m_contents.Remove(view);
			Relayout();
		}

		private void Relayout()
		{
			float y = 0f;
			foreach (ViewBase v in m_contents)
			{
				v.Y = y - ScrollPosY;
				y += v.Height;
			}
		}
	}
}
