using System.Collections;
using LanbeTix;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// The 48-hour sale pop-up, opened over the map when the map's reply asks for it
	/// (QuestMap.SalePopupType: SALE_START when the sale begins, which Auth48Sale starts, any other
	/// nonzero value while it runs). Auth48PopupShow gives the time left and whether the gem shop
	/// and the summons are on sale: the main menu's shop and summon buttons wear the sale tag while
	/// theirs is, and the pop-up's left button (the shop) and right button (the summons) are locked
	/// while theirs is not. A button opens that scene; back closes the pop-up.
	/// </summary>
	public class SalePopupScene : LocalSceneBase
	{
		public const long SALE_START = 1;

		private const string BANK = "T_Shop";

		// The pop-up's results (clQGuiPopTypeSale).
		private const int BTN_SHOP = 0;
		private const int BTN_SUMMON = 1;

		private clQGuiPopWinSale m_pop;
		private IEnumerator m_async_func;

		public SalePopupScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			m_async_func = AsyncMain();
		}

		public override void DoUpdate()
		{
			if (SceneState == STATE.eState_Awake)
			{
				DoAwake();
				SceneState = STATE.eState_Update;
			}
			if (m_async_func != null && !m_async_func.MoveNext())
			{
				m_async_func = null;
			}
		}

		public override void Release()
		{
			if (m_pop != null && m_pop.IsOn())
			{
				m_pop.Out();
			}
		}

		private IEnumerator AsyncMain()
		{
			SetPermitBtnTouch(false);
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			IEnumerator run;
			if (((MapScene)Parent.Owner).MapInfo.SalePopupType == SALE_START)
			{
				Auth48Sale start = new Auth48Sale();
				run = start.Run();
				while (run.MoveNext())
				{
					yield return null;
				}
				if (start.GetResponseCode() < 0)
				{
					Leave();
					yield break;
				}
			}
			Auth48PopupShow show = new Auth48PopupShow();
			run = show.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			if (show.GetResponseCode() < 0)
			{
				Leave();
				yield break;
			}
			Auth48PopupShow.Response sale = show.response_;
			global.Is48hSale = sale.LeftSeconds > 0;
			bool shop = global.Is48hSale && sale.IsEnableShop != 0;
			bool summon = global.Is48hSale && sale.IsEnableSummon != 0;
			global.MainMenu.SetShopSaleEnabled(shop);
			global.MainMenu.SetSummonSaleEnabled(summon);
			if (!global.Is48hSale)
			{
				Leave();
				yield break;
			}
			m_pop = global.SalePopup;
			while (!m_pop.IsReady())
			{
				yield return null;
			}
			m_pop.SetSaleText(GetMessage(BANK, "shop_sale48_time", sale.LeftSeconds / 3600, sale.LeftSeconds % 3600 / 60));
			foreach (int button in new int[] { BTN_SHOP, BTN_SUMMON })
			{
				if (button == BTN_SHOP ? shop : summon)
				{
					m_pop.UnlockButton(button);
				}
				else
				{
					m_pop.LockButton(button);
				}
			}
			m_pop.ClearTouchButton();
			m_pop.In();
			SetPermitBtnTouch(true);
			int touched;
			while ((touched = m_pop.GetTouchButton()) < 0)
			{
				yield return null;
			}
			SetPermitBtnTouch(false);
			m_pop.Out();
			while (m_pop.IsAnim())
			{
				yield return null;
			}
			if (touched == BTN_SHOP)
			{
				Parent.Owner.NextScene("ShopScene");
			}
			else if (touched == BTN_SUMMON)
			{
				Parent.Owner.NextScene("SummonScene");
			}
			else
			{
				Leave();
			}
		}
	}
}
