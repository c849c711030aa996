/*
 * Fetches one GWCShow response and exposes its fields through read-only properties, which return
 * fixed fallbacks while no response is held. Callers call Request once and then poll Wait each
 * frame. Only a successful Wait stores the response and the fetch time that CurrentRemainTime
 * counts from. It also keeps up to two GWCRankingData objects, one per ranking type, which are
 * created when first needed and shared by RequestRankingData, GetRankingData and HasRankingData.
 */
using System;
using System.Collections.Generic;
using LanbeTix;
using LandeLor.Net;

namespace LandeLor.Game
{
  public class GWCData
  {
    //==========================================
    //★通信ユーティリティ
    /// <summary>通信ステータス</summary>
    int m_reqStatus = 0;
    /// <summary>リクエスト</summary>
    GWCShow m_req = null;
    /// <summary>獲得情報</summary>
    GWCShow.Response m_data = null;
    /// <summary>
    /// Quest id handed to each GWCRankingData created below.
    /// </summary>
    long m_questId = 0;

    /// <summary>リクエスト時時刻保管</summary>
    long m_getTime = 0;

    /// <summary>
    /// Two slots indexed by ranking type minus one. A type outside 1..2 is mapped to slot 0, so
    /// type 5 shares the slot of type 1.
    /// </summary>
    GWCRankingData[] m_rankingData = new GWCRankingData[2];

    public GWCData()
    { }

    /// <summary>リクエスト</summary>
    public void Request()
    {
      // Clearing the old response first makes every property fall back to its default until the
      // new fetch completes.
      m_data = null;
      m_req = new GWCShow();
      m_req.Send();
      if(m_req == null) {
        m_reqStatus = -1;
      } else {
        m_reqStatus = 0;
      }
    }

    /// <summary>リクエスト待ち</summary>
    /// <returns>負：エラー，0：取得中，正：取得完了</returns>
    public  int Wait()
    {
      if(m_req == null) {
        return -1;
      }
      if(m_reqStatus < 0) {
        return m_reqStatus;
      }
      //通信判定
      if(m_req.IsRun() == false) {
        // Every call after completion, not just the first, re-reads the response and restamps
        // m_getTime with the current time. CurrentRemainTime therefore counts from the latest
        // successful Wait call.
        if(m_req.GetResponseCode() == 0) {
          m_reqStatus = 1;
          m_data = m_req.response_;
          m_getTime = Utility.GetCurrentUnixTime();
        } else {
          m_reqStatus = -1;
        }
      }
      return m_reqStatus;
    }

    public long GetTime
    {
      get {
        return m_getTime;
      }
    }

    /// <summary>
    /// The raw server value as received, without subtracting the time elapsed since the fetch.
    /// </summary>
    public long RemainTime
    {
      get {
        return (m_data != null) ? m_data.RemainTime : 0;
      }
    }
    public long CurrentRemainTime
    {
      get {
        long remainTime = 0;

        if (m_data != null) {
          long time = Utility.GetCurrentUnixTime();
          // Remaining time is the server value minus the seconds elapsed since the fetch was
          // stamped. For example, fetched at 1000 with RemainTime 600, a read at 1250 gives 350;
          // the result turns negative once that time has passed.
          remainTime = m_getTime + m_data.RemainTime - time;
        }
        return remainTime;
      }
    }

    public long BunnerID
    {
      get {
        return (m_data != null) ? m_data.TextureId : 0;
      }
    }

    /// <summary>全報酬式数</summary>
    public long TotalOrder
    {
      get {
        // Returns -1 rather than 0 when no response is held.
        return (m_data != null) ? m_data.AllOrder : -1;
      }
    }
    /// <summary>個別報酬</summary>
    public List<GWCShow.Response.PointReward> PointReward
    {
      get {
        return (m_data != null) ? m_data.PointRewardList : null;
      }
    }
    /// <summary>全報酬</summary>
    public List<GWCShow.Response.RankingReward> TotalReward
    {
      get {
        return (m_data != null) ? m_data.AllRewardList : null;
      }
    }
    /// <summary>獲得称号</summary>
    public int Rank
    {
      get {
        return (m_data != null) ? (int)m_data.Rank : 0;
      }
    }
    /// <summary>獲得称号名</summary>
    public string RankName
    {
      get {
        return (m_data != null) ? m_data.RankName : "unknown";
      }
    }
    /// <summary>獲得ポイント</summary>
    public int Point
    {
      get {
        return (m_data != null) ? (int)m_data.Point : 0;
      }
    }
    /// <summary>次称号まで</summary>
    public int NeedPoint
    {
      get {
        return (m_data != null) ? (int)m_data.NeedPoint : 0;
      }
    }
    /// <summary>1勝</summary>
    public int NumWin1
    {
      get {
        return (m_data != null) ? (int)m_data.NumWin1 : 0;
      }
    }
    /// <summary>2勝</summary>
    public int NumWin2
    {
      get {
        return (m_data != null) ? (int)m_data.NumWin2 : 0;
      }
    }
    /// <summary>3勝</summary>
    public int NumWin3
    {
      get {
        return (m_data != null) ? (int)m_data.NumWin3 : 0;
      }
    }
    /// <summary>必要消費スタミナ</summary>
    public int Cost
    {
      get {
        return (m_data != null) ? (int)m_data.Cost : 99999999;
      }
    }
    /// <summary>1勝報酬</summary>
    public List<GWCShow.Response.ItemInfo> Reward1
    {
      get {
        return (m_data != null) ? m_data.RewardList1 : null;
      }
    }
    /// <summary>2勝報酬</summary>
    public List<GWCShow.Response.ItemInfo> Reward2
    {
      get {
        return (m_data != null) ? m_data.RewardList2 : null;
      }
    }
    /// <summary>3勝報酬</summary>
    public List<GWCShow.Response.ItemInfo> Reward3
    {
      get {
        return (m_data != null) ? m_data.RewardList3 : null;
      }
    }

    /// <summary>順位報商品リストの取得</summary>
    public GWCShow.Response.ItemInfo[] GetRewardInfo(int rank)
    {
      // Only ranks 1 to 3 map to a list. Any other rank returns null, as does a rank whose list is
      // null because no response is held.
      List<GWCShow.Response.ItemInfo> src = null;
      switch(rank) {
        case 1: src = Reward1; break;
        case 2: src = Reward2; break;
        case 3: src = Reward3; break;
      }
      if(src == null) { return null; }

      // The list is copied into a new array, so changes to the returned array do not alter the
      // response lists.
      GWCShow.Response.ItemInfo[] dest = new GWCShow.Response.ItemInfo[src.Count];
      src.CopyTo(dest);
      return  dest;
    }

    /// <summary>
    /// Creates the slot's GWCRankingData on first use, then starts a fetch for the given rank on
    /// it. The caller polls the returned object's Wait.
    /// </summary>
    public GWCRankingData RequestRankingData(int type,long rank)
    {
      int idx = type - 1;
      if(idx < 0 || idx >= m_rankingData.Length){
        idx = 0;
      }

      if(m_rankingData[idx] == null){
        // The constructor gets the original type, not the clamped index, so an out-of-range type
        // still builds a GWCRankingData with that type in slot 0.
        m_rankingData[idx] = new GWCRankingData(m_questId,type);
      }
      m_rankingData[idx].Request(rank);

      return  m_rankingData[idx];
    }

    /// <summary>
    /// Same slot lookup and creation as RequestRankingData, but no request is sent.
    /// </summary>
    public GWCRankingData GetRankingData(int type)
    {
      int idx = type - 1;
      if(idx < 0 || idx >= m_rankingData.Length){
        idx = 0;
      }

      if(m_rankingData[idx] == null){
        m_rankingData[idx] = new GWCRankingData(m_questId,type);
      }

      return  m_rankingData[idx];
    }

    public bool HasRankingData(int type,long rank)
    {
      int idx = type - 1;
      if(idx < 0 || idx >= m_rankingData.Length){
        idx = 0;
      }

      // Unlike the other two methods, this one does not create an empty slot; it just reports
      // false.
      if(m_rankingData[idx] == null){
        return  false;
      }

      return  m_rankingData[idx].HasRankingData(rank);
    }
  }
}
