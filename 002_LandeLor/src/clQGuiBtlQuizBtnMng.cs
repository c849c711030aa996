using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The four answer buttons of a four-choice question. SetQuizData writes the answers on the
	/// buttons and shows the attribute mark "attr_0N" of each answer the quiz flags.
	/// </summary>
	public class clQGuiBtlQuizBtnMng : clQGuiBtlSelBtnMngBase
	{
		public const int NUM_ANSWER = 4;

		const string TEXT_ID = "sw_quiz_btn_anim_txt";

		string[] m_answer = new string[NUM_ANSWER];
		bool[] m_attribute = new bool[NUM_ANSWER];

		public clQGuiBtlQuizBtnMng() { }

		protected override int ButtonNum
		{
			get { return NUM_ANSWER; }
		}

		protected override string PartName
		{
			get { return "quiz_btn"; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			Apply();
		}

		/// <summary>
		/// The answers of the quiz, in the order of its answer numbers.
		/// </summary>
		public void SetQuizData( QuestDataManager.QuizData quiz )
		{
			for( int i=0; i<NUM_ANSWER; i++ )
			{
				m_answer[i] = ( quiz.Answer != null && i < quiz.Answer.Length ) ? quiz.Answer[i] : string.Empty;
				m_attribute[i] = quiz.GetAttribute( i );
			}
			if( IsReady() )
			{
				Apply();
			}
		}

		void Apply()
		{
			for( int i=0; i<NUM_ANSWER; i++ )
			{
				m_btn[i].SetText( TEXT_ID, m_answer[i] ?? string.Empty, true, false );
				SetMark( "attr", i, m_attribute[i] );
			}
		}
	}
}
