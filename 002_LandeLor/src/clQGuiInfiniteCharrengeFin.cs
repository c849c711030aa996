/*
 * Shows one animated overlay from the Layout_battle_en bundle, queued through a single
 * AssetBundleFileInfo in Awake, and keeps it updating while off screen.
 */
using LanbeTix.Gfx;
using LandeLor.Game;


namespace LandeLor
{
	public class clQGuiInfiniteCharrengeFin : clQGuiBase
	{
		public clQGuiInfiniteCharrengeFin() : base(PostRenderManager.emGuiLayer.DEFAULT) { }

		protected override void Awake()
		{
			// バンドル名、レイアウト名、アニメ名の追加
			AssetBundleFileInfo		file_info;
			// レイアウト情報セットして自動読込させる
			file_info				= new AssetBundleFileInfo();
			file_info.bundle		= "Layout_battle_en";
			file_info.layout		= "battle_en_sw_charrengef_anim_layout";
			file_info.anim_list.Add("battle_en_sw_charrengef_anim_anim");
			file_info.pack_list.Add("battle_en_pack");
			// Queued in bundle_file_info_list so that the base class loads this layout, its
			// animation and its texture pack.
			bundle_file_info_list.Add(file_info);
		}

		protected override void Initialize()
		{
			// 外画面でも更新をかけます
			SetOutScreenUpdate(true);
		}
	}
}
