using System.Collections.Generic;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Runs the top panels every frame and decides which layers take touches: while a layer holds
	/// the exclusive touch priority, only that layer does.
	/// </summary>
	public class clQGuiManager
	{
		public enum emGuiTouchPriority
		{
			EXCLUSIVE,
			NORMAL,
		}

		private struct TouchPriority
		{
			public PostRenderManager.emGuiLayer layer;
			public emGuiTouchPriority priority;
		}

		private List<clQGuiBase> m_panels = new List<clQGuiBase>();
		private List<TouchPriority> m_priorities = new List<TouchPriority>();

		public void Add(clQGuiBase panel)
		{
			if (!m_panels.Contains(panel))
			{
				m_panels.Add(panel);
			}
		}

		public void Remove(clQGuiBase panel)
		{
			m_panels.Remove(panel);
		}

		/// <summary>Runs one frame of every panel.</summary>
		public void Update()
		{
			foreach (clQGuiBase panel in m_panels.ToArray())
			{
				panel.UpdateFrame();
			}
		}

		public void OnGUI()
		{
			foreach (clQGuiBase panel in m_panels.ToArray())
			{
				panel.OnGUIFrame();
			}
		}

		public void PushTouchPriority(PostRenderManager.emGuiLayer layer, emGuiTouchPriority priority)
		{
			TouchPriority p;
			p.layer = layer;
			p.priority = priority;
			m_priorities.Add(p);
		}

		/// <summary>Sets the layer's priority in place of the one it holds.</summary>
		public void SetTouchPriority(PostRenderManager.emGuiLayer layer, emGuiTouchPriority priority)
		{
			m_priorities.RemoveAll(p => p.layer == layer);
			PushTouchPriority(layer, priority);
		}

		public void ClearTouchPriority()
		{
			m_priorities.Clear();
		}

		/// <summary>
		/// Deletes every panel the manager may delete; with the flag the touch priorities go too.
		/// </summary>
		public void DeleteAll(bool clearTouchPriority)
		{
			foreach (clQGuiBase panel in m_panels.ToArray())
			{
				if (panel.ManagerCanDestroy)
				{
					panel.Delete();
				}
			}
			if (clearTouchPriority)
			{
				ClearTouchPriority();
			}
		}

		public void PopTouchPriority()
		{
			if (m_priorities.Count > 0)
			{
				m_priorities.RemoveAt(m_priorities.Count - 1);
			}
		}

		/// <summary>
		/// True when no layer holds the exclusive priority above the last normal one, or the layer
		/// holds it.
		/// </summary>
		public bool LayerTouchEnable(int layer)
		{
			if (m_priorities.Count == 0)
			{
				return true;
			}
			TouchPriority top = m_priorities[m_priorities.Count - 1];
			return top.priority != emGuiTouchPriority.EXCLUSIVE || (int)top.layer == layer;
		}
	}
}
