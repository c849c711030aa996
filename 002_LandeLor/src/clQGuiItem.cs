using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Item icon with a count of up to six digits: a monster's icon or an item's downloaded
	/// texture. A disabled icon stays hidden through later In calls.
	/// </summary>
	public class clQGuiItem : clQGuiBase
	{
		private const string PACK = "common_ch_item_pack";
		private static readonly string[] s_digit_ids = {
			"num_01", "num_10", "num_100", "num_1000", "num_10000", "num_100000",
		};

		private ImageView m_icon;
		private ImageView[] m_digits;
		private bool m_is_enable = true;

		public clQGuiItem() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_common_ch_item";
			info.layout = "common_ch_item_sw_item3_layout";
			info.pack_list.Add(PACK);
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_icon = (ImageView)layout.Root.FindViewByExId("sw_item3_item_tex");
			m_icon.Show = true;
			m_digits = new ImageView[s_digit_ids.Length];
			for (int i = 0; i < s_digit_ids.Length; i++)
			{
				m_digits[i] = (ImageView)layout.Root.FindViewById(s_digit_ids[i]);
			}
			SetItemNum(-1);
		}

		/// <summary>
		/// Shows the icon of that reward kind and id (ItemType). False while its texture is not
		/// loaded yet, or for an unknown monster; the caller asks again later.
		/// </summary>
		public bool SetItemById(int itemType, int itemId)
		{
			if (itemType == (int)ItemType.Monster)
			{
				if (Singleton<BelratorGlobal>.Instance.GetExcelMonsterData(itemId) == null)
				{
					return false;
				}
				TexUVList list = Singleton<BelratorGlobal>.Instance.GetIconTextureManager().GetIconTexList(itemId);
				if (list == null)
				{
					return false;
				}
				SetItemTexture(list, Singleton<BelratorGlobal>.Instance.GetIconTextureManager().GetIconTexData(itemId));
				return true;
			}
			stTexUVInfo uv = Singleton<DlTextureManager>.Instance.GetItemUVInfo(itemType, itemId);
			if (uv.UVList == null || uv.UVData == null)
			{
				return false;
			}
			SetItemTexture(uv.UVList, uv.UVData);
			return true;
		}

		/// <summary>
		/// Shows the count with as many digits as it has (the last six); a negative count shows
		/// none.
		/// </summary>
		public void SetItemNum(int num)
		{
			int keta = (num < 0) ? 0 : num.ToString().Length;
			TexUVList list = uvMan.GetTexUVList(PACK);
			int rest = num;
			for (int i = 0; i < m_digits.Length; i++)
			{
				m_digits[i].Show = i < keta;
				if (i < keta)
				{
					m_digits[i].SetTexture(list, uvMan.GetUVData("com_ch_item_num" + (rest % 10)));
					rest /= 10;
				}
			}
		}

		public void SetItemTexture(TexUVList list, TexUVData data)
		{
			m_icon.SetTexture(list, data);
		}

		/// <summary>Shows or hides the icon, also for later In calls.</summary>
		public void SetEnable(bool is_disp)
		{
			m_is_enable = is_disp;
			if (layout != null)
			{
				layout.Root.enabled = is_disp;
			}
		}

		/// <summary>A disabled icon runs its in-animation unseen.</summary>
		public override void In()
		{
			if (m_phase != emPhase.OFF_00 || nouse)
			{
				return;
			}
			base.In();
			if (!m_is_enable)
			{
				layout.Root.enabled = false;
			}
		}
	}
}
