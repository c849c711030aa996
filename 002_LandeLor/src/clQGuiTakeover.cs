using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Choice shown on the first start after the title: a new game, or carrying the progress over
	/// from the Zaltevik (A-team) app. The built-in pop-up in clQGuiTakeover.cs is the other
	/// carry-over, from the device's keychain copy.
	/// </summary>
	public class clQGuiTakeover : clQGuiBase
	{
		private clQGuiButton m_new_game;
		private clQGuiButton m_take_over;

		public clQGuiTakeover(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = "title_root_takeover_layout";
			info.anim_list.Add("title_root_takeover_anim");
			info.pack_list.Add("title_pack");
			AddBundleFileInfo(info);

			m_new_game = CreateButton("title_sw_btn_newgame_anim");
			m_take_over = CreateButton("title_sw_btn_takeover_anim");
			AddChild("btn_00", m_new_game);
			AddChild("btn_01", m_take_over);
		}

		/** 新規スタート の 取得 */
		public bool IsPushNewGame()
		{
			return m_new_game.GetOffEdge();
		}

		/** 引き継ぎ の 取得 */
		public bool IsPushTakeOver()
		{
			return m_take_over.GetOffEdge();
		}

		public override void Out()
		{
			// As the built-in choice does: its layer's exclusive touch, pushed each time it comes, ends.
			GameManager.Instance.QguiManager.SetTouchPriority(m_layer, clQGuiManager.emGuiTouchPriority.NORMAL);
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			base.Out();
		}

		private static clQGuiButton CreateButton(string name)
		{
			clQGuiButton btn = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = name + "_layout";
			info.anim_list.Add(name + "_anim");
			info.pack_list.Add("title_pack");
			btn.AddBundleFileInfo(info);
			return btn;
		}
	}
}
