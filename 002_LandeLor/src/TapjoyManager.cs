/*
 * Wraps the Tapjoy SDK for the game. Initialize subscribes static handlers to the SDK's connect
 * and placement events, and Dispose removes them and drops the placement. Most handlers only log.
 * The content-show and dismiss handlers also mute and unmute the game's sound. Connect starts the
 * SDK connection, and IsConnect reads the SDK's live state. PlacementRequest must run before
 * ShowRequestContent, because m_placement stays null until then. Initialize should come before
 * Connect so the connect result reaches the handlers.
 */
using System;
using TapjoyUnity;
using LanbeTix;


namespace LandeLor
{
    /// <summary>
    /// Tapjoy セットアップクラス
    /// </summary>
    public class TapjoyManager : Singleton<TapjoyManager>, IDisposable
    {

        #region クラス変数宣言

        /// <summary>
        /// Set to true by Connect and never reset here. It records only that a connection was
        /// attempted, not that it succeeded.
        /// </summary>
        private bool m_bIsExcuteConnect ;

        #endregion

        #region プロパティ

        public bool IsExcuteConnect { get { return m_bIsExcuteConnect;}}

        #endregion

        #region メソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            // コールバック登録
            // Connect関連
            TapjoyUnity.Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
            // The handlers are static. If Initialize is called twice, each delegate is added twice
            // and each event is logged twice. Each Dispose call removes only one copy of each.
            TapjoyUnity.Tapjoy.OnConnectFailure += HandleOnConnectFailure;
            // PlacementRequest関連
            TJPlacement.OnRequestSuccess += HandleOnRequestSuccess;
            TJPlacement.OnRequestFailure += HandleOnRequestFailure;
            TJPlacement.OnContentReady += HandleOnRequestContentReady;
            TJPlacement.OnContentShow += HandleOnRequestContentShow;
            TJPlacement.OnContentDismiss += HandleOnRequestContentDismiss;
        }

        /// <summary>
        /// ユーザID設定
        /// </summary>
        /// <param name="userId"></param>
        public void SetUserID(string userId)
        {
            TapjoyUnity.Tapjoy.SetUserID(userId);
        }

        /// <summary>
        /// Sdk接続
        /// </summary>
        public void Connect()
        {
            // The SDK key comes from AppEnvAlt. The outcome arrives later through OnConnectSuccess
            // or OnConnectFailure, not as a return value.
            TapjoyUnity.Tapjoy.Connect( AppEnvAlt.Tapjoy_SdkKey );
            m_bIsExcuteConnect = true;
        }

        /// <summary>
        /// connect状態の確認
        /// </summary>
        /// <returns></returns>
        public bool IsConnect()
        {
            // Reads the SDK's own state, so it reflects whether the connection actually succeeded,
            // unlike IsExcuteConnect.
            return TapjoyUnity.Tapjoy.IsConnected;
        }

        /// <summary>
        /// Null until PlacementRequest runs, and set back to null by Dispose.
        /// </summary>
        private TJPlacement m_placement;

        /// <summary>
        /// Placement作成 & リクエスト
        /// </summary>
        public void PlacementRequest()
        {
            // Each call replaces any earlier placement with a new one for the same configured
            // name, then requests its content.
            m_placement = TJPlacement.CreatePlacement( AppEnvAlt.Tapjoy_Placement_Name );
            m_placement.RequestContent();
        }

        /// <summary>
        /// リクエスト状態表示
        /// </summary>
        public bool ShowRequestContent()
        {
            bool content = m_placement.IsContentAvailable();
            bool ready = m_placement.IsContentReady();

            // Content must be both available and ready. If only one is true, nothing is shown and
            // the method returns false so the caller can carry on.
            if( content && ready)
            {
                m_placement.ShowContent();
                return true;
            }
            UnityEngine.Debug.Log("placement Overwall ShowContent() is Failed !!!");
            return false;
        }

        public void Dispose()
        {
            // コールバック解除
            TapjoyUnity.Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
            TapjoyUnity.Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
            TJPlacement.OnRequestSuccess -= HandleOnRequestSuccess;
            TJPlacement.OnRequestFailure -= HandleOnRequestFailure;
            TJPlacement.OnContentReady -= HandleOnRequestContentReady;
            TJPlacement.OnContentShow -= HandleOnRequestContentShow;
            TJPlacement.OnContentDismiss -= HandleOnRequestContentDismiss;
            // Dropping the placement means ShowRequestContent needs a fresh PlacementRequest after
            // Dispose.
            m_placement = null;
        }

        /// <summary>
        /// Connect成功時に呼び出す
        /// </summary>
        static void HandleOnConnectSuccess()
        {
            UnityEngine.Debug.Log("TapjoySdk Connect Success !!!");
        }

        /// <summary>
        /// Connect失敗時に呼び出す
        /// </summary>
        static void HandleOnConnectFailure()
        {
            UnityEngine.Debug.Log("TapjoySdk Connect Failed !!!");
        }

        /// <summary>
        /// PlacementRequest成功時に呼び出す
        /// </summary>
        /// <param name="placement"></param>
        static void HandleOnRequestSuccess( TJPlacement placement )
        {
            UnityEngine.Debug.Log("TapjoySdk PlacementRequest Success !!!");
        }

        /// <summary>
        /// PlacementRequest失敗時に呼び出す
        /// </summary>
        /// <param name="placement"></param>
        /// <param name="error"></param>
        static void HandleOnRequestFailure( TJPlacement placement, string error )
        {
            UnityEngine.Debug.Log("TapjoySdk PlacementRequest Failure !!!");
        }

        /// <summary>
        /// PlacementRequest コンテンツ準備完了時に呼び出す
        /// </summary>
        /// <param name="placement"></param>
        static void HandleOnRequestContentReady( TJPlacement placement )
        {

            UnityEngine.Debug.Log("TapjoySdk PlacementRequest Content Ready !!!");
        }

        /// <summary>
        /// PlacementRequest コンテンツ表示時に呼び出す
        /// </summary>
        /// <param name="placement"></param>
        static void HandleOnRequestContentShow( TJPlacement placement )
        {

            UnityEngine.Debug.Log("TapjoySdk PlacementRequest Content Show !!!");
            // Mutes game sound while the Tapjoy content is on screen.
            // HandleOnRequestContentDismiss lifts the mute.
            LandeLor.Game.GameManager.Instance.SoundManager.SetMute(true);


        }

        /// <summary>
        /// PlacementRequest コンテンツ非表示時に呼び出す
        /// </summary>
        /// <param name="placement"></param>
        static void HandleOnRequestContentDismiss( TJPlacement placement )
        {
            UnityEngine.Debug.Log("TapjoySdk PlacementRequets Content Dismiss !!!");
            // Undoes the mute set when the content was shown.
            LandeLor.Game.GameManager.Instance.SoundManager.SetMute(false);

        }

        #endregion
    }
}
