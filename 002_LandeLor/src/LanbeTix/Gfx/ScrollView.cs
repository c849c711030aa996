using System.Collections.Generic;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view that holds other layouts' roots as its contents, one under another, and shows them
	/// through its frame from the scroll position down. A finger dragged on it scrolls it (the
	/// touch is then used, so the contents take no press), and on release it glides on with the
	/// last move, slowing down, until it stops or reaches an end.
	/// </summary>
	public class ScrollView : AbsoluteLayout
	{
		private const float DRAG_START = 8f;
		private const float INERTIA_DECAY = 0.9f;

		private List<ViewBase> m_contents = new List<ViewBase>();
		private float m_scrollPosY;
		private bool m_touching;
		private bool m_dragging;
		private float m_lastY;
		private float m_startY;
		private float m_inertia;

		/// <summary>Whether it scrolls while it is not shown as well.</summary>
		public bool AlwaysUpdate;

		public float ScrollPosY
		{
			get { return m_scrollPosY; }
			set
			{
				m_scrollPosY = value;
				Relayout();
			}
		}

		/// <summary>Puts a root under the last content.</summary>
		public void AddViewInContentsY(ViewBase view)
		{
			view.Parent = this;
			m_contents.Add(view);
			Relayout();
		}

		public void RemoveViewInContents(ViewBase view)
		{
			m_contents.Remove(view);
			Relayout();
		}

		/// <summary>Stops the glide after a drag.</summary>
		public void StopInertia()
		{
			m_inertia = 0f;
		}

		internal override void UpdateScroll(TouchInfo info)
		{
			base.UpdateScroll(info);
			if (!AlwaysUpdate && !IsVisible)
			{
				return;
			}
			float y = (info == null) ? 0f : info.renderPosition.y;
			if (info != null && info.state == TouchState.BEGAN && LayoutHitCheck(info.renderPosition.x, y))
			{
				m_touching = true;
				m_dragging = false;
				m_startY = m_lastY = y;
				m_inertia = 0f;
			}
			else if (m_touching && info != null && info.state == TouchState.MOVED)
			{
				m_dragging |= System.Math.Abs(y - m_startY) >= DRAG_START;
				if (m_dragging)
				{
					m_inertia = m_lastY - y;
					ScrollBy(m_inertia);
					info.used = true;
				}
				m_lastY = y;
			}
			else
			{
				m_touching &= info != null && info.state != TouchState.ENDED;
				if (!m_touching && m_inertia != 0f)
				{
					m_inertia = ScrollBy(m_inertia) ? m_inertia * INERTIA_DECAY : 0f;
					m_inertia = (System.Math.Abs(m_inertia) < 0.5f) ? 0f : m_inertia;
				}
			}
		}

		// Scrolls within the contents; false when an end stopped it.
		private bool ScrollBy(float dy)
		{
			float height = 0f;
			foreach (ViewBase v in m_contents)
			{
				height += v.Height;
			}
			float max = System.Math.Max(0f, height - Height);
			float pos = System.Math.Max(0f, System.Math.Min(max, m_scrollPosY + dy));
			bool moved = pos == m_scrollPosY + dy;
			ScrollPosY = pos;
			return moved;
		}

		private void Relayout()
		{
			float y = -m_scrollPosY;
			foreach (ViewBase v in m_contents)
			{
				v.Y = y;
				y += v.Height;
			}
		}
	}
}
