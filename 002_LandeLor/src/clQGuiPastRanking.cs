/*
 * Holds two past-event panels on "event_sw_kakorank_ev_list_layout": m_mugen under "list02" and
 * m_madou under "list01". Each public method forwards its arguments to the matching panel. The
 * panels exist only after Awake, so these calls must come later.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiPastRanking : clQGuiBase {
		private clQGuiPastEventList m_mugen;
		private clQGuiPastEventList m_madou;

		public clQGuiPastRanking() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}

		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_kakorank_ev_list_layout";
			info.pack_list.Add("event_pack");
			bundle_file_info_list.Add(info);

			m_mugen = new clQGuiPastEventList();
			AddChild("list02", m_mugen);
			m_madou = new clQGuiPastEventList();
			AddChild("list01", m_madou);
		}

		/// <summary>
		/// Arguments are taken mugen first, then madou, matching the field names rather than the
		/// list01/list02 child order.
		/// </summary>
		public void SetDelegate( InputDelegate mugen, InputDelegate madou ) {
			m_mugen.SetDelegate(mugen);
			m_madou.SetDelegate(madou);
		}

		public void SetMugenPanelInfo( string str, string key ) {
			m_mugen.SetSubject(str);
			m_mugen.SetBunner(key);
		}

		public void SetMadouPanelInfo( string str, string key ) {
			m_madou.SetSubject(str);
			m_madou.SetBunner(key);
		}
	}
}
