/*
 * Shows one reward icon with a count of up to six digits, drawn from per-digit images in the
 * common item pack. SetItemById takes the icon texture from the icon texture manager for monsters
 * and from the downloaded texture manager for other kinds. When a monster's texture list is not
 * yet available, the id is parked in m_ItemTexWait and DoUpdate retries it every frame until it
 * succeeds. SetEnable stores whether the icon is shown, and In reads that flag when the enter
 * animation starts. Initialize must have run before SetItemNum or SetItemTexture, because it looks
 * up the views they write to.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor {
	/// <summary>
	/// clQGuiArenaItemIcon
	/// </summary>
	public class clQGuiArenaItemIcon : clQGuiBase {

		// アイテムのテクスチャ待ち用
		const int ITEMTEXWAIT_NOACTION = -1;

		/// <summary>
		/// Digit views by place value, from ones up to hundred-thousands; all six are filled in by
		/// SetItemNum.
		/// </summary>
		private ImageView m_Icon;
		private ImageView m_Num01;
		private ImageView m_Num10;
		private ImageView m_Num100;
		private ImageView m_Num1000;
		private ImageView m_Num10000;
		private ImageView m_Num100000;

		// アイテムのテクスチャ待ち用
		private int		m_ItemTexWait		= ITEMTEXWAIT_NOACTION;

		// 有効無効を保持しておく
		private bool	m_IsEnable			= true;

		public clQGuiArenaItemIcon()
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_common_ch_item";
			bundle.layout = "common_ch_item_sw_item3_layout";
			bundle.pack_list.Add("common_ch_item_pack");
			AddBundleFileInfo( bundle );
		}

		protected override void Initialize()
		{
			// The icon is found by extended id, but each digit is found by plain id.
			m_Icon = layout.Root.FindViewByExId("sw_item3_item_tex") as ImageView;
			m_Num01 = layout.Root.FindViewById("num_01") as ImageView;
			m_Num10 = layout.Root.FindViewById("num_10") as ImageView;
			m_Num100 = layout.Root.FindViewById("num_100") as ImageView;
			m_Num1000 = layout.Root.FindViewById("num_1000") as ImageView;
			m_Num10000 = layout.Root.FindViewById("num_10000") as ImageView;
			m_Num100000 = layout.Root.FindViewById("num_100000") as ImageView;

			m_Icon.Show = true;

		}

		/// <summary>
		/// While a monster id is pending, this runs each frame; the id stays parked for as long as
		/// SetItemById returns false.
		/// </summary>
		protected override void DoUpdate()
		{
			// A monster's icon that was still loading is set once it is in.
			if( m_ItemTexWait != ITEMTEXWAIT_NOACTION && SetItemById( (int)tbl.QuestRewardTable.emRewardKind.Monster, m_ItemTexWait ) ) {
				m_ItemTexWait = ITEMTEXWAIT_NOACTION;
			}
			base.DoUpdate();
		}

		public void SetItemNum(int num)
		{
			// デフォルト
			// 桁数分表示
			int keta = num.ToString().Length;
			
			// Example: 305 has length 3, so the hundreds, tens and ones views are shown and the
			// upper three are hidden.
			if(num >= 0) {
				if (keta >= 6) {
					m_Num100000.Show = true;
					m_Num10000.Show = true;
					m_Num1000.Show = true;
					m_Num100.Show = true;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else if (keta == 5) {
					m_Num100000.Show = false;
					m_Num10000.Show = true;
					m_Num1000.Show = true;
					m_Num100.Show = true;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else if (keta == 4) {
					m_Num100000.Show = false;
					m_Num10000.Show = false;
					m_Num1000.Show = true;
					m_Num100.Show = true;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else if (keta == 3) {
					m_Num100000.Show = false;
					m_Num10000.Show = false;
					m_Num1000.Show = false;
					m_Num100.Show = true;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else if (keta == 2) {
					m_Num100000.Show = false;
					m_Num10000.Show = false;
					m_Num1000.Show = false;
					m_Num100.Show = false;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else {
					m_Num100000.Show = false;
					m_Num10000.Show = false;
					m_Num1000.Show = false;
					m_Num100.Show = false;
					m_Num10.Show = false;
					m_Num01.Show = true;
				}
			}else {
				// A negative count hides every digit and returns before any texture is set.
				m_Num100000.Show = false;
				m_Num10000.Show = false;
				m_Num1000.Show = false;
				m_Num100.Show = false;
				m_Num10.Show = false;
				m_Num01.Show = false;

				return;
			}
			
			TexUVList TexMngUVList = uvMan.GetTexUVList("common_ch_item_pack");
			ImageView outanum01 = m_Num01; 
			ImageView anum01 = m_Num10;
			ImageView bnum01 = m_Num100;
			ImageView cnum01 = m_Num1000;
			ImageView dnum01 = m_Num10000;
			ImageView enum01 = m_Num100000;
			
			// Each place value is extracted with division and modulo, so only the lowest six
			// digits are drawn: 1234567 shows 234567, and 305 gives 0,0,0,3,0,5. Hidden views
			// still receive the texture for 0.
			int _num4 = (int)(num / 100000) % 10;
			int _num5 = (int)(num / 10000) % 10;
			int _num6 = (int)(num / 1000) % 10;
			int _num7 = (int)(num / 100) % 10;
			int _num8 = (int)(num / 10) % 10;
			int _num9 = (int)(num / 1) % 10;
			
			string txtFileName_4 = "com_ch_item_num" + _num4;
			string txtFileName_5 = "com_ch_item_num" + _num5;
			string txtFileName_6 = "com_ch_item_num" + _num6;
			string txtFileName_7 = "com_ch_item_num" + _num7;
			string txtFileName_8 = "com_ch_item_num" + _num8;
			string txtFileName_9 = "com_ch_item_num" + _num9;
			
			// The digit value picks the entry name, so a 5 in the ones place sets
			// com_ch_item_num5.
			outanum01.SetTexture(TexMngUVList, uvMan.GetUVData( txtFileName_9 ));
			anum01.SetTexture(TexMngUVList, uvMan.GetUVData( txtFileName_8 ));
			bnum01.SetTexture(TexMngUVList, uvMan.GetUVData( txtFileName_7 ));
			cnum01.SetTexture(TexMngUVList, uvMan.GetUVData( txtFileName_6 ));
			dnum01.SetTexture(TexMngUVList, uvMan.GetUVData( txtFileName_5 ));
			enum01.SetTexture(TexMngUVList, uvMan.GetUVData( txtFileName_4 ));
		}

		////////////////////////////////////////////////////////////
		// Inアニメ独自処理
		// 引数でレイアウト表示有無を変更
		public override void In()
		{
			// Runs only from the OFF_00 phase, so a second call while the icon is animating or on
			// screen does nothing.
			if( m_phase != emPhase.OFF_00 ) {
				return;
			}
			if( nouse ){ return; }

			// When the icon is disabled, the in animation still starts, but the root is not
			// re-enabled and child layouts are not started.
			if( m_IsEnable ){
				layout.Root.enabled = true;
				layout.Root.StartAllAnimGoStop("in_");
			}else{
				layout.Root.StartAllAnimGoStop("in_");
			}

			// 子のレイアウトデータもOn
			for( int i=0; i<child_list.Count; i++ ) {
				if( m_IsEnable ){
					child_list[i].In();
				}
			}
			// The game object is activated and drawing is switched on in both cases, and the phase
			// moves to ANIM_IN.
			layout.Root.SetActiveGameObject(true);
			LayoutDraw = true;

			m_phase = emPhase.ANIM_IN;
		}

		/// <summary>
		///  アイコンのテクスチャ差し替え
		/// </summary>
		public bool SetItemById( int itemType, int itemId )
		{
			// Returns true only when a texture was applied on this call.
			bool isSuccess = false;

			if( itemType == (int)tbl.QuestRewardTable.emRewardKind.Monster ) {
				// 得られるはずのモンスター情報を取得	
				ExcelDataStructure.stMonsterList stMonsterData = Singleton<BelratorGlobal>.Instance.GetExcelMonsterData( itemId );
				// Unknown monster ids fail at once, without parking the id for a retry.
				if( stMonsterData == null ) {
					return false;
				}

				// テクスチャリスト
				TexUVList TexMngUVList = Singleton<BelratorGlobal>.Instance.GetIconTextureManager().GetIconTexList( itemId );
				TexUVData TexMngUVData = Singleton<BelratorGlobal>.Instance.GetIconTextureManager().GetIconTexData( itemId );

				// 正常に取得出来た場合
				if( TexMngUVList != null ) {
					SetItemTexture( TexMngUVList, TexMngUVData );
					isSuccess = true;
				} else {
					// The texture list is not available yet, so the id is stored and DoUpdate
					// keeps calling this with the monster kind until it succeeds.
					m_ItemTexWait = itemId;
				}
			} else {
				// クエスト報酬のテーブルからアイテム種別にあう指定IDのテクスチャリスト、データ情報を取得する
				stTexUVInfo UVList = Singleton<DlTextureManager>.Instance
					.GetItemUVInfo( itemType, itemId );
				// 正常に取得出来た場合
				if( UVList.UVList != null && UVList.UVData != null ) {
					// For non-monster kinds both the list and the data must be present; otherwise
					// nothing is applied and nothing is queued.
					SetItemTexture( UVList.UVList, UVList.UVData );
					isSuccess = true;
				}
			}

			return isSuccess;
		}


		/// <summary>
		///  アイコンのテクスチャ差し替え
		/// </summary>
		public void SetItemTexture( TexUVList list, TexUVData data )
		{
			m_Icon.SetTexture( list, data );
		}

		/// <summary>
		///  アイコンの有効状態差し替え
		/// </summary>
		public void SetEnable( bool is_disp )
		{
			// The flag is kept as well as applied, so that a later In call does not re-enable a
			// disabled icon.
			layout.Root.enabled = is_disp;
			m_IsEnable = is_disp;
		}
	}
}
