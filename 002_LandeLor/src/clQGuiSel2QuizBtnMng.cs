namespace LandeLor
{
	/// <summary>
	/// The two answer buttons of a two-choice question (the treasure round): a question with
	/// no answer texts, answered "yes" (0) or "no" (1), each button with its own sprite.
	/// </summary>
	public class clQGuiSel2QuizBtnMng : clQGuiBtlSelBtnMngBase
	{
		public const int NUM_ANSWER = 2;

		public clQGuiSel2QuizBtnMng() { }

		protected override int ButtonNum
		{
			get { return NUM_ANSWER; }
		}

		protected override string PartName
		{
			get { return "sel2_btn"; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			for( int i=0; i<NUM_ANSWER; i++ )
			{
				m_btn[i].ChengeTexture( "mark", PackName, "battle_sel2_btn_" + i.ToString( "D02" ) );
			}
		}
	}
}
