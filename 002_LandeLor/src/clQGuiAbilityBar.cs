/*
 * Shows one line of ability text on the status screen. Awake registers the "Layout_status" bundle
 * with the "status_sw_abi_layout" layout and "status_pack". Both text methods write into the same
 * "sw_abi_abi_txt" view with the same flags. ChangeText resolves its string through MessageManager
 * by bank and key, while DebugChangeText writes the caller's string as it is.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
    public class clQGuiAbilityBar : clQGuiBase
    {
        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // コンストラクタ
        public clQGuiAbilityBar() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_sw_abi_layout";
            Bundle.pack_list.Add("status_pack");
            bundle_file_info_list.Add(Bundle);
        }

        // テキスト変更
        public void ChangeText(string bank, string key)
        {
            // The bank and key pick the message, so the string shown follows the message tables
            // and not the caller.
            string msg = MessageManager.Instance.GetMessage(bank, key);
            SetText("sw_abi_abi_txt", msg, true, false);
        }

        public void DebugChangeText(string text)
        {
            SetText("sw_abi_abi_txt", text, true, false);
        }

        #endregion
    }
}
