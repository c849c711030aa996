/*
 * Builds one row of an event ranking list. The row is a layout with player name, level, clear
 * count and a rank number drawn from fixed per-digit images. It also has a character icon child
 * and three rank decorations stacked on one anchor. Awake registers the row's bundles and creates
 * and attaches the children, and Initialize then looks up the text and image views. Every setter
 * that touches those views therefore has to run after Initialize. SetRankDecoration enables at
 * most one decoration, and HasData is only stored, with Initialize resetting it to false.
 */
using System;

using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Game.Common;

namespace LandeLor
{
	public class clQGuiEventRankListItem : clQGuiEventRankListItemBase
	{
		/// <summary>
		/// SetBaseType accepts only 0 and 1, which select the textures ev_rankbase_00 and
		/// ev_rankbase_01.
		/// </summary>
		protected const int BGTYPE_NUM = 2; // 背景種別数

		protected clQGuiRankDecoration m_RankGold = null;
		protected clQGuiRankDecoration m_RankSilver = null;
		protected clQGuiRankDecoration m_RankBronze = null;
		protected clQGuiCharacter m_Chara = null;

		protected TextView m_Name = null;
		protected TextView m_Level = null;
		protected TextView m_ClearNum = null;
		protected ImageView m_BackGroundView = null;
		protected ImageView m_Unit = null;
		protected ImageView m_Out = null;

		protected bool m_bHasData = false;

		//==============================
		public clQGuiEventRankListItem()
		{
		}

		//==============================
		/// <summary>
		/// オーバーライド可能なインスタンス初期化処理を行います.
		/// 初期化完了まで true を返す事で、初期化待ち状態となります.
		/// </summary>
		protected override void Awake()
		{
			m_RankGold = new clQGuiRankDecoration();
			m_RankSilver = new clQGuiRankDecoration();
			m_RankBronze = new clQGuiRankDecoration();

			m_Chara = new clQGuiCharacter();

			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_event";
			base_info.layout = "event_sw_rank_pl_layout";
			base_info.pack_list.Add("event_pack");
			AddBundleFileInfo(base_info);

			// This entry names no layout, only the common texture pack.
			AssetBundleFileInfo common_info = new AssetBundleFileInfo();
			common_info.bundle = "Layout_common";
			common_info.pack_list.Add("common_00_pack");
			AddBundleFileInfo(common_info);


			// Each decoration gets its own layout, numbered 1 for gold, 2 for silver and 3 for
			// bronze, from the same event pack.
			AssetBundleFileInfo deco_info = new AssetBundleFileInfo();
			deco_info.bundle = "Layout_event";
			deco_info.layout = "event_sw_rankdeco_1_layout";
			deco_info.pack_list.Add("event_pack");
			m_RankGold.AddBundleFileInfo(deco_info);
			deco_info = new AssetBundleFileInfo();
			deco_info.bundle = "Layout_event";
			deco_info.layout = "event_sw_rankdeco_2_layout";
			deco_info.pack_list.Add("event_pack");
			m_RankSilver.AddBundleFileInfo(deco_info);
			deco_info = new AssetBundleFileInfo();
			deco_info.bundle = "Layout_event";
			deco_info.layout = "event_sw_rankdeco_3_layout";
			deco_info.pack_list.Add("event_pack");
			m_RankBronze.AddBundleFileInfo(deco_info);

			// All three share the 'rankdeco' anchor, bronze added first and gold last; which one
			// shows is decided later by SetRankDecoration, not by position.
			AddChild("rankdeco", m_RankBronze);
			AddChild("rankdeco", m_RankSilver);
			AddChild("rankdeco", m_RankGold);
			AddChild("ch", m_Chara);

		}


		/// <summary>
		/// オーバーライド可能な初期化処理.
		/// データバイナリの読み込み直後に一度だけ行われます.
		/// </summary>
		protected override void Initialize()
		{
			SetText("sw_rank_pl_clear", "UI_event", "ev_ran_clear", true, false);

			m_Name = layout.Root.FindViewById("name") as TextView;
			m_Level = layout.Root.FindViewById("lv") as TextView;
			m_ClearNum = layout.Root.FindViewById("clear_num") as TextView;
			m_Unit = layout.Root.FindViewById("unit") as ImageView;
			m_Out = layout.Root.FindViewById("out") as ImageView;
			// The 'out' image starts hidden; SetRank later switches it through IsRender and turns
			// it on only for rank 0.
			m_Out.Show = false;
			m_Chara.SetDispCheckbox(false);
			m_Chara.SetDispFavorite(false);
			m_Chara.HideStatus();
			m_Chara.HideRarity();


			m_BackGroundView = layout.Root.FindViewById("base") as ImageView;

			m_bHasData = false;
		}

		public override float GetHeight()
		{
			return layout.Root.Height;
		}

		public void SetPlayerName(string name)
		{
			m_Name.Text = name;
		}
		public void SetPlayerLevel(string level)
		{
			m_Level.Text = level;
		}
		public void SetClearNum(string num)
		{
			m_ClearNum.Text = num;
		}

		/// <summary>
		/// Slots fill from array index 0 upward, so index 0 holds the ones digit; num_03 and num_07
		/// are thousands separators kept out of the digit array.
		/// </summary>
		public void SetRank(int ranknum)
		{
			//--------
			//数字は9桁分まであるため、
			//テクスチャデータに対応した桁のUVを描画し、それ以外はImageViewを非表示にして対応する。
			//桁の横移動は見栄えがかなり悪いので表示非表示で行う
			//--------
			TexUVList texlist = uvMan.GetTexUVList("event_pack");
			string device = "ev_ranknum_0";//テクスチャデータの数値はすべて0がベース

			ImageView[] num_view_array =
			{
				layout.FindViewById("num_00") as ImageView,
				layout.FindViewById("num_01") as ImageView,
				layout.FindViewById("num_02") as ImageView,
				layout.FindViewById("num_04") as ImageView,
				layout.FindViewById("num_05") as ImageView,
				layout.FindViewById("num_06") as ImageView,
				layout.FindViewById("num_08") as ImageView,
				layout.FindViewById("num_09") as ImageView,
				layout.FindViewById("num_10") as ImageView
			};
			//00と3桁分あり、0,3,7は点ではなく1000であるため、別に処理(ここで処理しないとずれる)
			ImageView thousand_view_03 = layout.FindViewById("num_03") as ImageView;
			ImageView thousand_view_07 = layout.FindViewById("num_07") as ImageView;

			// Clamps out-of-range ranks: -5 becomes 0 and 1,234,567,890 becomes 999,999,999, the
			// largest nine-digit value.
			if (ranknum < 0 || Math.Pow(10, 9) <= ranknum)
			{
				if (ranknum < 0)
				{
					ranknum = 0;
				}
				else
				{
					ranknum = (int)Math.Pow(10, 9) - 1;
				}
			}

			// Hides every digit slot first, so digits left from a previous, longer rank do not
			// stay on screen.
			for (int count = 0; count < 9; count++)
			{
				if (num_view_array[count] != null)
				{
					num_view_array[count].IsRender = false;
				}
			}

			//"-"を吐かせて0と表示させる
			ImageView outview = layout.FindViewById("out") as ImageView;
			ImageView unitview = layout.FindViewById("unit") as ImageView;
			// Rank 0, including a clamped negative, shows only the 'out' image and hides the
			// separators, the digits and the unit image.
			if (ranknum == 0)
			{
				thousand_view_03.IsRender = false;
				thousand_view_07.IsRender = false;
				for (int count = 0; count < 9; count++)
				{
					num_view_array[count].IsRender = false;
				}
				outview.IsRender = true;
				unitview.IsRender = false;
				return;
			}

			unitview.IsRender = true;
			outview.IsRender = false;

			// Splits the rank into nine digits, ones first, and sets disp_degit to the position of
			// the highest non-zero digit; for 1,234, num is {4,3,2,1,0,...} and disp_degit is 4.
			int[] num = new int[9];
			int disp_degit = 1;//1の桁は必要
			for (int count = 0; count < 9; count++)
			{
				int keta = (int)Math.Pow(10, count);
				num[count] = (ranknum / (keta)) % 10;
				if (num[count] != 0)
				{
					disp_degit = count + 1;
				}
			}
			int set_offset = 0;


			// A separator appears once the number reaches 4 or 7 digits: 1,234 shows num_03 only,
			// and 1,234,567 shows both. Both separators use the ev_ranknum_10 texture.
			thousand_view_03.IsRender = (4 <= disp_degit);
			thousand_view_03.SetTexture(texlist, uvMan.GetUVData("ev_ranknum_10"));
			thousand_view_07.IsRender = (7 <= disp_degit);
			thousand_view_07.SetTexture(texlist, uvMan.GetUVData("ev_ranknum_10"));

			for (int count = 0; count < disp_degit; count++)
			{
				//表示indexはoffsetとして考える必要がある。
				num_view_array[count + set_offset].IsRender = true;
				// The texture name is the prefix plus the digit, so digit 7 selects ev_ranknum_07.
				num_view_array[count + set_offset].SetTexture(texlist, uvMan.GetUVData(device + num[count].ToString()));
			}
		}

		/// <summary>
		/// Types 1, 2 and 3 enable gold, silver and bronze; any other value, such as 0, hides all
		/// three.
		/// </summary>
		public void SetRankDecoration(int type)
		{
			m_RankGold.SetEnable(type == 1);
			m_RankSilver.SetEnable(type == 2);
			m_RankBronze.SetEnable(type == 3);
		}
		public void SetCharaElement(BelratorGlobal.emElement element)
		{
			m_Chara.SetCharaElement(element);
		}
		public void SetCharaElementByNum(int element)
		{//数字から参照もできるようにしておく
			// Values outside FIRE..NONE are ignored and the element is left unchanged.
			if (element <= (int)BelratorGlobal.emElement.UNKONWN || element >= (int)BelratorGlobal.emElement.NUM_ELEMENT)
			{
				return;
			}

			BelratorGlobal.emElement element_data = (BelratorGlobal.emElement)((byte)element);

			m_Chara.SetCharaElement(element_data);
		}
		public void SetCharaTexture(TexUVList uvlist, TexUVData uvdata)
		{
			m_Chara.SetCharaTexture(uvlist, uvdata);
		}
		public void SetCharaTextureById(int charaId)
		{
			// The id is reduced modulo 9999 before lookup, so 10001 becomes 2; SetCharaById passes
			// the id unchanged.
			int charaid = charaId % 9999;
			m_Chara.SetCharacter(charaid);
		}
		public void SetCharaFrameType(int type)
		{
			m_Chara.SetCharaFrame(type);
		}
		public void SetCharaById(int charaId)
		{
			m_Chara.SetCharacter(charaId);
		}
		public void SetBaseType(int type)
		{
			// Out-of-range types return without changing the background.
			if (type < 0 || type >= BGTYPE_NUM)
			{
				return;
			}

			m_BackGroundView.SetTexture(uvMan.GetTexUVList("event_pack"), uvMan.GetUVData("ev_rankbase_0" + type.ToString()));
		}
		public bool HasData
		{//表示する情報があるか
			get
			{
				return m_bHasData;
			}
			set
			{
				m_bHasData = value;
			}
		}

		/// <summary>
		/// Toggles only the root's enabled flag; the row is not removed from its parent.
		/// </summary>
		public void SetVisible(bool visible)
		{
			layout.Root.enabled = visible;
		}

		public void SetCharaVisible(bool visible)
		{
			m_Chara.SetCharaEnable(visible);
		}

	}

	/// <summary>
	/// Decoration child whose In starts the entry animation only from the OFF_00 phase, by
	/// activating the root object and turning on layout drawing; calls in any other phase are
	/// ignored.
	/// </summary>
	public class clQGuiRankDecoration : clQGuiBase
	{
		public clQGuiRankDecoration()
			: base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		public override void In()
		{
			if (m_phase != emPhase.OFF_00)
			{
				return;
			}

			layout.Root.SetActiveGameObject(true);

			LayoutDraw = true;

			m_phase = emPhase.ANIM_IN;
		}
		public void SetEnable(bool is_enable)
		{
			layout.Root.enabled = is_enable;
		}
	}
}
