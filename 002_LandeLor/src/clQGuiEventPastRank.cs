/*
 * Popup for past event rankings, shown on the POPUP3 layer unless the caller passes another layer.
 * Awake registers the ranking layout bundle and attaches one list child under the "evkakorank"
 * view, and List exposes that child for callers to fill.
 */
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using LanbeTix;
using LanbeTix.Gfx;
using LanbeTix.Math;
using LanbeTix.Logic;
using ExcelDataStructure;
using LandeLor.Game.Menu;
using LandeLor.Game.Common;


namespace LandeLor
{
	public class clQGuiEventPastRank : clQGuiBase
	{
		/// <summary>
		/// Created in Awake, so List returns null before Awake has run.
		/// </summary>
		clQGuiEvenuPastRankList m_List;

		public clQGuiEventPastRank( PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP3 ): base( layer ){}

		public clQGuiEvenuPastRankList List
		{
			get { return m_List; }
		}

		protected override void Awake ()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_root_kakorank_layout";
			info.anim_list.Add( "event_root_kakorank_anim" );
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );

			m_List = new clQGuiEvenuPastRankList();
			AddChild( "evkakorank", m_List );
		}
	}
}
