namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view of a layout: its ids, place and size (relative to its parent) and visibility.
	/// </summary>
	public class ViewBase
	{
		/// <summary>Id given in the layout.</summary>
		public string ID;

		/// <summary>Extended id: the name of the part that holds the view, '_', then its id.</summary>
		public string ExID;

		/// <summary>The view that holds this one; for a panel's root, the anchor view in its parent panel.</summary>
		public ViewBase Parent;

		public float X;
		public float Y;
		public float Width;
		public float Height;

		/// <summary>Offset added to the place, as code or animation moves the view.</summary>
		public float MoveX;
		public float MoveY;

		/// <summary>Scale of the view; a zero matrix collapses it, so it catches no touch.</summary>
		public Matrix23 CurrentMtx = new Matrix23(1f);

		public bool enabled = true;
		public bool Show = true;

		/// <summary>Whether the view is drawn at all.</summary>
		public bool IsRender = true;

		/// <summary>Drawing order: the GUI layer the view is drawn on, and its group within it.</summary>
		public int DrawLayer;
		public int DrawGroup;

		/// <summary>Whether a touch on the view is reported (set in the layout).</summary>
		public bool IsTouch;

		/// <summary>Whether the view goes on updating while it is off the screen.</summary>
		public bool IsOutScreenUpdate;

		/// <summary>Whether the view may draw past its box.</summary>
		public bool IsOverSizeDraw;

		/// <summary>The progress of the animation that moves the view.</summary>
		public ViewFrameAnimation FrameAnimation
		{
			get
			{
				ViewBase v = this;
				while (v != null && !(v is AbsoluteLayout))
				{
					v = v.Parent;
				}
				ViewFrameAnimation anim = new ViewFrameAnimation();
				anim.AnimCount = (v == null) ? 0 : ((AbsoluteLayout)v).AnimationFrame;
				return anim;
			}
		}

		public float AbsoluteX
		{
			get { return (Parent == null ? 0f : Parent.AbsoluteX) + X + MoveX; }
		}

		public float AbsoluteY
		{
			get { return (Parent == null ? 0f : Parent.AbsoluteY) + Y + MoveY; }
		}

		/// <summary>
		/// Drawn: the view and every view holding it are enabled and shown.
		/// </summary>
		public virtual bool IsVisible
		{
			get { return enabled && Show && IsRender && (Parent == null || Parent.IsVisible); }
		}

		/// <summary>
		/// Whether the render position is inside the view.
		/// </summary>
		public bool LayoutHitCheck(float x, float y)
		{
			float left = AbsoluteX;
			float top = AbsoluteY;
			return x >= left && x < left + Width * CurrentMtx.m00 && y >= top && y < top + Height * CurrentMtx.m11;
		}
	}
}
