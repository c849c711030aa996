/*
 * Test GUI that shows one of seven aspect-ratio layouts chosen by an enum. Awake adds the texture
 * pack that all seven layouts share.
 */
namespace LandeLor
{
	class clQGuiTestAspect : clQGuiBase 
	{
		private enAspectTestType m_type;
		public clQGuiTestAspect(enAspectTestType type) : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
			m_type = type;

			// The enum's integer value indexes this array, so the enum order must match it. For
			// example, value 6 selects the fit_all layout, and a value outside 0–6 throws an
			// exception.
			string[] tex_array = new string[]{
				"_test_aspect_view_outview_layout",
				"_test_aspect_view_fit_t_layout",
				"_test_aspect_view_fit_r_layout",
				"_test_aspect_view_fit_l_layout",
				"_test_aspect_view_fit_c_layout",
				"_test_aspect_view_fit_b_layout",
				"_test_aspect_view_fit_all_layout"
			};

			// リソース名
			resLayoutName = "Layout/_test/_test_aspect_view/test_aspect/" + tex_array[(int)m_type];
		}

		protected override void Awake() 
		{
			resTextureNameList.Add("Layout/_test/_test_aspect_view/test_aspect_view_pack");
		}

		protected override void InitializeChild() 
		{
			base.InitializeChild();
		}

		protected override void DoOnGUI() 
		{
			base.DoOnGUI();
		}
	}
}
