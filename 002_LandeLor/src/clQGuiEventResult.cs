/*
 * Shows the event result popup with a back button, rank text, comment text and a banner whose
 * texture is downloaded. Awake requests the language-specific UV list asset, and its callback
 * stores the asset's text in m_uvData. SetBanner requests a texture bundle whose callback builds
 * m_UvMan from that text and the texture, then applies one UV entry to the banner. The texture
 * callback reads m_uvData, so the UV list must have arrived before it runs. IsLoadedAssetBundle
 * reports when neither request queue is still trying.
 */
using System;
using System.Text;

using UnityEngine;

using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiEventResult : clQGuiBase
	{
		private clQGuiButton m_Button = null;	// 戻るボタン
		
		private TextView m_Rank = null;			// 順位
		private TextView m_Announce = null;		// コメント
		private ImageView m_Banner = null;		// サンプルバナー

		private string m_uvData = null;

		private AssetBundleRequests m_common = new AssetBundleRequests(150);
		private AssetBundleRequests m_bundle = new AssetBundleRequests(150);
		private TexUVListManager m_UvMan = new TexUVListManager();

		public clQGuiEventResult()
			: base(PostRenderManager.emGuiLayer.POPUP3)
		{
		}

		/// <summary>
		/// オーバーライド可能なインスタンス初期化処理を行います.
		/// 初期化完了まで true を返す事で、初期化待ち状態となります.
		/// </summary>
		protected override void Awake()
		{
			m_Button = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_event";
			base_info.layout = "event_root_evres_layout";
			base_info.anim_list.Add("event_root_evres_anim");
			base_info.pack_list.Add("event_pack");
			AddBundleFileInfo(base_info);

			AssetBundleFileInfo button_info = new AssetBundleFileInfo();
			button_info.bundle = "Layout_event";
			button_info.layout = "event_sw_ev_btn_bs_anim_layout";
			button_info.anim_list.Add("event_sw_ev_btn_bs_anim_anim");
			button_info.pack_list.Add("event_pack");
			m_Button.AddBundleFileInfo(button_info);

			AddChild("btn_bs", m_Button);

			// The file name joins the prefix with the language setting; with a setting of en it is
			// dl_event_pack_uvlist_en.xab.
			m_common.Request("dl_event_pack_uvlist_" + BelratorGlobal.Instance.SettingLanguage  + ".xab",
					 AssetBundleRequest.CreateCallBack<int>(LoadedCommonUVData, 0), true);
		}

		/// <summary>
		/// オーバーライド可能な初期化処理.
		/// データバイナリの読み込み直後に一度だけ行われます.
		/// </summary>
		protected override void Initialize()
		{
			m_Rank = layout.Root.FindViewById("txt_00_num") as TextView;
			m_Announce = layout.Root.FindViewById("annotxt") as TextView;
			m_Banner = layout.Root.FindViewById("ev_banner") as ImageView;
		}

		/// <summary>
		/// The popup sound plays before the base entry starts.
		/// </summary>
		public override void In()
		{
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_POPUP, false);
			base.In();
		}
		public void SetRankText(string text)
		{
			m_Rank.Text = text;
		}
		public void SetAnnounceText(string text)
		{
			m_Announce.Text = text;
		}
		public void SetBannerTexture(TexUVList list, TexUVData data)
		{
			m_Banner.SetTexture(list, data);
		}
		public void SetTitle(string text)
		{
			TextView txt = layout.Root.FindViewById("title_txt") as TextView;
			txt.Text = text;
		}

		/// <summary>
		/// GetOffEdge is read twice: once to decide whether to play the enter sound and once for
		/// the return value.
		/// </summary>
		public bool IsPushButton()
		{
			if (m_Button.GetOffEdge())
			{ // SE再生
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			}

			return m_Button.GetOffEdge();
		}

		public void SetBanner(int textureId)
		{
			string texture_name = getEventTextureName(textureId);
			Debug.Log("texture_name : " + texture_name);
			m_bundle.Request(texture_name + ".xab",
					AssetBundleRequest.CreateCallBack<RequestParam>(LoadedBundleTexture, new RequestParam(texture_name, m_Banner)),
					true);
		}
		//===========================================
		private string getEventTextureName(int textureId)
		{
			// With id 12 and language setting en this yields Dl_Tex_event_12_en; SetBanner appends
			// .xab.
			return "Dl_Tex_event_" + textureId.ToString() + "_" + BelratorGlobal.Instance.SettingLanguage;
		}

		public bool IsLoadedAssetBundle(){
			return ! m_common.IsTrying () && ! m_bundle.IsTrying ();
		}
		//===========================================
		private class RequestParam{
			public string texname;
			public ImageView image;
			public RequestParam(string texname , ImageView image){
				this.texname = texname;
				this.image = image;
			}
		}

		//===========================================
		private void LoadedBundleTexture(AssetBundleRequest rq , RequestParam param)
		{
			Debug.Log("callback LoadedBundleTexture");
			// On error the banner keeps its current texture.
			if(rq.HasError()){
				return;
			}
			// Initialises m_UvMan from the UTF-8 bytes of m_uvData and the first response object
			// as a texture. It then applies the entry event_l_1040001 from the dl_event_pack list
			// to the target image.
			m_UvMan.Initialize (Encoding.UTF8.GetBytes (m_uvData), rq.Response.Objects[0] as Texture2D);
			TexUVList texUvList = m_UvMan.GetTexUVList ("dl_event_pack");
			TexUVData uvData = texUvList.GetUVData ("event_l_1040001");

			param.image.SetTexture (texUvList , uvData);
		}
		//===========================================
		private void LoadedCommonUVData(AssetBundleRequest rq , int index)
		{
			Debug.Log("callback LoadedCommonUVData");
			if(rq.HasError()){
				return;
			}
			// The first object's ToString result becomes the UV list text; on error m_uvData is
			// left as it was.
			UnityEngine.Object obj = rq.Response.Objects[0];
			m_uvData = obj.ToString ();
		}
		//===========================================
	}
}
