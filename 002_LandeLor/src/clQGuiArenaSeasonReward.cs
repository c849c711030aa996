/*
 * Builds the season reward panel shown inside the season result popup. It sets its heading and
 * info texts by view id and passes reward items through to one icon child, which shows them when
 * SetRewardItemIcon is called.
 */
using LanbeTix;
using Gfx = LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiArenaSeasonReward : clQGuiBase
	{
		clQGuiArenaRewardItem m_item_ic;
		public clQGuiArenaSeasonReward()
			:
			base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_sea_reward_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);

			// Created in Awake and attached as "item_ic"; AddRewardItem and SetRewardItemIcon both
			// use it.
			m_item_ic = new clQGuiArenaRewardItem();
			AddChild("item_ic",m_item_ic);

		}

		public void SetRewardText(string txt)
		{
			Gfx.TextView txt_view = (Gfx.TextView)layout.Root.FindViewByExId("sw_sea_reward_heading01");
			if (txt_view is Gfx.TextView)
			{
				txt_view.Text = txt;
			}
		}

		public void SetRewardInfoText(string txt)
		{
			Gfx.TextView txt_view = (Gfx.TextView)layout.Root.FindViewByExId("sw_sea_reward_rewardtxt");
			if (txt_view is Gfx.TextView)
			{
				txt_view.Text = txt;
			}
		}

		/// <summary>
		/// Collects the item first; nothing is displayed until SetRewardItemIcon runs.
		/// </summary>
		public void AddRewardItem(int type,int id,int num)
		{
			m_item_ic.AddRewardItem(type,id,num);
		}

		public void SetRewardItemIcon()
		{
			m_item_ic.SetRewardIcon();
		}

	}
}
