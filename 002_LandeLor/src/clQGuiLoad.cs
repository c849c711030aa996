/*
 * Two loading indicators that set up their layout, animation and pack in the constructor and
 * default to the TOUCH layer; they use the load2 and load3 layouts.
 */
using LanbeTix;
using LanbeTix.Gfx;

using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiLoad : clQGuiBase
	{
		public clQGuiLoad(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.TOUCH) : base(layer)
		{
			resLayoutName	= "Layout/com/load/load_sw_load2_anim_layout";
			resAnimNameList.Add("Layout/com/load/load_sw_load2_anim_anim");
			resTextureNameList.Add("Layout/com/load/load_pack");
		}
		
	}
	
	/** 汎用ロード ごく簡素 */
	public class clQGuiSimpleLoad : clQGuiBase
	{
		public clQGuiSimpleLoad(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.TOUCH) : base(layer)
		{
			resLayoutName	= "Layout/com/load/load_sw_load3_anim_layout";
			resAnimNameList.Add("Layout/com/load/load_sw_load3_anim_anim");
			resTextureNameList.Add("Layout/com/load/load_pack");
		}

		/// <summary>
		/// Goes straight to Off, so this simple indicator vanishes without any closing animation.
		/// </summary>
		public override void Out()
		{
			Off();
		}

	}
}
