using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// A row of the friend lists (friends, followers, gifts): it sits in its list's scroll view
	/// and reports while a finger is on it, not while the list scrolls. A row has no press
	/// animation of its own.
	/// </summary>
	public class clQGuiFriendListPanel : clQGuiButton
	{
		public clQGuiFriendListPanel() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			ButtonSE = BUTTON_SE.eNone;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_user_fri";
			info.layout = "user_fri_sw_fr_list_layout";
			info.pack_list.Add("user_fri_pack");
			AddBundleFileInfo(info);
		}

		/// <summary>A finger is on the row: it came down on it or is held there.</summary>
		public bool IsTouch()
		{
			return GetOnEdge() || IsHold();
		}

		/// <summary>Height of the row, one step of the list.</summary>
		public float GetHeight()
		{
			return (layout == null) ? 0f : layout.Root.Height;
		}

		protected override void DoUpdate()
		{
			UpdateTouchStat();
			switch (m_phase)
			{
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
				}
				break;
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
	}
}
