using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// A gauge: its layout's animation has a frame a percent, and the gauge holds the frame of the
	/// percent it shows. SetPercent moves it to the target at once (0 frames) or over the frames given.
	/// </summary>
	public class clQGuiBar : clQGuiBase
	{
		private float m_percent;
		private float m_target;
		private float m_step;

		public clQGuiBar() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		public void SetPercent(float percent, int frames)
		{
			m_target = System.Math.Max(0f, System.Math.Min(100f, percent));
			m_step = (frames <= 0) ? float.MaxValue : System.Math.Abs(m_target - m_percent) / frames;
		}

		protected override void DoUpdate()
		{
			base.DoUpdate();
			if (m_percent != m_target)
			{
				float d = m_target - m_percent;
				m_percent = (System.Math.Abs(d) <= m_step) ? m_target : m_percent + System.Math.Sign(d) * m_step;
			}
			layout.Root.StartAllAnimGoStop((int)m_percent, (int)m_percent);
		}
	}
}
