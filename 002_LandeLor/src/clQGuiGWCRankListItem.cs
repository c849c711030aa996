/*
 * Builds one row of an event ranking list: a character icon, name, level, point, turn and time
 * texts, a rank number with a gold, silver or bronze decoration, and a swappable background. Awake
 * creates the decoration and character children and registers every layout they need. Initialize
 * later caches the views from the loaded layout, and the public setters only write into those
 * cached views, so they need Initialize to have run first. Text setters fill in a message
 * template, while SetRank and SetRankDecoration switch parts on and off instead of rebuilding
 * them.
 */
using System;

namespace LandeLor
{
    public class clQGuiGWCRankListItem : clQGuiEventRankListItemBase
    {
        /// <summary>
        /// Number of background variants, matching the two cases that SetBaseType handles.
        /// </summary>
        protected const Int32 BGTYPE_NUM = 2;

        /// <summary>
        /// Gold decoration, enabled by SetRankDecoration only for type 1; silver and bronze follow
        /// the same pattern with types 2 and 3.
        /// </summary>
        protected clQGuiRankDecoration m_RankGold;

        /// <summary>
        /// 銀
        /// </summary>
        protected clQGuiRankDecoration m_RankSilver;

        /// <summary>
        /// 銅
        /// </summary>
        protected clQGuiRankDecoration m_RankBronze;

        /// <summary>
        /// Character icon child attached at "ch"; Initialize hides its checkbox, favorite mark,
        /// status and rarity, so only the portrait, element and frame remain.
        /// </summary>
        protected clQGuiCharacter m_Chara;

        /// <summary>
        /// 名前
        /// </summary>
        protected LanbeTix.Gfx.TextView m_Name;

        /// <summary>
        /// Level text, written by SetPlayerLevel exactly as given, with no formatting.
        /// </summary>
        protected LanbeTix.Gfx.TextView m_Level;

        /// <summary>
        /// ポイント数
        /// </summary>
        protected LanbeTix.Gfx.TextView m_PointNum;

        /// <summary>
        /// 挑戦ターン数
        /// </summary>
        protected LanbeTix.Gfx.TextView m_TurnNum;

        /// <summary>
        /// タイム数
        /// </summary>
        protected LanbeTix.Gfx.TextView m_TimeNum;

        /// <summary>
        /// 背景
        /// </summary>
        protected LanbeTix.Gfx.ImageView m_BackGroundView;

        /// <summary>
        /// 順位の数字
        /// </summary>
        protected NumView m_RankNum;

        /// <summary>
        /// Unit image beside the rank number; SetRank renders it only for ranks above zero.
        /// </summary>
        protected LanbeTix.Gfx.ImageView m_Unit;

        /// <summary>
        /// Image shown in place of the number when the rank is zero or less; it starts hidden.
        /// </summary>
        protected LanbeTix.Gfx.ImageView m_Out;

        /// <summary>
        /// データを持つかどうか
        /// </summary>
        protected bool m_bHasData;

        public clQGuiGWCRankListItem()
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Awake()
        {
            m_RankGold = new clQGuiRankDecoration();
            m_RankSilver = new clQGuiRankDecoration();
            m_RankBronze = new clQGuiRankDecoration();
            m_Chara = new clQGuiCharacter();
            clQGuiBase.AssetBundleFileInfo info;
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_rank_pl2_layout";
            info.pack_list.Add("event_pack");
            // The row layout and the common pack are registered on this object, while each
            // decoration below gets its own info so it loads its own layout.
            AddBundleFileInfo(info);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_common";
            info.pack_list.Add("common_00_pack");
            AddBundleFileInfo(info);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_rankdeco_1_layout";
            info.pack_list.Add("event_pack");
            m_RankGold.AddBundleFileInfo(info);
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_rankdeco_2_layout";
            info.pack_list.Add("event_pack");
            m_RankSilver.AddBundleFileInfo(info);
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_rankdeco_3_layout";
            info.pack_list.Add("event_pack");
            m_RankBronze.AddBundleFileInfo(info);
            // All three decorations share the "rankdeco" slot; they are attached bronze, silver,
            // gold, and SetRankDecoration enables at most one of them at a time.
            AddChild("rankdeco", m_RankBronze);
            AddChild("rankdeco", m_RankSilver);
            AddChild("rankdeco", m_RankGold);
            AddChild("ch", m_Chara);
        }

        protected override void Initialize()
        {
            SetText("sw_rank_pl2_pt", "T_my_menu", "ev_his_gwc_pt");
            SetText("sw_rank_pl2_turn", "UI_event", "ev_gwc_ran_turn");
            SetText("sw_rank_pl2_time", "UI_event", "ev_gwc_ran_time");
            // Views are looked up by id in the loaded layout, and every setter below depends on
            // these assignments.
            m_Name = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("name");
            m_Level = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("lv");
            m_PointNum = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("pt_num");
            m_TurnNum = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("turn_num");
            m_TimeNum = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("time_num");
            m_Unit = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("unit");
            m_Out = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("out");
            m_Out.Show = false;

            LanbeTix.Gfx.AbsoluteLayout numobj = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewById("rank_num");
            // Each of the 11 digit slots, num_00 to num_10, is stored in both columns of the
            // array, so both entries of a row refer to the same image view.
            LanbeTix.Gfx.ImageView[,] num = new LanbeTix.Gfx.ImageView[11, 2];
            for (Int32 i = 0; i <= 10; ++i)
            {
                num[i, 0] = numobj.FindViewById("num_" + i.ToString("D2")) as LanbeTix.Gfx.ImageView;
                num[i, 1] = numobj.FindViewById("num_" + i.ToString("D2")) as LanbeTix.Gfx.ImageView;
            }

            string rank_base = "ev_ranknum_0";
            // The number view draws its digits from the event_pack UV list, using the two texture
            // names set on the next line.
            m_RankNum = new NumView(11, num, uvMan.GetTexUVList("event_pack"));
            m_RankNum.SetTextureName(rank_base, "ev_ranknum_10");

            m_Chara.SetDispCheckbox(false);
            m_Chara.SetDispFavorite(false);
            m_Chara.HideStatus();
            m_Chara.HideRarity();
            m_BackGroundView = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("base");
            // A freshly initialized row carries no data until a caller sets HasData.
            m_bHasData = false;
        }

        /// <summary>
        /// グラフィックの高さ
        /// </summary>
        public override float GetHeight()
        {
            return layout.Root.Height;
        }

        public void SetPlayerName(string name)
        {
            m_Name.Text = name;
        }

        public void SetPlayerLevel(string level)
        {
            m_Level.Text = level;
        }
        
        public void SetGWCPoint(string point)
        {
            // The template is fetched on each call and every "{%num}" in it is replaced with the
            // given string; for example, point "1200" turns each placeholder into 1200. A template
            // without the placeholder is shown unchanged. SetTurn and SetAnswerTime work the same
            // way with their own templates.
            string t = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("T_my_menu", "ev_his_gwc_pt_value");
            t = t.Replace("{%num}", point);
            m_PointNum.Text = t;
        }

        /// <summary>
        /// 挑戦ターン数
        /// </summary>
        public void SetTurn(string turn)
        {
            string t = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("UI_event", "ev_gwc_ran_turn_value");
            t = t.Replace("{%num}", turn);
            m_TurnNum.Text = t;
        }

        /// <summary>
        /// 回答時間
        /// </summary>
        public void SetAnswerTime(string time)
        {
            string t = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("UI_event", "ev_gwc_ran_time_value");
            t = t.Replace("{%num}", time);
            m_TimeNum.Text = t;
        }

        /// <summary>
        /// 順位
        /// </summary>
        public void SetRank(int ranknum)
        {
            m_RankNum.SetNum(ranknum);
            // A rank of zero or less counts as out of the ranking: SetRank(0) disables the number
            // and renders the out image, while SetRank(5) shows the digits and the unit image
            // instead.
            bool flag = ranknum <= 0;
            // These views are looked up again from the layout instead of reusing the cached
            // fields.
            LanbeTix.Gfx.ImageView out_img = (LanbeTix.Gfx.ImageView)layout.FindViewById("out");
            LanbeTix.Gfx.ImageView unit_img = (LanbeTix.Gfx.ImageView)layout.FindViewById("unit");
            m_RankNum.SetEnable(!flag);
            out_img.IsRender = flag;
            unit_img.IsRender = !flag;
        }

        public void SetRankDecoration(int type)
        {
            // Any type other than 1, 2 or 3 turns all three decorations off.
            m_RankGold.SetEnable(type == 1);    //1位
            m_RankSilver.SetEnable(type == 2);  //2位
            m_RankBronze.SetEnable(type == 3);  //3位
        }

        public void SetCharaElement(LandeLor.Game.BelratorGlobal.emElement element)
        {
            m_Chara.SetCharaElement(element);
        }

        public void SetCharaElementByNum(int element)
        {
            // Only element values 1 to 4 are accepted; anything else returns early and keeps the
            // element already shown.
            if (element <= 0 || element >= 5)
            {
                return;
            }
            LandeLor.Game.BelratorGlobal.emElement e = (LandeLor.Game.BelratorGlobal.emElement)element;
            m_Chara.SetCharaElement(e);
        }

        public void SetCharaTexture(LanbeTix.Gfx.TexUVList uvlist, LanbeTix.Gfx.TexUVData uvdata)
        {
            m_Chara.SetCharaTexture(uvlist, uvdata);
        }

        public void SetCharaTextureById(int charaId)
        {
            // Only the remainder modulo 10000 is passed on, so 1012345 becomes 2345, whereas
            // SetCharaById passes the id unchanged. Under C# remainder rules a negative id stays
            // negative.
            int id = charaId % 10000;
            m_Chara.SetCharacter(id);
        }

        public void SetCharaFrameType(int type)
        {
            m_Chara.SetCharaFrame(type);
        }

        public void SetCharaById(int charaId)
        {
            m_Chara.SetCharacter(charaId);
        }

        public void SetBaseType(int type)
        {
            // Type 0 selects ev_rankbase_02 and type 1 selects ev_rankbase_03; any other value
            // leaves the current background as it is.
            switch (type)
            {
                case 0:
                    m_BackGroundView.SetTexture(
                        uvMan.GetTexUVList("event_pack"),
                        uvMan.GetUVData("ev_rankbase_02"));
                    break;
                case 1:
                    m_BackGroundView.SetTexture(
                        uvMan.GetTexUVList("event_pack"),
                        uvMan.GetUVData("ev_rankbase_03"));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Flag kept only for callers; nothing in this class reads it apart from this getter.
        /// </summary>
        public bool HasData
        {
            get
            {
                return m_bHasData;
            }
            set
            {
                m_bHasData = value;
            }
        }

        public void SetVisible(bool visible)
        {
            // Toggles the whole row through its layout root, independent of SetCharaVisible, which
            // affects only the character child.
            layout.Root.enabled = visible;
        }

        public void SetCharaVisible(bool visible)
        {
            m_Chara.SetCharaEnable(visible);
        }
    }
}
