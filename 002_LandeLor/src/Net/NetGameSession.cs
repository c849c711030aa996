// アプリサーバとのコネクションを容易にするコネクションクラス

using LanbeTix;
using LanbeTix.Gfx;

using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

using MiniMessagePack;
using LandeLor.Game;

using Blake2Sharp;		// ハッシュにblake2bを利用
using UnityEngine;
using System.Collections.Generic;
using LanbeTix.Net;

/// <summary>
/// POST用トランスデューサー クラス.
/// </summary>
namespace LandeLor.Net
{
	/// <summary>
	/// Singleton that packs, signs and posts every command, adding each one to WatchList. Update
	/// then polls those watches, shows error popups and decides whether to continue, retry, reach
	/// the error scene, update the app or open the maintenance page. UserId, SessionId and
	/// RequestCount feed every signature header.
	/// </summary>
	public class NetGameSession : SingletonMonoBehaviour<NetGameSession>
	{
		/// <summary>
		/// In ERR_WATCH, Update polls WatchList. In NOTICE it calls notice_update once per frame
		/// until that returns something other than WAIT. SUSPEND does nothing.
		/// </summary>
		enum emState
		{
			ERR_WATCH,	// エラー監視
			SUSPEND,	// 処理凍結
			NOTICE,		// お知らせ中
		};

		/// <summary>
		/// Steps each popup goes through. INIT_WAIT is used only when PopWinInit has just created
		/// the window and it must finish loading.
		/// </summary>
		private enum emWindowState
		{
			INIT,
			INIT_WAIT,
			SET,
			DISP,
			END_ANIM,
			OFF,
		};

		enum emNoticeResult
		{
			WAIT,		// 未終了
			CONTINUE,	// 処理続行
			TOERRSCENE,	// エラーシーンへ
			RETRY,		// リトライ
			APPUPDATE,	// アプリのアップデート
			MAINTENANCE_WEB,	// メンテナンスのWeb
		};

		/// <summary>
		/// Links a handler to its command object and sub-URL. Update reads the response code
		/// through proto_, and ReRequest uses all three to send again.
		/// </summary>
		class WatchData
		{
			public LanbeTix.Net.UrlRequestRawHandler handler_;

			public WatchData( LanbeTix.Net.UrlRequestRawHandler handler, NetBase proto, string suburl )
			{
				handler_ = handler;
				proto_ = proto;
				suburl_ = suburl;
			}
			public NetBase proto_{get; private set;}
			public string suburl_{get ; private set;}

		}

		const string ProtocolVersionKey = "Protocol-Version";

		private const string StagingRSAPublic = "<RSAKeyValue><Modulus>ALRy9TuVrn6xZJ2zGpk9hXca76LAF2SOceFcTZ0UwdFQU30kHUMWUycOjq7/PiDY5IZzE7DmBxpyvIAQYmXd680qYrXnWzo3CNsbBKdhHrfYd+J1A1PQ9mGTYdx6btIYXwNmH5mNikPanHYHrMYbjZNHAjNyY+nVFsH+fxM6nnxfPyxjrC9dPwF1aza1aDQ5pdShDQqgKVDs9BJat9Fs2e2RbhXykTn1xcBEVB0r9xGQabxbjY4HiK1h81KyLD/CXSCG4YVu08nJE6elyns+teL9uS9o7Tmy+x12vx/SK25fPxuyTx65dKro4esgIsAVY210NhMJSIqwjqz0OjUk2T8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";   // 暫定公開鍵
		private const string AuthRSAPublic = "<RSAKeyValue><Modulus>ALRy9TuVrn6xZJ2zGpk9hXca76LAF2SOceFcTZ0UwdFQU30kHUMWUycOjq7/PiDY5IZzE7DmBxpyvIAQYmXd680qYrXnWzo3CNsbBKdhHrfYd+J1A1PQ9mGTYdx6btIYXwNmH5mNikPanHYHrMYbjZNHAjNyY+nVFsH+fxM6nnxfPyxjrC9dPwF1aza1aDQ5pdShDQqgKVDs9BJat9Fs2e2RbhXykTn1xcBEVB0r9xGQabxbjY4HiK1h81KyLD/CXSCG4YVu08nJE6elyns+teL9uS9o7Tmy+x12vx/SK25fPxuyTx65dKro4esgIsAVY210NhMJSIqwjqz0OjUk2T8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
		/// <summary>
		/// Blake2b output size in bytes for MakeUniqueId; as hex it becomes 36 characters.
		/// </summary>
		private const int UniqueIdLength = 18;	// ユニークIDの長さ
		/// <summary>
		/// Sixteen hash bytes become 32 hex characters in the signature header.
		/// </summary>
		private const int HashLength = 16;	// ハッシュ長 blake2bの最大は64byte

		/// <summary>
		/// Set true whenever Update polls a pending watch. Set false when a watch succeeds or is
		/// passed through as THROUGH.
		/// </summary>
		private bool m_is_run   = false; // 実行中(エラー無く正常に進行中)
		public bool IsRun { get { return m_is_run; } }

		/// <summary>
		/// Every Request call appends here. Entries leave only on success, THROUGH, CONTINUE or
		/// TOERRSCENE, while RETRY keeps the same entry.
		/// </summary>
		List<WatchData> WatchList = new List<WatchData>();
		MiniMessagePacker MPacker = new MiniMessagePacker();
		Dictionary<string, string> HttpHeader = new Dictionary<string, string>();

		string BaseUrl   = AppEnvAlt.ActBaseUrl_product_na;
		int ProtocolVersion = AppEnvAlt.ProtoVer;
		string SessionId = string.Empty;
		/// <summary>
		/// Reset to 1 by both auth create methods and advanced by Realize for each response that
		/// has data. It appears in the signature header and is also hashed with the body.
		/// </summary>
		long RequestCount = 1;

		// デバッグ用
		public int request_data_type_miss = -1;
		/// <summary>
		/// Read by Update: -1 means no miss, 0 reports NET_ERR_RESPONSE_NULL, and any other value
		/// reports NET_ERR_RESPONSE_DATA. It is reset to -1 once reported.
		/// </summary>
		public int response_data_type_miss = -1;

		string debug_resp_="----";


		RSACryptoServiceProvider RSAProvider;

		private long		UserId;

		private NetGameSession()
		{
			// These headers go on every request, and ChangeToStaging rebuilds them the same way.
			HttpHeader.Add(ProtocolVersionKey, ProtocolVersion.ToString());
			HttpHeader.Add("OSKAND", "1");
			RSAProvider = new RSACryptoServiceProvider();
			// This key is used only to encrypt the login and start request bodies.
			RSAProvider.FromXmlString( AuthRSAPublic );
		}

		// NA対応
		public void ChangeToStaging() {
			BaseUrl = AppEnvAlt.ActBaseUrl_Staging_na;
			// This also changes the global asset base URI, not just this session. The RSA key is
			// left unchanged.
			AppEnvAlt.AssetDataBaseUri = AppEnvAlt.AssetDataBaseUriCode103; 
			ProtocolVersion = AppEnvAlt.ProtoVer;
			HttpHeader.Clear();
			HttpHeader.Add(ProtocolVersionKey, ProtocolVersion.ToString());
			HttpHeader.Add("OSKAND", "1");	// ちびキャラ用
		}
		public void ChangeToStagingForDebug() {
		}

		/// <summary>
		/// Request the specified proto and suburl.
		/// </summary>
		/// <returns>The request.</returns>
		/// <param name="proto">Proto.</param>
		/// <param name="suburl">Suburl.</param>
		public UrlRequestRawHandler Request( NetBase proto, string suburl )
		{
			// Both flags are cleared so that the check further down sees only a miss raised while
			// this request was being built.
			request_data_type_miss = -1;
			response_data_type_miss = -1;

			// 生データの作成
			byte[] rawdata = MPacker.Pack( proto.GetPreMessagePack() );

			// ハッシュ
			byte[] signdata = CreateSignatureData( rawdata );

			// 認可実行の場合暗号化
			if( ( suburl == "/quiz/auth/login" ) ||  ( suburl == "/quiz/auth/start" ) )
			{
				// With false, the provider uses PKCS#1 v1.5 padding, so the packed body must fit
				// in one block (key size minus 11 bytes) or Encrypt throws.
				rawdata = RSAProvider.Encrypt( rawdata, false );
			}

			// 認可追加
			if( ( suburl == "/quiz/auth/login") || (suburl == "/quiz/auth/start") )
			{
				// The license prefix is added after encryption, so it sits in clear in front of
				// the ciphertext.
				rawdata = AddLicense( rawdata );
			}
			// コマンドリクエストデータの作成
			byte[] reqdata = CreateRequestData( signdata, rawdata );

			// 送信処理
			UrlRequestRawHandler handle;
			// If a miss was raised while packing, nothing is sent and a bare handler is returned.
			// It is still watched, and Update reports the miss with after_pop 1.
			if( request_data_type_miss != -1 ) {
				handle = new UrlRequestRawHandler();
			}
			else {
				handle = UrlRequestRaw.Create(
					BaseUrl + suburl,
					reqdata,
					HttpHeader
				);
			}

			// Every request is watched, including the unsent one, so Update decides its outcome.
			WatchData wa = new WatchData( handle, proto, suburl ); 
			WatchList.Add( wa );

			return handle;
		}

		public Dictionary<object,object> Realize( UrlRequestRawHandler hn )
		{
			// Returns null until data arrives. Each decoded response advances RequestCount for the
			// next signature, and the cast throws if the top-level value is not a map.
			if( hn.data_ != null )
			{
				RequestCount++;

				Dictionary<object, object> objs = (Dictionary<object, object>)MPacker.Unpack(hn.data_);
				return objs;
			}
			return null;
		}


		/// <summary>
		/// Re-packs with the current counter and session and posts again through the existing
		/// handler. The WatchList entry stays the same, so Update keeps polling it.
		/// </summary>
		private void ReRequest( WatchData watch )
		{
			// 生データの作成
			byte[] rawdata = MPacker.Pack( watch.proto_.GetPreMessagePack() );
			// ハッシュ
			byte[] signdata = CreateSignatureData( rawdata );
			// コマンドリクエストデータの作成
			byte[] reqdata = CreateRequestData( signdata, rawdata );

			// 送信処理
			UrlRequestRawHandler handle = UrlRequestRaw.Create(
				watch.handler_,
				BaseUrl + watch.suburl_,
				reqdata,
				HttpHeader
			);
		}


		/// <summary>
		/// Creates the auth start.
		/// ユーザ情報を問わない疎通確認　起動時に必ず通信
		/// </summary>
		/// <returns>The auth start.</returns>
		/// <param name="auth_id">Auth identifier.</param>
		/// <param name="app_ver">App ver.</param>
		/// <param name="data_ver">Data ver.</param>
		public AuthStart CreateAuthStart( string auth_id, int app_ver, int data_ver, bool ResetMarathonUser )
		{
			AuthStart authstart = new AuthStart();

			// リクエストの作成
			authstart.request_.ApplicationVersion = app_ver;
			authstart.request_.DataVersion = data_ver;
			authstart.request_.AuthId = auth_id;
			// Os is always sent as 1.
			authstart.request_.Os = 1;	// 認可段階では指定失敗しても一応送る

			string push_token = LanbeTix.Platform.GetGcmRegisterId();
			authstart.request_.PushToken = push_token;

			if( ResetMarathonUser )authstart.request_.ResetMarathon = 1;
			else authstart.request_.ResetMarathon = 0;

			// The session is cleared before Send, so the start request is signed with user 0, an
			// empty session and count 1. For example, its header begins with the text
			// //belrator:0::1:.
			RequestCount = 1;
			UserId = 0;
			SessionId = string.Empty;
			authstart.Send();
			return authstart;
		}
		public static string MakeUniqueId( string hint ){
			// A Guid's default string is 36 characters, which is always over 18, so the hash
			// branch always runs. The result is 18 bytes written as 36 lowercase hex characters.
			Guid id = Guid.NewGuid();
			String str_id = id.ToString();

			// 念のため id+時間+ubique_hintからの変換値がUniqueId_LENGTHを超えた場合はblake-Bを再計算させる。
			if( hint != string.Empty ) str_id = str_id + DateTime.Now.ToString() + hint;

			// UniqueId_LENGTHを超えた場合はblake-Bを再計算
			if( str_id.Length > UniqueIdLength ){
				// ASCII encoding turns any non-ASCII character from the date text or the hint into
				// '?' before hashing.
				byte[] in__ = Encoding.ASCII.GetBytes( str_id );
				var config = new Blake2BConfig { OutputSizeInBytes = UniqueIdLength };
				byte[] conv = Blake2B.ComputeHash( in__, config );
				str_id = string.Empty;
				foreach( byte data in conv ) {
					str_id += data.ToString("x2");
				}
			}
			return str_id;
		}
		/// <summary>
		/// Sets the response.
		/// </summary>
		/// <returns><c>true</c>, if response was set, <c>false</c> otherwise.</returns>
		/// <param name="proto">Proto.</param>
		public bool SetResponse( AuthStart proto )
		{
			// ダメならリトライ
			if( (long)( proto.response_.ResponseCode ) < 0 )return false;
			// Reached only for a non-negative code. The stored session and user are then used in
			// every later signature. On a negative code both stay as they were and false is
			// returned.
			SessionId = proto.response_.SessionId;
			UserId = proto.response_.UserId;
			return true;
		}

		public AuthLogin CreateAuthLogin()
		{
			AuthLogin authlogin = new AuthLogin();
			// A null AuthId gets NoAuthId without sending anything; an empty string is still sent.
			if(Singleton<LandeLor.Game.clSaveData>.Instance.AuthId == null ){
				authlogin.response_.ResponseCode = ResponseCode.NoAuthId;
				return authlogin;
			}

			// リクエストの作成
			authlogin.request_.AuthId = Singleton<clSaveData>.Instance.AuthId;
			authlogin.request_.AplicationVersion = Singleton<BelratorGlobal>.Instance.AppVer;
			authlogin.request_.DataVersion = Singleton<BelratorGlobal>.Instance.DataVer;
			authlogin.request_.Os = 1;

			string push_token = LanbeTix.Platform.GetGcmRegisterId();
			authlogin.request_.PushToken = push_token;
			authlogin.request_.DeviceName = LanbeTix.Platform.GetDeviceName();
			authlogin.request_.OsVersion = LanbeTix.Platform.GetOsVersion();

			// This is the same reset as for auth start, so login is signed as user 0 with an empty
			// session and count 1.
			RequestCount = 1;
			UserId = 0;
			SessionId = string.Empty;

			authlogin.Send();
			return authlogin;
		}

		/// <summary>
		/// Sets the response.
		/// </summary>
		/// <returns><c>true</c>, if response was set, <c>false</c> otherwise.</returns>
		/// <param name="proto">Proto.</param>
		public bool SetResponse( AuthLogin proto )
		{
			// ダメならリトライ
			if( (long)( proto.response_.ResponseCode ) < 0 )return false;

			SessionId = proto.response_.SessionId;
			UserId = proto.response_.UserId;

			return true;
		}

		private byte[] CreateRequestData( byte[] sigData, byte[] data )
		{
			// The header comes first and the body follows. For example, a 50-byte header and a
			// 100-byte body give 150 bytes.
			byte[] reqdata = new byte[ sigData.Length + data.Length ];
			sigData.CopyTo( reqdata, 0 );
			data.CopyTo( reqdata, sigData.Length );
			return reqdata;
		}
		/// <summary>
		/// Creates the signature data.
		/// </summary>
		/// <returns>The signature data.</returns>
		/// <param name="data">Data.</param>
		private byte[] CreateSignatureData( byte[] data )
		{
			// The header takes the form //belrator:user:session:count:hash followed by CRLF. For
			// example, user 7, session s1 and count 3 give //belrator:7:s1:3: then 32 hex
			// characters.
			long userID = UserId;
			string sessionID = SessionId;
			long requestCount = RequestCount;
			// UpperのIDがAuthStart等の非ヘッダ依存のもの。IDが0
			string signatureHeader = "//belrator:";
			signatureHeader += userID.ToString();
			signatureHeader += ":";
			signatureHeader += sessionID;
			signatureHeader += ":";
			signatureHeader += requestCount.ToString();
			signatureHeader += ":";
			signatureHeader += CreateHash( requestCount, data );
			signatureHeader += "\r\n";

			byte[] sigHeaderBytes = Encoding.ASCII.GetBytes( signatureHeader );
			return sigHeaderBytes;
		}

		private string CreateHash( long count, byte[] data )
		{
			// The decimal counter text is appended after the body before hashing. For example,
			// count 12 adds the two bytes '1' and '2'.
			byte[] dat = Encoding.ASCII.GetBytes( count.ToString() );
			byte[] catBuf = new byte[ data.Length + dat.Length ];
			data.CopyTo( catBuf, 0 );
			dat.CopyTo( catBuf, data.Length );

			var config = new Blake2BConfig { OutputSizeInBytes = HashLength };
			byte[] hashCode = Blake2B.ComputeHash( catBuf, config );
			string hashStr = string.Empty;
			for( int i = 0; i < hashCode.Length; i ++ ) {
				hashStr += hashCode[i].ToString("x2");
			}

			return hashStr;
		}

		/// <summary>
		/// Update maps each pattern to a popup: DISP uses OK with after_pop 0, APPVERUP uses OK
		/// with 2, MAINTENANCE uses Yes/No with 1, and FATAL uses OK with 1. THROUGH acts like
		/// success.
		/// </summary>
		enum ErrorProcPtn {
			DISP,		// 普通に表示して終わり
			APPVERUP,	// APPのアップデートを要求
			MAINTENANCE,	// メンテナンス表示
			FATAL,		// エラー表示画面へ飛ばす。
			THROUGH,	// 特に表示せず、処理させたい場合。
		}
		emState state_;
		emWindowState win_state_;
		/// <summary>
		/// Both windows are created lazily by PopWinInit and then reused, because the manager may
		/// not destroy them.
		/// </summary>
		clQGuiInAppPopWin01 PopWinBtn1_ = null;  // はいボタン1つのWindow
		clQGuiInAppPopWin02 PopWinBtn2_ = null;  // はい・いいえ
		string err_label_;
		/// <summary>
		/// For the OK popup, 0 continues, 1 goes to the error scene and anything else updates the
		/// app. For Yes/No, 1 turns Yes into the maintenance page.
		/// </summary>
		int after_pop_;
		Func<emNoticeResult> notice_update;
		bool yes_no_;

		/// <summary>
		/// The watch the current popup is about. The NOTICE branch marks, removes or resends this
		/// entry.
		/// </summary>
		WatchData check_watch_ = null;

		/// <summary>
		/// Initialize this instance.
		/// パブリックだけど、他から呼ばないで下さい。確実にバウンドするので。
		/// </summary>
		public void Initialize()
		{
			state_ = emState.ERR_WATCH;
			// OFF marks that no popup step is active until a notice sets INIT.
			win_state_ = emWindowState.OFF;
		}

		void OnApplicationQuit()
		{
		}

		bool PopWinInit( int no )
		{
			// Returns true only when the window was created in this call, which makes the caller
			// wait for IsReady. It returns false for an existing window or for any number other
			// than 0 or 1.
			bool is_chg = false;

			if( no == 0 && PopWinBtn1_ == null ){
				PopWinBtn1_ = new clQGuiInAppPopWin01( PostRenderManager.emGuiLayer.SYSTEM );
				PopWinBtn1_.ManagerCanDestroy = false;
				PopWinBtn1_.UseInAppResource = true;
				PopWinBtn1_.Load();
				PopWinBtn1_.SetOffsetPos( 270, 480 );
				is_chg = true;
			}
			else if( no == 1 && PopWinBtn2_ == null ){
				PopWinBtn2_ = new clQGuiInAppPopWin02( PostRenderManager.emGuiLayer.SYSTEM );
				PopWinBtn2_.ManagerCanDestroy = false;
				PopWinBtn2_.UseInAppResource = true;
				PopWinBtn2_.Load();
				PopWinBtn2_.SetOffsetPos( 270, 480 );
				is_chg = true;
			}
			return is_chg;
		}

		void Start()
		{
		}

		public bool NowConnecting() {
			// This also counts watches whose error popup is still open, since they are removed
			// only after the popup resolves.
			return WatchList.Count > 0;
		}
		void Update()
		{
			switch( state_ )
			{
				// まずは通常通信中のエラー監視
				case emState.ERR_WATCH:

					// This is reported with after_pop 1, so the OK button leads to the error
					// scene.
					if( request_data_type_miss != -1 ) {
						GameManager.Instance.LoadingInfo = false;
						DispErrNoticeOK( "NET_ERR_REQUEST_NULL", 1 );
						request_data_type_miss = -1;
					}
					// The loop walks backwards so that Remove inside it does not shift entries not
					// yet visited.
					for( int i = WatchList.Count - 1; i >= 0; i -- ) {
						check_watch_ = WatchList[i];
						var hn = WatchList[i].handler_;
						debug_resp_ = "SEND";
						{
							m_is_run = true;
							// 戻りを監視して、エラーを検証
							if( hn.IsDone() ) {
								string err_label = string.Empty;
								ErrorProcPtn ept = ErrorProcPtn.DISP;

								// 通信自体が失敗していた場合は、後処理を分けトータルで1つのエラー表示へ
								if( hn.HasError() ) {
									debug_resp_ = "WWW Failed";
									ept = ErrorProcPtn.FATAL;	// 殺してもいい。
									err_label = "NET_ERR_0001";
								}
								else {
									// The code comes from the command object, filled when its
									// response was unpacked.
									ResponseCode resp = check_watch_.proto_.GetResponseCode();
									debug_resp_ = ((long)resp).ToString();
									// リクエスト成功だけど、パースできていない場合の処理
									if( response_data_type_miss != -1 ) {
										ept = ErrorProcPtn.FATAL;
										if( response_data_type_miss == 0 ) {
											err_label = "NET_ERR_RESPONSE_NULL";
										}
										else {
											err_label = "NET_ERR_RESPONSE_DATA";
										}
										response_data_type_miss = -1;
									}
									// サーバ側の処理が正常終了
									else if( ( (long)resp ) >= 0L ) {
										// On a normal server result the handler is marked OK and
										// the watch is dropped.
										hn.hm_state_ = UrlRequestRawHandler.HM_State.OK;
										WatchList.Remove( check_watch_ );
										check_watch_ = null;
										m_is_run = false;
									}
									// サーバ側の処理がエラー
									else {
										// A negative code is classified by WatchErrorJudge, and
										// its popup label includes the number, e.g.
										// SV_RESP_CODE_-5.
										ept = WatchErrorJudge( resp );
										err_label = "SV_RESP_CODE_" + ( (long)resp ).ToString();
									}
								}
								// Null here means the success path already removed the watch, so
								// no popup is needed.
								if( check_watch_ != null ) {
									switch( ept ) {
										case ErrorProcPtn.DISP:
											GameManager.Instance.LoadingInfo = false;
											DispErrNoticeOK( err_label, 0 );
											break;
										case ErrorProcPtn.APPVERUP:
											GameManager.Instance.LoadingInfo = false;
											DispErrNoticeOK( err_label, 2 );
											break;
										case ErrorProcPtn.MAINTENANCE:
											GameManager.Instance.LoadingInfo = false;
											DispErrNoticeYN( err_label, 1 );
											break;
										case ErrorProcPtn.FATAL:
											GameManager.Instance.LoadingInfo = false;
											DispErrNoticeOK( err_label, 1 );
											break;
										case ErrorProcPtn.THROUGH:
											hn.hm_state_ = UrlRequestRawHandler.HM_State.OK;
											WatchList.Remove( check_watch_ );
											check_watch_ = null;
											m_is_run = false;
											break;
									}
								}
							}
						}
						// Polling stops after the first popup. The remaining watches are checked
						// again once the notice returns to ERR_WATCH.
						if( state_ != emState.ERR_WATCH ) break;
					}
					break;
				case emState.SUSPEND:
					break;
				case emState.NOTICE:
					if( notice_update != null ) {
						switch( notice_update() ) {
							case emNoticeResult.CONTINUE:
								// The handler is marked OK even though the server returned an
								// error, so the caller proceeds.
								check_watch_.handler_.hm_state_ = UrlRequestRawHandler.HM_State.OK;
								WatchList.Remove( check_watch_ );
								check_watch_ = null;
								state_ = emState.ERR_WATCH;
								break;
							case emNoticeResult.TOERRSCENE:
								ToErrScene( check_watch_.proto_ );
								check_watch_.handler_.hm_state_ = UrlRequestRawHandler.HM_State.FATAL;
								WatchList.Remove( check_watch_ );
								check_watch_ = null;
								state_ = emState.ERR_WATCH;
								break;
							case emNoticeResult.RETRY:
								// The watch is kept and resent, and ERR_WATCH then polls the same
								// handler again.
								ReRequest( check_watch_ );
								state_ = emState.ERR_WATCH;
								break;
							case emNoticeResult.APPUPDATE:
								string url = string.Empty;
								// The store URL comes from the message table, and the app quits
								// right after opening it.
								url = Singleton<MessageManager>.Instance.GetMessage( "InApp", "DownLoad_URL_AND"); 
								Application.OpenURL( url );
								//ゲーム強制終了
								Application.Quit();
								state_ = emState.ERR_WATCH;
								break;
							case emNoticeResult.MAINTENANCE_WEB:
								string url_maintenance = Singleton<MessageManager>.Instance.GetMessage( "InApp", "Maintenance_URL" );
								GameManager.Instance.CreateWebView( CallbackWebView );
								GameManager.Instance.OpenWebView( url_maintenance );
								state_ = emState.ERR_WATCH;
								break;
						}
					}
					// 基本想定外の流れ
					else {
						// NOTICE without a step function falls back to polling.
						state_ = emState.ERR_WATCH;
					}
					break;
			}
		}
		private void ToErrScene( NetBase proto ) {
			Singleton<BelratorGlobal>.Instance.ToErrScene( proto );

			state_ = emState.ERR_WATCH;
		}

		// OKボタンの表示
		private void DispErrNoticeOK( string label, int after_pop)
		{
			// Exclusive touch is pushed here and popped when the popup's close animation ends, so
			// the two always pair up.
			GameManager.Instance.QguiManager.PushTouchPriority( PostRenderManager.emGuiLayer.SYSTEM, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
			err_label_ = label;
			after_pop_ = after_pop;
			notice_update = DispErrNoticeOKUpdate;
			state_ = emState.NOTICE;
			win_state_ = emWindowState.INIT;
		}
		private emNoticeResult DispErrNoticeOKUpdate()
		{
			var res = emNoticeResult.WAIT;
			switch( win_state_ ) {
				case emWindowState.INIT:
					if( PopWinInit( 0 ) )
						win_state_ = emWindowState.INIT_WAIT;
					else
						win_state_ = emWindowState.SET;
					break;
				case emWindowState.INIT_WAIT:
					if( PopWinBtn1_.IsReady() ) {
						win_state_ = emWindowState.SET;
					}
					break;
				case emWindowState.SET:
					PopWinBtn1_.SetText( "Net_err", err_label_ );
					PopWinBtn1_.In();
					win_state_ = emWindowState.DISP;
					break;
				case emWindowState.DISP:
					// Any button index zero or higher counts as a press.
					if( PopWinBtn1_.GetTouchButton() >= 0 ) {
						PopWinBtn1_.Out();
						win_state_ = emWindowState.END_ANIM;
					}
					break;
				case emWindowState.END_ANIM:
					if( !PopWinBtn1_.IsAnim() ) {
						GameManager.Instance.QguiManager.PopTouchPriority();
						win_state_ = emWindowState.OFF;
						// This applies after_pop_, as listed at its field.
						if( after_pop_ == 0 ) {
							res = emNoticeResult.CONTINUE;
						}
						else if( after_pop_ == 1 ) {
							res = emNoticeResult.TOERRSCENE;
						}
						else {
							res = emNoticeResult.APPUPDATE;
						}
					}
					break;
			}
			return res;
		}

		// YesNoボタンの表示
		private void DispErrNoticeYN( string label, int after_pop )
		{
			GameManager.Instance.QguiManager.PushTouchPriority( PostRenderManager.emGuiLayer.SYSTEM, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
			err_label_ = label;
			after_pop_ = after_pop;
			notice_update = DispErrNoticeYNUpdate;
			state_ = emState.NOTICE;
			win_state_ = emWindowState.INIT;
			yes_no_ = false;
		}
		private emNoticeResult DispErrNoticeYNUpdate()
		{
			var res = emNoticeResult.WAIT;
			switch( win_state_ ) {
				case emWindowState.INIT:
					if( PopWinInit( 1 ) )
						win_state_ = emWindowState.INIT_WAIT;
					else
						win_state_ = emWindowState.SET;
					break;
				case emWindowState.INIT_WAIT:
					if( PopWinBtn2_.IsReady() ) {
						win_state_ = emWindowState.SET;
					}
					break;
				case emWindowState.SET:
					// With after_pop 1 the right button uses a different image, matching the
					// maintenance-page choice.
					if( after_pop_ == 1 ) {
						PopWinBtn2_.ChangeImageText( "pop_btn_btxt_l_00", "pop2_btn_btxt_r_01" );
					}
					else {
						PopWinBtn2_.ChangeImageText( "pop_btn_btxt_l_00", "pop_btn_btxt_r_00" );
					}
					PopWinBtn2_.SetText( "Net_err", err_label_ );
					PopWinBtn2_.In();
					win_state_ = emWindowState.DISP;
					break;
				case emWindowState.DISP:
					if( PopWinBtn2_.GetTouchButton() >= 0 ) {
						PopWinBtn2_.Out();
						// Button 0 counts as Yes; any other index counts as No, which always leads
						// to the error scene.
						if( PopWinBtn2_.GetTouchButton() == 0 ) yes_no_ = true;
						else yes_no_ = false;
						win_state_ = emWindowState.END_ANIM;
					}
					break;
				case emWindowState.END_ANIM:
					if( !PopWinBtn2_.IsAnim() ) {
						GameManager.Instance.QguiManager.PopTouchPriority();
						win_state_ = emWindowState.OFF;
						if( yes_no_ ) {
							if( after_pop_ == 1 ) {
								res = emNoticeResult.MAINTENANCE_WEB;
							}
							else {
								res = emNoticeResult.RETRY;
							}
						}
						else {
							res = emNoticeResult.TOERRSCENE;
						}
					}
					break;
			}
			return res;
		}

		private ErrorProcPtn WatchErrorJudge( ResponseCode code )
		{
			// Negative codes not listed below stay DISP: an OK popup after which processing
			// continues.
			var ret = ErrorProcPtn.DISP;
			switch( code ) {
				// 通信レベルでのエラー
				case ResponseCode.ERROR_APP_VERSION:
				case ResponseCode.ERROR_MST_VERSION:
					ret = ErrorProcPtn.APPVERUP;
					break;

				// AppServ接続自体が開始されていない
				case ResponseCode.ERROR_SERVER_MAINTENANCE:
					ret = ErrorProcPtn.MAINTENANCE;
					break;

				// ゲーム起動後、何らかのアプリサーバエラー
				case ResponseCode.ERROR_CLIENT_VERSION:
				// 認可系エラー
				case ResponseCode.ERROR_AUTH_ACCOUNT:
				case ResponseCode.ERROR_AUTH_LVL_FAILED:				// GoogleLicenseVerificationに失敗
				case ResponseCode.ERROR_AUTH_INVALID_LICENSE:				// LicenseKeyが不正/
				// Artや共通
				case ResponseCode.ERROR_DB_SQL_ERROR:
				case ResponseCode.ERROR_DB_CONNECT_ERROR:
				case ResponseCode.ERROR_REQUEST_ILLEGAL:
				case ResponseCode.ERROR_REQUEST_NOTFOUND:
				case ResponseCode.ERROR_SESSION_TIMEOUT:
				case ResponseCode.ERROR_SESSION_NOTFOUND:
				case ResponseCode.ERROR_SERVER_ERROR:
					ret = ErrorProcPtn.FATAL;
					break;

				// 処理続行系
				case ResponseCode.ERROR_NOT_FIRST_LOGIN:
					// ERROR_NOT_FIRST_LOGIN passes without any popup, just like a success.
					ret = ErrorProcPtn.THROUGH;
					break;

				default:
					break;
			}
			return ret;
		}

		private void CallbackWebView(string msg){
			Debug.Log( "callback : " + msg );
			// A message that does not start with EXIT destroys the web view and recreates it with
			// this same callback. A message starting with EXIT leaves it as it is.
			if( msg.IndexOf( "EXIT" ) != 0 ) {
				GameManager.Instance.DestroyWebView();
				GameManager.Instance.CreateWebView( CallbackWebView );
			}
			else {
				string[] words = msg.Split( new char[] { ',' } );
				if( words[ 0 ].IndexOf( "EXIT" ) != 0 ) {
					GameManager.Instance.DestroyWebView();
					GameManager.Instance.CreateWebView( CallbackWebView );
				}
			}
		}

		private byte[] AddLicense( byte[] data )
		{
			// The layout is base64 of LvlSigned, a tab (0x09), the signature, another tab, then
			// the body. For example, a signed value of "ab" gives "YWI=", an empty signature gives
			// "x", and a 256-byte body gives 263 bytes.
			byte[] signed_ = Encoding.UTF8.GetBytes( LvlSigned );
			signed_ = Encoding.UTF8.GetBytes( Convert.ToBase64String( signed_ ) );
			byte[] sigh_ = Encoding.UTF8.GetBytes( LvlSignature );
			// An empty signature becomes "x", so the field between the two tabs is never empty.
			if( string.IsNullOrEmpty(LvlSignature) ){
				sigh_ = Encoding.UTF8.GetBytes( "x" );
			}
			byte[] LvlData = new byte[signed_.Length + 1 + sigh_.Length + 1 + data.Length];

			int lngId = 0;
			signed_.CopyTo( LvlData, 0 );
			lngId = signed_.Length;
			LvlData[ lngId ] = 0x09;
			lngId += 1;
			sigh_.CopyTo( LvlData, lngId );
			lngId += sigh_.Length;
			LvlData[ lngId ] = 0x09;
			lngId += 1;
			data.CopyTo( LvlData, lngId );

			return LvlData;
		}

		/// <summary>
		/// Billingクラスが受け取れるかを調査します。
		/// </summary>
		/// <returns><c>true</c> サーバ応答が返されました。<c>false</c> 返されていません。</returns>
		/// <remarks>
		/// 加工の可能性のある Android 搭載デバイス向けアプリは、起動時に応答を検証した方が良いでしょう。
		/// </remarks>
		public bool Lvl(){
			// Every Lvl member passes straight to Platform. LvlSigned and LvlSignature are read by
			// AddLicense when building login and start requests.
			return Platform.Lvl();
		}
		/// <summary>
		/// Billing クラスの応答を送信し、それがサーバによって署名されているか検証します。
		/// </summary>
		/// <param name="nonce">暗号的に署名された応答。</param>
		/// <returns><c>true</c> サーバからの署名は有効です。<c>false</c> 無効です。</returns>
		/// <remarks>
		/// 加工の可能性のある Android 搭載デバイス向けアプリは、起動時に応答を検証した方が良いでしょう。
		/// nonce には、サーバに送信した値と実際にこの引数に渡す値の関連性を持たせ、リプレイ攻撃をマークするために利用されます。
		/// </remarks>
		public bool Lvl( int nonce ){
			return Platform.Lvl(nonce);
		}
		/// <summary>
		/// サーバ認証を行い、失敗した場合は再試行オプションが有効な場合に再試行エラーダイアログを表示します。
		/// </summary>
		/// <param name="autoRetry">ユーザに再試行選択を表示する場合<c>true</c>。<c>false</c> 変化なし。</param>
		/// <returns><c>true</c> サーバ応答が返されました。<c>false</c> 返されていません。</returns>
		/// <remarks>
		/// サーバ認証に失敗した場合は、Callback インターフェースの LvlError() メソッドで reason 引数に
		/// 応答確認エラー (ERROR_RESPONSE_NOT_RECEIVED) が渡されます。
		/// </remarks>
		public bool Lvl(bool autoRetry){
			return Platform.Lvl(autoRetry);
		}
		/// <summary>
		/// サーバ認証を行い、失敗した場合は再試行オプションが有効な場合に再試行エラーダイアログを表示します。
		/// </summary>
		/// <param name="nonce">暗号的に署名された応答。</param>
		/// <param name="autoRetry">ユーザに再試行選択を表示する場合<c>true</c>。<c>false</c> 変化なし。</param>
		/// <returns><c>true</c> サーバからの署名は有効です。<c>false</c> 無効です。</returns>
		/// <remarks>
		/// サーバ認証に失敗した場合は、Callback インターフェースの LvlError() メソッドで reason 引数に
		/// 応答確認エラー (ERROR_RESPONSE_NOT_RECEIVED) が渡されます。
		/// </remarks>
		public bool Lvl(int nonce, bool autoRetry){
			return Platform.Lvl(nonce,autoRetry);
		}
		/// <summary>
		/// Billing クラスから受け取った応答を標準単位に変換します。
		/// </summary>
		public int LvlReason{ get { return  Platform.LvlReason; } }
		/// <summary>
		/// サーバ応答が返されたかどうかを示します。
		/// </summary>
		public bool IsLvlReceived { get { return Platform.IsLvlReceived; } }
		/// <summary>
		/// Billing サービスと対話する際、何らかのエラーが発生したかどうかを示します。
		/// </summary>
		public bool IsLvlExcepted { get { return Platform.IsLvlExcepted; } }
		/// <summary>
		/// Google Playアカウントが登録されているかどうかを示します。
		/// </summary>
		public bool IsLvlNoAccounts { get { return Platform.IsLvlNoAccounts; } }
		/// <summary>
		/// サーバから受け取った署名付きデータ。
		/// </summary>
		public string LvlSigned { get { return Platform.LvlSigned; } }
		/// <summary>
		/// 送信したデータがサーバによって署名されています。
		/// </summary>
		public string LvlSignature { get { return Platform.LvlSignature; } }
	}
}
