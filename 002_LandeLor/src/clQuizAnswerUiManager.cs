/*
 * Manages four popup-layer effects for quiz answers: a time bonus, a correct answer, a wrong
 * answer and a time-up. Each is a plain clQGuiBase given its own layout, animation and
 * region-specific pack, and the constructor loads all four. qguilist_ holds the four so IsReady
 * and IsAnim can combine their states. Right, Wrong and TimeUp start the matching effect with
 * OneShot, and Delete releases everything. Callers construct the manager, wait for IsReady,
 * trigger an effect, poll IsAnim and finally call Delete.
 */
using System.Collections.Generic;
using LanbeTix.Gfx;
using LanbeTix;
using UnityEngine;
using LandeLor.Game;

namespace LandeLor
{
	/// クイズムービー演出
	public class clQuizAnswerUiManager
	{
		clQGuiBase m_qgui_time_result_02;
		clQGuiBase m_qgui_answer_result_01;
		clQGuiBase m_qgui_answer_result_02;
		clQGuiBase m_qgui_answer_result_03;
		List<clQGuiBase> qguilist_;

		/// コンストラクタ
		public clQuizAnswerUiManager()
		{
			qguilist_ = new List<clQGuiBase>();

			// All four effects draw on the POPUP1 layer.
			m_qgui_time_result_02 = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1 );
			m_qgui_answer_result_01 = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1 );
			m_qgui_answer_result_02 = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1 );
			m_qgui_answer_result_03 = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1 );

			clQGuiBase.AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_mov_01_spped_02_layout";
			info.anim_list.Add( "battle_sw_mov_01_spped_02_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			m_qgui_time_result_02.AddBundleFileInfo( info );

			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_mov_01_layout";
			info.anim_list.Add( "battle_sw_mov_01_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			m_qgui_answer_result_01.AddBundleFileInfo( info );

			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_mov_02_layout";
			info.anim_list.Add( "battle_sw_mov_02_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			m_qgui_answer_result_02.AddBundleFileInfo( info );

			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_mov_03_layout";
			info.anim_list.Add( "battle_sw_mov_03_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			m_qgui_answer_result_03.AddBundleFileInfo( info );

			// Load runs only after every GUI has been given its bundle info.
			m_qgui_time_result_02.Load();
			m_qgui_answer_result_01.Load();
			m_qgui_answer_result_02.Load();
			m_qgui_answer_result_03.Load();

			qguilist_.Add( m_qgui_time_result_02 );
			qguilist_.Add( m_qgui_answer_result_01 );
			qguilist_.Add( m_qgui_answer_result_02 );
			qguilist_.Add( m_qgui_answer_result_03 );

		}

		/// 破棄
		public void Delete()
		{
			// The list is cleared first, then each GUI is deleted and nulled. The null checks make
			// a second Delete do nothing.
			if( qguilist_ != null )
			{
				qguilist_.Clear();
				qguilist_ = null;
			}

			if( m_qgui_time_result_02 != null )
			{
				m_qgui_time_result_02.Delete();
				m_qgui_time_result_02 = null;
			}
			if( m_qgui_answer_result_01 != null )
			{
				m_qgui_answer_result_01.Delete();
				m_qgui_answer_result_01 = null;
			}
			if( m_qgui_answer_result_02 != null )
			{
				m_qgui_answer_result_02.Delete();
				m_qgui_answer_result_02 = null;
			}
			if( m_qgui_answer_result_03 != null )
			{
				m_qgui_answer_result_03.Delete();
				m_qgui_answer_result_03 = null;
			}
		}

		/// 描画準備チェック
		public bool IsReady()
		{
			bool isReady = true;

			// Returns true only when all four report ready; the loop visits every entry without
			// stopping early.
			foreach( clQGuiBase target in qguilist_ )
			{
				if( !target.IsReady() )
				{
					isReady = false;
				}
			}

			return isReady;
		}

		/// UI演出中かどうかチェック
		public bool IsAnim()
		{
			bool isAnim = false;
			// Returns true if any of the four effects is still animating.
			foreach( clQGuiBase target in qguilist_ )
			{
				if( target.IsAnim() )
				{
					isAnim = true;
				}
			}
			return isAnim;
		}

		/// 正解演出
		public void Right( int no )
		{

			// Number 0 also plays the time-bonus effect together with the correct-answer effect;
			// any other number plays only the correct-answer effect.
			switch( no )
			{
				case(0):
					m_qgui_time_result_02.OneShot();
					break;
				default:
					break;
			}
			m_qgui_answer_result_01.OneShot();
		}

		/// 不正解演出
		public void Wrong()
		{
			m_qgui_answer_result_02.OneShot();
		}

		/// タイムアップ→不正解演出
		public void TimeUp()
		{
			m_qgui_answer_result_03.OneShot();
		}

		/// 正解演出の座標取得
		public Vector2 GetRightPos()
		{
			// Position of the "eff" view inside the correct-answer layout.
			return m_qgui_answer_result_01.GetViewPos( "eff" );
        }

	}
}
