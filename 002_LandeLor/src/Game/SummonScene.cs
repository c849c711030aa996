using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Core;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// The summon (gacha) scene, from main menu button 2: a pending result of an earlier summon is
	/// shown again first (GachaRedisplay), then the list of summons (GachaList) as banners; a
	/// banner opens that summon's top (GachaDetail) with its draw buttons. A draw is refused while
	/// the player holds less than its price; otherwise GachaPlay runs, each monster comes with its
	/// rarity reveal and its detail. A summon that offers a re-draw asks whether to keep the
	/// monster (GachaFix) or draw again (GachaReplay). The caption's back button, or the back key,
	/// goes back from the top to the list and from the list to the map.
	/// </summary>
	public class SummonScene : GameSceneBase
	{
		private const string BANK = "T_Summon";

		/// <summary>The button type of a summon whose result may be drawn again before it is kept.</summary>
		private const string BTN_RELOT = "RELOT";

		private clQGuiMenuCaption m_caption;
		private clQGuiSummonMenu m_menu;
		private clQGuiSummonMain m_top;
		private clQGuiSummonEffect m_effect;
		private clQGuiSummonDetail m_detail;

		private List<GachaInfo> m_gachas = new List<GachaInfo>();
		private GachaDetail.Response m_gacha;
		private IEnumerator m_proc;

		// The banner or draw button released last, -1 while none is; the caption's back sets m_back.
		private int m_tapped = -1;
		private bool m_back;

		protected override void DoAwake()
		{
			InitializeLua("Lua/Summon/Summon.lua");
		}

		protected override void DoStart()
		{
			base.DoStart();
			InitializeCommonGui();
			// The main menu's buttons call this scene, and take touches again.
			if (!Singleton<BelratorGlobal>.Instance.CreateMainMenu())
			{
				Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(true);
			}
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new BackDelegate(this));
			m_caption.Load();
			m_menu = new clQGuiSummonMenu();
			m_menu.SetDelegate(new TapDelegate(this));
			m_menu.Load();
			GetGameManager().LoadingInfo = true;
		}

		public override bool IsReady()
		{
			return base.IsReady() && m_caption.IsReady() && m_menu.IsReady();
		}

		protected override bool DoUpdateEnter()
		{
			if (!IsReady())
			{
				return false;
			}
			m_caption.ChangeText(BANK, "summon_biglbl");
			m_caption.In();
			m_menu.Initialize();
			m_proc = AsyncMain();
			return base.DoUpdateEnter();
		}

		protected override void DoUpdateMain()
		{
			if (m_proc != null && !m_proc.MoveNext())
			{
				m_proc = null;
			}
			UpdateLua(Time.deltaTime);
			if (Singleton<InputManager>.Instance.EdgeBackButton && !SingletonMonoBehaviour<NetGameSession>.Instance.IsRun && permitBtnTouch && BackKeyPopupProc())
			{
				m_back = true;
			}
		}

		protected override bool DoUpdateLeave()
		{
			DeleteTop();
			m_menu.Delete();
			m_caption.Delete();
			return base.DoUpdateLeave();
		}

		protected override void DoOnGUI()
		{
			GameManager.Instance.QguiManager.OnGUI();
		}

		private void DeleteTop()
		{
			if (m_top != null)
			{
				m_top.Delete();
				m_top = null;
			}
		}

		private IEnumerator AsyncMain()
		{
			if (GetGlobal().GachaPending)
			{
				IEnumerator redisplay = AsyncRedisplay();
				while (redisplay.MoveNext())
				{
					yield return null;
				}
			}
			GachaList list = new GachaList();
			IEnumerator run = list.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			GetGameManager().LoadingInfo = false;
			if (list.GetResponseCode() < 0)
			{
				yield break;
			}
			list.response_.SortDispOrder();
			m_gachas = list.response_.GachaInfoList;
			IEnumerator built = AsyncBuildList();
			while (built.MoveNext())
			{
				yield return null;
			}
			permitBtnTouch = true;
			// A summon banner (the map's, or My Menu's GACHA: BunnerData type 2) opens that summon's top.
			BelratorGlobal.BunnerAccessData banner = GetGlobal().BunnerData;
			int opened = -1;
			if (banner._type == 2)
			{
				opened = m_gachas.FindIndex(g => g.Id == banner._id);
				banner._type = 0;
			}
			while (true)
			{
				// The list: a banner opens its summon's top; back leaves for the map.
				m_tapped = opened;
				opened = -1;
				m_back = false;
				while (m_tapped < 0 && !m_back)
				{
					yield return null;
				}
				if (m_back)
				{
					NextScene("MapScene");
					yield break;
				}
				IEnumerator top = AsyncTop(m_gachas[m_tapped]);
				while (top.MoveNext())
				{
					yield return null;
				}
				m_menu.In();
			}
		}

		// A banner for each summon, its size after its background type.
		private IEnumerator AsyncBuildList()
		{
			List<clQGuiSummonMenuButton> buttons = new List<clQGuiSummonMenuButton>();
			foreach (GachaInfo info in m_gachas)
			{
				clQGuiSummonMenuButton button;
				if (info.BgType >= 3)
				{
					button = new clQGuiSummonMenuButton_L();
				}
				else if (info.BgType == 2)
				{
					button = new clQGuiSummonMenuButton_M();
				}
				else
				{
					button = new clQGuiSummonMenuButton_S();
				}
				button.Load();
				buttons.Add(button);
			}
			for (int i = 0; i < buttons.Count; i++)
			{
				while (!buttons[i].IsReady() || !buttons[i].CommonLoadedEnd())
				{
					yield return null;
				}
				GachaInfo info = m_gachas[i];
				buttons[i].SetNameTexture((int)info.TextureId);
				buttons[i].SetDailyFree(info.Free != 0);
				buttons[i].SetTimeLimitDraw(false);
				buttons[i].SetNum(0);
				// A summon whose end is shown carries its sale tag and end (large banners only).
				if (info.EndTimeDisp != 0)
				{
					buttons[i].SetSaleTime(SaleTime(info.EndTime));
				}
				else
				{
					buttons[i].RemoveViewSale();
				}
				m_menu.AddList(buttons[i]);
			}
			// The banners come in with the list once they hang in it.
			yield return null;
			m_menu.In();
			foreach (clQGuiSummonMenuButton button in buttons)
			{
				button.In();
			}
		}

		// A summon's top: its draw buttons, until back.
		private IEnumerator AsyncTop(GachaInfo info)
		{
			permitBtnTouch = false;
			GachaDetail detail = new GachaDetail();
			detail.request_.GachaId = info.Id;
			IEnumerator run = detail.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			if (detail.GetResponseCode() < 0)
			{
				permitBtnTouch = true;
				yield break;
			}
			m_gacha = detail.response_;
			bool two = m_gacha.BtnTypeList.Count > 1;
			m_top = two ? (clQGuiSummonMain)new clQGuiSummonMain_00() : new clQGuiSummonMain_01();
			m_top.SetDelegate(new TapDelegate(this));
			m_top.Load();
			m_top.LoadCommonUvList(Mathf.Clamp((int)m_gacha.BgType - 1, 0, 2));
			List<clQGuiSummonButton> buttons = new List<clQGuiSummonButton>();
			for (int i = 0; i < m_gacha.BtnTypeList.Count && i < 2; i++)
			{
				clQGuiSummonButton button = !two ? new clQGuiSummonSingleButton() : (i == 0 ? (clQGuiSummonButton)new clQGuiSummonDoubleButton_A() : new clQGuiSummonDoubleButton_B());
				m_top.AddButton(i, button);
				buttons.Add(button);
			}
			while (!m_top.IsReady())
			{
				yield return null;
			}
			for (int i = 0; i < buttons.Count; i++)
			{
				buttons[i].SetButtonPalam(m_gacha.Type, Price(i), IsFree(i), false);
			}
			m_top.SetComment(m_gacha.Comment);
			// The banner rotator: each picture of the summon's banner bundle is a page.
			m_top.SetBunner((int)m_gacha.TextureId);
			if (m_gacha.EndTimeDisp != 0)
			{
				m_top.SetSaleTime(SaleTime(m_gacha.EndTimeStamp));
			}
			else
			{
				m_top.RemoveSaleTime();
			}
			m_menu.Out();
			m_top.In();
			while (m_menu.CheckAnimation())
			{
				yield return null;
			}
			m_menu.Off();
			permitBtnTouch = true;
			while (true)
			{
				m_top.SetPossessionNum(m_gacha.Type, Held(), 0);
				m_tapped = -1;
				m_back = false;
				while (m_tapped < 0 && !m_back)
				{
					yield return null;
				}
				if (m_back)
				{
					break;
				}
				IEnumerator play = AsyncPlay(m_tapped);
				while (play.MoveNext())
				{
					yield return null;
				}
			}
			m_top.Out();
			while (m_top.CheckAnimation())
			{
				yield return null;
			}
			DeleteTop();
		}

		// The end of a summon's sale, as its day on the device's clock.
		private string SaleTime(long endTime)
		{
			return Singleton<TextReplace>.Instance.Str(GetMessage(BANK, "summon_saletime"), Utility.GetDayStringFromUNIXTime(endTime));
		}

		private bool IsFree(int button)
		{
			return m_gacha.Free != 0 && button == 0;
		}

		private long Price(int button)
		{
			return button < m_gacha.CostList.Count ? m_gacha.CostList[button] : 0;
		}

		// What the player holds of the summon's price currency.
		private int Held()
		{
			clPlayerInfo player = GetGlobal().PlayerInfo;
			return m_gacha.Type == "FRIEND" ? player.FriendPoints : player.Jems;
		}

		// A draw of that button: refused while the price is more than the player holds.
		private IEnumerator AsyncPlay(int button)
		{
			permitBtnTouch = false;
			long price = IsFree(button) ? 0 : Price(button);
			if (price > Held())
			{
				IEnumerator notice = AsyncPopup(GetPopupWindow1(), GetMessage(BANK, m_gacha.Type == "FRIEND" ? "summon_short_friend" : "summon_short_gem"));
				while (notice.MoveNext())
				{
					yield return null;
				}
				permitBtnTouch = true;
				yield break;
			}
			GachaPlay play = new GachaPlay();
			play.request_.Id = m_gacha.Id;
			play.request_.Free = IsFree(button) ? 1 : 0;
			play.request_.BtnNo = button;
			play.request_.FriendTimes = m_gacha.FriendPtTimes;
			IEnumerator run = play.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			if (play.GetResponseCode() < 0)
			{
				permitBtnTouch = true;
				yield break;
			}
			if (IsFree(button))
			{
				m_gacha.Free = 0;
			}
			List<GachaPlay.Response.GachaResult> results = play.response_.ResultList;
			while (results != null)
			{
				foreach (GachaPlay.Response.GachaResult result in results)
				{
					IEnumerator show = AsyncShow((int)result.MonsterId, (int)result.MonsterLevel);
					while (show.MoveNext())
					{
						yield return null;
					}
				}
				results = null;
				if (m_gacha.BtnTypeList.Contains(BTN_RELOT) && play.response_.ResultList.Count > 0)
				{
					// Keep the monster, or draw again.
					IEnumerator ask = AsyncPopup(GetPopupWindow2(), GetMessage(BANK, "summon_relot_confirm"));
					while (ask.MoveNext())
					{
						yield return null;
					}
					if (m_answer)
					{
						GachaFix fix = new GachaFix();
						fix.request_.Id = m_gacha.Id;
						fix.request_.UniqueId = play.response_.ResultList[0].UniqueId;
						run = fix.Run();
					}
					else
					{
						GachaReplay replay = new GachaReplay();
						replay.request_.Id = m_gacha.Id;
						replay.request_.BtnNo = button;
						replay.request_.FriendTimes = m_gacha.FriendPtTimes;
						run = replay.Run();
						while (run.MoveNext())
						{
							yield return null;
						}
						if (replay.GetResponseCode() >= 0)
						{
							play.response_.ResultList.Clear();
							foreach (GachaReplay.Response.GachaResult r in replay.response_.ResultList)
							{
								play.response_.ResultList.Add(new GachaPlay.Response.GachaResult(r.UniqueId, r.MonsterId, r.MonsterLevel));
							}
							results = play.response_.ResultList;
						}
					}
					while (run.MoveNext())
					{
						yield return null;
					}
				}
			}
			permitBtnTouch = true;
		}

		// The results a login said were left pending, shown again.
		private IEnumerator AsyncRedisplay()
		{
			GachaRedisplay redisplay = new GachaRedisplay();
			IEnumerator run = redisplay.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			if (redisplay.GetResponseCode() < 0)
			{
				yield break;
			}
			GetGlobal().GachaPending = false;
			// The loading display holds the touch.
			GetGameManager().LoadingInfo = false;
			foreach (List<GachaRedisplay.Response.GachaResult> group in redisplay.response_.ResultList)
			{
				foreach (GachaRedisplay.Response.GachaResult result in group)
				{
					IEnumerator show = AsyncShow((int)result.MonsterId, (int)result.MonsterLevel);
					while (show.MoveNext())
					{
						yield return null;
					}
				}
			}
		}

		// One monster: its rarity reveal (a tap skips to the blink), then its detail until its skip
		// button is pressed.
		private IEnumerator AsyncShow(int monsterId, int level)
		{
			ExcelDataStructure.stMonsterList monster = GetGlobal().MonsterTable[monsterId % 10000];
			m_effect = new clQGuiSummonEffect(Mathf.Clamp(monster.m_rarity, 1, 5));
			m_effect.Load();
			while (!m_effect.IsReady())
			{
				yield return null;
			}
			m_effect.In();
			bool skipped = false;
			while (!m_effect.IsEndAnime())
			{
				TouchInfo touch = InputManager.Instance.GetTouchInfo(0);
				if (!skipped && touch != null && touch.IsEnded)
				{
					skipped = true;
					m_effect.AnimSkip();
				}
				yield return null;
			}
			m_effect.Hide();
			m_detail = new clQGuiSummonDetail();
			m_detail.Load();
			while (!m_detail.IsReady())
			{
				yield return null;
			}
			m_detail.Initialize();
			m_detail.SetDelegate(new BackDelegate(this));
			m_back = false;
			m_detail.SetName(GetMessage("Monster_name", System.Text.Encoding.UTF8.GetString(monster.m_name_msg_id)));
			m_detail.SetSpecies(monster.m_attack_type);
			m_detail.SetCost(monster.m_cost);
			m_detail.SetLevel(level);
			m_detail.SetMaxLevel(GetGlobal().GetMaxLevel(monster.m_rarity));
			m_detail.SetHpNum(monster.m_Lv1_HP);
			m_detail.SetAtkNum(monster.m_Lv1_Atk);
			m_detail.SetType((BelratorGlobal.emElement)monster.m_element_no);
			m_detail.SetRarityIcon(monster.m_rarity, monsterId);
			m_detail.SetSkillData(0, (int)monster.m_ans_skil_id);
			m_detail.SetSkillData(1, (int)monster.m_special_skil_id);
			m_detail.SetSkillData(2, (int)monster.m_slot1_ability_id);
			m_detail.In();
			m_detail.DetailShow(true);
			while (!m_back)
			{
				yield return null;
			}
			m_detail.Delete();
			m_detail = null;
			m_effect.Delete();
			m_effect = null;
		}

		private class TapDelegate : InputDelegate
		{
			public TapDelegate(MainSceneBase parent) : base(parent)
			{
			}

			/// <summary>A banner's or draw button's press is over: param[0] is its index.</summary>
			public override bool AnimeEndFunc(params object[] param)
			{
				((SummonScene)ParentScene).m_tapped = (int)param[0];
				return false;
			}
		}

		/// <summary>The caption's back button, or the summoned monster's skip button.</summary>
		private class BackDelegate : InputDelegate
		{
			public BackDelegate(MainSceneBase parent) : base(parent)
			{
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				((SummonScene)ParentScene).m_back = true;
				return false;
			}
		}
	}
}
