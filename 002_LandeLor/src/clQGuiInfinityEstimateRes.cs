/*
 * Builds the results pop-up for the infinite mode. A root window holds an OK button and one result
 * panel, and three root subclasses choose the panel through the doAwake hook. Each panel shows
 * three rows (res1 to res3) for the battle, turn and time values, each with a shadow copy and a
 * new-record mark. Each panel subclass adds its rating overlay as a "hyouka" child. The root
 * forwards every setter to m_res. The root calls doAwake after its own setup, while the panel
 * calls it before its own bundle info is queued.
 */
using LandeLor.Game;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiInfiniteEstimateResRoot : clQGuiBase
	{
		/// <summary>
		/// Assigned only by a subclass's doAwake; in the plain root it stays null, so the
		/// forwarding methods need one of the subclasses.
		/// </summary>
		protected				clQGuiInfiniteEstimateRes		m_res;
		/// <summary>
		/// Has its own bundle info and animation, and is attached at the "btn" slot.
		/// </summary>
		private					clQGuiButton					m_OK;

		public clQGuiInfiniteEstimateResRoot(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1) : base(layer)
		{
		}

		protected virtual void doAwake()
		{
		}

		protected override void Awake()
		{
			// バンドル名、レイアウト名、アニメ名の追加
			AssetBundleFileInfo		file_info;
			// レイアウト情報セットして自動読込させる
			file_info				= new AssetBundleFileInfo();
			file_info.bundle		= "Layout_result";
			file_info.layout		= "result_root_res_mugen_01_layout";
			file_info.pack_list.Add("result_pack");
			bundle_file_info_list.Add(file_info);

			m_OK = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo file_info_ok = new AssetBundleFileInfo();
			file_info_ok.bundle = "Layout_result";
			file_info_ok.layout = "result_sw_btn_anim_layout";
			file_info_ok.anim_list.Add("result_sw_btn_anim_anim");
			file_info_ok.pack_list.Add("result_pack");
			m_OK.AddBundleFileInfo(file_info_ok);

			AddChild("btn", m_OK);

			// Runs last, so the subclass adds the panel after the OK button is already a child.
			doAwake();
		}


		public override void In()
		{
			// 何かしら動作中ならInできません
			if (m_phase != emPhase.OFF_00)
			{
				return;
			}
			if (nouse)
			{
				return;
			}
			// レイアウト生成
			layout.Root.enabled = true;
			// 初パスバッファ削除フラグ
			layout.Root.DoInLayout(true);
			layout.Root.DoAnimeLayout(true);
			// すべてのビューアニメを同じフェーズで開始
			layout.Root.StartAllAnimGoStop("in_01", "in_04");

			// 子供も開始
			for (int i = 0; i < child_list.Count; i++)
			{
				child_list[i].In();
			}
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}

		public void SetTitle(string title)
		{
			// The title is shown as given; no bank lookup is done.
			SetText("sw_areaname_areaname", title, false, false);
		}

		public void SetBattleText(string str)
		{
			m_res.SetBattleText(str);
		}

		public void SetTurnText(string str)
		{
			m_res.SetTurnText(str);
		}

		public void SetTimeText(string str)
		{
			m_res.SetTimeText(str);
		}

		public bool IsPushOkBtn()
		{
			// Polled by the caller; reports the OK button through its GetOffEdge.
			return m_OK.GetOffEdge();
		}

		public void OnBattleNewRecord()
		{
			m_res.OnBattleNewRecord();
		}

		public void OnTurnNewRecord()
		{
			m_res.OnTurnNewRecord();
		}

		public void OnTimeNewRecord()
		{
			m_res.OnTimeNewRecord();
		}
	}

	public class clQGuiInfiniteEstimateResRootGood : clQGuiInfiniteEstimateResRoot
	{
		public clQGuiInfiniteEstimateResRootGood() : base(PostRenderManager.emGuiLayer.POPUP1) { }

		protected override void doAwake()
		{
			// The Good root gets the Good panel, which in turn carries the Good overlay.
			m_res = new clQGUiInfiniteEstimateResGood();
			AddChild("res_01", m_res);
		}
	}

	public class clQGuiInfiniteEstimateResRootGreat : clQGuiInfiniteEstimateResRoot
	{
		public clQGuiInfiniteEstimateResRootGreat() : base(PostRenderManager.emGuiLayer.POPUP1) { }

		protected override void doAwake()
		{
			m_res = new clQGuiInfiniteEstimateResGreat();
			AddChild("res_01", m_res);
		}
	}

	public class clQGuiInfiniteEstimateResRootExcellent : clQGuiInfiniteEstimateResRoot
	{
		public clQGuiInfiniteEstimateResRootExcellent() : base(PostRenderManager.emGuiLayer.POPUP1) { }

		protected override void doAwake()
		{
			m_res = new clQGuiInfiniteEstimateResExcellent();
			AddChild("res_01", m_res);
		}
	}

	public class clQGuiInfiniteEstimateRes : clQGuiBase
	{

		public clQGuiInfiniteEstimateRes() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{

		}

		protected virtual void doAwake()
		{
		}

		protected override void Awake()
		{
			// The hook runs first, so the rating child is added before this panel's layout info is
			// queued.
			doAwake();

			// バンドル名、レイアウト名、アニメ名の追加
			AssetBundleFileInfo		file_info;
			// レイアウト情報セットして自動読込させる
			file_info				= new AssetBundleFileInfo();
			file_info.bundle		= "Layout_result";
			file_info.layout		= "result_sw_mugenpop_01_layout";
			file_info.anim_list.Add("result_sw_mugenpop_01_anim");
			file_info.pack_list.Add("result_pack");
			bundle_file_info_list.Add(file_info);
		}

		protected override void Initialize()
		{
			// Row 1 keeps the label image from the layout, rows 2 and 3 get the res_mugentxt_01
			// and _02 images, and all three new-record marks start hidden.
			AbsoluteLayout res1 = (AbsoluteLayout)layout.Root.FindViewById("res1");
			AbsoluteLayout res2 = (AbsoluteLayout)layout.Root.FindViewById("res2");
			AbsoluteLayout res3 = (AbsoluteLayout)layout.Root.FindViewById("res3");

			ImageView res2_txt = (ImageView)res2.FindViewByExId("swtex_mugen_res_txt");
			ImageView res3_txt = (ImageView)res3.FindViewByExId("swtex_mugen_res_txt");

			ImageView res1_new = (ImageView)res1.FindViewByExId("swtex_mugen_res_newrec");
			ImageView res2_new = (ImageView)res2.FindViewByExId("swtex_mugen_res_newrec");
			ImageView res3_new = (ImageView)res3.FindViewByExId("swtex_mugen_res_newrec");

			res2_txt.SetTexture(uvMan.GetTexUVList("result_pack"), uvMan.GetUVData("res_mugentxt_01"));
			res3_txt.SetTexture(uvMan.GetTexUVList("result_pack"), uvMan.GetUVData("res_mugentxt_02"));
			res1_new.enabled = false;
			res2_new.enabled = false;
			res3_new.enabled = false;
		}

		/// <summary>
		/// The same string goes to the number and to its shadow, so both show the same value, e.g.
		/// "12" in each.
		/// </summary>
		public void SetBattleText(string str)
		{
			AbsoluteLayout res1 = (AbsoluteLayout)layout.Root.FindViewById("res1");
			TextView battle = (TextView)res1.FindViewByExId("swtex_mugen_res_num");
			battle.Text = str;
			TextView battle_shadow = (TextView)res1.FindViewByExId("swtex_mugen_res_num_shadow");
			battle_shadow.Text = str;
		}

		public void SetTurnText(string str)
		{
			AbsoluteLayout res2 = (AbsoluteLayout)layout.Root.FindViewById("res2");
			TextView turn = (TextView)res2.FindViewByExId("swtex_mugen_res_num");
			turn.Text = str;
			TextView turn_shadow = (TextView)res2.FindViewByExId("swtex_mugen_res_num_shadow");
			turn_shadow.Text = str;
		}

		public void SetTimeText(string str)
		{
			AbsoluteLayout res3 = (AbsoluteLayout)layout.Root.FindViewById("res3");
			TextView time = (TextView)res3.FindViewByExId("swtex_mugen_res_num");
			time.Text = str;
			TextView time_shadow = (TextView)res3.FindViewByExId("swtex_mugen_res_num_shadow");
			time_shadow.Text = str;
		}

		/// <summary>
		/// Nothing but Initialize hides the mark again, so once shown it stays for the life of the
		/// panel.
		/// </summary>
		public void OnBattleNewRecord()
		{
			AbsoluteLayout res1 = (AbsoluteLayout)layout.Root.FindViewById("res1");
			ImageView res1_new = (ImageView)res1.FindViewByExId("swtex_mugen_res_newrec");
			res1_new.enabled = true;
		}

		public void OnTurnNewRecord()
		{
			AbsoluteLayout res2 = (AbsoluteLayout)layout.Root.FindViewById("res2");
			ImageView res2_new = (ImageView)res2.FindViewByExId("swtex_mugen_res_newrec");
			res2_new.enabled = true;
		}

		public void OnTimeNewRecord()
		{
			AbsoluteLayout res3 = (AbsoluteLayout)layout.Root.FindViewById("res3");
			ImageView res3_new = (ImageView)res3.FindViewByExId("swtex_mugen_res_newrec");
			res3_new.enabled = true;
		}
	}

	public class clQGUiInfiniteEstimateResGood : clQGuiInfiniteEstimateRes
	{
		private					clQGuiInfiniteEstimateGood		m_good;

		public clQGUiInfiniteEstimateResGood()
		{
		}

		/// <summary>
		/// Attaches the Good overlay at the panel's "hyouka" slot; the Great and Excellent panels
		/// do the same with their own overlay.
		/// </summary>
		protected override void doAwake()
		{
			m_good = new clQGuiInfiniteEstimateGood();
			AddChild("hyouka", m_good);
		}
	}

	public class clQGuiInfiniteEstimateResGreat : clQGuiInfiniteEstimateRes
	{
		private					clQGuiInfiniteEstimateGreat		m_great;

		public clQGuiInfiniteEstimateResGreat()
		{
		}

		protected override void doAwake()
		{
			m_great = new clQGuiInfiniteEstimateGreat();
			AddChild("hyouka", m_great);
		}
	}

	public class clQGuiInfiniteEstimateResExcellent : clQGuiInfiniteEstimateRes
	{
		private					clQGuiInfiniteEstimateExcellent		m_excellent;

		public clQGuiInfiniteEstimateResExcellent()
		{
		}

		protected override void doAwake()
		{
			m_excellent = new clQGuiInfiniteEstimateExcellent();
			AddChild("hyouka", m_excellent);
		}
	}
}
