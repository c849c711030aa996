/*
 * Sets up the options screen as a scene whose work runs in one coroutine at a time. DoAwake loads
 * the three option rows, wires their buttons and the caption's back button, and starts AsyncInit.
 * DoUpdate steps that coroutine each frame and marks the scene updated when it ends. After every
 * change, ShowValues rereads the save data so the rows show what was stored. Release hides the
 * rows and DoFinalize deletes them.
 */
using System;
using System.Collections;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The options of My Menu: BGM and SE volume (0 to 4) changed with the arrows, and push
	/// notifications switched on or off. Each change is kept in the save data at once; the push
	/// setting is also sent to the server (AuthPushOpt).
	/// </summary>
	public class OptionScene : LocalSceneBase
	{
		private const string BANK = "T_my_menu";

		private clQGuiOptionListYaji m_bgm;
		private clQGuiOptionListYaji m_se;
		private clQGuiOptionListSingle m_push;
		private IEnumerator m_async_func;

		public OptionScene(LocalSceneList parent) : base(parent)
		{
			IsAbleBack = true;
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_bgm = new clQGuiOptionListYaji();
			m_se = new clQGuiOptionListYaji();
			m_push = new clQGuiOptionListSingle();
			m_bgm.Load();
			m_se.Load();
			m_push.Load();
			// The first delegate steps the volume down one and the second steps it up one.
			m_bgm.SetDelegate(new ActionDelegate(this, () => ChangeBgm(-1)), new ActionDelegate(this, () => ChangeBgm(1)));
			m_se.SetDelegate(new ActionDelegate(this, () => ChangeSe(-1)), new ActionDelegate(this, () => ChangeSe(1)));
			// A push tap replaces m_async_func, so DoUpdate starts stepping AsyncPush on the next
			// frame.
			m_push.SetDelegate(new ActionDelegate(this, () => m_async_func = AsyncPush()));
			BelratorGlobal.Instance.Caption.SetDelegate(new ActionDelegate(this, Leave));
			m_async_func = AsyncInit();
		}

		public override bool IsReady()
		{
			// AsyncInit waits on this, so the rows are placed only after the base scene and all
			// three rows have loaded.
			return base.IsReady() && m_bgm.IsReady() && m_se.IsReady() && m_push.IsReady();
		}

		public override void DoUpdate()
		{
			// m_async_func is first set in DoAwake, so null while still awake means DoAwake has
			// not run yet.
			if (SceneState == STATE.eState_Awake && m_async_func == null)
			{
				DoAwake();
			}
			else if (m_async_func != null && !m_async_func.MoveNext())
			{
				m_async_func = null;
				// This is also reached each time an AsyncPush ends, when the state is already
				// Update.
				SceneState = STATE.eState_Update;
			}
		}

		public override void Release()
		{
			m_bgm.Out();
			m_se.Out();
			m_push.Out();
		}

		public override void DoFinalize()
		{
			m_bgm.Delete();
			m_se.Delete();
			m_push.Delete();
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			while (!IsReady())
			{
				yield return null;
			}
			// The rows stack 110 units apart, starting from y 150.
			m_bgm.SetOffsetPos(20, 150);
			m_se.SetOffsetPos(20, 260);
			m_push.SetOffsetPos(20, 370);
			m_bgm.ChangeTitle(BANK, "option_bgm");
			m_se.ChangeTitle(BANK, "option_se");
			m_push.ChangeText(BANK, "option_push");
			ShowValues();
			BelratorGlobal.Instance.Caption.ChangeText(BANK, "main_icon_name7");
			BelratorGlobal.Instance.Caption.In();
			m_bgm.In();
			m_se.In();
			m_push.In();
			SetPermitBtnTouch(true);
		}

		private void ShowValues()
		{
			clSaveData save = GetSaveDataInstance();
			// The text key comes from the stored volume, so a volume of 3 reads "option_volume_3"
			// from the bank.
			m_bgm.ChagneRegistValue(BANK, "option_volume_" + save.BgmVolume);
			m_se.ChagneRegistValue(BANK, "option_volume_" + save.SeVolume);
			m_push.BtnTexSwitch(save.IsPushNotification());
		}

		// The save data keeps the volume within 0 to 4.
		private void ChangeBgm(int step)
		{
			clSaveData save = GetSaveDataInstance();
			save.BgmVolume = save.BgmVolume + step;
			save.Export();
			ShowValues();
		}

		private void ChangeSe(int step)
		{
			clSaveData save = GetSaveDataInstance();
			save.SeVolume = save.SeVolume + step;
			save.Export();
			ShowValues();
		}

		// The push setting is switched only once the server has taken it.
		private IEnumerator AsyncPush()
		{
			SetPermitBtnTouch(false);
			clSaveData save = GetSaveDataInstance();
			LandeLor.Net.AuthPushOpt opt = new LandeLor.Net.AuthPushOpt();
			// Asks for the opposite of the stored setting: sends 0 when it is on and 1 when it is
			// off.
			opt.request_.Flag = save.IsPushNotification() ? 0 : 1;
			opt.Send();
			while (opt.IsRun())
			{
				yield return null;
			}
			// On a nonzero response code the save data and button keep the old setting, but
			// touches are enabled again either way.
			if (opt.GetResponseCode() == 0)
			{
				save.SetPushNotification(opt.request_.Flag == 1);
				save.Export();
				ShowValues();
			}
			SetPermitBtnTouch(true);
		}
	}
}
