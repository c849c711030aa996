/*
 * Builds the arena rule board: a popup root loads its layout and one frame child, and the frame
 * stacks heading and body parts vertically in the "arenarule" scroll view. Each heading or body
 * part holds an optional message id, and DoResourceInitialized turns that id into text from the
 * "T_Help" message table once the part's layout exists. Callers go through the root's AddRule
 * overloads, which do nothing until Awake has created the frame. The frame records every part it
 * adds, so ClearRules can remove all of them, scroll back to the top and stop any inertia.
 */
using System.Collections.Generic;
using LanbeTix;
using Gfx = LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// 掲示板一個分
	/// </summary>
	public abstract class clQGuiArenaRulePartsBase : clQGuiBase
	{
		/// <summary>
		/// Message key looked up in the "T_Help" table; null means the part's text is left as the
		/// layout has it.
		/// </summary>
		protected string					mTextId;
		protected Gfx.TextView				mText;

		protected abstract override void Awake();
		/// <summary>
		/// Called once the layout is available, because the text view it writes to is found through
		/// layout.Root.
		/// </summary>
		public abstract void DoResourceInitialized();

		protected clQGuiArenaRulePartsBase() :
			base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}
	}


	public class clQGuiArenaRuleHead : clQGuiArenaRulePartsBase
	{
		public clQGuiArenaRuleHead( string text_id = null )
		{
			mTextId = text_id;
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_heading_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}

		protected override void Initialize()
		{
		}

		public void SetHeading(string head)
		{
			// A failed lookup gives null, which the cast lets through; the is check then skips the
			// assignment.
			Gfx.TextView head_view = (Gfx.TextView)layout.Root.FindViewByExId("sw_heading_heading");
			if (head_view is Gfx.TextView)
			{
				head_view.Text = head;
			}
		}
		
		public override void DoResourceInitialized()
		{
			// Parts built with the default null id keep their layout text and are not sent to
			// MessageManager.
			if( mTextId != null ){
				SetHeading( MessageManager.Instance.GetMessage( "T_Help", mTextId ) );
			}
		}
	}

	/// <summary>
	/// 本文
	/// </summary>
	public class clQGuiArenaRuleText : clQGuiArenaRulePartsBase
	{
		public clQGuiArenaRuleText(string text_id = null)
		{
			mTextId = text_id;
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_ruletext_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);
		}

		protected override void Initialize()
		{
		}

		protected override void DoUpdate()
		{
			base.DoUpdate();
		}

		public override void In()
		{
			base.In();
		}

		public void SetBody(string body)
		{
			Gfx.TextView body_view = (Gfx.TextView)layout.Root.FindViewByExId("sw_ruletext_ruletxt");
			if (body_view is Gfx.TextView)
			{
				body_view.Text = body;
			}
		}
		
		public override void DoResourceInitialized()
		{
			if( mTextId != null ){
				SetBody( MessageManager.Instance.GetMessage( "T_Help", mTextId ) );
			}
		}
	}

	
	/// <summary>
	/// 掲示板 一式
	/// </summary>
	public class clQGuiArenaRuleRoot : clQGuiBase
	{
		/// <summary>
		/// Created in Awake; stays null before then, which is why every AddRule and ClearRules call
		/// checks it.
		/// </summary>
		private clQGuiArenaRuleFrame m_frame;

		public clQGuiArenaRuleRoot()
			:
			base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_root_rule_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);

			m_frame = new clQGuiArenaRuleFrame();
			// The frame is attached under the name "ruleflame", where this root's layout places
			// it.
			AddChild("ruleflame",m_frame);
		}

		/// <summary>
		/// Heading goes in before body, so each pair shows as a heading over its text in the scroll
		/// view.
		/// </summary>
		public void AddRule(clQGuiArenaRuleHead head,clQGuiArenaRuleText body)
		{
			if(m_frame != null)
			{
				m_frame.AddHeading(head);
				m_frame.AddBody(body);
			}
		}

		/// <summary>
		/// Dispatches by runtime type; a part that is neither a heading nor a body is ignored.
		/// </summary>
		public void AddRule(clQGuiArenaRulePartsBase parts){
			if(m_frame != null)
			{
				if( parts is clQGuiArenaRuleHead )
				{
					m_frame.AddHeading((clQGuiArenaRuleHead)parts);
				}else
				if( parts is clQGuiArenaRuleText )
				{
					m_frame.AddBody((clQGuiArenaRuleText)parts);
				}
			}
		}
		
		public void ClearRules()
		{
			if (m_frame != null)
			{
				m_frame.ClearRules();
			}
		}
	}

	public class clQGuiArenaRuleFrame : clQGuiBase
	{
		/// <summary>
		/// Keeps every added part so ClearRules can take each one back out of the scroll view.
		/// </summary>
		private List<clQGuiArenaRuleHead>	m_HeadList;
		private List<clQGuiArenaRuleText>	m_BodyList;
		
		public clQGuiArenaRuleFrame()
			: base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_ruleframe_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);

			// レイアウトデータ情報の追加
			AssetBundleFileInfo com_00 = new AssetBundleFileInfo();
			com_00.bundle = "Layout_common";
			com_00.pack_list.Add("common_00_pack");
			this.AddBundleFileInfo(com_00);

			m_HeadList = new List<clQGuiArenaRuleHead>();
			m_BodyList = new List<clQGuiArenaRuleText>();
		}

		protected override void Initialize()
		{
			// Keeps the "arenarule" scroll view updating on every frame.
			var scroll = layout.Root.FindViewById("arenarule") as Gfx.ScrollView;
			scroll.AlwaysUpdate = true;

			base.Initialize();
		}
		protected override void DoUpdate()
		{
			// Only touch index 0 is read and passed to the layout before the base update runs.
			TouchInfo touch = InputManager.Instance.GetTouchInfo(0);
			if (touch != null)
			{   // 最後に取得した情報をGUIに伝える
				layout.Root.TouchUpdate(touch);
			}
			
			base.DoUpdate();
		}

		public void AddHeading(clQGuiArenaRuleHead head)
		{
			m_HeadList.Add(head);
			// Parts are appended down the Y axis in call order, so the order of calls sets the
			// display order.
			AddInScrollViewY("arenarule",head);
		}
		public void AddBody(clQGuiArenaRuleText body)
		{
			m_BodyList.Add(body);
			AddInScrollViewY("arenarule",body);
		}

		/// <summary>
		/// Removes each recorded heading, then each body, with the flag set to true, empties both
		/// lists and resets the scroll view to position 0 with inertia stopped so the next rule set
		/// starts at the top.
		/// </summary>
		public void ClearRules()
		{
			foreach (var r in m_HeadList)
			{
				RemoveFromScrollView("arenarule",r,true);
			}
			foreach (var r in m_BodyList)
			{
				RemoveFromScrollView("arenarule",r,true);
			}
			m_HeadList.Clear();
			m_BodyList.Clear();

			var scroll = layout.Root.FindViewById("arenarule") as Gfx.ScrollView;
			scroll.ScrollPosY = 0;
			scroll.StopInertia();
		}
	}
}
