using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor {
	/// <summary>
	/// One reward entry on the result screen: shows either a character or an item, chosen by reward
	/// type, with a count text beside it.
	/// </summary>
	public class clQGuiInfiniteRewardIcon : clQGuiBase {

		private clQGuiCharacter m_chara;
		private clQGuiItem m_item;

		private int m_rewardId = -1;
		private int m_rewardType = -1;

		private bool m_bUpdate;

		public clQGuiInfiniteRewardIcon( int rewardId, int rewardType ) : base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1 ) {
			m_rewardId = rewardId;
			m_rewardType = rewardType;

			// The child is chosen here: Awake runs in the base constructor, before the type is set.
			// Reward type 0 means a character; any other value is passed on as the item type, so
			// exactly one of the two child views exists.
			if( m_rewardType == 0 ) {
				m_chara = new clQGuiCharacter();
				AddChild( "item", m_chara );

				m_item = null;
			}
			else {
				m_item = new clQGuiItem();
				AddChild( "item", m_item );

				m_chara = null;
			}
		}

		protected override void  Awake() {
			// Layout情報登録
			AssetBundleFileInfo b = new AssetBundleFileInfo();
			b.bundle = "Layout_result";
			b.layout = "result_sw_mugen_kakutoku_layout";
			b.pack_list.Add( "result_pack" );
			bundle_file_info_list.Add( b );

			m_bUpdate = true;
		}

		protected override void Initialize() {
			AbsoluteLayout al = layout.Root.FindViewByExId( "sw_mugen_kakutoku_ch" ) as AbsoluteLayout;
			al.enabled = false;
		}

		protected override void DoUpdate() {
			// Retries every frame until the layout is ready and the set call succeeds; the flag
			// clears only on success.
			if( m_bUpdate && IsReady() ) {
				bool result = false;
				if( m_rewardType == 0 ) {
					result = m_chara.SetCharacter( m_rewardId );
					if( result ) {
						m_chara.SetDispCheckbox( false );
						m_chara.SetDispFavorite( false );
						m_chara.HideStatus();

						ExcelDataStructure.stMonsterList chara = LanbeTix.Singleton<BelratorGlobal>.Instance.GetExcelMonsterData( m_rewardId );
						if( chara != null ) {
							m_chara.SetRarity( chara.m_rarity );
						}

						m_bUpdate = false;
					}
				}
				else {
					result = m_item.SetItemById( m_rewardType, m_rewardId );
					if( result ) {
						// A count of -1 is passed so the item view shows no number; the count goes
						// in the separate text via SetRewardNum.
						m_item.SetItemNum( -1 );
						m_bUpdate = false;
					}
				}
			}

			base.DoUpdate();
		}

		public void SetRewardNum( string rewardNum ) {
			SetText( "sw_mugen_kakutoku_kakutokunum", rewardNum );
		}
	}
}
