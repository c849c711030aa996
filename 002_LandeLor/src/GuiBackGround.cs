/*
 * Declares common background views. clQGuiBackGround loads the animated root background and one
 * child that draws a symbol chosen by an enBGSymbol value. clQGuiBackGroundOverlay names its
 * layout, animation and texture through resource path fields instead of bundle info, and turns on
 * off-screen updating and oversize drawing after the base Initialize.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor{

	public class clQGuiBackGround : clQGuiBase {
		private clQGuiBackGroundSwtex m_tex;
		public clQGuiBackGround(PostRenderManager.emGuiLayer layer = default(PostRenderManager.emGuiLayer))
			: base(layer){
        }
        
		
		protected override void Awake(){
			AssetBundleFileInfo BGInfo = new AssetBundleFileInfo();
			BGInfo.bundle	= "Layout_common_bg";
			BGInfo.layout	= "common_bg_root_bg00_layout";
			BGInfo.anim_list.Add( "common_bg_root_bg00_anim");
			BGInfo.pack_list.Add("common_bg_pack");
			this.AddBundleFileInfo(BGInfo);

			m_tex = new clQGuiBackGroundSwtex();
			AddChild("bg",m_tex);
		}

		public void SetSymbol(enBGSymbol symbol){
			m_tex.SetSymbol(symbol);
		}

	}

	internal class clQGuiBackGroundSwtex : clQGuiBase{

		/// <summary>
		/// Found in Initialize, so SetSymbol relies on Initialize having run first.
		/// </summary>
		private ImageView	m_BGSymbol;

		public clQGuiBackGroundSwtex()
			: base(PostRenderManager.emGuiLayer.DEFAULT){
        }
        
		
		protected override void Awake(){

			AssetBundleFileInfo BGInfo = new AssetBundleFileInfo();
			BGInfo.bundle	= "Layout_common_bg";
			BGInfo.layout	= "common_bg_swtex_bg00_layout";
			BGInfo.pack_list.Add("common_bg_pack");
			this.AddBundleFileInfo(BGInfo);
		}

		protected override void Initialize()
		{
			m_BGSymbol	= (ImageView)layout.Root.FindViewByExId("swtex_bg00_mark" );

			// Lets the "bg" view keep updating while it is outside the screen.
			layout.Root.FindViewById("bg").IsOutScreenUpdate  = true;

		}

		public void SetSymbol( enBGSymbol symbol )
		{
			var texture_list	= uvMan.GetTexUVList( "common_bg_pack" );

			string resName	= string.Empty;

			// Four symbols map to UV names in "common_bg_pack"; any other value reaches SetTexture
			// with the initial resName.
			switch( symbol )
			{
				case enBGSymbol.eSymbol_Party:
					resName	= "com_bg_00_1";
				break;
				case enBGSymbol.eSymbol_Summon:
					resName	= "com_bg_00_2";
				break;
				case enBGSymbol.eSymbol_Shop:
					resName	= "com_bg_00_3";
				break;

				case enBGSymbol.eSymbol_MyMenu:
				resName	= "com_bg_00";
				break;
			}
			
			m_BGSymbol.SetTexture( texture_list, uvMan.GetUVData( resName ) );
		}
	}


	public class clQGuiBackGroundOverlay : clQGuiBase {
        public clQGuiBackGroundOverlay(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP3)
            : base(layer) {
			// Resources are named by path here; clQGuiArenaSeasonRoot creates the overlay on its
			// own layer and calls Load.
			resLayoutName	= "Layout/com/load/load_root_bg01_layout";
			resAnimNameList.Add( "Layout/com/load/load_root_bg01_anim" );
			resTextureNameList.Add( "Layout/com/load/load_pack" );
        }

        protected override void Initialize() {
            base.Initialize();
			// Applied after base.Initialize so these settings come after the base setup.
			SetOutScreenUpdate	( true );
            SetIsOverSizeDraw   ( true );
        }
    }
}
