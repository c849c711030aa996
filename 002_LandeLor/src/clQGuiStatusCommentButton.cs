/*
 * An animated board button for the status screen. Awake runs the base setup first, then registers
 * the "status_sw_btn_com_anim_layout" layout with its animation and "status_pack". ChangeTexture
 * swaps the "sw_btn_com_btn" image. ChangeTextImage sets the same label image "sw_btn_com_txt"
 * inside two sub-layouts, the normal "sw_btn_com_anim_btn" and the lit "sw_btn_com_anim_light", so
 * both states show the same label.
 */
using LanbeTix.Gfx;

// 掲示板用のボタン
namespace LandeLor
{
    public class clQGuiStatusCommentButton : clQGuiButton
    {
        #region 外部公開用メンバ

        #endregion

        #region 内部メンバ

        #endregion

        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // 汎用コンストラクタ
        public clQGuiStatusCommentButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // The base Awake runs before this bundle is added, so whatever the base button
            // registers comes first.
            base.Awake();

            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_sw_btn_com_anim_layout";
            Bundle.anim_list.Add("status_sw_btn_com_anim_anim");
            Bundle.pack_list.Add("status_pack");
            bundle_file_info_list.Add(Bundle);
        }

        // テクスチャ変更
        public void ChangeTexture(string bank, string key)
        {
            ViewBase selectbtn = layout.Root.FindViewByExId("sw_btn_com_btn");
            if (selectbtn is ImageView)
            {
                ImageView img_txt = (ImageView)selectbtn;
                // The list comes from the bank argument, but the UV entry is looked up on uvMan by
                // key alone.
                img_txt.SetTexture(uvMan.GetTexUVList(bank), uvMan.GetUVData(key));
            }
        }

        // テクスチャ変更
        public void ChangeTextImage(string pack, string key)
        {
            // If the outer layout is not found, the cast yields null and the label in that state
            // is left unchanged.
            AbsoluteLayout lay = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_com_anim_btn");
            if (lay is AbsoluteLayout)
            {
                ImageView img_txt = (ImageView)lay.FindViewByExId("sw_btn_com_txt");
                img_txt.SetTexture(uvMan.GetTexUVList(pack), uvMan.GetUVData(key));
            }

            AbsoluteLayout lay2 = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_com_anim_light");
            if (lay2 is AbsoluteLayout)
            {
                ImageView img_txt2 = (ImageView)lay2.FindViewByExId("sw_btn_com_txt");
                // The same pack and key as above, so the lit state and the normal state keep an
                // identical label.
                img_txt2.SetTexture(uvMan.GetTexUVList(pack), uvMan.GetUVData(key));
            }
        }

        #endregion
    }
}
