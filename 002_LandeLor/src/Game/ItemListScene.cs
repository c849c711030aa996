/*
 * Shows the player's owned items as a scrolling list of panels. DoAwake creates the caption, list
 * and a preload panel, sends the ItemTop request and stores the AsyncInitFunc coroutine. DoUpdate
 * then advances that coroutine once per frame until it ends. The coroutine polls chkData for the
 * response, waits for all GUI objects, sorts the items and fills one panel per item. If there are
 * no items, it swaps in a popup coroutine that ends with Leave. Leave closes popups, releases the
 * GUI, pops this scene and brings the main menu back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Core;
using LandeLor.Game.Menu;
using LandeLor.Net;

namespace LandeLor.Game
{
	public class ItemListScene : LocalSceneBase
	{
		/// <summary>
		/// Minimum number of panels built up front; one panel is built for each owned item kind
		/// beyond this.
		/// </summary>
		private const int ITEM_TYPE_MAX = 22;

		//---[Member-Var]-----------------------
		clQGuiMenuCaption m_caption;
		clQGuiItemList m_list;

		ItemTop m_ItemNetwork;	// One Shot Message

		/// <summary>
		/// Request state returned by chkData: 0 while the request is still running, 1 on success,
		/// -1 on a failed response.
		/// </summary>
		int m_stat;
		List<ItemTop.Response.ItemInfo> m_ItemInfo;

		List<clQGuiItemListPanel> m_panels;
		/// <summary>
		/// Loaded first; AsyncInitFunc waits until it is ready before it builds the real panels in
		/// m_panels.
		/// </summary>
		clQGuiItemListPanel m_preload;


		//--------------------------------
		private IEnumerator m_async_func;
		//--------------------------------
		class CaptionButtonDelegate : InputDelegate
		{
			public CaptionButtonDelegate(MainSceneBase parent) : base(parent) { }
			/// <summary>
			/// When the caption button's animation finishes, the scene leaves itself and pops off
			/// the local scene list.
			/// </summary>
			public override bool AnimeEndFunc(params object[] param)
			{
				LocalSceneBase parent = (LocalSceneBase)ParentScene;
				parent.Leave();
				return false;
			}
		}

		public ItemListScene(LocalSceneList parent) : base(parent)
		{

		}
		public override void DoAwake()
		{
			m_ItemNetwork = new ItemTop();
			//オブジェクト生成と登録
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new CaptionButtonDelegate(this));

			m_list = new clQGuiItemList();

			m_preload = new clQGuiItemListPanel();
			m_preload.Load();

			m_panels = new List<clQGuiItemListPanel>();

			//アイテムリスト読み込み
			m_caption.Load();
			m_list.Load();
			InitializeCommonGui();

			// 通信開始
			m_ItemNetwork.Send();

			m_async_func = AsyncInitFunc();
		}
		
		public override void DoUpdate()
		{
			switch (SceneState)
			{
			case STATE.eState_Awake:
				// A null coroutine means DoAwake has not run yet, so this frame creates everything
				// and stores the coroutine, which starts stepping on the next frame.
				if (m_async_func == null)
				{
					DoAwake();
				}
				else
				{
					// The coroutine is read from the field on each frame, so when AsyncInitFunc
					// replaces it with AsyncNoItemPopup, the popup coroutine is the one stepped
					// from then on.
					if (!m_async_func.MoveNext())
					{
						SceneState = STATE.eState_Update;
					}
				}
				break;

			case STATE.eState_Update:

				break;
			}
		}

		public override void Sleep()
		{
			m_caption.Off();
			Singleton<BelratorGlobal>.Instance.MainMenu.In();
		}

		public override void Resume()
		{
			m_caption.In();
		}

		public override void Leave()
		{
			if (GetPopupWindow1() != null)
			{
				GetPopupWindow1().Out();
			}
			if (GetPopupWindow2() != null)
			{
				GetPopupWindow2().Out();
			}
			Release();
			Parent.PopScene();
			Singleton<BelratorGlobal>.Instance.MainMenu.In();
		}
		/// <summary>
		/// Only hides the caption and list; their objects are deleted later in DoFinalize.
		/// </summary>
		public override void Release()
		{
			if (m_caption != null)
			{
				m_caption.Off();
			}
			if (m_list != null)
			{
				m_list.Off();
			}
		}
		public override void DoFinalize()
		{
			if (m_list != null)
			{
				m_list.Delete();
			}
			if (m_caption != null)
			{
				m_caption.Delete();
			}
			if (m_preload != null)
			{
				m_preload.Delete();
			}
		}

		private IEnumerator AsyncInitFunc()
		{
			bool is_loaded = false;
			GameManager.Instance.LoadingInfo = true;
			// データ取得待ち
			int dataget_result = 0;
			while (dataget_result == 0)
			{
				dataget_result = chkData();
				yield return null;
			}

			while (!m_preload.IsReady())
			{
				yield return null;
			}
			// Builds at least ITEM_TYPE_MAX panels, for example 22 panels for 5 items or 30 panels
			// for 30 items, so every item has a panel to fill.
			int panel_num = Math.Max(ITEM_TYPE_MAX, getItemTypeNum());
			for (int i = 0; i < panel_num; i++)
			{
				var panel = new clQGuiItemListPanel();
				panel.Load();
				m_panels.Add(panel);
			}

			// オブジェクト生成待ち
			do
			{
				is_loaded = IsReady();
				is_loaded &= m_caption.IsReady();
				is_loaded &= m_list.IsReady();
				is_loaded &= IsReady();
				foreach (var panel in m_panels)
				{
					is_loaded &= panel.IsReady();
				}
				yield return null;
			} while (!is_loaded);
			// Touch input is enabled only after the scene, caption, list and every panel report
			// ready.
			SetPermitBtnTouch(true);
			//マスターデータよりキャプションテキスト設定
			m_caption.ChangeText(Singleton<MessageManager>.Instance.GetMessage("T_Party", "party_menu_item"));
			//キャプションイン
			m_caption.In();

			// スクロールリストアイテム生成
			if (dataget_result > 0)
			{
				ItemInfoComparer comp = new ItemInfoComparer();
				// Sorted by DispOrder so that panel order follows display order rather than
				// response order.
				m_ItemInfo.Sort(comp);

				int itemtype_num = getItemTypeNum();
				if (itemtype_num == 0)
				{
					// 所持しているアイテムがありませんポップアップ
					m_async_func = AsyncNoItemPopup();
					
					GameManager.Instance.LoadingInfo = false;
					yield return null;
				}
				else
				{
					// m_panels holds at least itemtype_num panels.
					for (int i = 0; i < itemtype_num; i++)
					{
						var item_name = getItemName(i);
						var item_num = getItemNumStr(i);
						stTexUVInfo info = getItemTexInfo(i);

						m_panels[i].SetItemName(item_name);
						m_panels[i].SetItemNum(item_num);
						m_panels[i].SetItemTexture(info.UVList, info.UVData);

						m_list.AddList(m_panels[i]);
					}
					m_list.In();
				}
			}else{
				// Error通信がうまく行かなかった
				throw new UnityException("Item通信がうまく行かなかったらしい");
			}

			GameManager.Instance.LoadingInfo = false;
		}

		private IEnumerator AsyncNoItemPopup()
		{
			GetPopupWindow1().SetText(Singleton<MessageManager>.Instance.GetMessage("T_Party","party_item_cmn_zero"));
			GetPopupWindow1().In();
			int touch_button = -1;
			// Polls once per frame until the popup reports a touched button index of 0 or above.
			while( touch_button < 0 )
			{
				touch_button = GetPopupWindow1().GetTouchButton();
				yield return null;
			}
			GetPopupWindow1().Out();
			Leave();
		}

		int chkData()
		{
			// Returns the stored m_stat unchanged (0) while the request runs; once it stops, an
			// error code still yields an empty list, so later Count calls see zero items.
			if (!m_ItemNetwork.IsRun())
			{
				// 通信が終わってたらDataを移しておく
				if (m_ItemNetwork.GetResponseCode() == 0) {
					m_ItemInfo = m_ItemNetwork.response_.ItemInfoList;
					m_stat = 1;
				} else {
					m_ItemInfo = new List<ItemTop.Response.ItemInfo>();
					m_stat = -1;
				}


			}
			return m_stat;
		}

		int getItemTypeNum()
		{
			int num = 0;
			num = m_ItemInfo.Count;
			return num;
		}

		string getItemName(int index)
		{
			string setTextTag = "";
			int itemtype = (int)m_ItemInfo[index].ItemType;
			int itemid = (int)m_ItemInfo[index].ItemId;
			// The message key combines type and id, for example type 3 and id 12 give "item_3_12".
			setTextTag = Singleton<MessageManager>.Instance.GetMessage("Item_name","item_"+itemtype+"_"+itemid);
			return setTextTag;
		}
		string getItemNumStr(int index)
		{
			string setNum = m_ItemInfo[index].ItemNum.ToString();
			return setNum;
		}

		stTexUVInfo getItemTexInfo(int index)
		{
			stTexUVInfo info;
			int itemtype = (int)m_ItemInfo[index].ItemType;
			int itemid = (int)m_ItemInfo[index].ItemId;
			// The texture UV entry is looked up by the same type and id pair as the name.
			info = Singleton<DlTextureManager>.Instance.GetItemUVInfo(itemtype,itemid);
			return info;
		}

	}

}
