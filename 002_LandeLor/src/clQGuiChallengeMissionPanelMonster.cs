/*
 * Reward icon for a character. Initialize caches the head icon and three digit images,
 * SetCharacter sets the icon from a monster id, and SetItemNum draws a count of up to three
 * digits. SetEnable decides whether In actually enables the layout and its children.
 */
namespace LandeLor
{
	/// <summary>チャレンジミッションパネル用　キャラクターアイテム</summary>
	public class clQGuiChallengeMissionPanelMonster : clQGuiBase
	{
		private const int ITEMTEXWAIT_NOACTION = -1;

		private LanbeTix.Gfx.ImageView m_Icon;
		private LanbeTix.Gfx.ImageView m_Num01;
		private LanbeTix.Gfx.ImageView m_Num10;
		private LanbeTix.Gfx.ImageView m_Num100;

		private int m_ItemTexWait = ITEMTEXWAIT_NOACTION;
		private bool m_IsEnable = true;

		//--------------------------------------------------------------------------------
		/// <summary>コンストラクタ</summary>
		//--------------------------------------------------------------------------------
		public clQGuiChallengeMissionPanelMonster() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT) { }

		protected override void Awake()
		{
			// レイアウトの読み込み指示
			AssetBundleFileInfo file_info = new AssetBundleFileInfo();
			file_info.bundle = "Layout_common_ch_item";
			file_info.layout = "common_ch_item_sw_ch3_layout";
			file_info.pack_list.Add("common_ch_item_pack");
			AddBundleFileInfo(file_info);
		}

		protected override void Initialize()
		{
			m_Icon = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("ch_ch");

			m_Num01  = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("num_01");
			m_Num10  = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("num_10");
			m_Num100 = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("num_100");

			m_Icon.Show = true;
		}

		public override void In()
		{
			// Acts only from OFF_00 and when nouse is not set. A disabled icon still starts its in
			// animation and enters ANIM_IN, but its root and children stay off.
			if (m_phase != emPhase.OFF_00) return;

			if (nouse) return;

			if (m_IsEnable) {
				layout.Root.enabled = true;
			}
			layout.Root.StartAllAnimGoStop("in_");

			for (int i = 0; i < child_list.Count; i++)
			{
				if (m_IsEnable) {
					child_list[i].In();
				}
			}

			layout.Root.SetActiveGameObject(true);

			LayoutDraw = true;

			m_phase = emPhase.ANIM_IN;
		}

		/// <summary>
		/// アイテム表示数の設定
		/// </summary>
		public void SetItemNum(int num)
		{
			// The digit count comes from the decimal text. For 125, n is 3 and all three images
			// show 1, 2 and 5. For 1234, only the lowest three digits 2, 3 and 4 are drawn. A
			// negative count hides every digit.
			int n = num.ToString().Length;
			if (num >= 0)
			{
				if (n >= 3)
				{
					m_Num100.Show = true;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else if ( n == 2)
				{
					m_Num100.Show = false;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else
				{
					m_Num100.Show = false;
					m_Num10.Show = false;
					m_Num01.Show = true;
				}
			}
			else
			{
				m_Num100.Show = false;
				m_Num10.Show = false;
				m_Num01.Show = false;
				return;
			}

			LanbeTix.Gfx.TexUVList tu = uvMan.GetTexUVList("common_ch_item_pack");
			LanbeTix.Gfx.ImageView i1 = m_Num01;
			LanbeTix.Gfx.ImageView i2 = m_Num10;
			LanbeTix.Gfx.ImageView i3 = m_Num100;
			// num1, num2 and num3 are the hundreds, tens and ones digits. They go to the 100, 10
			// and 01 images, and each texture name ends with the digit.
			int num1 = num/100%10;
			int num2 = num/10%10;
			int num3 = num%10;
			string num_pack1 = "com_ch_item_num" + num1;
			string num_pack2 = "com_ch_item_num" + num2;
			string num_pack3 = "com_ch_item_num" + num3;

			i1.SetTexture(tu, uvMan.GetUVData(num_pack3));
			i2.SetTexture(tu, uvMan.GetUVData(num_pack2));
			i3.SetTexture(tu, uvMan.GetUVData(num_pack1));
		}

		/// <summary>キャラクターの設定</summary>
		public void SetCharacter(int monster_id)
		{
			ExcelDataStructure.stMonsterList data = LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.GetExcelMonsterData(monster_id);
			// An unknown monster id leaves the current icon unchanged, and so does a missing icon
			// texture list.
			if (data == null) return;

			// 頭部アイコンのUV
			LanbeTix.Gfx.TexUVList tu = LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.GetIconTextureManager().GetIconTexList(monster_id);
			LanbeTix.Gfx.TexUVData uvd = LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.GetIconTextureManager().GetIconTexData(monster_id);

			if ( tu != null)
			{
				m_Icon.SetTexture(tu, uvd);
			}
		}

		public void SetEnable(bool is_disp)
		{
			// The flag is also kept for In, so hiding the icon before In keeps it hidden
			// afterwards.
			layout.Root.enabled = is_disp;
			m_IsEnable = is_disp;
		}
	}
}
