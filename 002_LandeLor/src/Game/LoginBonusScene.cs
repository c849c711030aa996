/*
 * Runs the login bonus screen as a local scene. It loads a bonus GUI, fills up to seven panels
 * from the daily bonus list held in BelratorGlobal, plays the get animation for the current entry,
 * and then shows one or two popup messages before leaving. DoUpdate calls DoAwake once and
 * afterwards drives LoginBonusUpdate, a state machine in ThisState that advances only when the GUI
 * reports a touch or a finished animation. The touch priority pushed in DoAwake is popped in
 * Leave, which also clears the shared bonus lists and pops the scene.
 */
using UnityEngine;

namespace LandeLor.Game
{
  public class LoginBonusScene : LocalSceneBase
  {
    //-----------------------------------------------------.
    // ワーク
    //-----------------------------------------------------.

    //QGUI
    clQGuiBackGroundOverlay m_qgui_overlay;
    clQGuiLoginBonus m_qgui_login_bonus;
    clQGuiPopWin01 m_gui_pop1;

    /// <summary>
    /// Entry whose get_state is 2. It is found in state 1 and used for the popup text in state 3.
    /// </summary>
    LoginBonusInfo m_today_bonus;
    /// <summary>
    /// Entry whose get_state is 3. It supplies the next day's item in the popup for every index
    /// other than 6.
    /// </summary>
    LoginBonusInfo m_tommorow_bonus;

    //==========================================


    //STATE
    private int ThisState;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="parent">親</param>
    public LoginBonusScene(LocalSceneList parent)
        : base(parent)
    {

    }

    /// <summary>
    /// ローカルシーン
    /// </summary>
    public int LOCAL { get; set; }

    /// <summary>
    /// 起動処理
    /// </summary>
    public override void DoAwake()
    {
      // Runs at a raised frame rate while loading; IsReady restores DefaultFps once the GUI is
      // ready.
      Fps = 300;


      //共有
      m_qgui_overlay = LanbeTix.Singleton<BelratorGlobal>.Instance.Overlay;
      m_gui_pop1 = LanbeTix.Singleton<BelratorGlobal>.Instance.PopWin1;

      //QGUI
      m_qgui_login_bonus = new clQGuiLoginBonus(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4);
      // Loading starts here, and IsReady polls for its completion. Touches are limited to this
      // GUI's layer until Leave pops the priority.
      m_qgui_login_bonus.Load();

      //排他開始
      GameManager.Instance.QguiManager.PushTouchPriority(
        this.m_qgui_login_bonus.Layer,
        clQGuiManager.emGuiTouchPriority.EXCLUSIVE);

      //UI操作を抑制
      GameManager.Instance.LoadingInfo = true;

    }

    /// <summary>
    /// 準備完了判定
    /// </summary>
    public override bool IsReady()
    {
      // Polled every frame from state 0 until it returns true. Only then are button touches
      // enabled, LoadingInfo cleared and Fps reset.
      if (!base.IsReady()) return false;

      if (!this.m_qgui_login_bonus.IsReady()) {
        return false;
      }

      //タッチ有効開始
      SetPermitBtnTouch(true);

      //UI操作を復元
      GameManager.Instance.LoadingInfo = false;

      //処理速度
      Fps = DefaultFps;

      return true;
    }


    /// <summary>
    /// 更新処理
    /// </summary>
    public override void DoUpdate()
    {
      switch(SceneState) {
        case LocalSceneBase.STATE.eState_Awake:
        // DoAwake runs on the first frame only. ThisState starts at 0, so LoginBonusUpdate begins
        // by waiting for IsReady.
        DoAwake();
        SceneState = LocalSceneBase.STATE.eState_Update;
        ThisState = 0;
        break;

        case LocalSceneBase.STATE.eState_Update:
        LoginBonusUpdate();
        break;
      }
    }

    //============================================

    /// <summary>
    /// ローカル更新処理
    /// </summary>
    public void LoginBonusUpdate()
    {
      // States run 0, 1, 2, 3, 5, 6, 7, then either 8 or straight to 10; there are no states 4 or
      // 9. An empty daily list jumps from 0 directly to 7.
      switch(ThisState) {
        case 0:

        if (IsReady()) {
          m_qgui_overlay.In();
          if (LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonuslist.Count != 0) {
            this.m_qgui_login_bonus.SetLap(LanbeTix.Singleton<BelratorGlobal>.Instance.m_laps + 1);
            int maxloop = LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonuslist.Count;
            // At most seven panels are filled: with ten entries, only entries 0 to 6 are shown.
            if (maxloop > 7) {
              maxloop = 7;
            }
            for(int i = 0; i < maxloop; i++) {
              LoginBonusInfo data = LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonuslist[i];
              // For item_type 0, get_state picks between SetQuestion and SetCheck. Types 1, 2 and
              // 3 show the item by id, and any other type leaves the panel unset here.
              switch(data.item_type) {
                case 0:
                if (data.get_state == 0) {
                  m_qgui_login_bonus.Panel[i].SetQuestion();
                } else {
                  m_qgui_login_bonus.Panel[i].SetCheck();
                }
                break;

                case 1:
                m_qgui_login_bonus.Panel[i].SetItemById(data.item_type, data.item_id, data.item_num);
                break;

                case 2:
                case 3:
                m_qgui_login_bonus.Panel[i].SetItemById(data.item_type, data.item_id, data.item_num);
                break;

              }
              // get_state 1 turns on SetDispGet whatever the item type.
              if (data.get_state == 1) {
                m_qgui_login_bonus.Panel[i].SetDispGet(true);
              }
            }

            this.m_qgui_login_bonus.In();
            ThisState = 1;
          } else {
            ThisState = 7;
          }
        }
        break;

        case 1:
        //アニメ終了待ち
        if (!this.m_qgui_login_bonus.IsAnim()) {
          // Scans the same first seven entries once the intro animation ends. The last entry with
          // get_state 2 becomes m_today_bonus, and the last with get_state 3 becomes
          // m_tommorow_bonus.
          int maxloop = LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonuslist.Count;
          if (maxloop > 7) {
            maxloop = 7;
          }
          for(int i = 0; i < maxloop; i++) {
            LoginBonusInfo data = LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonuslist[i];
            if (data.get_state == 2) {
              m_qgui_login_bonus.Panel[i].PlayGet();
              m_qgui_login_bonus.Panel[i].SetDispGetAnim(true);
              m_today_bonus = data;
            }
            if (data.get_state == 3) {
              m_tommorow_bonus = data;
            }
          }

          ThisState = 2;
        }
        break;

        case 2:
        //タッチ待ち
        if (this.m_qgui_login_bonus.GetTouch()) {
          this.m_qgui_login_bonus.Out();
          ThisState = 3;
        }
        break;

        case 3:
        //アニメ終了待ち
        if (!this.m_qgui_login_bonus.IsAnim()) {
          string str = string.Empty;
          // Index 6 uses LOGIN_BONUS_0002 with three numbers: day 7, today's item count and m_laps
          // plus 2. Any other index uses LOGIN_BONUS_0000 with today's and the next day's numbers
          // and counts; for example, index 2 gives days 3 and 4.
          if (LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonusIndex == 6) {
            str = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Title", "LOGIN_BONUS_0002");
            str = TextReplace3Nums(str, LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonusIndex + 1,
              m_today_bonus.item_num, LanbeTix.Singleton<BelratorGlobal>.Instance.m_laps + 2);

            string itemname = string.Empty;
            // item_type 1 is named through the monster table's message id. Other types are named
            // through the Item_name key built as item_<type>_<id>.
            if (m_today_bonus.item_type == 1) {
              var monsterData = LanbeTix.Singleton<BelratorGlobal>.Instance.GetExcelMonsterData(m_today_bonus.item_id);
              string name_msgid = GetStringFromBytes(monsterData.m_name_msg_id);
              itemname = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Monster_name", name_msgid);
            } else {
              itemname = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Item_name", "item_" + m_today_bonus.item_type.ToString() + "_" + m_today_bonus.item_id.ToString());
            }

            str = LanbeTix.Singleton<TextReplace>.Instance.Str(str, itemname);

          } else {
            str = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Title", "LOGIN_BONUS_0000");
            str = TextReplace4Nums(str, LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonusIndex + 1,
              m_today_bonus.item_num, LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonusIndex + 2, m_tommorow_bonus.item_num);

            string itemname1 = string.Empty;
            if (m_today_bonus.item_type == 1) {
              var monsterData = LanbeTix.Singleton<BelratorGlobal>.Instance.GetExcelMonsterData(m_today_bonus.item_id);
              string name_msgid = GetStringFromBytes(monsterData.m_name_msg_id);
              itemname1 = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Monster_name", name_msgid);
            } else {
              itemname1 = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Item_name", "item_" + m_today_bonus.item_type.ToString() + "_" + m_today_bonus.item_id.ToString());
            }

            string itemname2 = string.Empty;
            if (m_tommorow_bonus.item_type == 1) {
              var monsterData = LanbeTix.Singleton<BelratorGlobal>.Instance.GetExcelMonsterData(m_tommorow_bonus.item_id);
              string name_msgid = GetStringFromBytes(monsterData.m_name_msg_id);
              itemname2 = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Monster_name", name_msgid);
            } else {
              itemname2 = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Item_name", "item_" + m_tommorow_bonus.item_type.ToString() + "_" + m_tommorow_bonus.item_id.ToString());
            }
            str = TextReplace2String(str, itemname1, itemname2);
          }

          m_gui_pop1.SetText(str);
          m_gui_pop1.In();
          ThisState = 5;
        }
        break;

        case 5:
        //押下待ち
        if (m_gui_pop1.GetTouchButton() != -1) {
          m_gui_pop1.Out();
          ThisState = 6;
        }
        break;

        case 6:
        //アニメ終了待ち
        if (!m_gui_pop1.IsAnim()) {
          ThisState = 7;
        }
        break;

        // The accumulated bonus popup shows m_AccumulationLoginTimes. With an empty accumulated
        // list, the overlay is closed and the scene goes straight to the exit state.
        case 7:
        //累積ボーナス表示
        if (LanbeTix.Singleton<BelratorGlobal>.Instance.m_accumLoginBonuslist.Count != 0) {
          m_gui_pop1.SetText(TextReplaceNum(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Title", "LOGIN_BONUS_0001"),
            LanbeTix.Singleton<BelratorGlobal>.Instance.m_AccumulationLoginTimes));

          m_gui_pop1.In();
          ThisState = 8;
        } else {
          m_qgui_overlay.Out();

          ThisState = 10;
        }
        break;

        case 8:
        //押下待ち
        if (m_gui_pop1.GetTouchButton() != -1) {
          m_gui_pop1.Out();
          m_qgui_overlay.Out();
          ThisState = 10;
        }
        break;

        //==================================================
        //終了処理
        case 10:
        // Leaves only when both the overlay and the popup have finished their animations.
        if (!m_qgui_overlay.IsAnim() && !m_gui_pop1.IsAnim()) {
          Leave();
        }

        break;
      }

    }

    /// <summary>
    /// 非活性化処理
    /// </summary>
    public override void Sleep()
    {
      // Sleep hides only the bonus GUI, and Resume brings it back with In.
      this.m_qgui_login_bonus.Off();
    }

    /// <summary>
    /// 活性化処理
    /// </summary>
    public override void Resume()
    {
      this.m_qgui_login_bonus.In();
    }

    /// <summary>
    /// 解放処理
    /// </summary>
    public override void Release()
    {
      if (m_qgui_login_bonus != null) {
        this.m_qgui_login_bonus.Off();
      }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Leave()
    {
      // Clearing the shared lists means a later run of this scene finds an empty daily list and
      // skips the panels.
      LanbeTix.Singleton<BelratorGlobal>.Instance.m_dailyLoginBonuslist.Clear();
      LanbeTix.Singleton<BelratorGlobal>.Instance.m_accumLoginBonuslist.Clear();

      GameManager.Instance.QguiManager.PopTouchPriority();

      Release();

      Parent.PopScene();
    }


    //=====================================================
    // public utils
    //=====================================================

    /// <summary>
    /// データのセット
    /// </summary>
    public void SetData()
    {
    }

    /// <summary>
    /// One bonus entry. get_state values 0 to 3 and item_type select how LoginBonusUpdate treats
    /// it.
    /// </summary>
    public class LoginBonusInfo
    {
      public int item_type;
      public int item_id;
      public int item_num;
      public int get_state;
    }
  }
}
