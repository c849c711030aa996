using System.Collections.Generic;
using UnityEngine;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// The message banks downloaded after login: the bundle Dl_Msg_(setting language).xab holds a
	/// text asset msg_(bank) for each bank (as Resources/Message/(language)/msg_(bank) holds the
	/// built-in ones), registered with the MessageManager when it is in.
	/// </summary>
	public class DlMessageManager : Singleton<DlMessageManager>
	{
		private const string BANK_PREFIX = "msg_";

		private AssetBundleRequests m_requests = new AssetBundleRequests(4);

		/// <summary>Starts loading the banks of the setting language.</summary>
		public void LoadMessageData()
		{
			string bundle = "Dl_Msg_" + Singleton<BelratorGlobal>.Instance.SettingLanguage + ".xab";
			m_requests.Request(bundle, RegisterBanks, true);
		}

		/// <summary>Moves the download on; true while it is not done.</summary>
		public bool IsLoadingAssetBundleData()
		{
			return m_requests.IsTrying();
		}

		private void RegisterBanks(AssetBundleRequest rq)
		{
			if (rq.HasError())
			{
				return;
			}
			for (int i = 0; i < rq.Response.Objects.Count; i++)
			{
				TextAsset bank = rq.Response.Objects[i] as TextAsset;
				if (bank != null && bank.name.StartsWith(BANK_PREFIX))
				{
					Singleton<MessageManager>.Instance.RegisterBank(bank.name.Substring(BANK_PREFIX.Length), bank.bytes);
				}
			}
		}
	}
}
