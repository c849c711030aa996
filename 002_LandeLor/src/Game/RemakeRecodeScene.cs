/*
 * Syncs saved progress flags with the server's map state, one map at a time. DoUpdate steps the
 * AsyncMapFunc coroutine once per frame. When it finishes, mMapId moves to the next map, which is
 * processed only if it is at most 3 and the previous map's response lists it with MapState 2. Each
 * map step records pending map animations and other progress flags in clSaveData, exporting after
 * each change, and the scene leaves once no coroutine remains.
 */
using UnityEngine;
using System.Collections;

namespace LandeLor.Game
{
  /// <summary>
  /// 進捗リメイク
  /// </summary>
  public class RemakeRecodeScene : LocalSceneBase
  {
    /// <summary>
    /// Coroutine for the current map. Null means nothing is left, and the next update leaves.
    /// </summary>
    private IEnumerator m_async_func;

    /// <summary>
    /// Response of the most recent map request; the next-map check in DoUpdate reads its
    /// MapInfoList.
    /// </summary>
    private Net.QuestMap m_req_map;
    private Net.QuestShow m_req_quest;
    /// <summary>
    /// 1-based map number, starting at map 1.
    /// </summary>
    private int mMapId = 1;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public RemakeRecodeScene(LocalSceneList parent)
        : base(parent)
    {
    }

    /// <summary>
    /// 起動処理.
    /// </summary>
    public override void DoAwake()
    {
      this.m_async_func = AsyncMapFunc(mMapId);
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    public override void DoUpdate()
    {
      switch (SceneState)
      {
        case LocalSceneBase.STATE.eState_Awake:
          this.DoAwake();
          SceneState = LocalSceneBase.STATE.eState_Update;
          break;

        case LocalSceneBase.STATE.eState_Update:

          if (this.m_async_func != null) {
            // 現在進行中の処理が終了していた場合.
            // Map番号をチェック.
            if (!this.m_async_func.MoveNext()) {
              mMapId++;
              // Example: after map 1 ends, mMapId is 2, and MapInfoList[1] from map 1's response
              // decides whether map 2 runs. After map 3, mMapId is 4 and the chain stops.
              if (mMapId <= 3 && m_req_map != null && m_req_map.response_.MapInfoList[mMapId-1].MapState == 2) {
                this.m_async_func = AsyncMapFunc(mMapId);
              } else {
                this.m_async_func = null;
              }
            }
          }
          else {
            Leave();
          }

          break;
      }
    }

    //============================================

    /// <summary>
    /// 非活性化処理.
    /// </summary>
    public override void Sleep()
    {

    }

    /// <summary>
    /// 活性化処理.
    /// </summary>
    public override void Resume()
    {

    }

    /// <summary>
    /// 終了処理.
    /// </summary>
    public override void Leave()
    {
      Release();
      Parent.PopScene();
    }

    /// <summary>
    /// 解放処理.
    /// </summary>
    public override void Release()
    {
    }

    /// <summary>
    /// 進捗同期.
    /// </summary>
    private IEnumerator AsyncMapFunc(int mapId)
    {
      m_req_map = new LandeLor.Net.QuestMap();
      m_req_map.request_.MapId = mapId;
      m_req_map.Send();
      // Yields one frame at a time until the map request is no longer running.
      while (m_req_map.IsRun()) {
        yield return null;
      }

      // Looked up with second argument 0 before the switch. Maps 1 and 3 consume this value in
      // their loops, and map 2 ignores it.
      int anim_id = LanbeTix.Singleton<BelratorGlobal>.Instance.GetNeadToDoMapAnimId(mapId, 0, m_req_map.response_.MapAreaInfoList);
      //---------------------------------------------

      switch (mapId) {
        case 1: // PapaMap.
          // Each pending id is marked ended and saved before the next lookup; the loop ends only
          // when the lookup returns -1.
          while (anim_id != -1)
          {
            LanbeTix.Singleton<clSaveData>.Instance.SetMapAnimEnd(anim_id);
	          LanbeTix.Singleton<clSaveData>.Instance.Export();
            anim_id = LanbeTix.Singleton<BelratorGlobal>.Instance.GetNeadToDoMapAnimId(mapId, 0, m_req_map.response_.MapAreaInfoList);
          }

          // プロローグ時.
          if ((m_req_map.response_.MapAreaInfoList[0].AreaState == 2) || (m_req_map.response_.MapAreaInfoList[0].AreaState == 3)) {
            // When the first area's state is 2 or 3, that area's quests are fetched, and the
            // prologue flag is set if the first quest's State is 3.
            m_req_quest = new Net.QuestShow();
            m_req_quest.request_.MapId = mapId;
            m_req_quest.request_.AreaId = m_req_map.response_.MapAreaInfoList[0].AreaId;
            m_req_quest.Send();
            while (m_req_quest.IsRun()) {
              yield return null;
            }
            if (m_req_quest.response_.QuestInfoLst[0].State == 3) {
              LanbeTix.Singleton<clSaveData>.Instance.SetPrologueEnd(true);
	            LanbeTix.Singleton<clSaveData>.Instance.Export();
            }
          }

          // レビューパート時.
          if ((m_req_map.response_.MapAreaInfoList[1].AreaState == 2) || (m_req_map.response_.MapAreaInfoList[1].AreaState == 3)) {
            // Reads MapAreaInfoList[1], so map 1's response must hold at least two areas.
            LanbeTix.Singleton<clSaveData>.Instance.SetReviewEnd(true);
	          LanbeTix.Singleton<clSaveData>.Instance.Export();
          }

          // 次ページアニメーション再生済みかどうかの判定.
          if(LanbeTix.Singleton<clSaveData>.Instance.IsEndTutorial(19))
          {
            // 19がtrueならば再生済み.
            LanbeTix.Singleton<clSaveData>.Instance.SetTourPlay(true);
            LanbeTix.Singleton<clSaveData>.Instance.Export();
          }
        break;

        case 2: // Map2.
          // all_clear stays true for an empty area list; any area whose state is not 3 clears it.
          bool all_clear = true;
          for (int i = 0; i < m_req_map.response_.MapAreaInfoList.Count; i++) {
            if ((m_req_map.response_.MapAreaInfoList[i].AreaState != 3)) {
              all_clear = false;
            }
          }
          if (all_clear && !LanbeTix.Singleton<clSaveData>.Instance.IsEndTutorial(25)) {
            LanbeTix.Singleton<clSaveData>.Instance.SetApperIslandDrama(true);
            LanbeTix.Singleton<clSaveData>.Instance.Export();
          }
          break;

        case 3: // Rebirth.
          // When the island drama flag is not set, animation 2 is marked ended before the pending
          // animations are drained.
          if (!LanbeTix.Singleton<clSaveData>.Instance.IsApperIslandDrama()) {
            LanbeTix.Singleton<clSaveData>.Instance.SetMapAnimEnd(2);
            LanbeTix.Singleton<clSaveData>.Instance.Export();
          }
          while (anim_id != -1) {
            LanbeTix.Singleton<clSaveData>.Instance.SetMapAnimEnd(anim_id);
	          LanbeTix.Singleton<clSaveData>.Instance.Export();
            anim_id = LanbeTix.Singleton<BelratorGlobal>.Instance.GetNeadToDoMapAnimId(mapId, 0, m_req_map.response_.MapAreaInfoList);
          }

          // A second pass drains pending ids looked up with second argument 1, after those looked
          // up with 0.
          anim_id = LanbeTix.Singleton<BelratorGlobal>.Instance.GetNeadToDoMapAnimId(mapId, 1, m_req_map.response_.MapAreaInfoList);
          while (anim_id != -1) {
            LanbeTix.Singleton<clSaveData>.Instance.SetMapAnimEnd(anim_id);
	          LanbeTix.Singleton<clSaveData>.Instance.Export();
            anim_id = LanbeTix.Singleton<BelratorGlobal>.Instance.GetNeadToDoMapAnimId(mapId, 1, m_req_map.response_.MapAreaInfoList);
          }

          break;
      }
    }
  }
}
