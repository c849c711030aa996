/*
 * Saves and loads the auth id, invite code and first-boot flag through Unity PlayerPrefs. The auth
 * id is stored under the key UniqueId. Import falls back to empty strings and 0.
 */
using System;
using System.Security.Cryptography;
using MiniMessagePack;
using LandeLor.Game;
using LandeLor.Net;

namespace LandeLor.Net
{
	public class Preference{

		public string AuthId;        //System.String
		public string InviteCode;    //System.String
		public int	EndFirstBoot; // 初回起動時に一回だけ値をたてる

		public Preference(){}

		public void Export()
		{
			UnityEngine.PlayerPrefs.SetString( "UniqueId", AuthId );
			UnityEngine.PlayerPrefs.SetString( "InviteCode", InviteCode );
			UnityEngine.PlayerPrefs.SetInt( "EndFirstBoot", EndFirstBoot );
			// Save writes the three values to disk now instead of waiting for the app to exit.
			UnityEngine.PlayerPrefs.Save();
		}

		public void Import()
		{
			AuthId = UnityEngine.PlayerPrefs.GetString( "UniqueId", string.Empty );
			InviteCode = UnityEngine.PlayerPrefs.GetString( "InviteCode", string.Empty );
			EndFirstBoot = UnityEngine.PlayerPrefs.GetInt( "EndFirstBoot", 0 );
		}

		public bool	IsFirstBoot()
		{
			// This stays true until EndFirstBoot is set nonzero and exported.
			return ( EndFirstBoot == 0 );
		}

		public void DeleteAll()
		{
			// The keys are overwritten with empty values rather than deleted, and the fields in
			// memory are left as they were.
			UnityEngine.PlayerPrefs.SetString( "UniqueId", string.Empty );
			UnityEngine.PlayerPrefs.SetString( "InviteCode", string.Empty );
			UnityEngine.PlayerPrefs.SetInt( "EndFirstBoot", 0 );
			UnityEngine.PlayerPrefs.Save();
		}
	};
}
