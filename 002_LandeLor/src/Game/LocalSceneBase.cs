using System.Collections;
using System.Reflection;
using UnityEngine;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// A sub-screen inside a top scene, kept on the scene's LocalSceneList. Only the scene on top
	/// of the list runs: its DoUpdate steps SceneState (DoAwake in eState_Awake, then eState_Update).
	/// A scene pushed on top makes it Sleep and popping that one makes it Resume; Leave pops it, and
	/// its DoFinalize runs on the list's next update.
	/// </summary>
	public abstract class LocalSceneBase : MainSceneBase
	{
		public enum STATE
		{
			eState_Awake,
			eState_Update,
			/// <summary>Popped from its list; DoFinalize has run or runs on the list's next update.</summary>
			eState_Finalize,
		}

		/// <summary>The tutorial steps the scene runs while it is on top; set by CreateTutorialParam.</summary>
		protected IEnumerator m_tuto_func;

		/// <summary>Which of the scene's tutorial steps comes next.</summary>
		protected int m_tutorial_step;

		public LocalSceneBase(LocalSceneList parent)
		{
			Init(parent);
		}

		/// <summary>Puts the scene (back) at its first step, in that list.</summary>
		public void Init(LocalSceneList parent)
		{
			Parent = parent;
			SceneState = STATE.eState_Awake;
			IsAbleBack = true;
		}

		/// <summary>The list the scene is on.</summary>
		public LocalSceneList Parent { get; private set; }

		public STATE SceneState { get; set; }

		/// <summary>Whether the back key may close the scene.</summary>
		public bool IsAbleBack { get; set; }

		#region Steps of the scene

		/// <summary>Builds the scene's GUI; the first DoUpdate runs it.</summary>
		public virtual void DoAwake()
		{
		}

		public virtual void DoUpdate()
		{
			switch (SceneState)
			{
			case STATE.eState_Awake:
				DoAwake();
				SceneState = STATE.eState_Update;
				break;
			}
		}

		/// <summary>Runs in the top scene's OnGUI while the scene is on top.</summary>
		public virtual void OnGuiUpdate()
		{
		}

		/// <summary>Another scene has been pushed on top of this one.</summary>
		public virtual void Sleep()
		{
		}

		/// <summary>The scene pushed on top of this one has gone.</summary>
		public virtual void Resume()
		{
		}

		/// <summary>Closes the scene: lets its GUI go and pops it from its list.</summary>
		public virtual void Leave()
		{
			Release();
			Parent.PopScene();
		}

		/// <summary>Hides what the scene shows; Leave runs it before the pop.</summary>
		public virtual void Release()
		{
		}

		/// <summary>Deletes what Release could not, once the scene is off its list.</summary>
		public virtual void DoFinalize()
		{
		}

		/// <summary>
		/// The back key, routed to the top scene: it leaves when the scene runs, allows going back
		/// and takes touches, and no loading display is up.
		/// </summary>
		public virtual void PushBackKey()
		{
			if (SceneState == STATE.eState_Update && IsAbleBack && PermitBtnTouch() && !GameManager.Instance.LoadingInfo)
			{
				Leave();
			}
		}

		/// <summary>Sets up m_tuto_func for the tutorial the scene plays, if any.</summary>
		protected virtual void CreateTutorialParam()
		{
		}

		#endregion

		/// <summary>
		/// Switches the scene's button touches; the top scene that owns the list hears of it
		/// through the list's SetReturnPermitBtnTouch.
		/// </summary>
		public void SetPermitBtnTouch(bool flag)
		{
			permitBtnTouch = flag;
			if (Parent != null && Parent.SetReturnPermitBtnTouch != null)
			{
				Parent.SetReturnPermitBtnTouch(flag);
			}
		}

		/// <summary>
		/// Pushes a new scene of that class name (in LandeLor.Game, made with the list) on top of
		/// this one; a name of no such class pushes nothing and is logged.
		/// </summary>
		public void CreateLocalScene(string name)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			LocalSceneBase scene = (LocalSceneBase)assembly.CreateInstance("LandeLor.Game." + name, false, BindingFlags.CreateInstance, null, new object[] { Parent }, null, null);
			Parent.PushScene(scene);
		}

		#region A scene with a caption and one panel, loaded by a coroutine

		/// <summary>Leaves the scene: the caption's back button, or the panel's close button.</summary>
		protected class LeaveDelegate : InputDelegate
		{
			public LeaveDelegate(MainSceneBase parent) : base(parent) { }

			public override bool AnimeEndFunc(params object[] param)
			{
				((LocalSceneBase)ParentScene).Leave();
				return false;
			}
		}

		/// <summary>
		/// DoUpdate's awake step for a scene whose DoAwake sets load: once load has ended the scene
		/// takes touches and runs. Whether DoUpdate's running step is due (not in the frame it begins).
		/// </summary>
		protected bool UpdateLoad(ref IEnumerator load)
		{
			if (SceneState != STATE.eState_Awake)
			{
				return SceneState == STATE.eState_Update;
			}
			if (load == null)
			{
				DoAwake();
			}
			else if (!load.MoveNext())
			{
				load = null;
				SetPermitBtnTouch(true);
				SceneState = STATE.eState_Update;
			}
			return false;
		}

		/// <summary>
		/// DoUpdate's steps for a scene whose DoAwake sets func: DoAwake, then func up to its end,
		/// when the scene runs; while it runs, a func it starts is stepped. Whether the running
		/// scene is free for its own step (no func, and not in the frame it begins).
		/// </summary>
		protected bool UpdateAsync(ref IEnumerator func)
		{
			if (SceneState == STATE.eState_Awake)
			{
				if (func == null)
				{
					DoAwake();
				}
				else if (!func.MoveNext())
				{
					func = null;
					SceneState = STATE.eState_Update;
				}
			}
			else if (SceneState == STATE.eState_Update)
			{
				if (func == null)
				{
					return true;
				}
				Step(ref func);
			}
			return false;
		}

		/// <summary>Steps the coroutine in func, if any, and empties func at its end.</summary>
		protected static void Step(ref IEnumerator func)
		{
			if (func != null && !func.MoveNext())
			{
				func = null;
			}
		}

		/// <summary>Release: the caption and the panel go off, one not made passed over.</summary>
		protected static void OffPanels(clQGuiBase caption, clQGuiBase panel)
		{
			if (caption != null)
			{
				caption.Off();
			}
			if (panel != null)
			{
				panel.Off();
			}
		}

		/// <summary>DoFinalize: the panel, then the caption, deleted, one not made passed over.</summary>
		protected static void DeletePanels(clQGuiBase panel, clQGuiBase caption)
		{
			if (panel != null)
			{
				panel.Delete();
			}
			if (caption != null)
			{
				caption.Delete();
			}
		}

		/// <summary>Shows a message; on_close, if any, runs once it is closed.</summary>
		protected IEnumerator PopupMessage(string text, System.Action on_close)
		{
			int touch_button = -1;
			GetPopupWindow1().SetText(text);
			GetPopupWindow1().In();
			while (touch_button < 0)
			{
				touch_button = GetPopupWindow1().GetTouchButton();
				yield return null;
			}
			GetPopupWindow1().Out();
			if (on_close != null)
			{
				on_close();
			}
		}

		/// <summary>The message pop-up with that text: in, until its button, then out, until still.</summary>
		protected IEnumerator Tell(string text)
		{
			clQGuiPopWin01 pop = GetPopupWindow1();
			pop.SetText(text);
			pop.In();
			while (pop.GetTouchButton() < 0)
			{
				yield return null;
			}
			pop.Out();
			while (pop.IsAnim())
			{
				yield return null;
			}
		}

		/// <summary>Whether a touch has ended this frame, anywhere on the screen.</summary>
		protected static bool TappedAnywhere()
		{
			LanbeTix.TouchInfo touch = LanbeTix.InputManager.Instance.GetTouchInfo(0);
			return touch != null && touch.IsEnded;
		}

		/// <summary>Puts the pop-up in, then waits, from the next frame, for a tap anywhere.</summary>
		protected static IEnumerator InUntilTap(clQGuiBase pop)
		{
			pop.In();
			yield return null;
			while (!TappedAnywhere())
			{
				yield return null;
			}
		}

		/// <summary>
		/// A row of a rules panel with its rewards' icons (kind and id each; at most five, a monster,
		/// kind 1, as its character icon, the rest as items); the action returned sets its text once
		/// the parts have loaded.
		/// </summary>
		protected static System.Action AddRewardRow(clQGuiEventRulePanel panel, string text, System.Collections.Generic.List<long[]> items)
		{
			clQGuiEventRulePartsRewardIcon row = new clQGuiEventRulePartsRewardIcon();
			panel.AddParts(row);
			int num = System.Math.Min(items.Count, 5);
			row.SetRewardNum(num);
			for (int i = 0; i < num; i++)
			{
				if (items[i][0] == (long)ItemType.Monster)
				{
					row.SetRewardType(i, 0);
					row.SetCharaById(i, (int)items[i][1]);
				}
				else
				{
					row.SetRewardType(i, 1);
					row.SetItemById(i, (int)items[i][0], (int)items[i][1]);
				}
			}
			return () => row.SetText(text);
		}

		/// <summary>A ranking's page shown: whether no one is on it, and "page/pages" (pages of EventRankScene.PAGE).</summary>
		protected static void ShowPageCount(clQGuiEventRank rank, int rows, long order, long sum)
		{
			const int PAGE = EventRankScene.PAGE;
			rank.List.SetAnnounceText(LanbeTix.MessageManager.Instance.GetMessage("UI_event", "evran_none"));
			rank.List.SetAnnounceDisp(rows == 0);
			rank.SetPageText(((order - 1) / PAGE + 1) + "/" + System.Math.Max(1, (sum + PAGE - 1) / PAGE));
		}

		/// <summary>The caption with that label comes in; its back button leaves the scene.</summary>
		protected void CaptionIn(string bank, string key)
		{
			BelratorGlobal.Instance.Caption.SetDelegate(new ActionDelegate(this, Leave));
			BelratorGlobal.Instance.Caption.ChangeText(bank, key);
			BelratorGlobal.Instance.Caption.In();
		}

		#endregion
	}
}
