/*
 * Implements the platform layer on Android by calling into the current Unity player activity
 * through Unity's JNI wrappers. Initialize must run first: it looks up the activity, caches the
 * version, OS and device strings, and starts a background registration if the Play services check
 * passes. Nearly every other member forwards to a Java method on that activity. When the activity
 * was not found, those members fall back to a fixed default of false, 0, an empty string or no
 * action. The language and country lookups share one private locale-splitting helper.
 */
using System;
using UnityEngine;

namespace LanbeTix
{
    public class PlatformAndroid : PlatformImpl
    {
        /// <summary>
        /// Handle to the Java UnityPlayer class, used here only to fetch its static
        /// currentActivity.
        /// </summary>
        private AndroidJavaClass mPlayer;

        /// <summary>
        /// The activity that every Java call goes through; when it is null, most members take their
        /// fallback branch.
        /// </summary>
        private AndroidJavaObject mActivity;

        /// <summary>
        /// These four strings are set once in Initialize and returned unchanged by the getters, so
        /// they do not refresh afterward.
        /// </summary>
        private string mApplicationVersion;

        private string mOsVersion;

        private string mDeviceName;

        /// <summary>
        /// With an activity this holds Unity's SystemInfo.deviceUniqueIdentifier, otherwise the
        /// text "unknown".
        /// </summary>
        private string mDeviceUniqueId;

		/// <summary>
		/// Read from AppEnvAlt in Initialize and reused whenever GetGcmRegisterId starts
		/// registration again.
		/// </summary>
		private string mSenderId;

        private string mApiKey;


        //---------------        
        public PlatformAndroid()
            : base("android")
        {
        }

        /// <summary>
        /// Must run before any other member, since the activity and the cached strings are set only
        /// here; Platform.Create calls it right after construction.
        /// </summary>
        public override void Initialize()
        {
            mPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mActivity = mPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mSenderId = AppEnvAlt.AndroidProjectNo;
            mApiKey = AppEnvAlt.AndroidApiKey;

            // These three calls use CallStatic, so the Java side must expose them as static
            // methods.
            if (null != mActivity)
            {
                mApplicationVersion = mActivity.CallStatic<string>("GetApplicationVersion");
                mOsVersion = mActivity.CallStatic<string>("GetOsVersion");
                mDeviceName = mActivity.CallStatic<string>("GetDeviceName");
                mDeviceUniqueId = SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                // Placeholders keep the getters from returning null when no activity exists.
                mApplicationVersion = "0.0";
                mOsVersion = "0.0";
                mDeviceName = "unknown";
                mDeviceUniqueId = "unknown";
            }


            // GCPSの確認
            try
            {
                // Registration is requested only when the check passes, and a JNI exception from
                // either call is swallowed so startup continues without registration.
                if (CheckPlayServices())
                {
                    // レジスタ要求
                    RegisterInBackground(mSenderId);
                }
            }
            catch (AndroidJavaException)
            {
            }
        }

        public override string GetApplicationVersion()
        {
            return mApplicationVersion;
        }

        public override string GetOsVersion()
        {
            return mOsVersion;
        }

        public override string GetDeviceName()
        {
            return mDeviceName;
        }

        /// <summary>
        /// Returns whatever id the Java side holds. When that is null and no registration is
        /// already running, it starts a new one with the cached sender id and still returns null
        /// for this call.
        /// </summary>
        public override string GetGcmRegisterId()
        {
            string result = mActivity.Call<string>("GetGcmRegisterId");

            if ((null == result) &&
                (!mActivity.Call<bool>("isRegisterInBackground")))
            {
                RegisterInBackground(mSenderId);
            }

            return result;
        }

        public override void ShowAlertDialog(string title, string body, string ok)
        {
            if (null != mActivity)
            {
                // The dialog is shown through a static Java method, unlike the indicator and
                // notification calls, which go to the activity instance.
                mActivity.CallStatic("ShowAlertDialog", title, body, ok);
            }
            else
            {
            }
        }

        public override void ShowIndicator()
        {
            if (null != mActivity)
            {
                mActivity.Call("ShowIndicator");
            }
            else
            {
            }
        }

        public override void HideIndicator()
        {
            if (null != mActivity)
            {
                mActivity.Call("HideIndicator");
            }
            else
            {
            }
        }

        public override void LocalNotify(string status, string main, string sub, int seconds)
        {
            if (null != mActivity)
            {
                // The seconds value is passed through unchanged; Platform's date-based wrapper
                // only reaches this with a positive count.
                mActivity.Call("LocalNotify", status, main, sub, seconds);
            }
            else
            {
            }
        }

        public override void ClearLocalNotification()
        {
            // アプリ起動時点でクリーンアップしているのでここでは何もしないです.
        }

        public override void RegisterInBackground(string senderId)
        {
            if (null != mActivity)
            {
                mActivity.Call("RegisterInBackground", senderId);
            }
            else
            {
            }
        }

        public override void UnregisterInBackground()
        {
            if (null != mActivity)
            {
                // Calls the Java method UnregisterInBackground with no arguments.
                mActivity.Call("UnregisterInBackground");
            }
            else
            {
            }
        }

        /// <summary>
        /// Returns false in three cases: there is no activity, the services dialog is already
        /// active, or the Java check reports false. The dialog flag is tested first so the Java
        /// check is skipped while that dialog is up.
        /// </summary>
        public override bool CheckPlayServices()
        {
            bool result = false;

            if (null != mActivity)
            {
                if (mActivity.Call<bool>("isGpdsDialogActive"))
                {
                    result = false;
                }
                else
                {
                    result = mActivity.Call<bool>("CheckPlayServices");
                }
            }
            else
            {
            }


            return result;
        }

        /// <summary>
        /// Reports the same isGpdsDialogActive flag that CheckPlayServices tests first.
        /// </summary>
        public override bool IsCheckPlayServicesActive
        {
            get
			{
				if (null != mActivity) {
					return mActivity.Call<bool> ("isGpdsDialogActive");
				}
				return false;
			}
        }


        /// <summary>
        /// Splits the activity's locale string at underscores and takes the first two parts as
        /// language and country. Without an activity it reports jp and JP, which the two lookups
        /// map to Japanese and Japan.
        /// </summary>
        private void GetLocale(out string lang, out string country)
        {
            if (null != mActivity)
            {
                string locale = mActivity.CallStatic<string>("GetLocale"); // ex: jp_JP en_US
                string[] loc = locale.Split('_');
                lang = loc[0];
                country = loc[1];
            }
            else
            {
                lang = "jp";
                country = "JP";
            }
        }

        /// <summary>
        /// Compares the country part exactly and case-sensitively against nine codes, and any other
        /// code, such as "CA", falls back to Japan. Each call asks the activity for the locale
        /// again rather than caching it.
        /// </summary>
        public override SystemConst.Country GetCountry()
        {
            string lang;
            string country;
            GetLocale(out lang, out country);

            if ("JP" == country)
            {
                return SystemConst.Country.Japan;
            }
            else if ("US" == country)
            {
                return SystemConst.Country.UnitedStates;
            }
            else if ("GB" == country)
            {
                return SystemConst.Country.UnitedKingdom;
            }
            else if ("FR" == country)
            {
                return SystemConst.Country.France;
            }
            else if ("IT" == country)
            {
                return SystemConst.Country.Italy;
            }
            else if ("DE" == country)
            {
                return SystemConst.Country.Germany;
            }
            else if ("KR" == country)
            {
                return SystemConst.Country.Korea;
            }
            else if ("CN" == country)
            {
                return SystemConst.Country.China;
            }
            else if ("TW" == country)
            {
                return SystemConst.Country.Taiwan;
            }

            return SystemConst.Country.Japan;  // Default
        }

        /// <summary>
        /// Maps the language part; for zh the country decides the result, so zh_CN gives
        /// Chinese_zh_Hans and any other country, such as TW, gives Chinese_zh_Hant. An unmatched
        /// language such as "es" returns Japanese.
        /// </summary>
        public override SystemConst.Language GetLanguage()
        {
            string lang;
            string country;
            GetLocale(out lang, out country);

            if ("jp" == lang)
            {
                return SystemConst.Language.Japanese;
            }
            else if ("en" == lang)
            {
                return SystemConst.Language.English;
            }
            else if ("fr" == lang)
            {
                return SystemConst.Language.French;
            }
            else if ("de" == lang)
            {
                return SystemConst.Language.German;
            }
            else if ("it" == lang)
            {
                return SystemConst.Language.Italian;
            }
            else if ("zh" == lang)
            {
                if ("CN" == country) { return SystemConst.Language.Chinese_zh_Hans; }
                else { return SystemConst.Language.Chinese_zh_Hant; }
            }
            else if ("ko" == lang)
            {
                return SystemConst.Language.Korean;
            }

            return SystemConst.Language.Japanese;  // Default
        }

        /// <summary>
        /// The Java call is wrapped in a runnable posted through runOnUiThread, so the clipboard is
        /// written on the Android UI thread, possibly after this method has returned.
        /// </summary>
        public override void SetTextToClipboard(string label, string text)
        {
            if (null != mActivity)
            {
                mActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                    {
                        mActivity.Call("SetTextToClipboard", label, text);
                    }));
            }
            else 
            {
            }
        }

        /// <summary>
        /// 端末毎に一意な識別子を取得
        /// </summary>
        /// <returns>The device unique identifier.</returns>
        public override string GetDeviceUniqueId()
        {
            return mDeviceUniqueId;
        }

        /// <summary>
        /// All four Lvl overloads call the Java method "lvl" with zero, one or two arguments. Unity
        /// picks the Java overload from the argument types, so the int and bool parameters must
        /// match a Java signature. Each overload returns false without an activity.
        /// </summary>
        public override bool Lvl()
        {
            if (null != mActivity)
            {
                return mActivity.Call<bool>("lvl");
            }
            return false;
        }

        public override bool Lvl(int nonce)
        {
            if (null != mActivity)
            {
                return mActivity.Call<bool>("lvl", nonce);
            }
            return false;
        }

        public override bool Lvl(bool autoRetry)
        {
            if (null != mActivity)
            {
                return mActivity.Call<bool>("lvl", autoRetry);
            }
            return false;
        }

        public override bool Lvl(int nonce, bool autoRetry)
        {
            if (null != mActivity)
            {
                return mActivity.Call<bool>("lvl", nonce, autoRetry);
            }
            return false;
        }

        public override void CloseLvl()
        {
            if (null != mActivity)
            {
                mActivity.Call("closeLvl");
            }
        }

        /// <summary>
        /// Without an activity the reason reads as 0 and the signature and signed data read as
        /// empty strings; Platform also turns a null or empty string into String.Empty.
        /// </summary>
        public override int LvlReason
        {
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<int>("getLvlResult");
                }
                return 0;
            }
        }

        public override string LvlSignature
        {
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<string>("getLvlSignature");
                }
                return String.Empty;
            }
        }

        public override string LvlSigned
        {
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<string>("getLvlSignedData");
                }
                return String.Empty;
            }
        }

        public override bool IsLvlReceived
        { 
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<bool>("isLvlReceived");
                }
                return false;
            }
        }

        public override bool IsLvlExcepted
        {
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<bool>("isLvlExcepted");
                }
                return false;
            }
        }

        public override bool IsLvlNoAccounts
        {
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<bool>("isLvlNoAccounts");
                }
                return false;
            }
        }

        /// <summary>
        /// The getter and setter call differently named Java methods, and the setter does nothing
        /// without an activity.
        /// </summary>
        public override bool IsLvlDebugLog
        {
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<bool>("isLvlDebugLogEnabled");
                }
                return false;
            }
            set
            {
                if (null != mActivity)
                {
                    mActivity.Call("SetLvlDebugLogEnabled", value);
                }
            }
        }

        /// <summary>
        /// The Blake setters only forward their value to the activity, and Blake() reads its result
        /// back from the Java side.
        /// </summary>
        public override string BlakeSalt
        {
            set
            {
                if (null != mActivity)
                {
                    mActivity.Call("setBlakeSalt", value);
                }
            }
        }

        public override int BlakeLength
        {
            set
            {
                if (null != mActivity)
                {
                    mActivity.Call("setBlakeLength", value);
                }
            }
        }

        public override string Blake()
        {
            if (null != mActivity)
            {
                return mActivity.Call<string>("blake");
            }
            return String.Empty;
        }


        /// <summary>
        /// Returns the string from getSignature, or an empty string without an activity.
        /// </summary>
        public override string Signature
        {
            get
            {
                if (null != mActivity)
                {
                    return mActivity.Call<string>("getSignature");
                }
                return String.Empty;
            }
        }
    }
}
