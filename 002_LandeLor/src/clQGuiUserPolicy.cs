using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Terms of use reader: a scroll view holding the text part given to it, and a back button.
	/// </summary>
	public class clQGuiUserPolicy : clQGuiBase
	{
		private const string LIST_ID = "list";

		private clQGuiBackButton m_back;
		private clQGuiTextPart m_text;

		public clQGuiUserPolicy(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = "title_root_policy_layout";
			info.anim_list.Add("title_root_policy_anim");
			info.pack_list.Add("title_pack");
			AddBundleFileInfo(info);

			m_back = new clQGuiBackButton();
			AddChild("back", m_back);
		}

		/// <summary>
		/// Puts the text part in the scroll view, in place of the one it held.
		/// </summary>
		public void SetPolicyText(clQGuiTextPart text)
		{
			if (m_text == text)
			{
				return;
			}
			if (m_text != null)
			{
				RemoveFromScrollView(LIST_ID, m_text, false);
			}
			m_text = text;
			if (m_text != null)
			{
				AddInScrollViewY(LIST_ID, m_text);
			}
		}

		/** 戻る の 取得 */
		public bool IsPushBack()
		{
			bool push = m_back.GetOffEdge();
			if (push)
			{
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL, false);
			}
			return push;
		}

		/// <summary>Opens the reader at the top of the text.</summary>
		public override void In()
		{
			if (m_phase != emPhase.OFF_00 || nouse)
			{
				return;
			}
			ScrollView list = layout.Root.FindViewById(LIST_ID) as ScrollView;
			if (list != null)
			{
				list.StopInertia();
				list.ScrollPosY = 0f;
			}
			base.In();
		}

		public override void Out()
		{
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			base.Out();
		}
	}
}
