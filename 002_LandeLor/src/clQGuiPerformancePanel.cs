/*
 * Draws a status list row made of a name image, a clamped percentage label and an animated bar.
 * The panel owns a clQGuiPerformanceBar that Awake creates and attaches as child "bar".
 * ChangeBarTexture and SetBarFrame only forward to that bar, so they rely on Awake having run
 * first. Both the name image and the bar image are chosen by key from the "status_pack" UV list,
 * using the same lookup in each class.
 */
using LanbeTix.Gfx;

namespace LandeLor
{
    public class clQGuiPerformancePanel : clQGuiBase
    {
        #region 外部公開用メンバ

        #endregion

        #region 内部メンバ
        /// <summary>
        /// Null until Awake runs, and assigned only there.
        /// </summary>
        clQGuiPerformanceBar m_bar;

        #endregion

        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // 汎用コンストラクタ
        public clQGuiPerformancePanel() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_sw_list_layout";
            Bundle.pack_list.Add("status_pack");
            bundle_file_info_list.Add(Bundle);

            // The bar adds its own layout and animation bundle in its Awake, so the panel only
            // needs to register the row layout itself.
            m_bar = new clQGuiPerformanceBar();
            AddChild("bar", m_bar);
        }

        // テキスト変更
        public void ChangeName(string key)
        {
            // A null lookup result passes the cast and fails the is test, so when the view is
            // missing the call does nothing.
            ImageView view = (ImageView)layout.Root.FindViewByExId("sw_list_name");
            if (view is ImageView)
            {
                TexUVList uvList = uvMan.GetTexUVList("status_pack");
                // The UV list and the UV entry both come from "status_pack", so the key must name
                // an entry in that pack.
                view.SetTexture(uvList, uvList.GetUVData(key));
            }
        }

        // バーのテクスチャの変更
        public void ChangeBarTexture(string key)
        {
            m_bar.ChangeTexture(key);
        }

        // 何%かを変更
        public void ChangePercent(long percent)
        {
            // Clamps to the range 0 to 100 before formatting. For example, 130 is shown as "100%",
            // -5 as "0%" and 42 as "42%".
            long per = percent;
            if (per > 100)
            {
                per = 100;
            }
            else if (per < 0)
            {
                per = 0;
            }

            SetText("sw_list_percent_txt", (per.ToString())+"%", true, false);
        }

        // バーの進行率の変更
        public void SetBarFrame(float target, int frame = 0)
        {
            // Forwards the target and frame count unchanged to the base bar's SetPercent, with a
            // frame default of 0.
            m_bar.SetPercent(target, frame);
        }

        #endregion
    }

    /// <summary>
    /// Bar child of the performance panel. Unlike the panel, it registers an animation list in
    /// addition to its layout and pack.
    /// </summary>
    public class clQGuiPerformanceBar : clQGuiBar
    {
        #region 外部公開用メンバ

        #endregion

        #region 内部メンバ

        #endregion

        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // コンストラクタ
        public clQGuiPerformanceBar()
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_sw_frm_bar_layout";
            // This animation bundle is what the inherited bar logic drives when the percent
            // changes.
            Bundle.anim_list.Add("status_sw_frm_bar_anim");
            Bundle.pack_list.Add("status_pack");
            bundle_file_info_list.Add(Bundle);
        }

        /// <summary>
        /// Swaps the image of the "bar_bar" view, using the same lookup-and-check pattern as the
        /// panel's ChangeName.
        /// </summary>
        public void ChangeTexture(string key)
        {
            ImageView view = (ImageView)layout.Root.FindViewByExId("bar_bar");
            if (view is ImageView)
            {
                TexUVList uvList = uvMan.GetTexUVList("status_pack");
                view.SetTexture(uvList, uvList.GetUVData(key));
            }
        }
        #endregion
    }
}
