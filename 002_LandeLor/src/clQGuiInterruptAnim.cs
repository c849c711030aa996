/*
 * A two-button pop-up that turns button releases into an index the caller polls. Awake registers
 * the layout and adds the two button children. On the first update in ANIM_IN, touch checking is
 * enabled and the phase goes straight to ON_00. In ON_00, m_iTouchButton is set on every update to
 * 0 or 1 for the button released in that update, and to -1 otherwise. OFF_00 clears the index and
 * disables the root.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiInterruptAnim : clQGuiBase
	{
		public clQGuiInterruptAnim() : base(PostRenderManager.emGuiLayer.DEFAULT) { }
		
		/** 初期化 */
		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_pop_w";
			afinfo.layout	= "pop_w_sw_interrupt_anim_layout";
			afinfo.anim_list.Add("pop_w_sw_interrupt_anim_anim");
			afinfo.pack_list.Add("pop_w_pack");
			bundle_file_info_list.Add(afinfo);

			m_btn_in = new clQGuiInterruptBtn_interrupt();
			m_btn_in.Load();
			AddChild("btn_00", m_btn_in);
	
			m_btn_re = new clQGuiInterruptBtn_retire();
			m_btn_re.Load();
			AddChild("btn_01", m_btn_re);
		}

		protected override void DoUpdate ()
		{
			switch ( this.m_phase )
			{
			case emPhase.ANIM_IN:
				{
					// タッチ判定作動
					layout.Root.EnableTouchCheck(true);
					m_phase = emPhase.ON_00;
					m_iTouchButton = -1;
				}
				break;

			case emPhase.ON_00:
				{
					// If both buttons report a release in the same update, the first one wins and
					// the index is 0.
					if( m_btn_in.GetOffEdge() )
					{
						m_iTouchButton = 0;
					}
					else if( m_btn_re.GetOffEdge() )
					{
						m_iTouchButton = 1;
					}
					else
					{
						m_iTouchButton = -1;
					}
				}	
				break;
				
			case emPhase.OFF_00:
				{
					m_iTouchButton = -1;
					layout.Root.enabled = false;
				}
				break;
			}
		}

		/** 文字列を設定 */
		public void SetPopText( string str )
		{
			// メッセージを設定
			SetText( "sw_interrupt_poptxt_00", str,false, false );
		}
		
		public int GetTouchButton()
		{
			return m_iTouchButton;
		}
		
		public void ClearTouchButton()
		{
			m_iTouchButton = -1;
		}

		private clQGuiInterruptBtn_interrupt m_btn_in = null;
		private clQGuiInterruptBtn_retire m_btn_re = null;

		/// <summary>
		/// The value -1 means no button. It is overwritten on every ON_00 update, so a value read
		/// through GetTouchButton holds only until the next update.
		/// </summary>
		private int m_iTouchButton = -1;
	}
}
