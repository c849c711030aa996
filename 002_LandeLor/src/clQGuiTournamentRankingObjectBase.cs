/*
 * Holds what both tournament ranking row variants share: the player name and level text, a
 * character icon with its extras hidden, and a selectable background. Awake and Initialize are
 * sealed. Awake runs the subclass's bundle registration first and then adds the character child.
 * Initialize finds the shared views and then hands off to the subclass's DoInitialize. SetBaseType
 * also records whether the row is the owner's, and subclasses read that flag.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{	
	public abstract class clQGuiTournamentRankingObjectBase : clQGuiBase
	{
		const int BGTYPE_NUM = 2;

		protected clQGuiCharacter m_Chara;

		private TextView	m_PlayerNameView;
		private TextView 	m_PlayerLevelView;
		private ImageView 	m_BackGroundView;

		/// <summary>
		/// Prefix for the SetText keys. For example, with "sw_tour_player_a" the name key becomes
		/// "sw_tour_player_a_p_name". Subclasses must set it in doAwake.
		/// </summary>
		protected string	m_BaseLayoutName = "";

		/// <summary>
		/// True only after SetBaseType(0, ...). It stays false until SetBaseType is first called.
		/// </summary>
		protected bool		m_isOwner;

		/// <summary>
		/// Bundleの登録を行う
		/// ※継承先で必ず実装して下さい
		/// </summary>
		abstract protected void doAwake();

		/// <summary>
		/// DoInitializeの処理
		/// </summary>
		abstract public void DoInitialize();

		protected clQGuiTournamentRankingObjectBase() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		/// <summary>
		/// 高さを返す
		/// </summary>
		public float GetHeight()
		{
			return layout.Root.Height;
		}

		sealed override protected void Awake()
		{
			// Subclass bundles are registered before the character child is added.
			doAwake();

			m_Chara	= new clQGuiCharacter();
			AddChild("ch", m_Chara);
		}

		sealed override protected void Initialize()
		{
			// These views exist only after the layout has loaded, so every setter that uses
			// m_BackGroundView needs Initialize to have run first.
			m_PlayerNameView	= (TextView)this.layout.Root.FindViewById("p_name");
			m_PlayerLevelView	= (TextView)this.layout.Root.FindViewById("p_lvtxt");
			m_BackGroundView	= (ImageView)this.layout.Root.FindViewById("base");

			// The character icon is used for display only, so its favorite mark, checkbox, rarity
			// and status are hidden.
			m_Chara.SetDispFavorite(false);
			m_Chara.SetDispCheckbox(false);
			m_Chara.HideRarity();
			m_Chara.HideStatus();

			// 継承側さんのデータを初期化して下さい
			DoInitialize();
		}

		public void SetPlayerInfo(string level, string name)
		{
			SetText(m_BaseLayoutName + "_p_name", name, true, false);
			SetText(m_BaseLayoutName + "_p_lvtxt", level, true, false);
		}
		public void SetCharaLevel(string level)
		{
		}

		public void SetCharaElement(BelratorGlobal.emElement element )
		{
			m_Chara.SetCharaElement(element);
		}
		public void SetCharaElementByNum(int element )
		{
			// 最大属性値を超えていたら何もしない
			if(element <= 0 || element >= 5 )
				return;

			BelratorGlobal.emElement elementType =(BelratorGlobal.emElement)element;
			SetCharaElement(elementType);
		}
		public void SetCharaTexture(TexUVList uvlist,TexUVData uvdata)
		{
			m_Chara.SetCharaTexture(uvlist, uvdata);
		}
		public void SetCharaTextureById(int charaId )
		{
			m_Chara.SetCharacter( charaId );
		}
		public void SetCharaFrameType(int type)
		{
			m_Chara.SetCharaFrame(type);
		}
		public void SetBaseType(int type, int size)
		{
			if(type < 0 || type >= BGTYPE_NUM)
				return;
			
			// The texture name is built from the type and size. Type 1 with size 1 gives
			// "tour_rank_base01_s", and type 0 with size 0 gives "tour_rank_base00".
			TexUVList texuv			= uvMan.GetTexUVList(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			string	  stUVBase		= "tour_rank_base0";

			string stSize		= (size == 0) ? string.Empty : "_s";

			m_BackGroundView.SetTexture(texuv, uvMan.GetUVData(stUVBase + type.ToString() + stSize));

			m_isOwner = (type==0);
		}
	}
}
