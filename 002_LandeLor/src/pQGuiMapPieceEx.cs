/*
 * Provides two map-piece widgets that step their layout through in, loop, go and out animations by
 * phase. Each keeps an m_bIsClear flag that changes which loop plays. clQGuiMapParts01 reappears
 * straight into its loop once cleared. clQGuiMapParts02 also picks the loop and phase from
 * m_go_target after a go animation.
 */
using System;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	//	Map専用のパーツ
	public class clQGuiMapParts01 : clQGuiBase
	{
		public clQGuiMapParts01() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			
		}
		protected override void Initialize()
		{
			SetOutScreenUpdate(true);
			SetIsOverSizeDraw(true);
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
				//　イン
				case emPhase.ANIM_IN:
					if (layout.Root.CheckAnimation() == false)
					{
						// Once the in-animation has played, the part counts as cleared, so later
						// In calls show it again at once.
						m_bIsClear = true;
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
					break;
				//	アウト
				case emPhase.ANIM_EN:
				if (layout.Root.CheckAnimation() == false)
					{
						Off();
					}
					break;
				//　アウト完了
				case emPhase.OFF_00:
					layout.Root.enabled = false;
					break;
			}
		}
		public override void In()
        {
			// For an uncleared part In does nothing. Action is the route to the base In.
			if (m_bIsClear)
            {
				layout.Root.enabled = true;
				layout.Root.StartAllAnimLoop("lo_");
				layout.Root.SetActiveGameObject(true);
				LayoutDraw = true;
				m_phase = emPhase.ON_00;
			}
		}
		public void Action()
        {
			base.In();
		}
		public void SetClear()
        {
			m_bIsClear = true;
		}
		private bool        m_bIsClear;
	}
	//	Map専用のパーツ
	public class clQGuiMapParts02 : clQGuiBase
	{
		public clQGuiMapParts02() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			
		}

		protected override void Initialize()
		{
			SetOutScreenUpdate(true);
			SetIsOverSizeDraw(true);
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
				//　イン
				case emPhase.ANIM_IN:
					if (layout.Root.CheckAnimation() == false)
					{
						// A cleared part loops "lo_01" in ON_01, and an uncleared part loops "lo_"
						// in ON_00.
						if( m_bIsClear == true )
						{
							layout.Root.StartAllAnimLoop("lo_01");
							m_phase = emPhase.ON_01;
						}
						else
						{
							layout.Root.StartAllAnimLoop("lo_");
							m_phase = emPhase.ON_00;
						}
					}
					break;
				//　ゴー
				case emPhase.ANIM_GO:
					if ( layout.Root.CheckAnimation() == false )
						{
						// The go target picks both the loop and the phase. For example, a target
						// of 2 loops "lo_02" and sets the phase to ON_00+2; "D02" pads the
						// number to two digits.
						layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
						m_bIsClear = true;
						m_phase = emPhase.ON_00+m_go_target;
					}
					break;
				//	アウト
				case emPhase.ANIM_EN:
					if (layout.Root.CheckAnimation() == false)
					{
						// Off runs only after the out-animation has finished. OFF_00 then keeps
						// the layout root disabled on every update.
						Off();
					}
					break;
				//　アウト完了
				case emPhase.OFF_00:
					layout.Root.enabled = false;
					break;
			}
		}

		public void SetClear()
        {
			m_bIsClear = true;
		}
		private bool        m_bIsClear;
	}
}
