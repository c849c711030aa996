/*
 * The root of the reward result screen. It holds its own layout, the reward body under "res" and
 * an OK button under "btn". Calls for the battle count and for rewards are forwarded to the body,
 * and IsPushOKBtn returns the button's GetOffEdge state.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiInfiniteRewardResRoot : clQGuiBase {
		private clQGuiInfiniteRewardRes m_res;
		private clQGuiButton m_OK;

		public clQGuiInfiniteRewardResRoot()
			: base( PostRenderManager.emGuiLayer.DEFAULT ) {
		}

		protected override void Awake() {
			// Layout情報登録
			AssetBundleFileInfo a = new AssetBundleFileInfo();
			a.bundle = "Layout_result";
			a.layout = "result_root_res_mugen_00_layout";
			a.pack_list.Add( "result_pack" );
			bundle_file_info_list.Add( a );

			m_res = new clQGuiInfiniteRewardRes();

			m_OK = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			AssetBundleFileInfo b = new AssetBundleFileInfo();
			b.bundle = "Layout_result";
			b.layout = "result_sw_btn_anim_layout";
			b.anim_list.Add( "result_sw_btn_anim_anim" );
			b.pack_list.Add( "result_pack" );
			// The OK button uses its own layout with a button animation drawn from the result
			// pack.
			m_OK.AddBundleFileInfo( b );

			AddChild( "res", m_res );
			AddChild( "btn", m_OK );
		}

		public void SetAreaName( string areaName ) {
			SetText( "sw_areaname_areaname", areaName );
		}

		public void SetBattleCnt( int battleCnt ) {
			m_res.SetBattleCnt( battleCnt );
		}

		public void AddReward( clQGuiInfiniteRewardIcon icon ) {
			m_res.AddReward( icon );
		}

		public void RemoveReward( clQGuiInfiniteRewardIcon icon ) {
			m_res.RemoveReward( icon );
		}

		public void ClearReward() {
			m_res.ClearReward();
		}

		public bool IsPushOKBtn() {
			return( m_OK.GetOffEdge() );
		}
	}
}
