using UnityEngine;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The frame of the question, with the answer time gauge: while the count runs the gauge
	/// shrinks with the time left and the frame plays its hurry loop "lo_01" for the last
	/// HURRY_TIME seconds.
	/// </summary>
	public class clQGuiBattleQuestionBase : clQGuiBase
	{
		public const float HURRY_TIME = 3.0f;

		ImageView m_gauge;
		float m_gaugeWidth;

		float m_limit;
		float m_time;
		bool m_run;
		bool m_hurry;

		public clQGuiBattleQuestionBase() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_question_base_layout";
			info.anim_list.Add( "battle_sw_question_base_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			m_gauge = layout.Root.FindViewById( "time_gauge" ) as ImageView;
			m_gaugeWidth = m_gauge.Width;
			UpdateGauge();
		}

		protected override void DoUpdate()
		{
			switch( m_phase )
			{
				case emPhase.ON_00:
					if( m_run )
					{
						m_time += Time.deltaTime;
						if( m_time >= m_limit )
						{
							m_time = m_limit;
							m_run = false;
						}
						if( !m_hurry && GetRemainTime() <= HURRY_TIME )
						{
							m_hurry = true;
							layout.Root.StartAllAnimLoop( "lo_01" );
						}
						UpdateGauge();
					}
					break;
				default:
					base.DoUpdate();
					break;
			}
		}

		/// <summary>Starts the count from zero with the limit in seconds; the gauge is full.</summary>
		public void StartTimer( float limit )
		{
			m_limit = limit;
			m_time = 0f;
			m_run = true;
			if( m_hurry )
			{
				layout.Root.StartAllAnimLoop( HEAD_LOOP );
			}
			m_hurry = false;
			UpdateGauge();
		}

		/// <summary>Stops the count where it is (answered, or paused).</summary>
		public void StopTimer()
		{
			m_run = false;
		}

		/// <summary>Goes on counting after StopTimer, unless the time is up.</summary>
		public void ResumeTimer()
		{
			m_run = m_time < m_limit;
		}

		public float GetRemainTime()
		{
			return m_limit - m_time;
		}

		void UpdateGauge()
		{
			if( m_gauge == null )
			{
				return;
			}
			float rate = ( m_limit > 0f ) ? GetRemainTime() / m_limit : 0f;
			m_gauge.Width = m_gaugeWidth * Mathf.Clamp( rate, 0f, 1f );
		}
	}
}
