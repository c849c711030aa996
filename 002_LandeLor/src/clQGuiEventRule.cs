/*
 * Shows the event rules popup: an animated root layout on POPUP3 with a rules panel child under
 * the 'evrule' anchor, exposed through Panel for callers to fill. Out ignores calls once the popup
 * is off; otherwise it plays the 'en_' exit animation and enters ANIM_EN.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Game.Common;

namespace LandeLor
{
	public class clQGuiEventRule : clQGuiBase
	{
		private clQGuiEventRulePanel m_Panel = null;

		//==============================
		public clQGuiEventRule()
			: base(PostRenderManager.emGuiLayer.POPUP3)
		{
			
		}
		public clQGuiEventRulePanel Panel
		{
			get { return m_Panel; }
		}
		//==============================
		/// <summary>
		/// オーバーライド可能なインスタンス初期化処理を行います.
		/// 初期化完了まで true を返す事で、初期化待ち状態となります.
		/// </summary>
		protected override void Awake()
		{
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_event";
			base_info.layout = "event_root_evrulerewa_01_layout";

			base_info.anim_list.Add("event_root_evrulerewa_01_anim");
			base_info.pack_list.Add("event_pack");
			AddBundleFileInfo(base_info);

			m_Panel = new clQGuiEventRulePanel();
			AddChild("evrule", m_Panel);
		}

		/// <summary>
		/// 自分をフェードアウトさせます.
		/// </summary>
		public override void Out() // PopUp を隠す
		{ // 終了開始
			if (IsOff())
			{
				return; // もう消えているものとする
			}

			// Unlike the ranking panel's Out, running animations are not stopped before the exit
			// animation starts.
			layout.Root.StartAllAnimGoStop("en_");

			m_phase = emPhase.ANIM_EN;
		}
	}
}
