using System.Collections.Generic;
using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// The stack of local scenes of a top scene. The top scene calls DoUpdate each frame, which
	/// runs the scene on top, and DoOnGui from its OnGUI. A popped scene is finalized on the next
	/// update, or when its top scene ends.
	/// </summary>
	public class LocalSceneList
	{
		/// <summary>Tells the owning top scene that a local scene switched its button touches.</summary>
		public delegate void ReturnPermitBtnTouch(bool flag);

		/// <summary>Set by the owning top scene; local scenes call it through SetPermitBtnTouch.</summary>
		public ReturnPermitBtnTouch SetReturnPermitBtnTouch;

		private GameSceneBase m_owner;
		private List<LocalSceneBase> m_scenes = new List<LocalSceneBase>();

		// Scenes popped since the last update; their DoFinalize runs at the next one.
		private List<LocalSceneBase> m_finalize = new List<LocalSceneBase>();

		/// <summary>A list of the current top scene (the one whose DoAwake makes it).</summary>
		public LocalSceneList() : this(LanbeTix.Singleton<BelratorGlobal>.Instance.CurrentScene)
		{
		}

		public LocalSceneList(GameSceneBase owner)
		{
			m_owner = owner;
			if (owner != null)
			{
				owner.AddLocalSceneList(this);
			}
		}

		/// <summary>The top scene that holds the list; null when it was made without one.</summary>
		public GameSceneBase Owner
		{
			get { return m_owner; }
		}

		public int Count
		{
			get { return m_scenes.Count; }
		}

		/// <summary>The scene on top; null when the list is empty.</summary>
		public LocalSceneBase Current
		{
			get { return m_scenes.Count > 0 ? m_scenes[m_scenes.Count - 1] : null; }
		}

		/// <summary>Starts the list empty.</summary>
		public void DoAwake()
		{
			m_scenes.Clear();
			m_finalize.Clear();
		}

		/// <summary>Finalizes the scenes popped since the last frame, then runs the scene on top.</summary>
		public void DoUpdate()
		{
			FinalizePopped();
			LocalSceneBase current = Current;
			if (current != null)
			{
				current.DoUpdate();
			}
		}

		/// <summary>Runs DoFinalize of the scenes popped since the last update.</summary>
		internal void FinalizePopped()
		{
			while (m_finalize.Count > 0)
			{
				LocalSceneBase scene = m_finalize[0];
				m_finalize.RemoveAt(0);
				scene.DoFinalize();
			}
		}

		public void DoOnGui()
		{
			LocalSceneBase current = Current;
			if (current != null)
			{
				current.OnGuiUpdate();
			}
		}

		/// <summary>
		/// Puts the scene on top; the one under it sleeps, except under a talk, which it stays
		/// visible under. A null scene (a class name that was not found) is logged and not pushed.
		/// </summary>
		public void PushScene(LocalSceneBase scene)
		{
			if (scene == null)
			{
				Debug.LogError("LocalSceneList: no scene to push");
				return;
			}
			LocalSceneBase current = Current;
			if (current != null && !(scene is TalkSubScene))
			{
				current.Sleep();
			}
			m_scenes.Add(scene);
		}

		/// <summary>Takes the scene on top off the list; the one under it resumes.</summary>
		public void PopScene()
		{
			LocalSceneBase popped = Current;
			if (popped == null)
			{
				return;
			}
			m_scenes.RemoveAt(m_scenes.Count - 1);
			popped.SceneState = LocalSceneBase.STATE.eState_Finalize;
			m_finalize.Add(popped);
			LocalSceneBase current = Current;
			if (current != null && !(popped is TalkSubScene))
			{
				current.Resume();
			}
		}
	}
}
