namespace LandeLor.Game
{
	using LuaInterface;
	using LandeLor.Net;
	using LanbeTix;

	/// <summary>
	/// The world map: asks the server for the map (QuestMap), puts up that map in the map
	/// container with each area locked, cleared or new as the reply says, under the map root's
	/// buttons and arrows. An arrow asks for the map that way and slides it in; an area tapped goes
	/// to the Lua script; an unlock animation the save has not played yet plays once.
	/// </summary>
	public class MapScene : GameSceneBase
	{
		public const string LUA_SCRIPT = "Lua/Map/Map.lua";

		// The root's buttons (clQGuiMapRootEx.GetTriggerButtonNo).
		public const int BTN_GIFT = 0;
		public const int BTN_EVENT = 1;
		public const int BTN_ARENA = 2;
		public const int BTN_UP = 3;
		public const int BTN_DOWN = 4;
		public const int BTN_CHALLENGE = 5;
		public const int BTN_LEFT = 6;
		public const int BTN_RIGHT = 7;

		// The map an arrow leads to from each map (index: map id), by arrow: up, down, left, right;
		// 0 where there is none. The kingdom lies between the floating island above and the
		// underground below; map 4 lies right of the floating island.
		private static readonly int[,] s_next_map = {
			{ 0, 0, 0, 0 },
			{ BelratorGlobal.MAP_ID_FLOAT_ISLAND, BelratorGlobal.MAP_ID_UNDER_GROUND, 0, 0 },
			{ BelratorGlobal.MAP_ID_KINGDOM, 0, 0, 0 },
			{ 0, BelratorGlobal.MAP_ID_KINGDOM, 0, BelratorGlobal.MAP_ID_MAP04_NAME },
			{ 0, 0, BelratorGlobal.MAP_ID_FLOAT_ISLAND, 0 },
		};

		private const long MAP_STATE_OPEN = 2;

		private QuestMap m_proto = null;

		// The reply of the map shown, kept while another map is asked for.
		private QuestMap m_shown = null;

		private clQGuiMapRootEx m_root = null;
		private clQGuiMapContainerEx m_container = null;
		private clQGuiMapBaseEx m_map = null;

		// While a move runs: the map coming in and the arrow that asked for it (-1: none).
		private clQGuiMapBaseEx m_next = null;
		private int m_next_id = 0;
		private int m_move_btn = -1;
		private bool m_sliding = false;

		private bool m_banners_asked = false;

		// A screen (a scene of the list, or an area's quests) is over the map.
		private bool m_over = false;

		// The unlock animation due on the map shown (0: none), played once its parts are in.
		private int m_anim_id = 0;

		// The quests of the area chosen, their list (the plain map base's named buttons, one a
		// quest) under the caption, the key being used on one of them, and the quest being started.
		private QuestShow m_quest_show = null;
		private clQGuiMapBase m_quest_list = null;
		private clQGuiMenuCaption m_caption = null;
		private QuestMapKeyUse m_key_use = null;
		private int m_key_quest = -1;
		private bool m_list_in = false;
		private QuestData m_quest = null;

		// The challenge button's incomplete count being turned off.
		private QuestMapIncompOff m_incomp_off = null;

		// The screens the map opens over itself (gift box, events, arena...).
		private LocalSceneList m_local_scene = null;

		// The map shown (its id) and the area last chosen on it (0-based, -1 while none is).
		private int m_map_id = 0;
		private int m_area = -1;

		public QuestMap.Response MapInfo
		{
			get { return m_proto.response_; }
		}

		/// <summary>
		/// The map panel of a map id; null for an id the game has no map of. The floating island
		/// with a seventh area is its later form (clQGuiMap3b, sub map 1).
		/// </summary>
		public static clQGuiMapBaseEx CreateMap( int mapId, int areaCount )
		{
			switch( mapId ) {
			case BelratorGlobal.MAP_ID_KINGDOM:
				return new clQGuiMap01();
			case BelratorGlobal.MAP_ID_UNDER_GROUND:
				return new clQGuiMap02();
			case BelratorGlobal.MAP_ID_FLOAT_ISLAND:
				return ( areaCount > 6 ) ? (clQGuiMapBaseEx)new clQGuiMap3b() : new clQGuiMap03();
			case BelratorGlobal.MAP_ID_MAP04_NAME:
				return new clQGuiMap04();
			}
			return null;
		}

		protected override void DoAwake()
		{
			GameManager.Instance.LoadingInfo = true;
			m_local_scene = new LocalSceneList( this );
			m_local_scene.DoAwake();
			m_root = new clQGuiMapRootEx();
			m_root.Load();
			m_container = new clQGuiMapContainerEx();
			m_container.Load();
			m_caption = new clQGuiMenuCaption( LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4 );
			m_caption.SetDelegate( new CaptionDelegate( this ) );
			m_caption.Load();
			SendMap( 0 );
		}

		protected override void DoStart()
		{
			base.DoStart();
			this.InitializeLua( LUA_SCRIPT );
			// The shared bottom menu; its buttons call the common script's MenuButtonCallback.
			Singleton<BelratorGlobal>.Instance.CreateMainMenu();
			// A quest the login says is under way goes on at its saved wave.
			if( QuestResume.Prepare() ) {
				// The map is left before its reply: its loading display goes with it.
				GameManager.Instance.LoadingInfo = false;
				NextScene( "QuestScene" );
			}
		}

		// Asks for a map (0: the home map the server keeps).
		private void SendMap( int mapId )
		{
			if( m_proto != null && m_proto.GetResponseCode() >= 0 ) {
				m_shown = m_proto;
			}
			m_proto = new QuestMap();
			m_proto.request_.MapId = mapId;
			m_proto.Send();
		}

		// The map of the reply, once it has come and its panel has loaded, with its areas set: a
		// lock is taken on In. Null until then. A failed reply's error the session has shown (its
		// OK goes on): the map goes on with the reply it showed, or asks again with none shown.
		private clQGuiMapBaseEx LoadedMap( ref clQGuiMapBaseEx map, ref int mapId )
		{
			if( m_proto.IsRun() ) {
				return null;
			}
			if( m_proto.GetResponseCode() < 0 ) {
				if( m_shown == null ) {
					SendMap( mapId );
				}
				else {
					m_proto = m_shown;
					m_move_btn = -1;
					m_container.SetContainerInput( true );
				}
				return null;
			}
			if( map == null ) {
				if( mapId == 0 ) {
					mapId = (int)m_proto.response_.HomeMap;
				}
				map = CreateMap( mapId, m_proto.response_.MapAreaInfoList.Count );
				if( map == null ) {
					return null;
				}
				map.Load();
			}
			if( !map.IsReady() ) {
				return null;
			}
			var areas = m_proto.response_.MapAreaInfoList;
			for( int i = 0; i < areas.Count; i++ ) {
				long state = areas[ i ].AreaState;
				map.SetAreaLocked( i, state == BelratorGlobal.AREA_STATE_LOCK );
				map.SetClearMark( i, state == BelratorGlobal.AREA_STATE_CLEAR );
				map.SetNewMark( i, state == BelratorGlobal.AREA_STATE_UNLOCK );
			}
			// The pieces whose unlock has played stay in their cleared look.
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			for( int id = 1; id <= global.m_map_anim_info.Length; id++ ) {
				BelratorGlobal.MapAnimInfo info = global.m_map_anim_info[ id - 1 ];
				if( info.MapId == mapId && info.MapSubId == SubId( map ) && Singleton<clSaveData>.Instance.IsMapAnimEnd( id ) ) {
					map.SetPartsEnd( info.AnimIdx );
				}
			}
			return map;
		}

		// The sub map of a map panel: 1 for the floating island's later form.
		private static int SubId( clQGuiMapBaseEx map )
		{
			return ( map is clQGuiMap3b ) ? 1 : 0;
		}

		protected override bool DoUpdateEnter()
		{
			if( LoadedMap( ref m_map, ref m_map_id ) == null || !m_root.IsReady() || !m_container.IsReady() || !m_caption.IsReady() || !IsReady() ) {
				return false;
			}
			// The banners' textures are fetched once the board has loaded.
			if( !m_banners_asked ) {
				m_root.BunnerInitialize( m_proto.response_.BannerList );
				m_banners_asked = true;
			}
			clQGuiMainMenu menu = Singleton<BelratorGlobal>.Instance.MainMenu;
			if( !m_root.IsReadyBunner() || !menu.IsReady() ) {
				return false;
			}
			menu.In();
			Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( true );
			Singleton<BelratorGlobal>.Instance.UpdateMainMenu();
			QuestMap.Response reply = m_proto.response_;
			m_root.SetGiftNum( (int)reply.GiftNum );
			menu.SetMyMenuMessageNum( (int)reply.MessageNum );
			m_root.SetMissionNum( (int)reply.IncompleteMissionNum );
			m_root.SetNoUseEventBtn( reply.Event == 0 );
			// The event button opens the running event's top, of the kind the reply names.
			if( reply.Event != 0 ) {
				EventTopScene.Kind = reply.Event;
			}
			m_root.SetNoUseTourBtn( (int)reply.Tournament == 0 );
			m_container.In();
			m_container.SetNowMap( m_map );
			m_root.In();
			m_root.SetDelegate( new BannerDelegate( this ) );
			if( m_proto.response_.BannerList.Count > 0 ) {
				m_root.BunnerPop();
			}
			SetArrows();
			PlayMapAnim();
			GameManager.Instance.LoadingInfo = false;
			// My Menu's EVENT message (BunnerData type 3) opens the top of its event quest, as the banner does.
			BelratorGlobal.BunnerAccessData banner = Singleton<BelratorGlobal>.Instance.BunnerData;
			if( banner._type == 3 ) {
				banner._type = 0;
				OpenEvent( banner._id );
			}
			// The 48-hour sale pop-up, when the reply asks for it; it comes after the login bonus.
			if( reply.SalePopupType != 0 ) {
				OpenLocalScene( "SalePopupScene" );
			}
			OpenSideContent();
			OpenLoginBonus();
			return true;
		}

		// An arrow is of use only where a map lies that way and the server has opened it.
		private void SetArrows()
		{
			m_root.SetNoUseUpperBtn( NextMap( BTN_UP ) == 0 );
			m_root.SetNoUseLowerBtn( NextMap( BTN_DOWN ) == 0 );
			m_root.SetNoUseLeftBtn( NextMap( BTN_LEFT ) == 0 );
			m_root.SetNoUseRightBtn( NextMap( BTN_RIGHT ) == 0 );
		}

		/// <summary>The open map the arrow leads to from the map shown; 0 when none.</summary>
		public int NextMap( int arrow )
		{
			int way = ( arrow == BTN_UP ) ? 0 : ( arrow == BTN_DOWN ) ? 1 : ( arrow == BTN_LEFT ) ? 2 : 3;
			int next = s_next_map[ m_map_id, way ];
			foreach( QuestMap.Response.MapInfo info in m_proto.response_.MapInfoList ) {
				if( info.MapId == next ) {
					return ( info.MapState == MAP_STATE_OPEN ) ? next : 0;
				}
			}
			return 0;
		}

		// The unlock animation due on this map, played once the map and its parts have come in (a
		// part moves on from its ON_00 look) and marked in the save.
		private void PlayMapAnim()
		{
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			m_anim_id = 0;
			if( m_proto.response_.MapAreaInfoList.Count < 6 ) {
				return;
			}
			int id = global.GetNeadToDoMapAnimId( m_map_id, SubId( m_map ), m_proto.response_.MapAreaInfoList );
			if( id > 0 && global.m_map_anim_info[ id - 1 ].MapId == m_map_id ) {
				m_anim_id = id;
			}
		}

		private void UpdateMapAnim()
		{
			if( m_anim_id <= 0 || m_map.IsAnimTree() ) {
				return;
			}
			m_map.PartsAction( Singleton<BelratorGlobal>.Instance.m_map_anim_info[ m_anim_id - 1 ].AnimIdx );
			Singleton<clSaveData>.Instance.SetMapAnimEnd( m_anim_id );
			Singleton<clSaveData>.Instance.Export();
			m_anim_id = 0;
		}

		/// <summary>
		/// The login bonuses the reply holds (the server sends them with the day's first map):
		/// the daily ones by day, taken before today, today's, tomorrow's and the rest, and the
		/// cumulative ones, shown over the map by LoginBonusScene.
		/// </summary>
		private void OpenLoginBonus()
		{
			QuestMap.Response reply = m_proto.response_;
			if( reply.DailyLoginBonuses.Count == 0 && reply.AccumulationLoginBonuses.Count == 0 ) {
				return;
			}
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			int today = (int)reply.DailyLoginBonusIndex;
			global.m_dailyLoginBonusIndex = today;
			global.m_laps = (int)reply.Loop;
			global.m_AccumulationLoginTimes = (int)reply.AccumulationLoginTimes;
			global.m_dailyLoginBonuslist.Clear();
			for( int day = 0; day < reply.DailyLoginBonuses.Count; day++ ) {
				int state = ( day < today ) ? 1 : ( day == today ) ? 2 : ( day == today + 1 ) ? 3 : 0;
				global.m_dailyLoginBonuslist.Add( BonusInfo( reply.DailyLoginBonuses[ day ], state ) );
			}
			global.m_accumLoginBonuslist.Clear();
			foreach( QuestMap.Response.LoginBonus bonus in reply.AccumulationLoginBonuses ) {
				global.m_accumLoginBonuslist.Add( BonusInfo( new System.Collections.Generic.List<QuestMap.Response.LoginBonus> { bonus }, 2 ) );
			}
			OpenLocalScene( "LoginBonusScene" );
		}

		// A day's bonus (its first item: type, id, count) as LoginBonusScene reads it.
		private static LoginBonusScene.LoginBonusInfo BonusInfo( System.Collections.Generic.List<QuestMap.Response.LoginBonus> items, int state )
		{
			LoginBonusScene.LoginBonusInfo info = new LoginBonusScene.LoginBonusInfo();
			if( items.Count > 0 ) {
				info.item_type = (int)items[ 0 ].BonusId;
				info.item_id = (int)items[ 0 ].ItemId;
				info.item_num = (int)items[ 0 ].Count;
			}
			info.get_state = state;
			return info;
		}

		/// <summary>
		/// Opens the local scene of that class over the map (LandeLor.Game.&lt;name&gt;, made with the
		/// map's scene list); false when the game has no such scene.
		/// </summary>
		public bool OpenLocalScene( string name )
		{
			System.Type type = typeof( MapScene ).Assembly.GetType( "LandeLor.Game." + name );
			if( type == null || !typeof( LocalSceneBase ).IsAssignableFrom( type ) ) {
				UnityEngine.Debug.Log( "MapScene: no local scene " + name );
				return false;
			}
			m_local_scene.PushScene( (LocalSceneBase)System.Activator.CreateInstance( type, m_local_scene ) );
			return true;
		}

		/// <summary>The running event's quest: the sub id of its banner (0 while none shows).</summary>
		public long EventQuestId
		{
			get
			{
				QuestMap.Response.BannerInfo banner = m_proto.response_.BannerList.Find( b => b.Type == "event" );
				return ( banner == null ) ? 0 : banner.SubId;
			}
		}

		/// <summary>Opens the running event's top for that event quest (an event banner's sub id).</summary>
		public bool OpenEvent( long questId )
		{
			EventTopScene.QuestId = questId;
			return OpenLocalScene( "EventTopScene" );
		}

		/// <summary>Asks for the quests of an area of the map shown (area from 0).</summary>
		public void ShowQuests( int area )
		{
			m_quest_show = new QuestShow();
			m_quest_show.request_.MapId = m_map_id;
			m_quest_show.request_.AreaId = m_proto.response_.MapAreaInfoList[ area ].AreaId;
			m_quest_show.Send();
		}

		/// <summary>The quests of the area asked for; null until they have come.</summary>
		public QuestShow.Response Quests
		{
			get { return ( m_quest_show == null || m_quest_show.IsRun() || m_quest_show.GetResponseCode() < 0 ) ? null : m_quest_show.response_; }
		}

		/// <summary>A quest of the area's list that a key opens and that no key has opened yet.</summary>
		public bool IsKeyLocked( int index )
		{
			QuestShow.Response.QuestInfo quest = Quests.QuestInfoLst[ index ];
			return quest.OpenKeyType != 0 && quest.QuestRemainTime <= 0;
		}

		/// <summary>Uses a key on a quest of the area's list (QuestMapKeyUse); it stays open for the time the reply gives.</summary>
		public void UseKey( int index )
		{
			m_key_quest = index;
			m_key_use = new QuestMapKeyUse();
			m_key_use.request_.QuestId = Quests.QuestInfoLst[ index ].QuestId;
			m_key_use.Send();
		}

		/// <summary>
		/// Starts a quest of the area's list with the current party and the helper chosen; once the
		/// server has set it up, the quest battle takes it (BelratorGlobal.QuestData).
		/// </summary>
		public void StartQuest( int index, long helperUniqueId, long helperUserId, long helperFollowKind )
		{
			QuestShow.Response.QuestInfo quest = Quests.QuestInfoLst[ index ];
			m_quest = new QuestData();
			m_quest.QuestInfo = quest;
			m_quest.Request( quest.QuestId, quest.QuestType, quest.EventType, Singleton<clSaveData>.Instance.CurrentPartyNo,
				helperUniqueId, helperUserId, helperFollowKind );
		}

		protected override void DoUpdateMain()
		{
			UpdateMapAnim();
			if( m_quest != null ) {
				int status = m_quest.Wait();
				if( status == 1 ) {
					Singleton<BelratorGlobal>.Instance.QuestData = m_quest;
					m_quest = null;
					NextScene( "QuestScene" );
				}
				else if( status < 0 ) {
					m_quest = null;
				}
				return;
			}
			if( m_key_use != null ) {
				if( m_key_use.IsRun() ) {
					return;
				}
				if( m_key_use.GetResponseCode() >= 0 ) {
					Quests.QuestInfoLst[ m_key_quest ].QuestRemainTime = m_key_use.response_.KeyRemainTime;
				}
				m_key_use = null;
			}
			if( m_incomp_off != null && !m_incomp_off.IsRun() ) {
				if( m_incomp_off.GetResponseCode() >= 0 ) {
					m_proto.response_.IncompleteMissionNum = 0;
					m_root.SetMissionNum( 0 );
				}
				m_incomp_off = null;
			}
			// A scene that has left the list lets its panels go even when none is left.
			m_local_scene.FinalizePopped();
			// A screen over the map takes the touches: the map's container takes none, drags too.
			if( m_over != ( m_local_scene.Count > 0 || m_quest_show != null ) ) {
				m_over = !m_over;
				m_container.SetContainerInput( !m_over );
			}
			if( m_local_scene.Count > 0 ) {
				m_local_scene.DoUpdate();
				// The back key goes to the screen over the map.
				if( m_local_scene.Count > 0 && InputManager.Instance.EdgeBackButton && BackKeyPopupProc() ) {
					m_local_scene.Current.PushBackKey();
				}
				return;
			}
			if( m_move_btn >= 0 ) {
				UpdateMove();
				return;
			}
			if( m_quest_show != null ) {
				UpdateQuestList();
				this.UpdateLua( UnityEngine.Time.deltaTime );
				return;
			}
			int area = m_map.GetTriggerButtonNo();
			if( area >= 0 ) {
				m_area = area;
				LuaFunction func = m_lua.GetFunction( "AreaSelected" );
				if( func != null ) {
					func.Call( m_map_id, area );
				}
			}
			int btn = m_root.GetTriggerButtonNo();
			// The incomplete missions counted on the challenge button are marked seen as it opens them.
			if( btn == BTN_CHALLENGE && m_proto.response_.IncompleteMissionNum > 0 && m_incomp_off == null ) {
				m_incomp_off = new QuestMapIncompOff();
				m_incomp_off.Send();
			}
			if( btn == BTN_GIFT || btn == BTN_EVENT || btn == BTN_ARENA || btn == BTN_CHALLENGE ) {
				LuaFunction func = m_lua.GetFunction( "MapButtonCallback" );
				if( func != null ) {
					func.Call( btn );
				}
			}
			if( btn == BTN_UP || btn == BTN_DOWN || btn == BTN_LEFT || btn == BTN_RIGHT ) {
				m_next_id = NextMap( btn );
				if( m_next_id != 0 ) {
					m_move_btn = btn;
					m_container.SetContainerInput( false );
					SendMap( m_next_id );
				}
			}
			this.UpdateLua( UnityEngine.Time.deltaTime );
		}

		// The area's quests once they have come: a named button a quest (up to the list's eight),
		// under the caption with the area's name; a quest tapped goes to the script's QuestSelected.
		private void UpdateQuestList()
		{
			if( m_quest_show.IsRun() ) {
				return;
			}
			if( m_quest_show.GetResponseCode() < 0 ) {
				// The session has shown the error.
				m_quest_show = null;
				return;
			}
			int count = System.Math.Min( Quests.QuestInfoLst.Count, 8 );
			if( m_quest_list == null ) {
				m_quest_list = new clQGuiMapBase( "map_sw_quest_list_layout", "map_com_pack", "sw_quest_list_root", "sw_quest_list_list",
					count, LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1 );
				m_quest_list.Load();
				return;
			}
			if( !m_quest_list.IsReady() ) {
				return;
			}
			if( !m_list_in ) {
				for( int i = 0; i < count; i++ ) {
					m_quest_list.SetText( i, Quests.QuestInfoLst[ i ].QuestName );
				}
				m_caption.ChangeText( m_proto.response_.MapAreaInfoList[ m_area ].AreaName );
				m_quest_list.In();
				m_caption.In();
				m_list_in = true;
				return;
			}
			int quest = m_quest_list.GetTriggerButtonNo();
			if( quest >= 0 ) {
				LuaFunction func = m_lua.GetFunction( "QuestSelected" );
				if( func != null ) {
					func.Call( quest );
				}
			}
			else if( InputManager.Instance.EdgeBackButton && BackKeyPopupProc() ) {
				CloseQuests();
			}
		}

		/// <summary>Closes the area's quest list and goes back to the map.</summary>
		public void CloseQuests()
		{
			if( m_quest_list != null ) {
				m_quest_list.Delete();
				m_quest_list = null;
			}
			m_caption.Out();
			m_list_in = false;
			m_quest_show = null;
			m_area = -1;
		}

		/// <summary>The caption's back arrow closes the quest list.</summary>
		private class CaptionDelegate : InputDelegate
		{
			public CaptionDelegate( MapScene parent ) : base( parent )
			{
			}

			public override bool AnimeEndFunc( params object[] param )
			{
				( (MapScene)ParentScene ).CloseQuests();
				return true;
			}
		}

		// A move: the next map's reply and panel, then the slide; the old map goes once the
		// container is still again.
		private void UpdateMove()
		{
			if( !m_sliding ) {
				if( LoadedMap( ref m_next, ref m_next_id ) == null ) {
					return;
				}
				switch( m_move_btn ) {
				case BTN_UP: m_container.MovementMapUpper( m_next ); break;
				case BTN_DOWN: m_container.MovementMapLower( m_next ); break;
				case BTN_LEFT: m_container.MovementMapLeft( m_next ); break;
				default: m_container.MovementMapRight( m_next ); break;
				}
				m_sliding = true;
				return;
			}
			if( !m_container.IsOn() ) {
				return;
			}
			m_map.Delete();
			m_map = m_next;
			m_map_id = m_next_id;
			m_next = null;
			m_sliding = false;
			m_move_btn = -1;
			m_area = -1;
			m_container.SetContainerInput( true );
			SetArrows();
			PlayMapAnim();
		}

		/// <summary>A banner pressed: once its press has played, the script takes its type and sub id.</summary>
		private class BannerDelegate : InputDelegate
		{
			public BannerDelegate( MapScene parent ) : base( parent )
			{
			}

			public override bool AnimeEndFunc( params object[] param )
			{
				MapScene scene = (MapScene)ParentScene;
				// A screen over the map takes the touches, as the side buttons and areas wait for it.
				if( scene.m_local_scene.Count > 0 ) {
					return true;
				}
				LuaFunction func = scene.m_lua.GetFunction( "BannerSelected" );
				if( func != null ) {
					func.Call( param[ 0 ], param[ 1 ] );
				}
				return true;
			}
		}

		// The scenes over the map switch the map's touches (their panels take touches
		// only while the map permits them); the arena's season result comes over the map when the
		// reply flags it, under any login bonus.
		private void OpenSideContent()
		{
			m_local_scene.SetReturnPermitBtnTouch = flag => permitBtnTouch = flag;
			permitBtnTouch = true;
			if( m_proto.response_.SeasonResultFlag != 0 ) {
				OpenLocalScene( "ArenaSeasonResultScene" );
			}
		}

		// The panels' OnGUI step (the challenge missions read their presses there).
		protected override void DoOnGUI()
		{
			GameManager.Instance.QguiManager.OnGUI();
			m_local_scene.DoOnGui();
		}

		protected override bool DoUpdateLeave()
		{
			foreach( clQGuiBase panel in new clQGuiBase[] { m_root, m_container, m_map, m_next, m_quest_list, m_caption } ) {
				if( panel != null ) {
					panel.Delete();
				}
			}
			m_map = null;
			m_next = null;
			return base.DoUpdateLeave();
		}
	}
}
