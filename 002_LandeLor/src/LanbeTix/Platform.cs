using System;
using UnityEngine;

namespace LanbeTix
{
    public abstract class PlatformImpl
    {
        //-------------------
        //  abstract
        //-------------------
        public abstract void Initialize();

        public abstract string GetApplicationVersion();

        public abstract string GetOsVersion();

        public abstract string GetDeviceName();

        public abstract void RegisterInBackground(string senderId);

        public abstract void UnregisterInBackground();

        public abstract bool CheckPlayServices();

        public abstract bool IsCheckPlayServicesActive { get; }

        public abstract string GetGcmRegisterId();

        public abstract void ShowAlertDialog(string title, string body, string ok);

        public abstract void ShowIndicator();

        public abstract void HideIndicator();

        public abstract void LocalNotify(string status, string main, string sub, int seconds);

        public abstract void ClearLocalNotification();

        public abstract SystemConst.Language GetLanguage();

        public abstract SystemConst.Country GetCountry();

        public abstract void SetTextToClipboard(string label, string text);

        public abstract string GetDeviceUniqueId();

        public abstract bool Lvl();

        public abstract bool Lvl(int nonce);

        public abstract bool Lvl(bool autoRetry);

        public abstract bool Lvl(int nonce, bool autoRetry);

        public abstract void CloseLvl();

        public abstract int LvlReason { get; }

        public abstract string LvlSignature { get; }

        public abstract string LvlSigned { get; }

        public abstract bool IsLvlReceived { get; }

        public abstract bool IsLvlExcepted { get; }

        public abstract bool IsLvlNoAccounts { get; }

        public abstract bool IsLvlDebugLog { get; set; }

        public abstract string BlakeSalt { set; }

        public abstract int BlakeLength { set; }

        public abstract string Blake();

        public abstract string Signature { get; }

        //-------------------
        //  common
        //-------------------
        protected PlatformImpl(string name_)
        {
            name = name_;
        }

        public string name { get; protected set; }
    }


    //========================================================================================


    /// プラットフォーム共通処理的なものまとめ？
    public class Platform
    {
        private static PlatformImpl mImpl;

        public static string name
        {
            get { return mImpl.name; }
        }

        public static void Create()
        {
#if UNITY_EDITOR
            mImpl = new PlatformWebPlayer();
#else
            mImpl = new PlatformAndroid();
#endif
            mImpl.Initialize();

            ClearLocalNotification();
        }

        public static string GetApplicationVersion()
        {
            return mImpl.GetApplicationVersion();
        }

        public static string GetOsVersion()
        {
            return mImpl.GetOsVersion();
        }

        public static string GetDeviceName()
        {
            return mImpl.GetDeviceName();
        }

        public static void RegisterInBackground(string senderId)
        {
            mImpl.RegisterInBackground(senderId);
        }

        public static void UnregisterInBackground()
        {
            mImpl.UnregisterInBackground();
        }

        public static bool CheckPlayServices()
        {
            return mImpl.CheckPlayServices();
        }

        public static bool IsCheckPlayServicesActive
        {
            get { return mImpl.IsCheckPlayServicesActive; }
        }

        public static string GetGcmRegisterId()
        {
            return mImpl.GetGcmRegisterId();
        }

        public static void ShowAlertDialog(string title, string body, string ok)
        {
            mImpl.ShowAlertDialog(title, body, ok);
        }

        public static void ShowIndicator()
        {
            mImpl.ShowIndicator();
        }

        public static void HideIndicator()
        {
            mImpl.HideIndicator();
        }

        /**
        * ローカル通知を設定する
        * ・指定した時間を過ぎたら通知を出す（バックグラウンドでないと出ないので注意）
        * ・通知の開始はアプリ起動とぴったり同時にはできない
        * ・最低１秒
        */
        public static void LocalNotify(string status, string main, string sub, int seconds)
        {
            mImpl.LocalNotify(status, main, sub, seconds);
        }

        /**
         * ローカル通知を設定する
         * ・指定した時間を過ぎたら通知を出す（バックグラウンドでないと出ないので注意）
         * ・通知の開始はアプリ起動とぴったり同時にはできない
         * ・最低１秒
         */
        public static void LocalNotifyByDate(string status, string main, string sub, long unixTime)
        {
			long curUnixTime = Utility.GetCurrentUnixTime ();
			int seconds = (int)(unixTime - curUnixTime);
			if(seconds <= 0){
				return;
			}
            mImpl.LocalNotify(status, main, sub, seconds);
        }

        public static void ClearLocalNotification()
        {
            mImpl.ClearLocalNotification();
        }

        public static SystemConst.Language GetLanguage()
        {
            return mImpl.GetLanguage();
        }

        public static SystemConst.Country GetCountry()
        {
            return mImpl.GetCountry();
        }

        public static void SetTextToClipboard(string label, string text)
        {
            mImpl.SetTextToClipboard(label, text);
        }

        /// <summary>
        /// 端末毎に一意な識別子を取得
        /// </summary>
        /// <returns>The device unique identifier.</returns>
        public static string GetDeviceUniqueId()
        {
            return mImpl.GetDeviceUniqueId();
        }


        public static bool Lvl()
        {
            return mImpl.Lvl();
        }

        public static bool Lvl(int nonce)
        {
            return mImpl.Lvl(nonce);
        }

        public static bool Lvl(bool autoRetry)
        {
            return mImpl.Lvl(autoRetry);
        }

        public static bool Lvl(int nonce, bool autoRetry)
        {
            return mImpl.Lvl(nonce, autoRetry);
        }

        public static void CloseLvl()
        {
            mImpl.CloseLvl();
        }

        public static int LvlReason
        {
            get { return mImpl.LvlReason; }
        }

        public static string LvlSigned
        {
            get { return String.IsNullOrEmpty(mImpl.LvlSigned) ? String.Empty : mImpl.LvlSigned; }
        }

        public static string LvlSignature
        {
            get { return String.IsNullOrEmpty(mImpl.LvlSignature) ? String.Empty : mImpl.LvlSignature; }
        }

        public static bool IsLvlReceived
        {
            get { return mImpl.IsLvlReceived; }
        }

        public static bool IsLvlExcepted
        {
            get { return mImpl.IsLvlExcepted; }
        }

        public static bool IsLvlNoAccounts
        {
            get { return mImpl.IsLvlNoAccounts; }
        }

        public static bool IsLvlDebugLog
        {
            get { return mImpl.IsLvlDebugLog; }
            set { mImpl.IsLvlDebugLog = value; }
        }

        public static string BlakeSalt
        {
            set { mImpl.BlakeSalt = value; }
        }

        public static int BlakeLength
        {
            set { mImpl.BlakeLength = value; }
        }

        public static String Blake()
        {
            return mImpl.Blake();
        }

        public static string Signature
        {
            get { return mImpl.Signature; }
        }
    }
}
