/*
 * Shows a summoned character's detail card: name, species, element, rarity icons, digit images for
 * cost, level, max level, HP and attack, and three skill buttons for quick magic, charge magic and
 * ability. Awake creates one skill button per magic type plus a skip button. Initialize must run
 * after the layout loads, to set labels and button kinds before the Set methods fill in data.
 * DoUpdate watches the skip button: its release disables touch and calls the delegate's
 * OffEdgeFunc, and once the button is waiting again, touch is restored and AnimeEndFunc is called.
 * The number setters pick one image per decimal digit, lowest digit first.
 */
using System.Collections.Generic;

namespace LandeLor
{
	public class clQGuiSummonDetail : clQGuiBase
	{
		//レアリティの最大数
		private const int RARITY_MAX = 9;
		/// <summary>
		/// One button per emSummonDetailsMagicType value below MAX, in enum order; Initialize and
		/// SetSkillData index the list by those enum values.
		/// </summary>
		private List<clQGuiCharaSkillButton> m_Button;
		private clQGuiSkipButton m_skip;
		private InputDelegate m_delegate;
		
		public clQGuiSummonDetail( LanbeTix.Gfx.PostRenderManager.emGuiLayer layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4)
				: base(layer)
		{
		}
		
		protected override void Awake()
		{
			AssetBundleFileInfo root_file_info = new AssetBundleFileInfo();
			root_file_info.bundle = "Layout_summon";
			root_file_info.layout = "summon_root_sum_en2_layout";
			root_file_info.pack_list.Add("summon_03_pack");
			bundle_file_info_list.Add(root_file_info);

			AssetBundleFileInfo button_file_info = new AssetBundleFileInfo();
			button_file_info.bundle = "Layout_common";
			button_file_info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add(button_file_info);

			m_Button = new List<clQGuiCharaSkillButton>();
			for(int i = 0;i < (int)Quest.SummonData.emSummonDetailsMagicType.MAX;i++)
			{
				clQGuiCharaSkillButton button = new clQGuiCharaSkillButton(0);
				button.SetButtonType();
				button.Load();
				// Child names are one-based, running from skill_1 upward.
				AddChild("skill_"+(i+1),button);
				m_Button.Add(button);
			}
			
			m_skip = new clQGuiSkipButton();
			AddChild ("skip", m_skip);
		}
		
		protected override void DoUpdate()
		{
			switch(m_phase)
			{
				//----------------------------------
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation()) 
				{
					layout.Root.StartAllAnimLoop (HEAD_LOOP);
					EnableTouchCheck (true,true);
					m_phase = emPhase.ON_00;
				}
				break;
				
				//----------------------------------	
			case emPhase.ON_00:
				if(m_skip.GetOnEdge() == true){
					UnityEngine.Debug.Log("test");
				}
				// Touch stays off until the skip button finishes, so a second release cannot start
				// another round.
				if(m_skip.GetOffEdge() == true)
				{
					EnableTouchCheck(false,true);
					m_phase = emPhase.ANIM_TOUCH;
					
					if(m_delegate != null)
					{
						m_delegate.OffEdgeFunc();
					}
				}
				break;

				//----------------------------------
			case emPhase.ANIM_TOUCH:
				// When the skip button is back to waiting, input is restored and the delegate is
				// told the animation has ended.
				if(m_skip.IsWaiting() == true)
				{
					EnableTouchCheck(true,true);
					m_phase = emPhase.ON_00;

					if(m_delegate != null)
					{
						m_delegate.AnimeEndFunc();
					}
				}
				break;
			}
		}
		
		public void Initialize()
		{
			LanbeTix.MessageManager message = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance;
			SetText("root_det_hp_num_txt",message.GetMessage("T_Party", "party_edit_hp"));
			SetText("root_det_attack_num_txt",message.GetMessage("T_Party", "party_edit_atk"));

			//マジック説明用のボタンを生成
			//クイック
			m_Button[0].SetSkillKind((int)(Quest.SummonData.emSummonDetailsMagicType.Quick));
			//チャージ
			m_Button[1].SetSkillKind((int)(Quest.SummonData.emSummonDetailsMagicType.Charge));
			//アビリティ
			m_Button[2].SetSkillKind((int)(Quest.SummonData.emSummonDetailsMagicType.Ability));

			// Indexes 0 to 2 need at least three buttons from Awake; the detail toggle is hidden
			// on all three.
			m_Button[0].SetShowDetailButton(false);
			m_Button[1].SetShowDetailButton(false);
			m_Button[2].SetShowDetailButton(false);

			LanbeTix.Gfx.ImageView name_base = layout.Root.FindViewById("name_base")as LanbeTix.Gfx.ImageView;
			name_base.IsOutScreenUpdate = true;
		}

		public void SetName(string name)
		{
			SetText("root_sum_en2_name_txt",name);
		}
		
		public void SetSpecies(int id)
		{
			string race_id = "race_" + id.ToString("D4");
			SetText("root_sum_en2_species_txt",LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Race_name",race_id));
		}
		
		public void SetCost(int num)
		{
			//桁ごとにナンバーを保存しておく
			string[] num_list = new string[]{"num_a_000001","num_a_000010","num_a_000100","num_a_001000","num_a_010000","num_a_100000"};
			
			LanbeTix.Gfx.AbsoluteLayout num_list_root = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("root_sum_en2_cost_num");
			LanbeTix.Gfx.ImageView num_view;
			
			// The digit count comes from the decimal string, so 305 has 3.
			int numMax = num.ToString().Length;
			
			// All six digit views are hidden first, so a shorter value leaves no stale digits
			// behind.
			for(int i = 0;i < num_list.Length;i++)
			{
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = false;
			}
			
			for(int i = 0;i < numMax;i++)
			{
				// Only six digit views exist, so higher digits are dropped.
				if(i >= num_list.Length)
				{
					break;
				}
				
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = true;
				// Fills from the ones view upward, taking num%10 and then dividing: 305 shows 5, 0
				// and 3.
				num_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_num_a_0" + num%10));
				num /= 10;
			}
		}
		
		public void SetLevel(int num)
		{
			//桁ごとにナンバーを保存しておく
			string[] num_list = new string[]{"num_1","num_01","num_10","num_001","num_010","num_100"};
			
			LanbeTix.Gfx.AbsoluteLayout num_list_root = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("root_sum_en2_lv_num");
			LanbeTix.Gfx.ImageView num_view;
			
			int numMax = num.ToString().Length;
			
			for(int i = 0;i < num_list.Length;i++)
			{
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = false;
			}
			
			// The level layout has a separate view group for each digit count: num_1 for one
			// digit, num_01 and num_10 for two, and num_001, num_010 and num_100 for three or
			// more.
			if(numMax == 1)
			{
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[0]);
				num_view.Show = true;
				num_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_num_c_0" + num));
			}
			else if(numMax == 2)
			{
				// For example, 47 puts 7 into num_01 and 4 into num_10.
				for(int i = 1;i < 3;i++)
				{
					num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
					num_view.Show = true;
					num_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_num_c_0" + num%10));
					num /= 10;
				}
			}
			else
			{
				// Only the lowest three digits are shown, so 1234 shows 4, 3 and 2.
				for(int i = 3;i < 6;i++)
				{
					num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
					num_view.Show = true;
					num_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_num_c_0" + num%10));
					num /= 10;
				}
			}
		}

		public void SetMaxLevel(int num)
		{
			//桁ごとにナンバーを保存しておく
			string[] num_list = new string[]{"num_b_001","num_b_010","num_b_100"};
			
			LanbeTix.Gfx.AbsoluteLayout num_list_root = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("root_sum_en2_max_num");
			LanbeTix.Gfx.ImageView num_view;
			
			int numMax = num.ToString().Length;
			
			for(int i = 0;i < num_list.Length;i++)
			{
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = false;
			}
			

			// There are three b-style digit views; values above 999 keep only their lowest three
			// digits.
			for(int i = 0;i < numMax;i++)
			{
				if(i >= num_list.Length)
				{
					break;
				}
				
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = true;
				num_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_num_b_0" + num%10));
				num /= 10;
			}
		}
		
		public void SetHpNum(int num)
		{
			//桁ごとにナンバーを保存しておく
			string[] num_list = new string[]{"num_a_000001","num_a_000010","num_a_000100","num_a_001000","num_a_010000","num_a_100000"};
			
			// Uses the same six-view digit scheme as SetCost, under the HP number layout.
			LanbeTix.Gfx.AbsoluteLayout num_list_root = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("root_sum_en2_hp_num");
			LanbeTix.Gfx.ImageView num_view;
			
			int numMax = num.ToString().Length;
			
			for(int i = 0;i < num_list.Length;i++)
			{
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = false;
			}
			
			for(int i = 0;i < numMax;i++)
			{
				if(i >= num_list.Length)
				{
					break;
				}
				
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = true;
				num_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_num_a_0" + num%10));
				num /= 10;
			}
		}
		
		public void SetAtkNum(int num)
		{
			//桁ごとにナンバーを保存しておく
			string[] num_list = new string[]{"num_a_000001","num_a_000010","num_a_000100","num_a_001000","num_a_010000","num_a_100000"};
			
			// Uses the same scheme as SetHpNum, under the attack number layout.
			LanbeTix.Gfx.AbsoluteLayout num_list_root = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId("root_sum_en2_atk_num");
			LanbeTix.Gfx.ImageView num_view;
			
			int numMax = num.ToString().Length;
			
			for(int i = 0;i < num_list.Length;i++)
			{
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = false;
			}
			
			for(int i = 0;i < numMax;i++)
			{
				if(i >= num_list.Length)
				{
					break;
				}
				
				num_view = (LanbeTix.Gfx.ImageView)num_list_root.FindViewById(num_list[i]);
				num_view.Show = true;
				num_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_num_a_0" + num%10));
				num /= 10;
			}
		}
		
		public void SetType(LandeLor.Game.BelratorGlobal.emElement type)
		{
			int typeId = (int)type;
			LanbeTix.Gfx.ImageView typeView = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("root_sum_en2_type");
			// The element value is padded to two digits to form the icon name, so 3 becomes "03".
			typeView.SetTexture(uvMan.GetTexUVList("common_00_pack"),uvMan.GetUVData("common_icon_type_l_" + typeId.ToString("D02")));
		}

		public void SetRarityIcon(int rarity,int monster_id)
		{
			// Values above nine return without any change; otherwise rarity is not read, because
			// the icon count comes from the monster's maximum rarity.
			if(rarity > RARITY_MAX)
			{
				return;
			}

			int maxrarity = LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.GetMonsterRarityMax(monster_id);

			// Views rare1 to rare9 all get the same icon, and the first maxrarity of them are
			// shown: maxrarity 5 shows 1 to 5 and hides 6 to 9.
			for(int i = 1;i <= RARITY_MAX;i++)
			{
				LanbeTix.Gfx.ImageView rarity_view = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("root_sum_en2_rare"+i);
				rarity_view.SetTexture(uvMan.GetTexUVList("summon_03_pack"),uvMan.GetUVData("summon_rare_00"));
				if(i > maxrarity)
				{
					rarity_view.Show = false;
				}
				else
				{
					rarity_view.Show = true;
				}
			}
		}
		
		public void SetSkillData(int index,int id)
		{
			// A negative id turns the button off and leaves its texts unchanged.
			if(id < 0)
			{
				m_Button[index].Off();
				return;
			}

			m_Button[index].In();
			
			switch(index)
			{
			case ((int)Quest.SummonData.emSummonDetailsMagicType.Quick):
				m_Button[index].SetSkillName(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Qm_name", "qm_id_"+id.ToString()));
				m_Button[index].SetSkillText(LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.CreateQuickMagicComment(id));
				break;
			case ((int)Quest.SummonData.emSummonDetailsMagicType.Charge):
				m_Button[index].SetSkillName(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Cm_name", "cm_id_"+id.ToString()));
				m_Button[index].SetSkillText(LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.CreateChargeMagicComment(id)) ;
				break;
			case ((int)Quest.SummonData.emSummonDetailsMagicType.Ability):
			// Index values other than Quick and Charge fall through to the ability texts.
			default:
				m_Button[index].SetSkillName(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("Ab_name", "ab_id_"+id.ToString()));
				m_Button[index].SetSkillText(LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.CreateAbilityComment(id));
				break;
			}
		}
		
		public void SetDelegate(InputDelegate clDelegate)
		{
			m_delegate = clDelegate;
		}
		
		public bool IsSkipTouch()
		{
			// Reads touch 0 directly and asks the layout which view it hit, independent of the
			// skip button's edge state.
			LanbeTix.TouchInfo info = LanbeTix.InputManager.Instance.GetTouchInfo( 0 );
			if( info != null && layout.TouchUpdate (info) == "skip") 
			{
				return true;
			}
			
			return false;
		}
		
		public void DetailShow(bool show)
		{
			// Walks only the direct children of the root: image and text views are shown or
			// hidden, and nested layouts are enabled or disabled, except the one with ID skip,
			// which stays active.
			for (int i = 0; i < layout.Root.viewCount; ++i) 
			{             
				if(layout.Root[i] is LanbeTix.Gfx.ImageView)
				{
					LanbeTix.Gfx.ImageView imageView = (LanbeTix.Gfx.ImageView)layout.Root[i];
					imageView.Show = show;
				}
				else if(layout.Root[i] is LanbeTix.Gfx.TextView)
				{
					LanbeTix.Gfx.TextView textView = (LanbeTix.Gfx.TextView)layout.Root[i];
					textView.Show = show;
				}
				else if(layout.Root[i] is LanbeTix.Gfx.AbsoluteLayout)
				{
					LanbeTix.Gfx.AbsoluteLayout absolute = (LanbeTix.Gfx.AbsoluteLayout)layout.Root[i];
					if(!absolute.ID.Equals("skip"))
					{
						absolute.enabled = show;
					}
				}
			}

			// The skill buttons follow the same flag through In and Off.
			for(int i = 0;i < m_Button.Count;i++)
			{
				if(show == true)
				{
					m_Button[i].In();
				}
				else
				{
					m_Button[i].Off();
				}
			}
		}		
	}
}
