/*
 * Declares the animated class badges shown in the season result screen. A shared base fixes the
 * DEFAULT GUI layer, and six subclasses differ only in which numbered layout and animation from
 * "Layout_arena" their Awake registers. One instance is created by the matching season root and
 * attached there as its "class" child.
 */
using LanbeTix;

namespace LandeLor
{
	/// <summary>
	/// Common base so a season root can hold any of the six badges in one field and call In or
	/// IsAnim on it.
	/// </summary>
	public class clQGuiArenaSeaClassAnimBase : clQGuiBase
	{
		public clQGuiArenaSeaClassAnimBase()
			: base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}
	}

	public class clQGuiArenaSeaClass01 : clQGuiArenaSeaClassAnimBase
	{
		public clQGuiArenaSeaClass01()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		/// <summary>
		/// Registers the layout, its animation and the "arena_pack" texture pack; the layout and
		/// animation names share the number 01.
		/// </summary>
		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_class_01_anim_layout";
			layout.anim_list.Add("arena_sw_class_01_anim_anim");
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}
		
	}

	public class clQGuiArenaSeaClass02 : clQGuiArenaSeaClassAnimBase
	{
		public clQGuiArenaSeaClass02()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		/// <summary>
		/// Same registration as class 01, using the 02 layout and animation.
		/// </summary>
		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_class_02_anim_layout";
			layout.anim_list.Add("arena_sw_class_02_anim_anim");
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}
		
	}

	public class clQGuiArenaSeaClass03 : clQGuiArenaSeaClassAnimBase
	{
		public clQGuiArenaSeaClass03()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		/// <summary>
		/// Same registration as class 01, using the 03 layout and animation.
		/// </summary>
		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_class_03_anim_layout";
			layout.anim_list.Add("arena_sw_class_03_anim_anim");
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}
		
	}

	public class clQGuiArenaSeaClass04 : clQGuiArenaSeaClassAnimBase
	{
		public clQGuiArenaSeaClass04()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		/// <summary>
		/// Same registration as class 01, using the 04 layout and animation.
		/// </summary>
		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_class_04_anim_layout";
			layout.anim_list.Add("arena_sw_class_04_anim_anim");
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}
		
	}

	public class clQGuiArenaSeaClass05 : clQGuiArenaSeaClassAnimBase
	{
		public clQGuiArenaSeaClass05()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		/// <summary>
		/// Same registration as class 01, using the 05 layout and animation.
		/// </summary>
		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_class_05_anim_layout";
			layout.anim_list.Add("arena_sw_class_05_anim_anim");
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}
		
	}

	public class clQGuiArenaSeaClass06 : clQGuiArenaSeaClassAnimBase
	{
		public clQGuiArenaSeaClass06()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		/// <summary>
		/// Same registration as class 01, using the 06 layout and animation.
		/// </summary>
		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_class_06_anim_layout";
			layout.anim_list.Add("arena_sw_class_06_anim_anim");
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}
		
	}
}
