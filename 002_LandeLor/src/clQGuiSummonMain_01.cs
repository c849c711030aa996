/*
 * Shows how much the player holds of a currency on one summon screen variant, using a label image,
 * an icon and up to six digit images. On wake it queues the "summon_root_summon_01_layout" layout
 * and attaches a banner child. SetPossessionNum is the entry point: it calls HideTextures to reset
 * every element, picks the label and icon textures from the "summon_02_pack" sheet by type, and
 * passes the chosen amount to SetNumber, which draws its decimal digits. SetSetumeiTexture must be
 * called after SetPossessionNum, because HideTextures hides the same "root_summon_01_btn_setumei"
 * image that SetSetumeiTexture shows.
 */
using System.Collections.Generic;

namespace LandeLor
{
    public class clQGuiSummonMain_01 : clQGuiSummonMain
    {
        static Dictionary<string, int> li;

        public clQGuiSummonMain_01()
        {

        }

        protected override void Awake()
        {
            base.Awake();

            {
                // Queues this variant's root layout from the "Layout_summon" bundle; every later
                // FindViewByExId lookup searches this layout's root.
                AssetBundleFileInfo info = new AssetBundleFileInfo();
                info.bundle = "Layout_summon";
                info.layout = "summon_root_summon_01_layout";
                bundle_file_info_list.Add(info);
            }

            AddChild("banner", m_bunner);



        }

    	public override void AddButton(int pos, clQGuiButton button)
        {
            // Every button added here is kept in m_Buttons and is parented under the same "btn_c"
            // slot.
            m_Buttons.Add(button);
			AddChild("btn_c", button);
        }

        public override void SetPossessionNum(string type, int num, int num_sub)
        {
            // Resets the whole holding display first, so nothing from a previous call stays
            // visible, such as the icon of another currency or the extra digits of a longer
            // number.
            HideTextures();

            // All views below are looked up inside the "sw_shoji_01_shoji" layer; the price base
            // is shown for every type, even one that matches no case.
            LanbeTix.Gfx.AbsoluteLayout base_layer = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_01_shoji");
            LanbeTix.Gfx.ImageView image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_pricebase");
            image.Show = true;

            // Stays 0 for a type that matches no case below; the label and icon then stay hidden,
            // but SetNumber still shows a single "0" digit.
            int buf_num = 0;
            switch (type)
            {
                case "FRIEND":
                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojitxt");
                    image.Show = true;                    
                    image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_00"));

                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojiicon");
                    image.Show = true;
                    image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_00"));
                    buf_num = num;
                    break;
                case "GEM":
                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojitxt");
                    image.Show = true;
                    image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_01"));

                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojiicon");
                    image.Show = true;
                    image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_01"));
                    buf_num = num;
                    break;
                // The plain and _SUB types share one branch, and the choice depends only on num.
                // If num > 0, the first label/icon pair is used and num is shown; otherwise the
                // alternate pair is used and num_sub is shown. For example ("GOLD", 0, 12) shows
                // "sum_shojitxt_03", "sum_shouhi_ic_05" and the number 12.
                case "GOLD":
                case "GOLD_SUB":
                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojitxt");
                    image.Show = true;
                    if (num > 0)
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_02"));
                        buf_num = num;
                    }
                    else
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_03"));
                        buf_num = num_sub;
                    }
                    

                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojiicon");
                    image.Show = true;
                    if (num > 0)
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_02"));
                        buf_num = num;
                    }
                    else
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_05"));
                        buf_num = num_sub;
                    }
                    break;
                // Same num > 0 rule as the gold branch, with its own pair of label and icon
                // entries.
                case "SILVER":
                case "SILVER_SUB":
                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojitxt");
                    image.Show = true;
                    if (num > 0)
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_04"));
                        buf_num = num;
                    }
                    else
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_05"));
                        buf_num = num_sub;
                    }

                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojiicon");
                    image.Show = true;
                    if (num > 0)
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_03"));
                        buf_num = num;
                    }
                    else
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_06"));
                        buf_num = num_sub;
                    }
                    break;
                // Same rule again, with its own entries; callers must pass "BRONSE" or
                // "BRONSE_SUB" spelled exactly this way to reach this branch.
                case "BRONSE":
                case "BRONSE_SUB":
                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojitxt");
                    image.Show = true;
                    if (num > 0)
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_06"));
                        buf_num = num;
                    }
                    else
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojitxt_07"));
                        buf_num = num_sub;
                    }

                    image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojiicon");
                    image.Show = true;
                    if (num > 0)
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_04"));
                        buf_num = num;
                    }
                    else
                    {
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shouhi_ic_07"));
                        buf_num = num_sub;
                    }
                    break;
            }
            // Draws the digits of buf_num; SetNumber also shows the price base again on its own.
            SetNumber(buf_num, num_sub);

        }        
		
        /// <summary>
        /// Only type 0 has an effect: it shows the image that HideTextures hid. Any other value
        /// leaves that image as it is.
        /// </summary>
        public void SetSetumeiTexture(int type)
        {
            LanbeTix.Gfx.ImageView image = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("root_summon_01_btn_setumei");
            switch (type)
            {
                case 0:
                    image.Show = true;
                    break;
            }
        }

        /// <summary>
        /// Hides the price base, all six digit slots, the label and the icon inside
        /// "sw_shoji_01_shoji", plus the "root_summon_01_btn_setumei" image, which is found
        /// directly under the layout root.
        /// </summary>
        protected override void HideTextures()
        {
            LanbeTix.Gfx.AbsoluteLayout base_layer = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_01_shoji");
            LanbeTix.Gfx.ImageView image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_pricebase");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shojinum_shojinum_000001");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shojinum_shojinum_000010");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shojinum_shojinum_000100");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shojinum_shojinum_001000");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shojinum_shojinum_010000");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shojinum_shojinum_100000");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojitxt");
            image.Show = false;
            image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_shojiicon");
            image.Show = false;

            LanbeTix.Gfx.ImageView image_setumei = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("root_summon_01_btn_setumei");
            image_setumei.Show = false;
        }

        protected override void SetNumber(int num, int num_sub)
        {
            // Slot ids run from the ones digit upward, so index i holds the 10^i digit; no more
            // than these six slots are ever filled.
            string[] place_str = { 
                                                     "sw_shojinum_shojinum_000001",
                                                     "sw_shojinum_shojinum_000010",
                                                     "sw_shojinum_shojinum_000100",
                                                     "sw_shojinum_shojinum_001000",
                                                     "sw_shojinum_shojinum_010000",
                                                     "sw_shojinum_shojinum_100000",
                                                 };
            // A negative number draws nothing, so the digit slots stay as HideTextures left them.
            if (num >= 0)
            {
                LanbeTix.Gfx.AbsoluteLayout base_layer = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("sw_shoji_01_shoji");
                LanbeTix.Gfx.ImageView image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId("sw_shoji_pricebase");
                image.Show = true;

                // Digit count comes from the decimal string: 305 gives 3, and 0 gives 1, so zero
                // is drawn as one "sum_shojinum_00" digit.
                int place = num.ToString().Length;
                // Takes digits from the right. For 305, slot 000001 gets "sum_shojinum_05", 000010
                // gets "sum_shojinum_00" and 000100 gets "sum_shojinum_03". For 1234567 the six
                // slots get 7 down to 2, and the loop breaks before a seventh digit, so the
                // leading 1 is not drawn.
                for (int num_base_size = place, i = 0; i < num_base_size; ++i)
                {
                    if (i < place_str.Length)
                    {
                        image = (LanbeTix.Gfx.ImageView)base_layer.FindViewByExId(place_str[i]);
                        image.Show = true;
                        // num % 10 is 0 to 9 here, so the entry name is "sum_shojinum_00" through
                        // "sum_shojinum_09".
                        image.SetTexture(uvMan.GetTexUVList("summon_02_pack"), uvMan.GetUVData("sum_shojinum_0" + num % 10));
                        num /= 10;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }
}
