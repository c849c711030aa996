using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Scrolling page of an event's rules and rewards, in the rules pop-up: the rule parts
	/// (titles, texts, borders, reward icons) one under another.
	/// </summary>
	public class clQGuiEventRulePanel : clQGuiBase
	{
		private const string LIST_ID = "rulelist";

		private List<clQGuiEventRulePartsBase> m_parts = new List<clQGuiEventRulePartsBase>();

		public clQGuiEventRulePanel() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_evrule_layout";
			info.pack_list.Add("event_pack");
			AddBundleFileInfo(info);

			AssetBundleFileInfo cmn = new AssetBundleFileInfo();
			cmn.bundle = "Layout_common";
			cmn.pack_list.Add("common_00_pack");
			AddBundleFileInfo(cmn);
		}

		protected override void Initialize()
		{
			ScrollView list = (ScrollView)layout.Root.FindViewById(LIST_ID);
			list.ScrollBarV.BarImageName = "scr_bar_elm_00";
			list.ScrollBarV.ImageName = "scr_bar_00";
			list.SettingTexture(uvMan);
		}

		/// <summary>Adds a part under the last one.</summary>
		public void AddParts(clQGuiEventRulePartsBase part)
		{
			m_parts.Add(part);
			AddInScrollViewY(LIST_ID, part);
		}

		/// <summary>True once every part added has loaded.</summary>
		public bool IsPartsReady()
		{
			foreach (clQGuiEventRulePartsBase part in m_parts)
			{
				if (!part.IsReady())
				{
					return false;
				}
			}
			return true;
		}
	}
}
