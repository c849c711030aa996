using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The genre panels: one question a panel, each showing its genre icon, its colour and its
	/// correct answer rate; the panel chosen picks the question to answer. A panel given no
	/// question stays hidden.
	/// </summary>
	public class clQGuiBtlCtgBtnMng : clQGuiBtlSelBtnMngBase
	{
		public const int NUM_PANEL = 4;

		const string RATIO_ID = "sw_ctg_btn_anim_ratio";

		QuestDataManager.QuizData[] m_quiz = new QuestDataManager.QuizData[NUM_PANEL];

		public clQGuiBtlCtgBtnMng() { }

		protected override int ButtonNum
		{
			get { return NUM_PANEL; }
		}

		protected override string PartName
		{
			get { return "ctg_btn"; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			for( int i=0; i<NUM_PANEL; i++ )
			{
				SetSlotUse( i, m_quiz[i] != null );
				Apply( i );
			}
		}

		/// <summary>
		/// The question behind panel no (from 0); null leaves the panel out.
		/// </summary>
		public void SetQuizData( int no, QuestDataManager.QuizData quiz )
		{
			m_quiz[no] = quiz;
			SetSlotUse( no, quiz != null );
			if( IsReady() )
			{
				Apply( no );
			}
		}

		public QuestDataManager.QuizData GetQuizData( int no )
		{
			return m_quiz[no];
		}

		void Apply( int no )
		{
			QuestDataManager.QuizData quiz = m_quiz[no];
			if( quiz == null )
			{
				return;
			}
			m_btn[no].ChengeTexture( "genre", PackName, "battle_genre_" + quiz.Genre.ToString( "D02" ) );
			m_btn[no].ChengeTexture( "col", PackName, "battle_ctg_col_" + quiz.ColorNum.ToString( "D02" ) );
			m_btn[no].SetText( RATIO_ID, quiz.Ratio.ToString() + "%" );
		}
	}
}
