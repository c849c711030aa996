using System.Collections.Generic;
using LanbeTix.Gfx;
using UnityEngine;

namespace LandeLor
{
	/// <summary>
	/// A GUI panel: a layout with its animations and texture packs, loaded from asset bundles (or
	/// from Resources), with child panels placed at anchor views. The constructor runs Awake, which
	/// lists what to load; Load starts loading; once the layout and every child are in, Initialize
	/// and InitializeChild run once and IsReady turns true. The GUI manager then runs DoUpdate, the
	/// phase machine, every frame: In plays "in_" and ends in ON_00 with the "lo_" loop, Go(n)
	/// plays "go_AA_BB" and ends in ON_00+n, Out plays "en_" and ends in Off.
	/// </summary>
	public class clQGuiBase
	{
		public class AssetBundleFileInfo
		{
			public string bundle;
			public string layout;
			public List<string> anim_list = new List<string>();
			public List<string> pack_list = new List<string>();
		}

		/// <summary>
		/// ON_00 is 9 and the ON_ phases run on in order; the animating phases are 31 to 55.
		/// </summary>
		public enum emPhase
		{
			OFF_00 = 0,
			ON_00 = 9,
			ON_00_START = ON_00,
			ON_01, ON_02, ON_03, ON_04, ON_05, ON_06, ON_07, ON_08, ON_09, ON_10,
			ON_11, ON_12, ON_13, ON_14, ON_15, ON_16, ON_17, ON_18, ON_19, ON_20,
			ANIM_IN = 31,
			ANIM_EN,
			ANIM_ST,
			ANIM_GO,
			ANIM_TOUCH,
			ANIM_00, ANIM_01, ANIM_02, ANIM_03, ANIM_04, ANIM_05, ANIM_06, ANIM_07, ANIM_08, ANIM_09,
			ANIM_GO_00, ANIM_GO_01, ANIM_GO_02, ANIM_GO_03, ANIM_GO_04, ANIM_GO_05, ANIM_GO_06, ANIM_GO_07, ANIM_GO_08, ANIM_GO_09,
		}

		public enum BUTTON_STAT
		{
			eNone,
			eOnEdge,
			eHold,
			eOffEdge,
			eRelease,
		}

		/// <summary>Name of the idle loop animation.</summary>
		protected const string HEAD_LOOP = "lo_";

		protected Layout layout;
		protected TexUVListManager uvMan = new TexUVListManager();
		protected emPhase m_phase = emPhase.OFF_00;
		protected int m_go_target;
		protected PostRenderManager.emGuiLayer m_layer;
		protected BUTTON_STAT m_stat = BUTTON_STAT.eNone;
		protected List<AssetBundleFileInfo> bundle_file_info_list = new List<AssetBundleFileInfo>();
		protected List<clQGuiBase> child_list = new List<clQGuiBase>();
		protected bool beChild;

		/// <summary>Left out of In and updates while set.</summary>
		public bool nouse;

		/// <summary>The older way: paths of the layout, animations and packs under Resources.</summary>
		public string resLayoutName;
		public List<string> resAnimNameList = new List<string>();
		public List<string> resTextureNameList = new List<string>();

		public bool LayoutDraw;

		/// <summary>Whether the layout's animations run.</summary>
		public bool LayoutUpdate = true;

		/// <summary>Whether the GUI manager's DeleteAll may delete the panel.</summary>
		public bool ManagerCanDestroy = true;

		/// <summary>While set, Delete keeps the views (subclasses decide what it does instead).</summary>
		protected bool m_inhibite_delete;

		public bool InhibiteDelete
		{
			get { return m_inhibite_delete; }
			set { m_inhibite_delete = value; }
		}

		/// <summary>Whether the panel, as a child, takes its parent's layer.</summary>
		public bool UseParentLayer = true;

		private List<string> m_anchor_list = new List<string>();
		// Set on a child that goes beside the others in a scroll view.
		private bool m_horizontal;
		private List<clQGuiBase> m_attached = new List<clQGuiBase>();
		private AssetBundleRequests m_requests;
		private Dictionary<string, AssetObjects> m_bundles = new Dictionary<string, AssetObjects>();
		private bool m_loading;
		private bool m_error;
		private bool m_initialized;
		private bool m_enableTouchCheck;
		private float m_offsetX;
		private float m_offsetY;
		// Set by SetOffsetPos; else the layout keeps its own position.
		private bool m_offset;


		public clQGuiBase() : this(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		public clQGuiBase(PostRenderManager.emGuiLayer layer)
		{
			m_layer = layer;
			Awake();
		}

		/// <summary>The panel's layer; children that take their parent's layer follow it.</summary>
		public PostRenderManager.emGuiLayer Layer
		{
			get { return m_layer; }
			set
			{
				m_layer = value;
				foreach (clQGuiBase child in child_list)
				{
					if (child.UseParentLayer)
					{
						child.Layer = value;
					}
				}
			}
		}

		protected virtual void Awake()
		{
		}

		/// <summary>Runs once, right after the layout data and the children have loaded.</summary>
		protected virtual void Initialize()
		{
		}

		protected virtual void InitializeChild()
		{
		}

		protected virtual void DoOnGUI()
		{
		}

		protected virtual void DoUpdate()
		{
			switch (m_phase)
			{
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop(HEAD_LOOP);
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ANIM_GO:
				if (!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop(HEAD_LOOP + m_go_target.ToString("D02"));
					m_phase = emPhase.ON_00 + m_go_target;
				}
				break;
			case emPhase.ANIM_ST:
			case emPhase.ANIM_EN:
				if (!layout.Root.CheckAnimation())
				{
					EnableTouchCheck(false, true);
					Off();
				}
				break;
			case emPhase.OFF_00:
				layout.Root.enabled = false;
				break;
			}
		}

		public void AddBundleFileInfo(AssetBundleFileInfo info)
		{
			bundle_file_info_list.Add(info);
		}

		/// <summary>
		/// Adds a child whose layout is placed at the view of that id; several may share one anchor.
		/// </summary>
		public void AddChild(string anchorViewId, clQGuiBase child)
		{
			if (child.m_loading && !child.beChild)
			{
				// A panel loaded on its own leaves the GUI manager: its parent runs it now.
				LandeLor.Game.GameManager.Instance.QguiManager.Remove(child);
			}
			child.beChild = true;
			if (child.UseParentLayer)
			{
				child.Layer = m_layer;
			}
			child_list.Add(child);
			m_anchor_list.Add(anchorViewId);
			if (m_loading)
			{
				child.StartLoading();
			}
		}

		/// <summary>
		/// Adds a child whose layout goes under the last one in the scroll view of that id.
		/// </summary>
		public void AddInScrollViewY(string scrollViewId, clQGuiBase item)
		{
			AddChild(scrollViewId, item);
		}

		/// <summary>
		/// Adds a child whose layout goes right of the last one in the scroll view of that id.
		/// </summary>
		public void AddInScrollViewX(string scrollViewId, clQGuiBase item)
		{
			item.m_horizontal = true;
			AddChild(scrollViewId, item);
		}

		/// <summary>Takes the child out of the scroll view of that id, keeping it.</summary>
		public void RemoveFromScrollView(string scrollViewId, clQGuiBase item)
		{
			RemoveFromScrollView(scrollViewId, item, false);
		}

		/// <summary>Takes a child off its anchor; its layout leaves the panel's.</summary>
		public void RemoveChild(string anchorViewId, clQGuiBase child)
		{
			int index = child_list.IndexOf(child);
			if (index >= 0 && m_anchor_list[index] == anchorViewId)
			{
				if (child.layout != null)
				{
					child.layout.Root.Parent = null;
				}
				child_list.RemoveAt(index);
				m_anchor_list.RemoveAt(index);
				m_attached.Remove(child);
			}
		}

		/// <summary>
		/// Takes the child out of the scroll view of that id; with the flag set it is deleted too.
		/// </summary>
		public void RemoveFromScrollView(string scrollViewId, clQGuiBase item, bool delete)
		{
			int index = child_list.IndexOf(item);
			if (index < 0)
			{
				return;
			}
			ScrollView view = layout.Root.FindViewById(scrollViewId) as ScrollView;
			if (view != null && item.layout != null)
			{
				view.RemoveViewInContents(item.layout.Root);
			}
			child_list.RemoveAt(index);
			m_anchor_list.RemoveAt(index);
			m_attached.Remove(item);
			if (delete)
			{
				item.Delete();
			}
		}

		/// <summary>
		/// Starts loading the panel and its children; a top panel joins the GUI manager.
		/// </summary>
		public void Load()
		{
			if (!beChild)
			{
				LandeLor.Game.GameManager.Instance.QguiManager.Add(this);
			}
			StartLoading();
		}

		private void StartLoading()
		{
			if (m_loading)
			{
				return;
			}
			m_loading = true;
			m_requests = new AssetBundleRequests(bundle_file_info_list.Count);
			foreach (AssetBundleFileInfo info in bundle_file_info_list)
			{
				if (!m_bundles.ContainsKey(info.bundle))
				{
					m_bundles[info.bundle] = null;
					m_requests.Request(info.bundle + ".xab", rq => {
						m_error |= rq.HasError();
						m_bundles[info.bundle] = rq.Response.Objects;
					}, true);
				}
			}
			foreach (clQGuiBase child in child_list)
			{
				child.StartLoading();
			}
		}

		/// <summary>
		/// True once the layout and every child have loaded; a panel whose data is missing never is.
		/// </summary>
		public bool IsReady()
		{
			if (m_initialized)
			{
				AttachChildren();
				return true;
			}
			if (!m_loading || m_requests.IsTrying() || m_error)
			{
				return false;
			}
			if (layout == null && !Build())
			{
				m_error = true;
				return false;
			}
			foreach (clQGuiBase child in child_list)
			{
				if (!child.IsReady())
				{
					return false;
				}
			}
			AttachChildren();
			foreach (KeyValuePair<string, bool> pending in m_out_screen_pending)
			{
				SetOutScreenUpdate(pending.Key, pending.Value);
			}
			layout.Root.enabled = false;
			if (m_offset)
			{
				layout.Root.X = m_offsetX;
				layout.Root.Y = m_offsetY;
			}
			m_initialized = true;
			Initialize();
			InitializeChild();
			return true;
		}

		private bool Build()
		{
			foreach (AssetBundleFileInfo info in bundle_file_info_list)
			{
				AssetObjects objects = m_bundles[info.bundle];
				if (info.layout != null)
				{
					TextAsset text = objects.Find<TextAsset>(info.layout);
					if (text == null)
					{
						Debug.LogError(info.bundle + " holds no layout " + info.layout);
						return false;
					}
					layout = layout ?? new Layout(text.text);
				}
				foreach (string anim in info.anim_list)
				{
					AddAnimation(objects.Find<TextAsset>(anim), anim);
				}
				foreach (string pack in info.pack_list)
				{
					AddPack(objects.Find<TextAsset>(pack), objects.Find<Texture2D>(pack), pack);
				}
			}
			if (resLayoutName != null)
			{
				TextAsset text = Resources.Load(resLayoutName, typeof(TextAsset)) as TextAsset;
				if (text == null)
				{
					Debug.LogError("No layout " + resLayoutName + " in Resources");
					return false;
				}
				layout = new Layout(text.text);
			}
			foreach (string anim in resAnimNameList)
			{
				AddAnimation(Resources.Load(anim, typeof(TextAsset)) as TextAsset, anim);
			}
			foreach (string pack in resTextureNameList)
			{
				AddPack(Resources.Load(pack, typeof(TextAsset)) as TextAsset, Resources.Load(pack, typeof(Texture2D)) as Texture2D, pack);
			}
			return layout != null;
		}

		private void AddAnimation(TextAsset text, string name)
		{
			if (text == null)
			{
				Debug.LogWarning("No animation " + name);
				return;
			}
			layout.AddAnimation(text.text);
		}

		private void AddPack(TextAsset uvList, Texture2D texture, string name)
		{
			if (uvList == null || texture == null)
			{
				Debug.LogWarning("No texture pack " + name);
				return;
			}
			uvMan.Initialize(uvList.bytes, texture);
		}

		// Places the layouts of the children that are ready at their anchors.
		private void AttachChildren()
		{
			for (int i = 0; i < child_list.Count; i++)
			{
				clQGuiBase child = child_list[i];
				if (!m_attached.Contains(child) && child.IsReady())
				{
					ViewBase anchor = layout.Root.FindViewById(m_anchor_list[i]) ?? layout.Root;
					ScrollView scroll = anchor as ScrollView;
					if (scroll != null)
					{
						if (child.m_horizontal)
						{
							scroll.AddViewInContentsX(child.layout.Root);
						}
						else
						{
							scroll.AddViewInContentsY(child.layout.Root);
						}
						if (child is clQGuiButton)
						{
							((clQGuiButton)child).m_ParentScroller = scroll;
						}
					}
					else
					{
						child.layout.Root.Parent = anchor;
					}
					m_attached.Add(child);
					// A child ready after the panel's In comes in now.
					if (m_phase != emPhase.OFF_00 && m_phase != emPhase.ANIM_EN)
					{
						child.In();
					}
				}
			}
		}

		/// <summary>
		/// One frame: the phase machine (unless unused), the children, then the animations.
		/// </summary>
		internal void UpdateFrame()
		{
			if (!IsReady())
			{
				return;
			}
			// A layer that takes no touch now, or a panel whose touch is off, scrolls nothing, as it
			// taps nothing.
			layout.Root.UpdateScroll(LandeLor.Game.GameManager.Instance.QguiManager.LayerTouchEnable((int)Layer) && layout.Root.IsTouchCheck ? LanbeTix.InputManager.Instance.GetTouchInfo(0) : null);
			if (!nouse)
			{
				DoUpdate();
			}
			foreach (clQGuiBase child in m_attached.ToArray())
			{
				child.UpdateFrame();
			}
			if (LayoutUpdate)
			{
				layout.Root.UpdateAnimation();
			}
		}

		internal void OnGUIFrame()
		{
			if (m_initialized && !nouse)
			{
				DoOnGUI();
				foreach (clQGuiBase child in m_attached.ToArray())
				{
					child.OnGUIFrame();
				}
			}
		}

		public virtual void In()
		{
			// A panel still going out comes straight back in.
			if (m_phase == emPhase.ANIM_EN)
			{
				Off();
			}
			if (m_phase != emPhase.OFF_00 || nouse)
			{
				return;
			}
			// A panel whose bundles are in but that no poll has built yet this frame (its
			// readiness was judged by another panel's) is built now.
			if (layout == null && !IsReady())
			{
				return;
			}
			layout.Root.enabled = true;
			layout.Root.StartAllAnimGoStop("in_");
			foreach (clQGuiBase child in m_attached)
			{
				child.In();
			}
			layout.Root.SetActiveGameObject(true);
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}

		public virtual void Out()
		{
			if (layout == null)
			{
				return;
			}
			layout.Root.StartAllAnimGoStop("en_");
			foreach (clQGuiBase child in m_attached)
			{
				child.Out();
			}
			m_phase = emPhase.ANIM_EN;
		}

		/// <summary>Hides the panel and its children at once.</summary>
		public virtual void Off()
		{
			layout.Root.enabled = false;
			foreach (clQGuiBase child in m_attached)
			{
				child.Off();
			}
			LayoutDraw = false;
			m_phase = emPhase.OFF_00;
		}

		/// <summary>Plays "st_" once, then goes off.</summary>
		public virtual void OneShot()
		{
			layout.Root.enabled = true;
			layout.Root.StartAllAnimGoStop("st_");
			LayoutDraw = true;
			m_phase = emPhase.ANIM_ST;
		}

		/// <summary>Plays the move from the current ON_ state to the target one.</summary>
		public virtual bool Go(int target)
		{
			m_go_target = target;
			layout.Root.enabled = true;
			int go = (int)m_phase - (int)emPhase.ON_00;
			layout.Root.StartAllAnimGoStop("go_" + go.ToString("D02") + "_" + target.ToString("D02"));
			LayoutDraw = true;
			m_phase = emPhase.ANIM_GO;
			return true;
		}

		public virtual bool IsAnim()
		{
			return (int)m_phase > 30 && (int)m_phase < 56;
		}

		/// <summary>Whether an animation played once still runs in the panel or a child placed in it.</summary>
		public bool CheckAnimation()
		{
			return layout.Root.CheckAnimation() || m_attached.Exists(child => child.CheckAnimation());
		}

		/// <summary>In an animating phase, the panel or a child placed in it.</summary>
		public bool IsAnimTree()
		{
			foreach (clQGuiBase child in m_attached)
			{
				if (child.IsAnimTree())
				{
					return true;
				}
			}
			return IsAnim();
		}

		public bool IsOff()
		{
			return m_phase == emPhase.OFF_00;
		}

		public virtual void EnableTouchCheck(bool flag, bool child = true)
		{
			m_enableTouchCheck = flag;
			layout.Root.EnableTouchCheck(flag);
			if (child)
			{
				foreach (clQGuiBase c in m_attached)
				{
					c.EnableTouchCheck(flag, child);
				}
			}
		}

		/// <summary>The touch check last asked for.</summary>
		public bool GetSettingEnableTouchCheck()
		{
			return m_enableTouchCheck;
		}

		/// <summary>Whether the layout checks touches now.</summary>
		public bool GetEnableTouchCheckState()
		{
			return layout.Root.IsTouchCheck;
		}

		/// <summary>In one of the ON_ phases.</summary>
		public bool IsOn()
		{
			return m_phase >= emPhase.ON_00 && m_phase <= emPhase.ON_20;
		}

		/// <summary>Places the panel's root at that point of its parent (or of the canvas).</summary>
		public void SetOffsetPos(float x, float y)
		{
			m_offsetX = x;
			m_offsetY = y;
			m_offset = true;
			if (layout != null)
			{
				layout.Root.X = x;
				layout.Root.Y = y;
			}
		}

		/// <summary>Whether the whole layout goes on updating while off the screen.</summary>
		public void SetOutScreenUpdate(bool flag)
		{
			layout.Root.IsOutScreenUpdate = flag;
		}

		public void SetOutScreenUpdate(string viewExId, bool flag)
		{
			if (layout == null)
			{
				// Asked before the layout has loaded (a parent's Awake): set once it is built.
				m_out_screen_pending.Add(new KeyValuePair<string, bool>(viewExId, flag));
				return;
			}
			layout.Root.FindViewByExId(viewExId).IsOutScreenUpdate = flag;
		}

		private readonly List<KeyValuePair<string, bool>> m_out_screen_pending = new List<KeyValuePair<string, bool>>();

		public void SetOutScreenUpdateById(string viewId, bool flag)
		{
			layout.Root.FindViewById(viewId).IsOutScreenUpdate = flag;
		}

		/// <summary>Whether the whole layout may draw past its box.</summary>
		public void SetIsOverSizeDraw(bool flag)
		{
			layout.Root.IsOverSizeDraw = flag;
		}

		public void SetIsOverSizeDraw(string viewExId, bool flag)
		{
			layout.Root.FindViewByExId(viewExId).IsOverSizeDraw = flag;
		}

		/// <summary>
		/// Loads the panel's layouts ahead of its use, without showing it or joining the GUI
		/// manager: IsReady tells when they are in, and the bundles stay in the bundle cache.
		/// </summary>
		public void CacheXml()
		{
			StartLoading();
		}

		public virtual bool GetOnEdge()
		{
			return m_stat == BUTTON_STAT.eOnEdge;
		}

		public virtual bool GetOffEdge()
		{
			return m_stat == BUTTON_STAT.eOffEdge;
		}

		public virtual bool IsHold()
		{
			return m_stat == BUTTON_STAT.eHold;
		}

		public virtual bool IsRelease()
		{
			return m_stat == BUTTON_STAT.eRelease;
		}

		public virtual bool IsNone()
		{
			return m_stat == BUTTON_STAT.eNone;
		}

		/// <summary>Sets the text of the text view of that extended id.</summary>
		public void SetText(string viewExId, string text)
		{
			TextView view = layout.Root.FindViewByExId(viewExId) as TextView;
			if (view != null)
			{
				view.Text = text;
			}
		}

		/// <summary>Sets the text and whether it wraps and may draw past the view's box.</summary>
		public void SetText(string viewExId, string text, bool wordWrap, bool overSize)
		{
			SetText(viewExId, text);
			TextView view = layout.Root.FindViewByExId(viewExId) as TextView;
			if (view != null)
			{
				view.WordWrap = wordWrap;
				view.IsOverSizeDraw = overSize;
			}
		}

		/// <summary>Sets the text of the text view of that extended id from a message bank.</summary>
		public void SetText(string viewExId, string bank, string key)
		{
			SetText(viewExId, LanbeTix.MessageManager.Instance.GetMessage(bank, key));
		}

		public void SetText(string viewExId, string bank, string key, bool wordWrap, bool overSize)
		{
			SetText(viewExId, LanbeTix.MessageManager.Instance.GetMessage(bank, key), wordWrap, overSize);
		}

		/// <summary>Puts the sprite of that pack on the image view of that id.</summary>
		public void ChengeTexture(string viewId, string pack, string uvName)
		{
			ImageView view = layout.Root.FindViewById(viewId) as ImageView;
			TexUVList list = uvMan.GetTexUVList(pack);
			if (view != null && list != null)
			{
				view.SetTexture(list, list.GetUVData(uvName));
			}
		}

		/// <summary>The place of the view of that id on the canvas.</summary>
		public Vector2 GetViewPos(string viewId)
		{
			ViewBase view = layout.Root.FindViewById(viewId);
			return new Vector2(view.AbsoluteX, view.AbsoluteY);
		}

		/// <summary>
		/// Frees the panel: its children, and for a top panel its place in the GUI manager.
		/// </summary>
		public virtual void Delete()
		{
			foreach (clQGuiBase child in child_list)
			{
				child.Delete();
			}
			if (!beChild)
			{
				LandeLor.Game.GameManager.Instance.QguiManager.Remove(this);
			}
		}
	}
}
