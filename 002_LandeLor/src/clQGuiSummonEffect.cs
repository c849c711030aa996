/*
 * Plays the summon reveal for one rarity: the constructor gives a child effect a layout and
 * animation chosen by rarity, and Awake requests this object's own layout.
 */
namespace LandeLor
{
	public class clQGuiSummonEffect : clQGuiBase
	{
		private clQGuiSummonRarity m_rarity;
		
		public clQGuiSummonEffect( int rarity , LanbeTix.Gfx.PostRenderManager.emGuiLayer layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4)
				: base(layer)
		{
			RALITY = rarity;
			m_rarity = new clQGuiSummonRarity();

			UnityEngine.Debug.Log("RALITY : " + RALITY);

			AssetBundleFileInfo root_file_info = new AssetBundleFileInfo();
			root_file_info.bundle = "Layout_summon";
			// Names use rarity minus one, so rarity 3 loads summon_sw_sum_rare_02.
			root_file_info.layout = string.Format("summon_sw_sum_rare_0{0}_layout",RALITY - 1);
			root_file_info.anim_list.Add(string.Format("summon_sw_sum_rare_0{0}_anim",RALITY - 1));
			root_file_info.pack_list.Add("summon_03_pack");
			m_rarity.AddBundleFileInfo(root_file_info);

			AssetBundleFileInfo button_file_info = new AssetBundleFileInfo();
			button_file_info.bundle = "Layout_common";
			button_file_info.pack_list.Add("common_00_pack");
			m_rarity.AddBundleFileInfo(button_file_info);

			AddChild ("enshutu", m_rarity);
		}
		
		public int RALITY
		{
			get;
			set;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo root_file_info = new AssetBundleFileInfo();
			root_file_info.bundle = "Layout_summon";
			root_file_info.layout = "summon_root_sum_en_layout";
			root_file_info.pack_list.Add("summon_03_pack");
			bundle_file_info_list.Add(root_file_info);
		}
		
		/// <summary>
		/// The target is frame 20 plus two per rarity step: rarity 1 jumps to 20 and rarity 4 to
		/// 26.
		/// </summary>
		public void AnimSkip()
		{
			//点滅のフレームまで飛ばす。
			m_rarity.SetAnimeFrame(20 + ((RALITY - 1)*2));
		}
		
		public bool IsEndAnime()
		{
			return m_rarity.IsAnimeEnd();
		}
		
		public void Hide()
		{
			m_rarity.Hide();
			// Hides the child effect and also disables this object's own root layout.
			layout.Root.enabled = false;
		}
	}
}
