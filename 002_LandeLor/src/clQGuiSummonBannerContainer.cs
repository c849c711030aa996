/*
 * Builds the summon banner panel: a container that owns the rotating banner, left and right arrow
 * buttons and a sale-time label, each added as a named child in Awake. The two arrow classes run
 * the same touch-driven state machine and differ only in the layout they load. Each frame the
 * container polls the arrows' off edges and taps on its frame, and forwards them to the banner's
 * SetPrevTexture and SetNextTexture. In the other direction, the banner calls CreatePageGuide once
 * its textures load and ChangeBunnerGuide after each swap, so the row of page markers follows the
 * shown texture.
 */
using System.Collections.Generic;


namespace LandeLor
{

	/// <summary>
	/// Left arrow. A touch moves it from the idle loop in ON_00 to the pressed look in ON_01
	/// through Go(1); leaving or releasing returns it, and loop_anim tells ON_00 to restart the
	/// idle loop after a Go(0).
	/// </summary>
	public class clQGuiBannerArrow_L : clQGuiButton
	{
		private bool loop_anim;

		public clQGuiBannerArrow_L()
			: base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
		}
		
		protected override void Awake()
		{
			AssetBundleFileInfo file = new AssetBundleFileInfo();
			file.bundle = "Layout_summon";
			file.pack_list.Add("summon_02_pack");
			file.layout = "summon_sw_summon_yaji_banner_00_layout";
			file.anim_list.Add("summon_sw_summon_yaji_banner_00_anim");
			bundle_file_info_list.Add (file);
		}

		protected override void DoUpdate ()
		{
			LanbeTix.TouchInfo info = LanbeTix.InputManager.Instance.GetTouchInfo( 0 );
			UpdateTouchStat();
			
			switch(m_phase)
			{
				//アニメーション処理
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					EnableTouchCheck (true,true);
					m_phase = emPhase.ON_00;
				}
				break;
				
			case emPhase.ON_00:
				// Set when the pressed state is left through Go(0), so the idle loop restarts once
				// the arrow is back in ON_00.
				if(loop_anim == true)
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					loop_anim = false;
				}

				if(GetOnEdge())
				{
					Go(1);
				}
				break;
				
			case emPhase.ON_01:
				// When the touch is gone or has slid off, Go(0) returns the arrow to its normal
				// look.
				if(IsNone() || GetOffEdge())
				{
					Go(0);
					loop_anim = true;
				}
				
				// A release moves to ON_03 without calling Go; there a renewed hold goes back to
				// ON_01, and no touch restarts the idle loop.
				if(IsRelease())
				{
					m_phase = emPhase.ON_03;
					
				}
				break;
				
			case emPhase.ON_02:
				layout.Root.StartAllAnimLoop (HEAD_LOOP);
				m_phase = emPhase.ON_00;
				break;

			case emPhase.ON_03:
				if(IsHold())
				{
					m_phase = emPhase.ON_01;
				}

				if(IsNone())
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					m_phase = emPhase.ON_00;
				}
				break;

				//色変更
			case emPhase.ANIM_GO:
				if(!layout.Root.CheckAnimation())
				{
					// The loop name adds the two-digit target: target 1 gives HEAD_LOOP + "01" and
					// the phase ON_09 + 1.
					layout.Root.StartAllAnimLoop (HEAD_LOOP+m_go_target.ToString("D02"));
					m_phase = (emPhase)((int)emPhase.ON_09+m_go_target);
				}
				break;
				
				//----------------------------------
			case emPhase.ANIM_EN:
				// Once the closing animation is done, touch is disabled before Off().
				if(layout.Root.CheckAnimation() == false) 
				{
					EnableTouchCheck(false,true);
					Off();
				}
				break;
				
			case emPhase.OFF_00:
				layout.Root.enabled = false;
				break;
			}
		}
	}

	/// <summary>
	/// Right arrow; it handles phases the same way as clQGuiBannerArrow_L, and only its layout and
	/// animation names differ.
	/// </summary>
	public class clQGuiBannerArrow_R : clQGuiButton
	{
		private bool loop_anim;

		public clQGuiBannerArrow_R()
			: base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
		}
		
		protected override void Awake()
		{
			AssetBundleFileInfo file = new AssetBundleFileInfo();
			file.bundle = "Layout_summon";
			file.pack_list.Add("summon_02_pack");
			file.layout = "summon_sw_summon_yaji_banner_01_layout";
			file.anim_list.Add("summon_sw_summon_yaji_banner_01_anim");
			bundle_file_info_list.Add (file);
		}
		
		protected override void DoUpdate ()
		{
			
			LanbeTix.TouchInfo info = LanbeTix.InputManager.Instance.GetTouchInfo( 0 );
			UpdateTouchStat();
			
			switch(m_phase)
			{
				//アニメーション処理
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					EnableTouchCheck (true,true);
					m_phase = emPhase.ON_00;
				}
				break;
				
			case emPhase.ON_00:
				if(loop_anim == true)
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					loop_anim = false;
				}
				
				if(GetOnEdge())
				{
					Go(1);
				}
				break;
				
			case emPhase.ON_01:
				if(IsNone() || GetOffEdge())
				{
					Go(0);
					loop_anim = true;
				}
				
				if(IsRelease())
				{
					m_phase = emPhase.ON_03;
				}
				break;
				
			case emPhase.ON_02:
				layout.Root.StartAllAnimLoop (HEAD_LOOP);
				m_phase = emPhase.ON_00;
				break;
				
			case emPhase.ON_03:
				if(IsHold())
				{
					m_phase = emPhase.ON_01;
				}
				
				if(IsNone())
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					m_phase = emPhase.ON_00;
				}
				break;
				
				//色変更
			case emPhase.ANIM_GO:
				if(!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP+m_go_target.ToString("D02"));
					m_phase = (emPhase)((int)emPhase.ON_09+m_go_target);
				}
				break;
				
				//----------------------------------
			case emPhase.ANIM_EN:
				if(layout.Root.CheckAnimation() == false) 
				{
					EnableTouchCheck(false,true);
					Off();
				}
				break;
				
			case emPhase.OFF_00:
				layout.Root.enabled = false;
				break;
			}
		}
	}

	public class clQGuiSummonBannerContainer : clQGuiBase
	{
		private clQGuiSummonBanner m_bunner;
		private List<clQGuiButton> m_Arrow;
		private clQGuiBase m_saleTime;
		private List<LanbeTix.Gfx.ImageView> m_page_guide;
		private int m_page_num;
		
		public clQGuiSummonBannerContainer()
			: base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
        {

        }


        //--------------
        protected override void Awake()
        {
			AssetBundleFileInfo file = new AssetBundleFileInfo();
			file.bundle = "Layout_summon";
			file.pack_list.Add("summon_02_pack");
			file.layout = "summon_sw_summonbanner_set_layout";
			bundle_file_info_list.Add (file);
			
			m_bunner = new clQGuiSummonBanner();
			// Parent lets the banner call back into CreatePageGuide and ChangeBunnerGuide.
			m_bunner.Parent = this;
			m_Arrow = new List<clQGuiButton>();
			
			AddChild ("bn_anim", m_bunner);
			m_Arrow.Add((clQGuiButton)new clQGuiBannerArrow_L());
			m_Arrow.Add((clQGuiButton)new clQGuiBannerArrow_R());
			// Index 0 is the left arrow and index 1 the right; DoUpdate and CreatePageGuide rely
			// on this order.
			AddChild ("yaji00", m_Arrow[0]);
			AddChild ("yaji01", m_Arrow[1]);

			m_saleTime = new clQGuiBase();
			AssetBundleFileInfo saleTime_file = new AssetBundleFileInfo();
			saleTime_file.bundle = "Layout_summon";
			saleTime_file.pack_list.Add("summon_02_pack");
			saleTime_file.layout = "summon_sw_saletime_layout";
			m_saleTime.AddBundleFileInfo(saleTime_file);
			AddChild("saletime",m_saleTime);
        }

		protected override void DoUpdate ()
		{
			LanbeTix.TouchInfo info = LanbeTix.InputManager.Instance.GetTouchInfo( 0 );
			switch(m_phase)
			{
				//アニメーション処理
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					EnableTouchCheck (true,true);
					m_phase = emPhase.ON_00;
				}
				break;
				
			case emPhase.ON_00:
				if(info != null)
				{
					string target = layout.TouchUpdate(info);
					// A finished tap on the frame view advances, but only with more than one page;
					// m_page_num stays 0 until CreatePageGuide runs, so taps do nothing before the
					// textures load.
					if(target.Equals("waku_l") && info.IsEnded && (m_page_num > 1))
					{
						m_bunner.SetNextTexture();
					}
				}
				// The off edge fires when a press ends: left goes back and right goes forward, and
				// the else lets only one of them act per frame.
				if(m_Arrow[0].GetOffEdge())
				{
					m_bunner.SetPrevTexture();
				}
				else if(m_Arrow[1].GetOffEdge())
				{
					m_bunner.SetNextTexture();
				}
				break;
			}
		}
		//-----
		//--------------
		public void LoadCommonUvList(int type)
		{
			m_bunner.LoadCommonUvList(type);
		}

		public bool CommonLoadedEnd()
		{
			// This returns the banner's CommonLoadedEnd.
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

		public void CreatePageGuide(int max)
		{
			m_page_num = max;
			// With one texture, the arrows are removed and no markers are built; ChangeBunnerGuide
			// returns early for that count, so m_page_guide is never touched. A count of 0 builds
			// an empty list.
			if(max == 1)
			{
				RemoveChild("yaji00", m_Arrow[0]);
				RemoveChild ("yaji01", m_Arrow[1]);
				return;
			}

			float now;
			float space;
			int i = 1;
			m_page_guide = new List<LanbeTix.Gfx.ImageView>();
			LanbeTix.Gfx.ViewBase pos_view_0 = layout.Root.FindViewByExId("sw_summonbanner_set_page1");
			LanbeTix.Gfx.ViewBase pos_view_1 = layout.Root.FindViewByExId("sw_summonbanner_set_page2");
			LanbeTix.Gfx.TexUVList texList = uvMan.GetTexUVList("summon_02_pack");
			LanbeTix.Gfx.TexUVData uvData = uvMan.GetUVData("sum_bn_page_on");

			// Marker spacing comes from the distance between the two placeholder views in the
			// layout.
			space = pos_view_1.X - pos_view_0.X;
			// Even counts start at offset 0 with sign -1; odd counts start at half a space with
			// sign +1.
			if(max%2 == 0)
			{
				now = 0.0f;
				i = -1;
			}
			else
			{
				now = space / 2.0f;
				i = 1;
			}

			for(int j = 0;j < max;j++)
			{
				LanbeTix.Gfx.ImageView view = new LanbeTix.Gfx.ImageView();
				// (j+1)/2 is integer division and the sign flips on each pass, so markers fan out
				// to alternate sides. Odd count 3: j0 gives 0, j1 gives -space and j2 gives
				// +space, each added to now = space/2. Even count 2: j0 gives 0 and j1 gives
				// +space.
				float posX = (space * ((j + 1) / 2) * i);
				view.Width = texList.width * uvData.width;
				view.Height = texList.height * uvData.height;
				// Shifted back by half the width so the marker is centered on its computed X.
				view.MoveX = now + posX - (view.Width / 2.0f);
				view.MoveY = (view.Height / 2.0f) * -1.0f;

				((LanbeTix.Gfx.AbsoluteLayout)pos_view_0).AddView(view);

				view.ID = j.ToString();
				view.enabled = true;
				view.Show = true;
				view.DrawLayer = (int)Layer;

				m_page_guide.Add(view);

				i *= -1;
			}
			// Reordered left to right by MoveX so that a list index matches the texture index
			// passed to ChangeBunnerGuide.
			m_page_guide.Sort((x,y) => (int)(x.MoveX - y.MoveX));
			// Starts with the first marker lit, matching texture 0, which the banner's load
			// callback shows.
			ChangeBunnerGuide(max,0);
		}

		public void ChangeBunnerGuide(int max,int now)
		{
			if(max == 1)
			{
				return;
			}
			// max must equal the number of markers built; the marker at index now gets the on
			// image and every other marker gets the off image.
			for(int i = 0;i < max;i++)
			{
				if(i == now)
				{
					m_page_guide[i].SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_bn_page_on"));
				}
				else
				{
					m_page_guide[i].SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_bn_page_off"));
				}
			}
		}

		public void SetSaleTime(string text)
		{
			// Writes the text into the label view inside the sale-time child.
			m_saleTime.SetText("sw_saletime_txtnun",text);
		}

		public void RemoveSaleTime()
		{
			RemoveChild("saletime",m_saleTime);
		}
	}
}
