using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The question window: the question's text, its genre icon and the marker of its correct
	/// answer rate on the rate track (a two-choice question has the rate 50, the middle).
	/// </summary>
	public class clQGuiBtlQuizWind : clQGuiBase
	{
		const string TEXT_ID = "sw_quiz_wind_txt";

		string m_text = string.Empty;
		long m_genre;
		long m_ratio = 50;

		public clQGuiBtlQuizWind() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_quiz_wind_layout";
			info.anim_list.Add( "battle_sw_quiz_wind_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			Apply();
		}

		/// <summary>
		/// Shows the question of the quiz, its genre and its rate.
		/// </summary>
		public void SetQuizData( QuestDataManager.QuizData quiz )
		{
			m_text = quiz.Question ?? string.Empty;
			m_genre = quiz.Genre;
			m_ratio = quiz.Ratio;
			if( IsReady() )
			{
				Apply();
			}
		}

		/// <summary>
		/// Shows a text of its own (the genre prompt), with no genre and the rate marker hidden.
		/// </summary>
		public void SetText( string text )
		{
			m_text = text ?? string.Empty;
			m_genre = 0;
			m_ratio = -1;
			if( IsReady() )
			{
				Apply();
			}
		}

		void Apply()
		{
			SetText( TEXT_ID, m_text, true, false );

			ImageView genre = layout.Root.FindViewById( "genre" ) as ImageView;
			genre.enabled = ( m_genre > 0 );
			if( m_genre > 0 )
			{
				ChengeTexture( "genre", TextReplace.Instance.AddRegionName("battle_pack"), "battle_genre_" + m_genre.ToString( "D02" ) );
			}

			// The marker stands on the track at the rate, its centre on the point.
			ViewBase track = layout.Root.FindViewById( "ratio_track" );
			ViewBase mark = layout.Root.FindViewById( "ratio_mark" );
			mark.enabled = ( m_ratio >= 0 );
			if( m_ratio >= 0 )
			{
				float rate = System.Math.Min( m_ratio, 100L ) / 100f;
				mark.X = track.X + track.Width * rate - mark.Width * 0.5f;
			}
		}
	}
}
