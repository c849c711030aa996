using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Header caption with a back button for screens that open over another caption (the notice
	/// list from the title or the map). A back release calls the delegate's OnEdgeFunc; once the
	/// button's animation is over, AnimeEndFunc.
	/// </summary>
	public class clQGuiMenuCaption2 : clQGuiBase
	{
		private clQGuiBackButton m_back_button;
		private InputDelegate m_back_delegate;

		public clQGuiMenuCaption2(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP4) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_main";
			info.layout = "main_root_midasi02_layout";
			info.anim_list.Add("main_root_midasi02_anim");
			info.pack_list.Add("main_pack");
			AddBundleFileInfo(info);

			m_back_button = new clQGuiBackButton();
			AddChild("btn", m_back_button);
		}

		/** デリゲートセット処理 */
		public void SetDelegate(InputDelegate back)
		{
			m_back_delegate = back;
		}

		/** テキスト設定 */
		public void ChangeText(string bank, string key)
		{
			SetText("root_midasi02_txt", bank, key, false, false);
		}

		public override void Out()
		{
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			base.Out();
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ON_00:
				if (m_back_button.GetOffEdge())
				{
					EnableTouchCheck(false, true);
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL, false);
					m_phase = emPhase.ANIM_01;
					if (m_back_delegate != null)
					{
						m_back_delegate.OnEdgeFunc();
					}
				}
				break;
			case emPhase.ANIM_01:
				if (m_back_button.IsWaiting())
				{
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
					if (m_back_delegate != null)
					{
						m_back_delegate.AnimeEndFunc();
					}
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}
	}
}
