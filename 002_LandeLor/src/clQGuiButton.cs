using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// A panel that reads touches on its touch views each frame: a touch beginning on it is the
	/// on-edge, moving on it a hold, ending on it the off-edge (with the press sound), and moving off
	/// it after a hold a release. The default phase machine plays go_00_01 on the press and
	/// go_01_02 on the off-edge or when the finger leaves.
	/// </summary>
	public class clQGuiButton : clQGuiBase
	{
		public enum BUTTON_SE
		{
			eEnter,
			eCancel,
			eNone,
		}

		protected bool m_bTrigger;

		/// <summary>The scroll view the button sits in; no press is taken while it scrolls.</summary>
		protected internal ScrollView m_ParentScroller;

		/// <summary>A disabled button reports no touch.</summary>
		public bool Enable { get; set; }

		public BUTTON_SE ButtonSE { get; set; }

		public clQGuiButton(PostRenderManager.emGuiLayer layer) : base(layer)
		{
			Enable = true;
		}

		/// <summary>
		/// Reads this frame's touch against the button's views into m_stat.
		/// </summary>
		protected void UpdateTouchStat()
		{
			BUTTON_STAT prv_stat = m_stat;
			m_stat = BUTTON_STAT.eNone;
			if (m_ParentScroller != null && m_ParentScroller.Movement)
			{
				return;
			}
			if (Layer != PostRenderManager.emGuiLayer.SYSTEM && GameManager.Instance.LoadingInfo)
			{
				return;
			}
			if (!Enable || !GameManager.Instance.QguiManager.LayerTouchEnable((int)Layer))
			{
				return;
			}
			TouchInfo info = InputManager.Instance.GetTouchInfo(0);
			if (info == null || info.used)
			{
				return;
			}
			if (layout.TouchUpdate(info) != string.Empty)
			{
				if (info.state == TouchState.BEGAN)
				{
					m_stat = BUTTON_STAT.eOnEdge;
				}
				else if (info.state == TouchState.MOVED && prv_stat != BUTTON_STAT.eNone)
				{
					m_stat = BUTTON_STAT.eHold;
				}
				else if (info.state == TouchState.ENDED && prv_stat != BUTTON_STAT.eNone)
				{
					m_stat = BUTTON_STAT.eOffEdge;
					PlayButtonSE();
				}
			}
			else if (info.state == TouchState.MOVED && (prv_stat == BUTTON_STAT.eHold || prv_stat == BUTTON_STAT.eRelease))
			{
				m_stat = BUTTON_STAT.eRelease;
			}
		}

		/// <summary>Puts the sprite of that pack on the image view of that extended id.</summary>
		public void SetTexture(string viewExId, string pack, string sprite)
		{
			ImageView view = layout.Root.FindViewByExId(viewExId) as ImageView;
			TexUVList list = uvMan.GetTexUVList(pack);
			if (view != null && list != null)
			{
				view.SetTexture(list, list.GetUVData(sprite));
			}
		}

		public void PlayButtonSE()
		{
			switch (ButtonSE)
			{
			case BUTTON_SE.eEnter:
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
				break;
			case BUTTON_SE.eCancel:
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL, false);
				break;
			}
		}

		/// <summary>Idle: no press is running.</summary>
		public virtual bool IsWaiting()
		{
			return m_phase == emPhase.ON_00;
		}

		/// <summary>
		/// Presses the button with no touch; touches are cut off until the press is taken.
		/// </summary>
		public void Trigger()
		{
			m_bTrigger = true;
			InputManager.Instance.TouchCutOff = true;
		}

		protected override void DoUpdate()
		{
			UpdateTouchStat();
			switch (m_phase)
			{
			case emPhase.ON_00:
				if (GetOnEdge() || m_bTrigger)
				{
					Go(1);
				}
				break;
			case emPhase.ON_01:
				if (IsNone() || GetOffEdge() || m_bTrigger)
				{
					if (m_bTrigger)
					{
						m_stat = BUTTON_STAT.eOffEdge;
						m_bTrigger = false;
						InputManager.Instance.TouchCutOff = false;
					}
					Go(2);
				}
				if (IsRelease())
				{
					m_phase = emPhase.ON_03;
				}
				break;
			case emPhase.ON_02:
				m_phase = emPhase.ON_00;
				break;
			case emPhase.ON_03:
				if (IsHold())
				{
					m_phase = emPhase.ON_01;
				}
				if (IsNone())
				{
					layout.Root.StartAllAnimLoop(HEAD_LOOP);
					m_phase = emPhase.ON_00;
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}
	}
}
