/*
 * A number badge built from "main_num_NN" images in the main pack. Initialize hides every digit
 * view. SetNumber clamps the value to the range 0 to 100. It then shows the one-digit view, the
 * two-digit pair or the three-view set, depending on the value, and sets the digit textures.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMenuNumber : clQGuiBase
	{
		public clQGuiMenuNumber() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_main";
			afinfo.layout	= "main_sw_num_layout";
			afinfo.pack_list.Add("main_pack");
			AddBundleFileInfo( afinfo );
		}
		
		protected override void Initialize()
		{
			// All six digit views stay hidden until SetNumber runs, so a badge that is never set
			// shows nothing.
			layout.Root.FindViewByExId("sw_num_num_1").enabled		= false;
			layout.Root.FindViewByExId("sw_num_num_01").enabled		= false;
			layout.Root.FindViewByExId("sw_num_num_10").enabled		= false;
			layout.Root.FindViewByExId("sw_num_num_100").enabled	= false;
			layout.Root.FindViewByExId("sw_num_num_010").enabled	= false;
			layout.Root.FindViewByExId("sw_num_num_001").enabled	= false;
		}
		
		public void SetNumber( int num )
		{
			int n_num = num;
			// For example, -3 becomes 0 and 250 becomes 100.
			if ( n_num < 0 ) {
				n_num = 0;
			}
			if( n_num > 100 ) {
				n_num = 100;
			}
			
			ImageView iv_num_1		= (ImageView)layout.Root.FindViewByExId("sw_num_num_1");
			ImageView iv_num_01		= (ImageView)layout.Root.FindViewByExId("sw_num_num_01");
			ImageView iv_num_10		= (ImageView)layout.Root.FindViewByExId("sw_num_num_10");
			ImageView iv_num_100	= (ImageView)layout.Root.FindViewByExId("sw_num_num_100");
			ImageView iv_num_010	= (ImageView)layout.Root.FindViewByExId("sw_num_num_010");
			ImageView iv_num_001	= (ImageView)layout.Root.FindViewByExId("sw_num_num_001");
			
			// Zero hides the badge completely rather than drawing a 0.
			if ( n_num == 0 ) {
				iv_num_1.enabled	= false;
				iv_num_01.enabled	= false;
				iv_num_10.enabled	= false;
				iv_num_100.enabled	= false;
				iv_num_010.enabled	= false;
				iv_num_001.enabled	= false;
			}else if( n_num < 10 ) {
				iv_num_1.enabled	= true;
				iv_num_01.enabled	= false;
				iv_num_10.enabled	= false;
				iv_num_100.enabled	= false;
				iv_num_010.enabled	= false;
				iv_num_001.enabled	= false;
				
				// For 7 this loads "main_num_07"; in this range n_num%10 equals n_num.
				int one = n_num%10;
				iv_num_1.SetTexture( uvMan.GetTexUVList("main_pack"), uvMan.GetUVData("main_num_"+one.ToString("D02")) );
			}else if( n_num < 100 ) {
				iv_num_1.enabled	= false;
				iv_num_01.enabled	= true;
				iv_num_10.enabled	= true;
				iv_num_100.enabled	= false;
				iv_num_010.enabled	= false;
				iv_num_001.enabled	= false;
				
				// For 47, ten is 4 and one is 7, giving "main_num_04" in the tens view and
				// "main_num_07" in the units view.
				int ten = n_num/10;
				int one = n_num%10;
				iv_num_10.SetTexture( uvMan.GetTexUVList("main_pack"), uvMan.GetUVData("main_num_"+ten.ToString("D02")) );
				iv_num_01.SetTexture( uvMan.GetTexUVList("main_pack"), uvMan.GetUVData("main_num_"+one.ToString("D02")) );
			}else {
				iv_num_1.enabled	= false;
				iv_num_01.enabled	= false;
				iv_num_10.enabled	= false;
				// 100, and any value clamped to it, shows the three-view set. Only the two lower
				// views get a texture, each "main_num_09"; the first view keeps the image the
				// layout gives it.
				iv_num_100.enabled	= true;
				iv_num_010.enabled	= true;
				iv_num_001.enabled	= true;
				
				iv_num_010.SetTexture( uvMan.GetTexUVList("main_pack"), uvMan.GetUVData("main_num_09") );
				iv_num_001.SetTexture( uvMan.GetTexUVList("main_pack"), uvMan.GetUVData("main_num_09") );
			}
		}
	}
}
