/*
 * Shows a set of downloaded banner textures and swaps them every five seconds while more than one
 * is loaded. It draws into two image slots in turn: the next texture is set on the hidden slot,
 * then a Go animation moves to that slot. SetBunner requests a texture bundle, and its callback
 * registers each texture under BundleIdentifier plus an index, shows texture 0 and asks Parent to
 * build page markers. SetNextTexture and SetPrevTexture run from the timer in DoUpdate and from
 * the container's touch handling, and each reports the new index back through
 * Parent.ChangeBunnerGuide.
 */
using System;
using UnityEngine;
using LanbeTix;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>UI 召喚バナー </summary>
	public class clQGuiSummonBanner : clQGuiBase
	{
		/// <summary>
		/// Set only by the texture callback, from the number of loaded objects; the timer check and
		/// the wraparound arithmetic both depend on it.
		/// </summary>
		int mTextureNum;            // 総テクスチャ数
		int mNowTextureId;          // 現在表示されているテクスチャのId
		/// <summary>
		/// Which of the two image slots, 0 or 1, holds the texture on screen; it selects both the
		/// view id and the ON phase.
		/// </summary>
		int mNowIndex;              // 背景テクスチャのIndex

		float mTimer;               // バナー表示用タイマー
		/// <summary>
		/// Compared with mTimer, which is reset to 0 each time an ON phase is entered.
		/// </summary>
		float mWaitCount = 5f;      // バナー表示時間 5秒

		int mStep;

		public int TextureID
		{
			get { return mNowTextureId; }
		}

		public clQGuiSummonBannerContainer Parent
		{
			get;
			set;
		}

		/// <summary>
		/// Shared key prefix: LoadCommonUvList and SetBunner both overwrite it, and whichever ran
		/// last decides the keys that the texture callback registers and the swap methods look up.
		/// </summary>
		string BundleIdentifier;
		string m_uvData;

		bool mLoadedEnd;

		/// <summary>コンストラクタです</summary>
		public clQGuiSummonBanner()
			: base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		/// <summary>初期化処理です</summary>
		protected override void Awake()
		{
            AssetBundleFileInfo info = new AssetBundleFileInfo();
            info.bundle = "Layout_summon";
            info.pack_list.Add("summon_02_pack");
            info.layout = "summon_sw_summonbanner_anim_layout";
            info.anim_list.Add("summon_sw_summonbanner_anim_anim");

            bundle_file_info_list.Add(info);

			mNowIndex = 0;
        }

        private LanbeTix.Gfx.TexUVListManager m_UvMan = new LanbeTix.Gfx.TexUVListManager();
		private AssetBundleRequests common = new AssetBundleRequests(150);
		private AssetBundleRequests bundle = new AssetBundleRequests(150);

		/// <summary>更新処理です</summary>
		protected override void DoUpdate()
		{
			LanbeTix.TouchInfo touchInfo = LanbeTix.InputManager.Instance.GetTouchInfo(0);

			switch (m_phase)
			{
				case emPhase.ANIM_IN:
					if (layout.Root.CheckAnimation() == false)
					{
						EnableTouchCheck(true, true);
						// The phase is found by adding mNowIndex to ON_00, so slot 1 lands on the
						// phase that follows ON_00 in the enum; each slot has its own loop
						// animation.
						m_phase = (emPhase)((int)emPhase.ON_00 + mNowIndex);
						if (m_phase == emPhase.ON_00)
						{
							layout.Root.StartAllAnimLoop("lo_");
						}
						else if (m_phase == emPhase.ON_01)
						{
							layout.Root.StartAllAnimLoop("lo_01");
						}

						mTimer = 0;
					}
                    break;

				case emPhase.ON_00:
					// With one texture or none, nothing rotates and the timer is not advanced.
					if (mTextureNum > 1)
					{
						mTimer += Time.deltaTime;

						if (mTimer >= mWaitCount)
						{
							SetNextTexture();
						}
					}
					break;

				case emPhase.ON_01:
					if (mTextureNum > 1)
					{
						mTimer += Time.deltaTime;

						if (mTimer >= mWaitCount)
						{
							SetNextTexture();
						}
					}
					break;
				// When the Go animation ends, m_go_target 1 picks slot 1's loop and ON_01, and any
				// other value picks slot 0's; the timer restarts so the next swap is a full
				// interval away.
				case emPhase.ANIM_GO:
					if (layout.Root.CheckAnimation() == false)
					{
						if (m_go_target == 1)
						{
							layout.Root.StartAllAnimLoop("lo_01");
							m_phase = emPhase.ON_01;
						}
						else
						{
							layout.Root.StartAllAnimLoop("lo_");
							m_phase = emPhase.ON_00;
						}

						mTimer = 0;
					}
					break;
			}
		}

		/// <summary>次のテクスチャに切り替えます</summary>
		public void SetNextTexture()
		{
			// Ignored outside the ON phases, which also drops timer and arrow requests while a Go
			// animation plays.
			if (m_phase != emPhase.ON_00 && m_phase != emPhase.ON_01)
			{
				return;
			}

			// Toggles the slot, 0 to 1 and 1 to 0, so the new texture goes onto the slot not
			// currently on screen.
			mNowIndex++;
			mNowIndex %= 2;
			
			LanbeTix.Gfx.ImageView backImg
				= layout.Root.FindViewByExId("summon_banner0" + mNowIndex + "_banner") as LanbeTix.Gfx.ImageView;

			// Wraps forward: with 3 textures and id 2, (2+1)%3 gives 0.
			int nextTextureId = mNowTextureId + 1;
			nextTextureId %= mTextureNum;

			LanbeTix.Gfx.TexUVList texList
				= m_UvMan.GetTexUVList("" + BundleIdentifier + "_" + nextTextureId);
			LanbeTix.Gfx.TexUVData texUvData
				= m_UvMan.GetUVData("" + BundleIdentifier + "_" + nextTextureId);

			backImg.SetTexture(texList, texUvData);

			mNowTextureId = nextTextureId;

			Go(mNowIndex);

			if (Parent != null)
			{
				Parent.ChangeBunnerGuide(mTextureNum, mNowTextureId);
			}
		}

		/// <summary>前のテクスチャに切り替えます</summary>
		public void SetPrevTexture()
		{
			if (m_phase != emPhase.ON_00 && m_phase != emPhase.ON_01)
			{
				return;
			}

			// Backward moves also alternate slots, in the same way as SetNextTexture.
			mNowIndex++;
			mNowIndex %= 2;
			
			LanbeTix.Gfx.ImageView backImg
				= layout.Root.FindViewByExId("summon_banner0" + mNowIndex + "_banner") as LanbeTix.Gfx.ImageView;

			int nextTextureId = mNowTextureId - 1;
			
			// Wraps backward: from id 0, the -1 is replaced by mTextureNum - 1, which is 2 with
			// three textures.
			if (nextTextureId < 0)
			{
				nextTextureId = mTextureNum - 1;
			}

			LanbeTix.Gfx.TexUVList texList
				= m_UvMan.GetTexUVList("" + BundleIdentifier + "_" + nextTextureId);
			LanbeTix.Gfx.TexUVData texUvData
				= m_UvMan.GetUVData("" + BundleIdentifier + "_" + nextTextureId);

			backImg.SetTexture(texList, texUvData);

			mNowTextureId = nextTextureId;

			Go(mNowIndex);

			if (Parent != null)
			{
				Parent.ChangeBunnerGuide(mTextureNum, mNowTextureId);
			}
		}

		public void LoadCommonUvList(int type)
		{
			// Padded to four digits: type 2 gives "2000" and type 0 gives "0000".
			BundleIdentifier = (type*1000).ToString("D4");

			common.Request(
				"dl_summon_"+ BundleIdentifier + "_pack_uvlist_" + Singleton<BelratorGlobal>.Instance.SettingLanguage + ".xab",
				AssetBundleRequest.CreateCallBack<int>(LoadedCommonUVData, 0), true);
		}

		public bool CommonLoadedEnd()
		{
			// True once the request is no longer in flight, whether or not it succeeded.
			return (common.IsTrying() == false);
		}

		public bool TextureLoadedEnd()
		{
			if (bundle.IsTrying())
			{
				return false;
			}

			// Stays false after a failed load, because the callback returns on error before
			// setting it.
			return mLoadedEnd;
		}

		public void SetBunner(int textureId)
		{
			// textureId is padded to four digits, so 12 becomes 0012; this prefix, without the
			// language suffix, keys the registered textures.
			this.BundleIdentifier = "Dl_Tex_summon_banner_" + textureId.ToString("D4");

			// Cleared before the request so TextureLoadedEnd cannot report an earlier bundle as
			// loaded.
			mLoadedEnd = false;

			string texture_name = "Dl_Tex_summon_banner_" + textureId.ToString("D4") + "_" + Singleton<BelratorGlobal>.Instance.SettingLanguage;

			Debug.Log("texture_name : " + texture_name);

			bundle.Request(texture_name + ".xab",
			               AssetBundleRequest.CreateCallBack<int>(LoadedBundleTexture, 0), true);
		}

        private void LoadedCommonUVData(AssetBundleRequest rq, int index)
		{
			Debug.Log("callback LoadedCommonUVData");
			if (rq.HasError())
			{
				return;
			}
			// Only the first object is read, and its string form is kept.
			UnityEngine.Object obj = rq.Response.Objects[0];
			
			m_uvData = obj.ToString();
		}

		private void LoadedBundleTexture(AssetBundleRequest rq, int index)
		{
			Debug.Log("callback LoadedBundleTexture");
			if (rq.HasError())
			{
				return;
			}
			
			 LandeLor.AssetObjects objects = rq.Response.Objects;

			mTextureNum = objects.Count;

			for (int i = 0; i < objects.Count; ++i)
			{
				Texture2D tex = objects.Objects[i] as Texture2D;
				// Texture i is registered as BundleIdentifier_i, the same key shape that
				// SetNextTexture and SetPrevTexture build.
				string identifier = BundleIdentifier + "_" + i;
				m_UvMan.InitializeSimpleTexture(tex, identifier);
			}

			// The first texture goes into slot 00; Awake sets mNowIndex to 0, so slot 0 is the one
			// shown at first.
			LanbeTix.Gfx.ImageView backImg =
				layout.Root.FindViewByExId("summon_banner00_banner") as LanbeTix.Gfx.ImageView;

			LanbeTix.Gfx.TexUVList texList = m_UvMan.GetTexUVList( "" + BundleIdentifier + "_" + 0 );
			LanbeTix.Gfx.TexUVData texUvData = m_UvMan.GetUVData( "" + BundleIdentifier + "_" + 0 );

			backImg.SetTexture(texList, texUvData);

			mLoadedEnd = true;

            if (Parent != null)
			{
				// Hands the count to the container, which lays out one page marker per texture, or
				// removes the arrows when there is only one.
				Parent.CreatePageGuide(mTextureNum);
			}
        }
    }
}
