/*
 * Builds the event ranking result screen. It has a root layout, three rank-change banners (up,
 * down, keep) and an info popup, each attached under a named anchor. Most setters forward to the
 * info popup, while the rank-down banner owns a number display for the places moved. Each banner
 * sets nouse to true in Awake; PlayRankInfo clears it, raises the chosen banner to POPUP4 and
 * plays it once. clQGuiEventRankResultRankNum wraps a ten-digit NumView built from paired image
 * slots and is used by both the info popup and the rank-down banner.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiEventRankResult : clQGuiBase
	{
		private clQGuiEventRankResultPop m_info;
		private clQGuiEventRankResultRankUp m_RankUp;
		private clQGuiEventRankResultRankDown m_RankDown;
		private clQGuiEventRankResultRankKeep m_RankKeep;
		private TextView m_Title = null;			// 告知

		public clQGuiEventRankResult()
			: base(PostRenderManager.emGuiLayer.POPUP3)
		{

		}
		protected override void Awake()
		{
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_result";
			base_info.layout = "result_root_toubatu_ev_layout";
			base_info.anim_list.Add("result_root_toubatu_ev_anim");
			base_info.pack_list.Add("result_pack");
			AddBundleFileInfo(base_info);

			m_info = new clQGuiEventRankResultPop();
			m_RankUp = new clQGuiEventRankResultRankUp();
			m_RankDown = new clQGuiEventRankResultRankDown();
			m_RankKeep = new clQGuiEventRankResultRankKeep();
			// Only the rank-down banner stops following the parent's layer; its constructor
			// already puts it on POPUP4, while up and keep start on DEFAULT.
			m_RankDown.UseParentLayer = false;
			AddChild("rankup", m_RankUp);
			AddChild("rankdown", m_RankDown);
			AddChild("rankkeep", m_RankKeep);
			AddChild("tour_pop", m_info);
		}

		protected override void Initialize()
		{ // 初期化
			m_Title = layout.Root.FindViewByExId("sw_areaname_areaname") as TextView;
		}
		public void SetTitle(string text)
		{
			m_Title.Text = text;
		}
		/// <summary>
		/// Accepted only in ON_00. Number 2 also plays the root's 'in_2' animation, and every
		/// accepted number is passed to the info popup, which names its animation with two digits,
		/// so 2 becomes 'in_02'.
		/// </summary>
		public void In(int no)
		{ // 出現開始
			if (m_phase != emPhase.ON_00)
			{
				return; // 停止中以外は受け付けない
			}

			if (no == 2)
			{ // 解説表示
				layout.Root.StartAllAnimGoStop("in_2");
			}
			m_info.In(no);
		}

		/// <summary>
		/// Types 0, 1 and 2 play the up, down and keep banners; any other value does nothing.
		/// </summary>
		public void PlayRankInfo(int type)
		{
			switch (type)
			{
				case 0: // ランクアップ
					m_RankUp.Layer = PostRenderManager.emGuiLayer.POPUP4;
					m_RankUp.nouse = false;
					m_RankUp.OneShot();
					break;
				case 1: // ランクダウン
					m_RankDown.Layer = PostRenderManager.emGuiLayer.POPUP4;
					m_RankDown.nouse = false;
					m_RankDown.OneShot();
					break;
				case 2: // ランクキープ
					m_RankKeep.Layer = PostRenderManager.emGuiLayer.POPUP4;
					m_RankKeep.nouse = false;
					m_RankKeep.OneShot();
					break;
			}
		}

		public void SetRankNum(int rank)
		{
			m_info.SetRankNum(rank);
		}
		public void SetAnnounceText(string text)
		{
			m_info.SetAnnounceText(text);
		}
		public void SetClearNum(string text)
		{
			m_info.SetClearNum(text);
		}
		public bool IsPushButton()
		{
			return m_info.IsPushButton();
		}

		/// <summary>
		/// Only the rank-down banner shows a number; the up and keep banners have no setter.
		/// </summary>
		public void SetMovedRankNum(int num)
		{
			m_RankDown.SetRankNum(num);
		}
	}

	public class clQGuiEventRankResultRankUp : clQGuiBase
	{
		public clQGuiEventRankResultRankUp()
			: base(PostRenderManager.emGuiLayer.DEFAULT)
		{

		}
		protected override void Awake()
		{
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_result";
			base_info.layout = "result_sw_touev_rankup_layout";
			base_info.anim_list.Add("result_sw_touev_rankup_anim");
			base_info.pack_list.Add("result_pack");
			AddBundleFileInfo(base_info);

			nouse = true;
		}

		/// <summary>
		/// The override is empty and does not call base.In, so these banners appear only through
		/// OneShot from PlayRankInfo.
		/// </summary>
		public override void In()
		{

		}
	}
	public class clQGuiEventRankResultRankKeep : clQGuiBase
	{
		public clQGuiEventRankResultRankKeep()
			: base(PostRenderManager.emGuiLayer.DEFAULT)
		{

		}
		protected override void Awake()
		{
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_result";
			base_info.layout = "result_sw_touev_rankkeep_layout";
			base_info.anim_list.Add("result_sw_touev_rankkeep_anim");
			base_info.pack_list.Add("result_pack");
			AddBundleFileInfo(base_info);

			nouse = true;
		}

		public override void In()
		{

		}
	}
	public class clQGuiEventRankResultRankDown : clQGuiBase
	{
		private clQGuiEventRankResultRankNum m_count;
		public clQGuiEventRankResultRankDown()
			: base(PostRenderManager.emGuiLayer.POPUP4)
		{
		}
		protected override void Awake()
		{
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_result";
			base_info.layout = "result_sw_touev_rankdown_layout";
			base_info.anim_list.Add("result_sw_touev_rankdown_anim");
			base_info.pack_list.Add("result_pack");
			AddBundleFileInfo(base_info);

			m_count = new clQGuiEventRankResultRankNum();
			AddChild("num", m_count);
			nouse = true;
		}
		/// <summary>
		/// The number child's In runs first, then the base OneShot for the banner itself.
		/// </summary>
		public override void OneShot()
		{
			m_count.In();
			base.OneShot();
		}
		protected override void Initialize()
		{ // 初期化
			// The rank-down number is centred, whereas the info popup sets the same class to right
			// alignment.
			m_count.IsCentering = true;
		}
		public void SetRankNum(int num)
		{
			m_count.SetNum(num);
		}
	}

	class clQGuiEventRankResultRankNum : clQGuiBase
	{
		private NumView m_num;
		public clQGuiEventRankResultRankNum()
			: base(PostRenderManager.emGuiLayer.DEFAULT)
		{

		}
		protected override void Awake()
		{
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_result";
			base_info.layout = "result_sw_touev_rank_num_layout";
			base_info.pack_list.Add("result_pack");
			AddBundleFileInfo(base_info);
		}
		/// <summary>
		/// Builds a 10×2 digit table: row i takes rank_ev_num_ numbered 9−i and rank_od_num_
		/// numbered 8−i, each formatted as two digits. So row 0 pairs ev 09 with od 08, and row 1
		/// pairs ev 08 with od 07.
		/// </summary>
		protected override void Initialize()
		{
			// 桁数(固定)
			const int DECIMAL_NUM = 10;
			// 数値部View
			AbsoluteLayout pRoot = layout.Root;
			// ビュー階層を取得
			ImageView[,] decimals = new ImageView[DECIMAL_NUM, 2] {
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-0).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 0).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-1).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 1).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-2).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 2).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-3).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 3).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-4).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 4).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-5).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 5).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-6).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 6).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-7).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 7).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-8).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 8).ToString("D2")) as ImageView
				},
				{
					pRoot.FindViewById( "rank_ev_num_" + (DECIMAL_NUM-1-9).ToString("D2") ) as ImageView,
					pRoot.FindViewById( "rank_od_num_" + (DECIMAL_NUM - 2 - 9).ToString("D2")) as ImageView
				},
			};
			// 数値部描画
			string prefix = "res_num_l_0";
			// NumView receives the digit table and the result_pack texture list, with res_num_l_0
			// as prefix and res_num_l_10 as the second texture name.
			TexUVList uvList = uvMan.GetTexUVList("result_pack");
			m_num = new NumView(DECIMAL_NUM, decimals, uvList);
			m_num.SetTextureName(prefix, "res_num_l_10");
		}

		/// <summary>
		/// m_num is created in Initialize, so this and IsCentering must not be used before
		/// Initialize.
		/// </summary>
		public void SetNum(int value)
		{
			m_num.SetNum(value);
		}
		public bool IsCentering
		{	// false ならば右寄せ
			get { return m_num.IsCentering; }
			set { m_num.IsCentering = value; }
		}
	}
}
