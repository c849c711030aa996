using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The party menu hub: one button for each enPartyMenuContent. The scene polls the buttons
	/// (GetButton(...).GetOffEdge()) and may press one itself with Trigger().
	/// </summary>
	public class clQGuiPartyMenu : clQGuiBase
	{
		/// <summary>One menu button; its label is the message of its content.</summary>
		private class clQGuiPartyMenuButton : clQGuiButton
		{
			// Message keys of the labels, in enPartyMenuContent order.
			private static readonly string[] LABEL_KEYS = {
				"party_menu_edit",
				"party_menu_train",
				"party_menu_evolve",
				"party_menu_sell",
				"party_menu_book",
				"party_menu_item",
			};

			private int m_index;

			public clQGuiPartyMenuButton(int index) : base(PostRenderManager.emGuiLayer.DEFAULT)
			{
				m_index = index;
				ButtonSE = BUTTON_SE.eNone;
			}

			protected override void Awake()
			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_party";
				info.layout = "party_sw_menu_btn_layout";
				info.anim_list.Add("party_sw_menu_btn_anim");
				info.pack_list.Add("party_pack");
				AddBundleFileInfo(info);
			}

			protected override void Initialize()
			{
				SetText("sw_menu_btn_txt", "T_Party", LABEL_KEYS[m_index]);
			}
		}

		public const int BUTTON_NUM = 6;

		private clQGuiPartyMenuButton[] m_buttons;

		public clQGuiPartyMenu() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_party";
			info.layout = "party_root_menu_layout";
			info.anim_list.Add("party_root_menu_anim");
			info.pack_list.Add("party_pack");
			AddBundleFileInfo(info);

			// The buttons sit on the anchors btn_00 to btn_05.
			m_buttons = new clQGuiPartyMenuButton[BUTTON_NUM];
			for (int i = 0; i < BUTTON_NUM; i++)
			{
				m_buttons[i] = new clQGuiPartyMenuButton(i);
				AddChild("btn_" + i.ToString("D02"), m_buttons[i]);
			}
		}

		public clQGuiButton GetButton(enPartyMenuContent content)
		{
			return m_buttons[(int)content];
		}
	}
}
