using System.Collections.Generic;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// A view holding views at absolute places; the root of every layout. It plays the layout's
	/// animations by name: a name picks the animation of that name, else the first whose name
	/// starts with it (in_, lo_, go_00_01, en_, st_...). Time runs a frame a GUI update.
	/// </summary>
	public class AbsoluteLayout : ViewBase
	{
		private List<ViewBase> m_views = new List<ViewBase>();

		/// <summary>The animations of the layout by name, with their length in frames; shared by its views.</summary>
		internal Dictionary<string, int> m_clips = new Dictionary<string, int>();

		// The animation playing or held on its last frame; null when none.
		private string m_anim;
		private int m_frame;
		private int m_length;
		private bool m_loop;
		private bool m_touchCheck;
		private bool m_inLayout = true;
		private bool m_animeLayout = true;
		private bool m_activeGameObject = true;

		public int viewCount
		{
			get { return m_views.Count; }
		}

		public ViewBase this[int index]
		{
			get { return m_views[index]; }
		}

		public bool IsTouchCheck
		{
			get { return m_touchCheck; }
		}

		/// <summary>Where the view lies on the canvas.</summary>
		public UnityEngine.Rect GUIRect
		{
			get { return new UnityEngine.Rect(AbsoluteX, AbsoluteY, Width, Height); }
		}

		/// <summary>Puts the tree on a GUI layer.</summary>
		public void SetDrawLayer(int layer)
		{
			DrawLayer = layer;
			foreach (ViewBase v in m_views)
			{
				AbsoluteLayout group = v as AbsoluteLayout;
				if (group != null)
				{
					group.SetDrawLayer(layer);
				}
				else
				{
					v.DrawLayer = layer;
				}
			}
		}

		/// <summary>Seconds the animation playing here has run.</summary>
		public float GetProgressAnimeTime()
		{
			return AnimationFrame / 30f;
		}

		/// <summary>Length in seconds of the animation playing here.</summary>
		public float GetNowAnimationTime()
		{
			return (m_anim == null) ? 0f : m_length / 30f;
		}

		public override bool IsVisible
		{
			get { return m_activeGameObject && base.IsVisible; }
		}

		internal void ClearViews()
		{
			m_views.Clear();
		}

		public void AddView(ViewBase view)
		{
			view.Parent = this;
			m_views.Add(view);
		}

		/// <summary>
		/// The first view of that id in the tree, this one included; null when none.
		/// </summary>
		public ViewBase FindViewById(string id)
		{
			return Find(v => v.ID == id);
		}

		public ViewBase FindViewByExId(string exId)
		{
			return Find(v => v.ExID == exId);
		}

		private ViewBase Find(System.Predicate<ViewBase> match)
		{
			if (match(this))
			{
				return this;
			}
			foreach (ViewBase v in m_views)
			{
				AbsoluteLayout group = v as AbsoluteLayout;
				ViewBase found = (group != null) ? group.Find(match) : (match(v) ? v : null);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public void SetActiveGameObject(bool flag)
		{
			m_activeGameObject = flag;
		}

		public void EnableTouchCheck(bool flag)
		{
			m_touchCheck = flag;
		}

		/// <summary>
		/// The front-most visible touch view under the touch; null when none or when touch checks are off.
		/// </summary>
		public ViewBase TouchUpdate(TouchInfo info)
		{
			return (m_touchCheck && info != null && InScrollFrames(info.renderPosition.x, info.renderPosition.y)) ? HitTest(info.renderPosition.x, info.renderPosition.y) : null;
		}

		// A view scrolled out of the frame of a scroll view holding it takes no touch.
		private bool InScrollFrames(float x, float y)
		{
			for (ViewBase p = Parent; p != null; p = p.Parent)
			{
				if (p is ScrollView && !p.LayoutHitCheck(x, y))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The id of the view under the touch, or empty; nothing is hit while the layout lies
		/// wholly off the canvas, which the flag then tells.
		/// </summary>
		public string TouchUpdate(TouchInfo info, ref bool outScreen)
		{
			float x = AbsoluteX;
			float y = AbsoluteY;
			outScreen = x >= UnityEngine.Screen.width || y >= UnityEngine.Screen.height || x + Width <= 0f || y + Height <= 0f;
			ViewBase hit = outScreen ? null : TouchUpdate(info);
			return (hit == null) ? string.Empty : hit.ID;
		}

		private ViewBase HitTest(float x, float y)
		{
			if (!IsVisible)
			{
				return null;
			}
			for (int i = m_views.Count - 1; i >= 0; i--)
			{
				ViewBase v = m_views[i];
				AbsoluteLayout group = v as AbsoluteLayout;
				ViewBase hit = (group != null) ? group.HitTest(x, y) : null;
				if (hit == null && v.IsTouch && v.IsVisible && v.LayoutHitCheck(x, y))
				{
					hit = v;
				}
				if (hit != null)
				{
					return hit;
				}
			}
			return null;
		}

		/// <summary>Lets the scroll views of the tree follow this frame's touch.</summary>
		internal virtual void UpdateScroll(TouchInfo info)
		{
			foreach (ViewBase v in m_views)
			{
				AbsoluteLayout group = v as AbsoluteLayout;
				if (group != null)
				{
					group.UpdateScroll(info);
				}
			}
		}

		/// <summary>Plays the animation once and holds its last frame.</summary>
		public void StartAllAnimGoStop(string name)
		{
			Play(name, false);
		}

		/// <summary>Plays the frames from..to once.</summary>
		public void StartAllAnimGoStop(int from, int to)
		{
			m_anim = from + "-" + to;
			m_frame = 0;
			m_length = to - from;
			m_loop = false;
		}

		/// <summary>Plays once from the first animation through the ones after it, up to the second.</summary>
		public void StartAllAnimGoStop(string from, string to)
		{
			Play(from, false);
			bool after = false;
			foreach (KeyValuePair<string, int> clip in m_clips)
			{
				if (clip.Key == to)
				{
					break;
				}
				if (after)
				{
					m_length += clip.Value;
				}
				after |= clip.Key == m_anim;
			}
		}

		/// <summary>Plays the animation once on the view of that extended id.</summary>
		public void StartViewAnimGoStop(string name, string viewExId)
		{
			AbsoluteLayout view = FindViewByExId(viewExId) as AbsoluteLayout;
			if (view != null)
			{
				view.Play(name, false);
			}
		}

		public void StartAllAnimLoop(string name)
		{
			Play(name, true);
		}

		public void StopAllAnim()
		{
			m_anim = null;
			foreach (ViewBase v in m_views)
			{
				AbsoluteLayout group = v as AbsoluteLayout;
				if (group != null)
				{
					group.StopAllAnim();
				}
			}
		}

		/// <summary>
		/// True while an animation played once has frames left, here or in a view inside.
		/// </summary>
		public bool CheckAnimation()
		{
			if (m_anim != null && !m_loop && m_frame < m_length)
			{
				return true;
			}
			foreach (ViewBase v in m_views)
			{
				AbsoluteLayout group = v as AbsoluteLayout;
				if (group != null && group.CheckAnimation())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Whether the tree takes part in the layout's updates; its animations stand still while not.</summary>
		public void DoInLayout(bool flag)
		{
			m_inLayout = flag;
		}

		/// <summary>Whether the tree's animations run; they stand still while not.</summary>
		public void DoAnimeLayout(bool flag)
		{
			m_animeLayout = flag;
		}

		/// <summary>Shows or hides the tree, animated views included.</summary>
		public void SetShowAllAnimation(bool flag)
		{
			Show = flag;
		}

		/// <summary>The frame of the animation playing here; 0 when none.</summary>
		internal int AnimationFrame
		{
			get { return (m_anim == null) ? 0 : m_frame; }
		}

		/// <summary>
		/// Moves the animations of the tree on by one frame.
		/// </summary>
		public void UpdateAnimation()
		{
			if (!m_inLayout || !m_animeLayout)
			{
				return;
			}
			if (m_anim != null)
			{
				m_frame = (m_loop && m_length > 0) ? (m_frame + 1) % m_length : System.Math.Min(m_frame + 1, m_length);
			}
			foreach (ViewBase v in m_views)
			{
				AbsoluteLayout group = v as AbsoluteLayout;
				if (group != null)
				{
					group.UpdateAnimation();
				}
			}
		}

		private void Play(string name, bool loop)
		{
			string clip = null;
			if (m_clips.ContainsKey(name))
			{
				clip = name;
			}
			else
			{
				foreach (string n in m_clips.Keys)
				{
					if (n.StartsWith(name))
					{
						clip = n;
						break;
					}
				}
			}
			m_anim = clip;
			m_frame = 0;
			m_length = (clip == null) ? 0 : m_clips[clip];
			m_loop = loop;
		}
	}
}
