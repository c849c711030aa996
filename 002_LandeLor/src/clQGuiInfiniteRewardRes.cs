/*
 * The body of the reward result popup: a battle count drawn with digit images above a vertical
 * scroll list of reward icons. Awake registers the layout and creates the icon list, and
 * Initialize hides every digit image. SetBattleCnt then turns on either the two-digit group or the
 * three-digit group. AddReward, RemoveReward and ClearReward keep m_rewards in step with the
 * "listspace" scroll view.
 */
using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {

	public class clQGuiInfiniteRewardRes : clQGuiBase {

		/// <summary>
		/// Keeps track of the added icons so that ClearReward can remove each one from the scroll
		/// view.
		/// </summary>
		private List<clQGuiInfiniteRewardIcon> m_rewards;

		public clQGuiInfiniteRewardRes()
			: base( PostRenderManager.emGuiLayer.DEFAULT ) {
		}

		protected override void Awake() {
			// Layout情報登録
			AssetBundleFileInfo b = new AssetBundleFileInfo();
			b.bundle = "Layout_result";
			b.layout = "result_sw_mugenpop_00_layout";
			b.pack_list.Add( "result_pack" );
			bundle_file_info_list.Add( b );

			m_rewards = new List<clQGuiInfiniteRewardIcon>();
		}

		protected override void Initialize() {
			LanbeTix.Gfx.ImageView num1 = layout.Root.FindViewById( "num_01" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView num10 = layout.Root.FindViewById( "num_10" ) as LanbeTix.Gfx.ImageView;

			LanbeTix.Gfx.ImageView num100 = layout.Root.FindViewById( "num_001" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView num1000 = layout.Root.FindViewById( "num_010" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView num10000 = layout.Root.FindViewById( "num_100" ) as LanbeTix.Gfx.ImageView;

			num1.enabled = false;
			num10.enabled = false;

			num100.enabled = false;
			num1000.enabled = false;
			num10000.enabled = false;

			LayoutUpdate = true;
		}

		public void SetBattleCnt( int battleCnt ) {
			// Counts outside 0 to 1000 return early and leave the previous digits showing.
			if( battleCnt<0 ) return;
			if( battleCnt>1000 ) return;

			LanbeTix.Gfx.ImageView ttc = layout.Root.FindViewById( "num_001" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView hhc = layout.Root.FindViewById( "num_010" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView th = layout.Root.FindViewById( "num_100" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView one = layout.Root.FindViewById( "num_01" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView ten = layout.Root.FindViewById( "num_10" ) as LanbeTix.Gfx.ImageView;

			// Counts below 100 use the two-digit pair, and the tens digit shows only from 10
			// upward. For 42, the ones image is "res_num_mugen_02" and the tens image is
			// "res_num_mugen_04". For 7, the tens image is hidden even though its texture is set
			// to the "00" entry.
			if( battleCnt<100 ) {
				one.enabled = true;
				ten.enabled = ( battleCnt >= 10 );
				ttc.enabled = false;
				hhc.enabled = false;
				th.enabled = false;
				one.SetTexture( uvMan.GetTexUVList( "result_pack" ), uvMan.GetUVData( "res_num_mugen_" + ( battleCnt%10 ).ToString( "D02" ) ) );
				ten.SetTexture( uvMan.GetTexUVList( "result_pack" ), uvMan.GetUVData( "res_num_mugen_" + ( battleCnt/10 ).ToString( "D02" ) ) );
			}
			else {
				one.enabled = false;
				ten.enabled = false;
				ttc.enabled = true;
				hhc.enabled = true;
				th.enabled = true;
				ttc.SetTexture( uvMan.GetTexUVList( "result_pack" ), uvMan.GetUVData( "res_num_mugen_" + ( battleCnt % 10 ).ToString( "D02" ) ) );
				hhc.SetTexture( uvMan.GetTexUVList( "result_pack" ), uvMan.GetUVData( "res_num_mugen_" + ( battleCnt / 10 % 10 ).ToString( "D02" ) ) );
				th.SetTexture( uvMan.GetTexUVList( "result_pack" ), uvMan.GetUVData( "res_num_mugen_" + ( battleCnt / 100 ).ToString( "D02" ) ) );
			}
		}

		public void AddReward( clQGuiInfiniteRewardIcon icon ) {
			m_rewards.Add( icon );
			AddInScrollViewY( "listspace", icon );
		}

		public void RemoveReward( clQGuiInfiniteRewardIcon icon ) {
			m_rewards.Remove( icon );
			RemoveFromScrollView( "listspace", icon );
		}

		public void ClearReward() {
			// The loop removes each icon from the scroll view only, which leaves m_rewards
			// unchanged while it is being iterated. The list is cleared after the loop.
			foreach( clQGuiInfiniteRewardIcon icon in m_rewards ) {
				RemoveFromScrollView( "listspace", icon );
			}
			m_rewards.Clear();
		}
	}
}
