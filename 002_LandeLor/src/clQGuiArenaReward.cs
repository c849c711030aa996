/*
 * Arena reward panel that shows a class name, a rate and a row of reward icons through a
 * clQGuiArenaRewardItem child. Each reward is passed to the child and also recorded in
 * m_ItemInfoList; SetRewardIcon then asks the child to draw them. Once the in animation ends,
 * DoUpdate runs a small touch state machine on the icon row. When a tap on the row completes, it
 * plays the enter sound and hands the recorded reward list to the delegate set through
 * SetDelegate.
 */
using System.Collections.Generic;
using LandeLor.Game;

namespace LandeLor {
	/// <summary>
	/// clQGuiArenaReward
	/// </summary>
	public class clQGuiArenaReward : clQGuiBase {
		
		// アイコンのリリース待ち状態
		private int					m_iTouchIconState;

		private string				m_class_name = string.Empty;
		private string				m_rate = string.Empty;

		private List<ItemInfo>		m_ItemInfoList;

		private struct ItemInfo
		{
			public int type;
			public int id;
			public int num;
		};

		private clQGuiArenaRewardItem	m_item_ic;
		private InputDelegate			m_iconDelegate;


		public clQGuiArenaReward()
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		/// <summary>
		/// Stored only; SetClassName must be called to copy it into the view.
		/// </summary>
		public string ClassName { get { return m_class_name; } set { m_class_name = value; } }

		public string Rate { get { return m_rate; } set { m_rate = value; } }


		protected override void Awake()
		{
			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_arena";
			bundle.layout = "arena_sw_reward_layout";
			bundle.pack_list.Add("arena_pack");
			AddBundleFileInfo( bundle );

			m_item_ic = new clQGuiArenaRewardItem();
			AddChild("item_ic", m_item_ic);
			m_ItemInfoList = new List<ItemInfo>();
			
		}

		protected override void Initialize(){
			SetOutScreenUpdateById("mask1", true);
			SetOutScreenUpdateById("mask2", true);

			base.Initialize();
		}

		protected override void DoUpdate()
		{
			// base.DoUpdate is not called, so this switch is the whole per-frame update.
			switch(m_phase) {
			case emPhase.ANIM_IN:
				if ( !layout.Root.CheckAnimation() ) {
					m_phase = emPhase.ON_00;
				}
				break;

			case emPhase.ON_00:
				IconTouchUpdate();
				break;

			case emPhase.ANIM_TOUCH:
				break;
			}
		}

		public void SetDelegate( InputDelegate icon )
		{
			m_iconDelegate = icon;
		}

		/// <summary>
		/// State 1 goes back to 0 if the touch slides off, becomes a long tap, or the row returns
		/// to waiting; it moves to 2 only on a release over the icon.
		/// </summary>
		void IconTouchUpdate()
		{
			switch(m_iTouchIconState) {
			case 0:
				if(m_item_ic.IsWaiting() && m_item_ic.GetOnEdge()){
					m_iTouchIconState = 1;
				}
				break;
				
			case 1:
				if(m_item_ic.IsRelease() || m_item_ic.IsLongTap()){
					m_iTouchIconState = 0;
				}else if(m_item_ic.IsWaiting()){
					m_iTouchIconState = 0;
				}else if(m_item_ic.IsPress()){
					m_iTouchIconState = 2;
				}
				break;
				
			case 2:
				// Waits until the delegate's OffEdgeFunc returns false, then fires once and goes
				// back to idle; m_iconDelegate must have been set by then.
				if(!m_iconDelegate.OffEdgeFunc()){
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
					m_iconDelegate.AnimeEndFunc(m_ItemInfoList, m_ItemInfoList.Count);
					m_iTouchIconState = 0;
				}
				break;
			}
		}

		public void SetClassName()
		{
			LanbeTix.Gfx.TextView text  = layout.Root.FindViewByExId("sw_reward_class") as LanbeTix.Gfx.TextView;
			if( text != null ){
				text.Text = ClassName;
			}
		}

		public void SetRateText()
		{
			LanbeTix.Gfx.TextView text  = layout.Root.FindViewByExId("sw_reward_rate") as LanbeTix.Gfx.TextView;
			if( text != null ){
				text.Text = Rate;
			}
		}

		/// <summary>
		///  報酬アイコンの追加
		/// </summary>
		/// <param name="type"></param>
		/// <param name="id"></param>
		/// <param name="num"></param>
		public void AddRewardItem( int type, int id, int num )
		{
			// The child keeps its own list for drawing, so adding a reward here alone does not
			// show it until SetRewardIcon runs.
			if( m_item_ic != null ){
				m_item_ic.AddRewardItem( type, id, num );
			}

			ItemInfo	ii;
			ii = new ItemInfo();
			ii.type = type;
			ii.id = id;
			ii.num = num;
			// This copy is what AnimeEndFunc receives, together with its count.
			m_ItemInfoList.Add( ii );
		}

		/// <summary>
		///  報酬アイコンの差し替え
		/// </summary>
		public void SetRewardIcon()
		{
			if( m_item_ic != null ){
				// The child returns false and draws nothing if it is not ready yet; that result is
				// ignored here.
				m_item_ic.SetRewardIcon();
			}
		}
		
	}
}
