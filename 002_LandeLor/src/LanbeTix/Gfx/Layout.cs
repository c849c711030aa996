using System.Globalization;
using System.Xml.Linq;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// A layout read from its XML: the root element is the root view, each element a view of the
	/// class of its name (AbsoluteLayout, ImageView, TextView, ScrollView, AutoScrollView) with the attributes id,
	/// x, y, w, h, touch, enabled, text, exid and part. A view's extended id is its exid, else the
	/// part of the nearest element above it that names one, '_', and its id. Anim elements, here or
	/// in an animation file, name an animation and its length in frames.
	/// </summary>
	public class Layout
	{
		public AbsoluteLayout Root;

		public Layout(string xml)
		{
			Root = (AbsoluteLayout)Read(XElement.Parse(xml), null);
			AddAnimation(xml);
		}

		public void AddAnimation(string xml)
		{
			foreach (XElement anim in XElement.Parse(xml).DescendantsAndSelf("anim"))
			{
				Root.m_clips[(string)anim.Attribute("name")] = (int)anim.Attribute("frames");
			}
		}

		/// <summary>Takes the views off the screen.</summary>
		public void RemoveGameObject()
		{
			Root.Parent = null;
			Root.SetActiveGameObject(false);
		}

		/// <summary>Drops the views and animations.</summary>
		public void Clear()
		{
			Root.StopAllAnim();
			Root.m_clips.Clear();
			Root.ClearViews();
		}

		public ViewBase FindViewById(string id)
		{
			return Root.FindViewById(id);
		}

		public ViewBase FindViewByExId(string exId)
		{
			return Root.FindViewByExId(exId);
		}

		/// <summary>
		/// The id of the view that the touch hits; empty when none.
		/// </summary>
		public string TouchUpdate(TouchInfo info)
		{
			ViewBase hit = Root.TouchUpdate(info);
			return (hit == null) ? string.Empty : hit.ID;
		}

		private ViewBase Read(XElement e, string part)
		{
			ViewBase view;
			switch (e.Name.LocalName)
			{
			case "AbsoluteLayout":
				view = new AbsoluteLayout();
				break;
			case "ImageView":
				view = new ImageView();
				break;
			case "ScrollView":
				view = new ScrollView();
				break;
			case "AutoScrollView":
				view = new AutoScrollView();
				break;
			case "TextView":
				view = new TextView();
				((TextView)view).Text = (string)e.Attribute("text") ?? "";
				break;
			default:
				return null;
			}
			view.ID = (string)e.Attribute("id");
			view.ExID = (string)e.Attribute("exid") ?? ((part == null || view.ID == null) ? null : part + "_" + view.ID);
			view.X = Number(e, "x");
			view.Y = Number(e, "y");
			view.Width = Number(e, "w");
			view.Height = Number(e, "h");
			view.IsTouch = (string)e.Attribute("touch") == "true";
			view.enabled = (string)e.Attribute("enabled") != "false";
			AbsoluteLayout group = view as AbsoluteLayout;
			if (group != null)
			{
				group.m_clips = (Root == null) ? group.m_clips : Root.m_clips;
				Root = Root ?? group;
				string inner = (string)e.Attribute("part") ?? part;
				foreach (XElement c in e.Elements())
				{
					ViewBase child = Read(c, inner);
					if (child != null)
					{
						group.AddView(child);
					}
				}
			}
			return view;
		}

		private static float Number(XElement e, string name)
		{
			string v = (string)e.Attribute(name);
			return (v == null) ? 0f : float.Parse(v, CultureInfo.InvariantCulture);
		}
	}
}
