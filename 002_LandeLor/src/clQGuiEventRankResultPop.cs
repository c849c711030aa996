/*
 * Shows the result info popup: an animated layout with a back button child, a rank number child,
 * clear-count text and comment text. In(no) plays an entry animation named 'in_' plus the
 * two-digit number and moves to ANIM_01. DoUpdate returns to ON_00 when that animation ends, and
 * In(no) is refused until then, so numbered entries must wait for the previous one to finish.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiEventRankResultPop : clQGuiBase
	{
		private clQGuiButton m_Button;					// 戻るボタン

		private clQGuiEventRankResultRankNum m_ranknum;	// 順位
		private TextView m_ClearNum = null;			// クリア数
		private TextView m_Announce = null;			// コメント
		private ImageView m_Banner = null;			// サンプルバナー
		
		public clQGuiEventRankResultPop()
			: base(PostRenderManager.emGuiLayer.POPUP3)
		{
		}

		protected override void Awake()
		{
			m_Button = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_result";
			base_info.layout = "result_sw_toubatu_ev_anim_layout";
			base_info.anim_list.Add("result_sw_toubatu_ev_anim_anim");
			base_info.pack_list.Add("result_pack");
			AddBundleFileInfo(base_info);

			AssetBundleFileInfo button_info = new AssetBundleFileInfo();
			button_info.bundle = "Layout_event";
			button_info.layout = "event_sw_ev_btn_bs_anim_layout";
			button_info.anim_list.Add("event_sw_ev_btn_bs_anim_anim");
			button_info.pack_list.Add("event_pack");
			m_Button.AddBundleFileInfo(button_info);
			
			AddChild("btn", m_Button);

			m_ranknum = new clQGuiEventRankResultRankNum();
			AddChild("rank_num", m_ranknum);
		}

		protected override void Initialize()
		{
			m_ClearNum = layout.Root.FindViewByExId("sw_touev_clear_num_clear_num") as TextView;
			m_Announce = layout.Root.FindViewById("txt_00") as TextView;
			m_Banner = layout.Root.FindViewById("ev_banner") as ImageView;
			m_ranknum.IsCentering = false;
		}
		protected override void DoUpdate()
		{
			base.DoUpdate();
			if (m_phase == emPhase.ANIM_01)
			{
				if (!layout.Root.CheckAnimation())
				{
					// DoAnimeLayout(false) is called before the phase returns to ON_00, which
					// makes In(no) accept calls again.
					layout.Root.DoAnimeLayout(false);
					m_phase = emPhase.ON_00; // OPEN
				}
			}
		}
		public void SetRankNum(int rank)
		{
			m_ranknum.SetNum(rank);
		}
		public void SetAnnounceText(string text)
		{
			m_Announce.Text = text;
		}
		public void SetClearNum(string text)
		{
			m_ClearNum.Text = text;
		}
		public bool IsPushButton()
		{
			return m_Button.GetOffEdge();
		}
		public void In(int no)
		{ // 出現開始
			if (m_phase != emPhase.ON_00)
			{
				return; // 停止中以外は受け付けない
			}

			layout.Root.StartAllAnimGoStop("in_" + no.ToString("D2"));

			m_phase = emPhase.ANIM_01;
		}

		/// <summary>
		/// Runs the base entry first, then starts all animations with the arguments 1 and 1.
		/// </summary>
		public override void In()
		{ // 出現開始(通常)
			base.In();
			layout.Root.StartAllAnimGoStop(1, 1);
		}
	}
}
