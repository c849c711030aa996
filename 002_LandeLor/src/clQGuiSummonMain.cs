/*
 * Builds the summon screen: the base class registers the summon and common layout bundles, owns a
 * banner container and runs a per-frame phase machine over its buttons, and clQGuiSummonMain_00
 * adds the equipment-summon layout, its buttons and the owned-count display. Touch flows from
 * button release to the delegate's OffEdgeFunc, then, once the button's animation is waiting
 * again, to AnimeEndFunc with the same list index. Banner loading, sale-time text and banner
 * selection are passed straight to m_bunner. SetPossessionNum hides every count image first, then
 * shows the currency text and icon for the given type, then draws the digits through SetNumber.
 */
using System.Collections.Generic;
using UnityEngine;

using LanbeTix; using LanbeTix.Gfx;

using LandeLor.Game;
namespace LandeLor
{
	/// <summary>召喚メイン UI </summary>
	public class clQGuiSummonMain : clQGuiBase
	{
		/// <summary>
		/// Receives button callbacks; may stay null, and every call site checks for that.
		/// </summary>
		InputDelegate m_delegate;
		/// <summary>
		/// The button whose release started ANIM_TOUCH; ANIM_TOUCH polls it until it is waiting
		/// again.
		/// </summary>
		clQGuiButton m_TouchButton;

        /// <summary>
        /// Created in Awake; the banner methods below use it without a null check, so they must not
        /// run before Awake.
        /// </summary>
        protected clQGuiSummonBannerContainer m_bunner;

	    string m_uvData;
        string BundleIdentifier;

		private AssetBundleRequests common = new AssetBundleRequests(150);
		private AssetBundleRequests bundle = new AssetBundleRequests(150);
		private LanbeTix.Gfx.TexUVListManager m_UvMan = new LanbeTix.Gfx.TexUVListManager();

		/// <summary>召喚ボタンリストを取得します</summary>
		public List<clQGuiButton> Buttons
		{
			get { return m_Buttons; }
		}

		/// <summary>召喚ボタンリスト</summary>
		protected List<clQGuiButton> m_Buttons = new List<clQGuiButton>();

        private List<clQGuiButton> mArrow = new List<clQGuiButton>();

		/// <summary>コンストラクタです</summary>
		public clQGuiSummonMain()
			: base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		/// <summary>初期化処理です</summary>
		protected override void Awake()
		{
			// Registers the summon bundle with its texture pack, then the common bundle with its
			// own pack, so later texture lookups on summon_02_pack can resolve.
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_summon";
			info.pack_list.Add("summon_02_pack");

			bundle_file_info_list.Add(info);

			AssetBundleFileInfo info_00 = new AssetBundleFileInfo();
			info_00.bundle = "Layout_common";
			info_00.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add(info_00);

            m_bunner = new clQGuiSummonBannerContainer();
		}

		/// <summary>更新処理です</summary>
		protected override void DoUpdate()
		{
			// Phases run in the order ANIM_IN, then ON_00, with each release going to ANIM_TOUCH
			// and back to ON_00.
			switch( m_phase )
			{
				case emPhase.ANIM_IN:
					// Waits until the intro animation has finished before looping the "lo_"
					// animations and enabling touch.
					if ( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop("lo_");
						EnableTouchCheck(true, true);
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ON_00:
					// The loop does not stop at the first match: if two buttons report a release
					// in one frame, each gets OffEdgeFunc, but only the last is kept in
					// m_TouchButton and later gets AnimeEndFunc.
					for (int i = 0; i < m_Buttons.Count; ++i)
					{
						if (m_Buttons[i].GetOffEdge() )
						{
							EnableTouchCheck(false, true);
							m_phase = emPhase.ANIM_TOUCH;
							m_TouchButton = m_Buttons[i];
							if (m_delegate != null)
							{
								m_delegate.OffEdgeFunc(i);
							}
						}
					}

					break;

				case emPhase.ANIM_TOUCH:
					// Touch stays disabled until the pressed button finishes its animation, so a
					// second press cannot start mid-animation.
					if (m_TouchButton.IsWaiting() )
					{
						EnableTouchCheck(true, true);
						m_phase = emPhase.ON_00;

						// The index reported is the button's place in m_Buttons, that is, the
						// order AddButton was called in, not the pos used for its child name.
						int i = m_Buttons.FindIndex( (clQGuiButton obj) => obj == m_TouchButton);
						if (m_delegate != null)
						{
							m_delegate.AnimeEndFunc(i);
                        }

					}


		    break;
			}
		}

		public void LoadCommonUvList(int type)
		{
            m_bunner.LoadCommonUvList(type);
		}

		public bool CommonLoadedEnd()
		{
			// Returns true once the banner's request has finished.
			return m_bunner.CommonLoadedEnd();
		}

		public bool TextureLoadedEnd()
		{
			return m_bunner.TextureLoadedEnd();
		}

		public void SetBunner(int textureId)
		{
			m_bunner.SetBunner(textureId);
		}

		/// <summary>コールバック </summary>
		public void SetDelegate(InputDelegate clDelegate)
		{
			m_delegate = clDelegate;
		}

		/// <summary>初期化処理を行います</summary>
		public void Initialize()
		{
		}

		/// <summary>フリーペイコメントを設定します</summary>
		public void SetComment(string comment)
		{
			// Writes the comment into the sw_setumei_2_txt_01 text element.
			SetText("sw_setumei_2_txt_01", comment, true, false);
		}

		/// <summary>開催期間を設定します</summary>
		public void SetSaleTime(string text)
		{
            m_bunner.SetSaleTime(text);
		}

		/// <summary>開催期間を削除します</summary>
		public void RemoveSaleTime()
		{
            m_bunner.RemoveSaleTime();
		}

		/// <summary>召喚券テクスチャを非表示にします</summary>
		protected virtual void HideTextures()
		{
		}

		/// <summary>召喚券数を設定します</summary>
		protected virtual void SetNumber(int num, int num_sub)
		{
		}

		/// <summary>召喚マジック追加</summary>
		public virtual void AddButton(int pos, clQGuiButton button)
		{
		}

		/// <summary>所持数設定</summary>
		public virtual void SetPossessionNum(string type, int num, int num_sub)
		{
		}
	}

	/// <summary>装備召喚UI用 </summary>
	public class clQGuiSummonMain_00 : clQGuiSummonMain
	{
		/// <summary>コンストラクタです</summary>
		public clQGuiSummonMain_00()
		{
		}

		private static Dictionary<string, int> lh;

		private const int BUTTON_NUM = 2;

		/// <summary>初期化処理です</summary>
		protected override void Awake()
		{
			// 基底クラスの初期化を必ず呼ぶこと！
			base.Awake();

			// Must come after base.Awake, which registers the pack bundles and creates m_bunner;
			// this entry adds the layout to build from the same summon bundle.
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_summon";
			info.layout = "summon_root_summon_00_layout";
			bundle_file_info_list.Add(info);

            // Adds the banner created in base.Awake as a child named "banner"; without the base
            // call first, this child would be null.
            AddChild("banner", m_bunner);
		}

		/// <summary>召喚マジック追加</summary>
		public override void AddButton(int pos, clQGuiButton button)
		{
			// pos only forms the child name: pos 1 gives "btn_b_01". List order comes from the
			// order of calls.
			m_Buttons.Add(button);

			AddChild("btn_b_0" + pos, button);
		}

		/// <summary>所持数設定</summary>
		public override void SetPossessionNum(string type, int num, int num_sub)
		{
			// Hides all count views in both slots and both description images first, so anything
			// not shown again below stays hidden, and a later SetSetumeiTexture call is needed to
			// show them again.
			HideTextures();

			AbsoluteLayout shoji00 =
				(AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_00_shoji_0");
			AbsoluteLayout shoji01 =
				(AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_00_shoji_1");

			// The first slot's price base is shown for every type, including a type matching no
			// case, which then gets only this base and its digits.
			ImageView pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shoji_pricebase");


			pricebase.Show = true;

			// Fetched before the switch because the GOLD, SILVER and BRONSE cases show the second
			// slot; FRIEND and GEM leave that slot hidden.
			ImageView pricebase_goldsub =
				(ImageView)shoji01.FindViewByExId("sw_shoji_pricebase");

			switch (type)
			{

				case "FRIEND":
					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_00"));

					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_00"));

					break;

				case "GEM":
					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_01"));

					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_01"));

					break;

				case "GOLD":
				// A type and its _SUB variant share one case and display identically.
				case "GOLD_SUB":
					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_02"));

					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_02"));
					pricebase_goldsub.Show = true;

					pricebase =
						(ImageView)shoji01.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_03"));

					pricebase =
						(ImageView)shoji01.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_05"));

					break;

				case "SILVER":
				case "SILVER_SUB":
					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_04"));

					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_03"));
					pricebase_goldsub.Show = true;

					pricebase =
						(ImageView)shoji01.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_05"));

					pricebase =
						(ImageView)shoji01.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_06"));

					break;

				case "BRONSE":
				case "BRONSE_SUB":
					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_06"));

					pricebase =
						(ImageView)shoji00.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_04"));
					pricebase_goldsub.Show = true;

					pricebase =
						(ImageView)shoji01.FindViewByExId("sw_shoji_shojitxt");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojitxt_07"));

					pricebase =
						(ImageView)shoji01.FindViewByExId("sw_shoji_shojiicon");
					pricebase.Show = true;
					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shouhi_ic_07"));

					break;
			}

			SetNumber(num, num_sub);

		}

		/// <summary>
		/// 0 shows only the single description image, 1 only the multi one, and any other value
		/// hides both.
		/// </summary>
		public void SetSetumeiTexture(int type)
		{
			ImageView setumeiSingle = (ImageView)layout.Root.FindViewByExId("root_summon_00_btn_setumei_00");
			ImageView setumeiMulti = (ImageView)layout.Root.FindViewByExId("root_summon_00_btn_setumei_01");

			switch (type)
			{
				case 0:
					setumeiSingle.Show = true;
					setumeiMulti.Show = false;
					break;
				case 1:
					setumeiSingle.Show = false;
					setumeiMulti.Show = true;
					break;
				default:
					setumeiSingle.Show = false;
					setumeiMulti.Show = false;
					break;
			}
		}

		/// <summary>召喚券テクスチャを非表示にします</summary>
		protected override void HideTextures()
		{
			// Each lookup is cast straight to its view type and used, so every named view must
			// exist in the loaded layout.
			Debug.Log("HideTextures start");
			AbsoluteLayout shoji00 =
				(AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_00_shoji_0");

			ImageView pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shoji_pricebase");

			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shojinum_shojinum_000001");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shojinum_shojinum_000010");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shojinum_shojinum_000100");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shojinum_shojinum_001000");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shojinum_shojinum_010000");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shojinum_shojinum_100000");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shoji_shojitxt");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji00.FindViewByExId("sw_shoji_shojiicon");
			pricebase.Show = false;


			AbsoluteLayout shoji01 =
				(AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_00_shoji_1");

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shoji_pricebase");

			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shojinum_shojinum_000001");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shojinum_shojinum_000010");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shojinum_shojinum_000100");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shojinum_shojinum_001000");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shojinum_shojinum_010000");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shojinum_shojinum_100000");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shoji_shojitxt");
			pricebase.Show = false;

			pricebase =
				(ImageView)shoji01.FindViewByExId("sw_shoji_shojiicon");
			pricebase.Show = false;

			// Description images are hidden here too, so they reset whenever SetPossessionNum
			// runs.
			ImageView setumeiSingle = (ImageView)layout.Root.FindViewByExId("root_summon_00_btn_setumei_00");
			setumeiSingle.Show = false;

			ImageView setumeiMulti = (ImageView)layout.Root.FindViewByExId("root_summon_00_btn_setumei_01");
			setumeiMulti.Show = false;

			Debug.Log("HideTextures end");

		}

		/// <summary>召喚券数を設定します</summary>
		protected override void SetNumber(int num, int num_sub)
		{
			// Digit views ordered from ones up to hundred-thousands; the digit loops index this
			// array by cnt.
			string[] numViewName =
				{
					"sw_shojinum_shojinum_000001",
					"sw_shojinum_shojinum_000010",
					"sw_shojinum_shojinum_000100",
					"sw_shojinum_shojinum_001000",
					"sw_shojinum_shojinum_010000",
					"sw_shojinum_shojinum_100000"
				};


			// A negative count leaves the first slot's digits hidden, as HideTextures left them.
			if (num >= 0)
			{
				AbsoluteLayout shoji00 =
					(AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_00_shoji_0");

				ImageView pricebase =
					(ImageView)shoji00.FindViewByExId("sw_shoji_pricebase");

				pricebase.Show = true;

				// The digit count comes from the decimal string, so 0 gives one digit and draws a
				// single zero.
				int digit = num.ToString().Length;

				// Digits are drawn from least significant upward: for 305, cnt 0 sets the ones
				// view to "sum_shojinum_05", num becomes 30, then tens gets 0 and hundreds gets 3.
				for (int cnt = 0; cnt < digit; cnt++)
				{
					// Only six digit views exist, so for a seven-digit count only the lowest six
					// digits are shown.
					if (cnt >= numViewName.Length)
					{
						break;
					}

					pricebase =
						(ImageView)shoji00.FindViewByExId(numViewName[cnt]);
					pricebase.Show = true;

					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojinum_0" + num % 10));

					num /= 10;
				}
			}
			
			// A non-negative num_sub shows the second slot's base and digits even for FRIEND or
			// GEM, whose switch cases left that slot hidden.
			if (num_sub >= 0)
			{
				AbsoluteLayout shoji01 =
					(AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_00_shoji_1");

				ImageView pricebase =
					(ImageView)shoji01.FindViewByExId("sw_shoji_pricebase");

				pricebase.Show = true;

				// Same digit loop as the first slot, writing into the second slot's views: 42 puts
				// 2 in the ones view and 4 in the tens view.
				int digit = num_sub.ToString().Length;

				for (int cnt = 0; cnt < digit; cnt++)
				{
					if (cnt >= numViewName.Length)
					{
						break;
					}

					pricebase =
						(ImageView)shoji01.FindViewByExId(numViewName[cnt]);
					pricebase.Show = true;

					pricebase.SetTexture(uvMan.GetTexUVList("summon_02_pack"),
											uvMan.GetUVData("sum_shojinum_0" + num_sub % 10));

					num_sub /= 10;
				}
			}
		}
	}
}
