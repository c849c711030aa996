/*
 * Defines three rating overlays for the result screen that differ only in their layout and
 * animation names (hyouka1, hyouka2, hyouka3) within Layout_result. Each one overrides In to start
 * from a clean layout: the call is refused unless the overlay is fully off and usable. It then
 * enables the root, resets the layout, starts the "st_" animations, starts every child, and sets
 * ANIM_IN. The result panels in the next file attach one of these at their "hyouka" slot.
 */
using LanbeTix.Gfx;
using LandeLor.Game;


namespace LandeLor
{
	public class clQGuiInfiniteEstimateGood : clQGuiBase
	{
		public clQGuiInfiniteEstimateGood() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{

		}

		protected override void Awake()
		{
			// バンドル名、レイアウト名、アニメ名の追加
			AssetBundleFileInfo		file_info;
			// レイアウト情報セットして自動読込させる
			file_info				= new AssetBundleFileInfo();
			file_info.bundle		= "Layout_result";
			file_info.layout		= "result_sw_mugen_hyouka1_layout";
			file_info.anim_list.Add("result_sw_mugen_hyouka1_anim");
			file_info.pack_list.Add("result_pack");
			bundle_file_info_list.Add(file_info);
		}


		public override void In()
		{
			// 何かしら動作中ならInできません
			if (m_phase != emPhase.OFF_00)
			{
				return;
			}
			// When nouse is set, the overlay is skipped entirely and stays off.
			if (nouse)
			{
				return;
			}
			// レイアウト生成
			layout.Root.enabled = true;
			// 初パスバッファ削除フラグ
			layout.Root.DoInLayout(true);
			layout.Root.DoAnimeLayout(true);
			// すべてのビューアニメを同じフェーズで開始
			layout.Root.StartAllAnimGoStop("st_");

			// 子供も開始
			for (int i = 0; i < child_list.Count; i++)
			{
				// Children start only after this layout has been reset and its animations begun.
				child_list[i].In();
			}
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}
	}

	/// <summary>
	/// Same behaviour as the Good overlay, with the hyouka2 layout and animation.
	/// </summary>
	public class clQGuiInfiniteEstimateGreat : clQGuiBase
	{
		public clQGuiInfiniteEstimateGreat() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{

		}

		protected override void Awake()
		{
			// バンドル名、レイアウト名、アニメ名の追加
			AssetBundleFileInfo		file_info;
			// レイアウト情報セットして自動読込させる
			file_info				= new AssetBundleFileInfo();
			file_info.bundle		= "Layout_result";
			file_info.layout		= "result_sw_mugen_hyouka2_layout";
			file_info.anim_list.Add("result_sw_mugen_hyouka2_anim");
			file_info.pack_list.Add("result_pack");
			bundle_file_info_list.Add(file_info);
		}


		public override void In()
		{
			// 何かしら動作中ならInできません
			if (m_phase != emPhase.OFF_00)
			{
				return;
			}
			if (nouse)
			{
				return;
			}
			// レイアウト生成
			layout.Root.enabled = true;
			// 初パスバッファ削除フラグ
			layout.Root.DoInLayout(true);
			layout.Root.DoAnimeLayout(true);
			// すべてのビューアニメを同じフェーズで開始
			layout.Root.StartAllAnimGoStop("st_");

			// 子供も開始
			for (int i = 0; i < child_list.Count; i++)
			{
				child_list[i].In();
			}
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}
	}

	/// <summary>
	/// Same behaviour as the Good overlay, with the hyouka3 layout and animation.
	/// </summary>
	public class clQGuiInfiniteEstimateExcellent : clQGuiBase
	{
		public clQGuiInfiniteEstimateExcellent() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{

		}

		protected override void Awake()
		{
			// バンドル名、レイアウト名、アニメ名の追加
			AssetBundleFileInfo		file_info;
			// レイアウト情報セットして自動読込させる
			file_info				= new AssetBundleFileInfo();
			file_info.bundle		= "Layout_result";
			file_info.layout		= "result_sw_mugen_hyouka3_layout";
			file_info.anim_list.Add("result_sw_mugen_hyouka3_anim");
			file_info.pack_list.Add("result_pack");
			bundle_file_info_list.Add(file_info);
		}


		public override void In()
		{
			// 何かしら動作中ならInできません
			if (m_phase != emPhase.OFF_00)
			{
				return;
			}
			if (nouse)
			{
				return;
			}
			// レイアウト生成
			layout.Root.enabled = true;
			// 初パスバッファ削除フラグ
			layout.Root.DoInLayout(true);
			layout.Root.DoAnimeLayout(true);
			// すべてのビューアニメを同じフェーズで開始
			layout.Root.StartAllAnimGoStop("st_");

			// 子供も開始
			for (int i = 0; i < child_list.Count; i++)
			{
				child_list[i].In();
			}
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}
	}

}
