/*
 * Test GUI pairing an animated layout with one child dialog registered as "anim". Both use the
 * same texture pack.
 */
namespace LandeLor
{
	public class clQGuiTestBasic : clQGuiBase
	{
		private clQGuiBase m_child_01;

		public clQGuiTestBasic() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
			// リソース名
			resLayoutName = "Layout/_test/_test/test/animetion/_test_sw_test_pic_layout";
			resAnimNameList.Add("Layout/_test/_test/test/animetion/_test_sw_test_pic_anim");

			// テクスチャ
			resTextureNameList.Add("Layout/_test/_test/test_pack");

			// 子ダイアログ作成
			{
				m_child_01 = new clQGuiBase(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				m_child_01.resLayoutName = "Layout/_test/_test/test/symbol/_test_test_pic_anim_layout";
				m_child_01.resAnimNameList.Add("Layout/_test/_test/test/symbol/_test_test_pic_anim_anim");

				// テクスチャ
				m_child_01.resTextureNameList.Add("Layout/_test/_test/test_pack");

				AddChild("anim", m_child_01);
			}
		}

		/// <summary>
		/// Left empty; all resources are registered in the constructor.
		/// </summary>
		protected override void Awake() 
		{
		}


		/// <summary>
		/// ワンショット扱いで表示
		/// </summary>
		public override void OneShot()
		{
			// Runs only from phase OFF_00. Moving to ANIM_ST makes later calls return early until
			// the phase goes back to OFF_00.
			if(m_phase != emPhase.OFF_00)
			{
				return;
			}

			// layout の表示を ON
			layout.Root.enabled	= true;

			// アニメーション再生【状態毎（in,loop,out）に名称検索して起動する】
			layout.Root.StartAllAnimGoStop("st_");

			// 子を【 iN 】
			m_child_01.In();

			// 状態にかかわらず表示を有効にする
			LayoutDraw = true;
			// The root's "st_" animations and the child's In are started before this point.
			// LayoutDraw forces drawing whatever the current state.
			m_phase = emPhase.ANIM_ST;
		}
	}
}
