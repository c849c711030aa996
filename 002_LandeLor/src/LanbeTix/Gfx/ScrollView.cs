using System.Collections.Generic;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view that holds other layouts' roots as its contents, one under another (or beside
	/// another), and shows them through its frame from the scroll position on. A finger dragged on
	/// it scrolls it (the touch is then used, so the contents take no press), and on release it
	/// glides on with the last move, slowing down, until it stops or reaches an end.
	/// </summary>
	public class ScrollView : AbsoluteLayout
	{
		private const float DRAG_START = 8f;
		private const float INERTIA_DECAY = 0.9f;

		/// <summary>A scroll bar: the sprite names of its track and of its bar.</summary>
		public class ScrollBar
		{
			public string ImageName;
			public string BarImageName;
			public ImageView Image = new ImageView();
			public ImageView Bar = new ImageView();
		}

		private List<ViewBase> m_contents = new List<ViewBase>();
		private bool m_horizontal;
		private float m_scrollPosX;
		private float m_scrollPosY;
		private bool m_touching;
		private bool m_dragging;
		private float m_last;
		private float m_start;
		private float m_inertia;

		/// <summary>Whether it scrolls while it is not shown as well.</summary>
		public bool AlwaysUpdate;

		public ScrollBar ScrollBarH = new ScrollBar();
		public ScrollBar ScrollBarV = new ScrollBar();

		public float ScrollPosX
		{
			get { return m_scrollPosX; }
			set
			{
				m_scrollPosX = value;
				Relayout();
			}
		}

		public float ScrollPosY
		{
			get { return m_scrollPosY; }
			set
			{
				m_scrollPosY = value;
				Relayout();
			}
		}

		public float ContentHeight
		{
			get { return Extent(false); }
		}

		/// <summary>True while a drag or its glide moves the contents.</summary>
		public bool Movement
		{
			get { return m_dragging || m_inertia != 0f; }
		}

		/// <summary>Puts a root under the last content.</summary>
		public void AddViewInContentsY(ViewBase view)
		{
			view.Parent = this;
			m_contents.Add(view);
			Relayout();
		}

		/// <summary>Puts a root right of the last content.</summary>
		public void AddViewInContentsX(ViewBase view)
		{
			m_horizontal = true;
			AddViewInContentsY(view);
		}

		public void RemoveViewInContents(ViewBase view)
		{
			m_contents.Remove(view);
			Relayout();
		}

		/// <summary>Puts the sprites named for the scroll bars on them.</summary>
		public void SettingTexture(TexUVListManager uvMan)
		{
			foreach (ScrollBar bar in new[] { ScrollBarH, ScrollBarV })
			{
				bar.Image.SetTexture(null, uvMan.GetUVData(bar.ImageName ?? ""));
				bar.Bar.SetTexture(null, uvMan.GetUVData(bar.BarImageName ?? ""));
			}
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
			float p = (info == null) ? 0f : (m_horizontal ? info.renderPosition.x : info.renderPosition.y);
			if (info != null && info.state == TouchState.BEGAN && IsVisible && LayoutHitCheck(info.renderPosition.x, info.renderPosition.y))
			{
				m_touching = true;
				m_dragging = false;
				m_start = m_last = p;
				m_inertia = 0f;
			}
			else if (m_touching && info != null && info.state == TouchState.MOVED)
			{
				m_dragging |= System.Math.Abs(p - m_start) >= DRAG_START;
				if (m_dragging)
				{
					m_inertia = m_last - p;
					ScrollBy(m_inertia);
					info.used = true;
				}
				m_last = p;
			}
			else
			{
				m_touching &= info != null && info.state != TouchState.ENDED;
				m_dragging &= m_touching;
				if (!m_touching && m_inertia != 0f)
				{
					m_inertia = ScrollBy(m_inertia) ? m_inertia * INERTIA_DECAY : 0f;
					m_inertia = (System.Math.Abs(m_inertia) < 0.5f) ? 0f : m_inertia;
				}
			}
		}

		// Scrolls within the contents; false when an end stopped it.
		private bool ScrollBy(float d)
		{
			float max = System.Math.Max(0f, Extent(m_horizontal) - (m_horizontal ? Width : Height));
			float now = m_horizontal ? m_scrollPosX : m_scrollPosY;
			float pos = System.Math.Max(0f, System.Math.Min(max, now + d));
			if (m_horizontal)
			{
				ScrollPosX = pos;
			}
			else
			{
				ScrollPosY = pos;
			}
			return pos == now + d;
		}

		// The length of the contents along an axis: their sum along the scroll axis, else the largest.
		private float Extent(bool horizontal)
		{
			float sum = 0f;
			float max = 0f;
			foreach (ViewBase v in m_contents)
			{
				float size = horizontal ? v.Width : v.Height;
				sum += size;
				max = System.Math.Max(max, size);
			}
			return (horizontal == m_horizontal) ? sum : max;
		}

		private void Relayout()
		{
			float at = 0f;
			foreach (ViewBase v in m_contents)
			{
				v.X = (m_horizontal ? at : 0f) - m_scrollPosX;
				v.Y = (m_horizontal ? 0f : at) - m_scrollPosY;
				at += m_horizontal ? v.Width : v.Height;
			}
		}
	}
}
