/*
 * Stands in for the platform layer in the Unity editor, where Platform.Create picks it instead of
 * the Android implementation. No native code is called: the version strings are fixed, language
 * and country are Japanese and Japan, and notifications, dialogs, clipboard and registration do
 * nothing. The Lvl members report a received check with reason 0 and fixed placeholder signature
 * text, so callers see a successful result without a device.
 */
using System;
using UnityEngine;

namespace LanbeTix
{
    public class PlatformWebPlayer : PlatformImpl
    {
        //---------------
        public PlatformWebPlayer()
            : base("webplayer")
        {
        }

        /// <summary>
        /// Empty, since this class keeps no state to set up.
        /// </summary>
        public override void Initialize()
        {
        }

        public override string GetApplicationVersion()
        {
            return "99.99.99";
        }

        public override string GetOsVersion()
        {
            return "99.99.99";
        }

        public override string GetDeviceName()
        {
            return "UnityEditor";
        }

        public override void RegisterInBackground(string senderId)
        {
        }

        public override void UnregisterInBackground()
        {
        }

        /// <summary>
        /// Reports Play services as unavailable, so no registration is started in the editor.
        /// </summary>
        public override bool CheckPlayServices()
        {
            return false;
        }

        public override bool IsCheckPlayServicesActive
        {
            get { return false; }
        }

        public override string GetGcmRegisterId()
        {
            return string.Empty;
        }

        public override void ShowAlertDialog(string title, string body, string ok)
        {
        }

        public override void ShowIndicator()
        {			
        }

        public override void HideIndicator()
        {			
        }

        public override void LocalNotify(string status, string main, string sub, int seconds)
        {
        }

        public override void ClearLocalNotification()
        {
        }

        public override SystemConst.Language GetLanguage()
        {
            return SystemConst.Language.Japanese;
        }

        public override SystemConst.Country GetCountry()
        {
            return SystemConst.Country.Japan;
        }

        public override void SetTextToClipboard(string label, string text)
        {
        }

        /// <summary>
        /// 端末毎に一意な識別子を取得
        /// </summary>
        /// <returns>The device unique identifier.</returns>
        public override string GetDeviceUniqueId()
        {
            // Unlike the other fixed values, this reads Unity's real device identifier.
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// Every Lvl overload returns true whatever its arguments, whereas the Android version
        /// returns false when it has no activity.
        /// </summary>
        public override bool Lvl()
        {
            return true;
        }

        public override bool Lvl(int nonce)
        {
            return true;
        }

        public override bool Lvl(bool autoRetry)
        {
            return true;
        }

        public override bool Lvl(int nonce, bool autoRetry)
        {
            return true;
        }

        public override void CloseLvl()
        {
        }

        public override int LvlReason
        {
            get
            {
                return 0;
            }
        }

        public override string LvlSignature
        {
            get
            {
                return "dummy signature";
            }
        }

        public override string LvlSigned
        {
            get
            {
                return "dummy signed response data";
            }
        }

        public override bool IsLvlReceived
        {
            get
            {
                return true;
            }
        }

        public override bool IsLvlExcepted
        {
            get
            {
                return false;
            }
        }

        public override bool IsLvlNoAccounts
        {
            get
            {
                return false;
            }
        }

        public override bool IsLvlDebugLog
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public override string BlakeSalt
        {
            set
            {
            }
        }

        public override int BlakeLength
        {
            set
            {
            }
        }

        /// <summary>
        /// The empty results for Blake and Signature match the Android fallback when no activity
        /// exists.
        /// </summary>
        public override String Blake()
        {
            return string.Empty;
        }

        public override string Signature
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
