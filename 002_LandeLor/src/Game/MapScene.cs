namespace LandeLor.Game
{
	using LuaInterface;
	using LandeLor.Net;
	using LanbeTix;

	/// <summary>
	/// The world map: asks the server for the map (QuestMap), puts up that map with each area
	/// locked, cleared or new as the reply says, and hands the area tapped to the Lua script.
	/// </summary>
	public class MapScene : GameSceneBase
	{
		public const string LUA_SCRIPT = "Lua/Map/Map.lua";

		private QuestMap m_proto = null;

		private clQGuiMapBaseEx m_map = null;

		// The map shown (its id) and the area last chosen on it (0-based, -1 while none is).
		private int m_map_id = 0;
		private int m_area = -1;

		public int MapId
		{
			get { return m_map_id; }
		}

		public int SelectedArea
		{
			get { return m_area; }
		}

		public QuestMap.Response MapInfo
		{
			get { return m_proto.response_; }
		}

		/// <summary>The map panel of a map id; null for an id the game has no map of.</summary>
		public static clQGuiMapBaseEx CreateMap( int mapId )
		{
			switch( mapId ) {
			case BelratorGlobal.MAP_ID_KINGDOM:
				return new clQGuiMap01();
			}
			return null;
		}

		protected override void DoAwake()
		{
			GameManager.Instance.LoadingInfo = true;
			m_proto = new QuestMap();
			m_proto.Send();
		}

		protected override void DoStart()
		{
			base.DoStart();
			this.InitializeLua( LUA_SCRIPT );
		}

		/// <summary>
		/// Waits for the reply (the session shows its errors), loads the home map it names and,
		/// once loaded, sets the areas' states before the map comes in: a lock is taken on In.
		/// </summary>
		protected override bool DoUpdateEnter()
		{
			if( m_proto.IsRun() || m_proto.GetResponseCode() < 0 ) {
				return false;
			}
			if( m_map == null ) {
				m_map_id = (int)m_proto.response_.HomeMap;
				m_map = CreateMap( m_map_id );
				if( m_map == null ) {
					return false;
				}
				m_map.Load();
			}
			if( !m_map.IsReady() || !IsReady() ) {
				return false;
			}
			SetAreaStates();
			m_map.In();
			GameManager.Instance.LoadingInfo = false;
			return true;
		}

		private void SetAreaStates()
		{
			var areas = m_proto.response_.MapAreaInfoList;
			for( int i = 0; i < areas.Count; i++ ) {
				long state = areas[ i ].AreaState;
				m_map.SetAreaLocked( i, state == BelratorGlobal.AREA_STATE_LOCK );
				m_map.SetClearMark( i, state == BelratorGlobal.AREA_STATE_CLEAR );
				m_map.SetNewMark( i, state == BelratorGlobal.AREA_STATE_UNLOCK );
			}
		}

		protected override void DoUpdateMain()
		{
			int area = m_map.GetTriggerButtonNo();
			if( area >= 0 ) {
				m_area = area;
				LuaFunction func = m_lua.GetFunction( "AreaSelected" );
				if( func != null ) {
					func.Call( m_map_id, area );
				}
			}
			this.UpdateLua( UnityEngine.Time.deltaTime );
		}

		protected override bool DoUpdateLeave()
		{
			if( m_map != null ) {
				m_map.Delete();
				m_map = null;
			}
			return base.DoUpdateLeave();
		}
	}
}
