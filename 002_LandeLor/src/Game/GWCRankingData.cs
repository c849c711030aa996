/*
 * Caches one ranking list that is filled page by page through GWCRank requests for a quest.
 * Request starts a fetch at an order index. Wait, polled until it returns non-zero, merges the
 * first successful response into an array of RankingNode slots sized by the server's total count.
 * GetRankingData reads a slot and itself requests missing ones, while HasRankingData only checks
 * whether a slot holds fetched data.
 */
using System;
using System.Collections.Generic;
using LanbeTix;
using LandeLor.Net;

namespace LandeLor.Game
{
  public class GWCRankingData
  {
    //==========================================
    //★通信ユーティリティ
    /// <summary>通信ステータス</summary>
    int m_reqStatus = 0;
    /// <summary>リクエスト</summary>
    GWCRank m_req = null;
    /// <summary>処理前時刻</summary>
    long m_getTime = 0;
    long m_questId = 0;
    long m_rankingType;

    /// <summary>
    /// Last RankingSum received; it bounds the loop that fills empty slots.
    /// </summary>
    long m_rankingNum;
    RankingNode[] m_rankingArray;

    // リスト表示用UI.
    public clQGuiEventRankListItem[] m_itemGUI = null;

    GWCRankingData()
    { }

    public GWCRankingData(long questId,long rankingType)
    {
      m_questId = questId;
      m_rankingType = rankingType;
    }

    /// <summary>リクエスト</summary>
    public void Request(long index)
    {
      // Setting m_reqStatus to 0 below also stops GetRankingData from issuing another request
      // until Wait resolves this one.
      m_req = new GWCRank();
      m_req.request_.QuestId = m_questId;
      m_req.request_.Order = index;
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
        if(m_req.GetResponseCode() == 0) {
          // Only the first successful poll merges the response. m_req is then dropped, so a later
          // Wait without a new Request returns -1 from the first check.
          if(m_reqStatus == 0){
            m_getTime = Utility.GetCurrentUnixTime();
            UpdateRankingArray(m_req.response_);
            m_req = null;
          }
          m_reqStatus = 1;
        } else {
          m_reqStatus = -1;
        }
      }
      return m_reqStatus;
    }

    /// <summary>
    /// Resizing keeps existing nodes up to the shorter length, so rows fetched earlier survive a
    /// change in RankingSum. Example: RankingSum 50 with orders 11 to 20 in the response gives a
    /// 50-slot array in which slots 10 to 19 hold data and the rest are placeholders.
    /// </summary>
    void UpdateRankingArray(GWCRank.Response data)
    {
      if(m_rankingArray == null){
        m_rankingArray = new RankingNode[data.RankingSum];
      }
      if(data.RankingSum != m_rankingArray.Length){
        RankingNode[] tmp = new RankingNode[data.RankingSum];
        Array.Copy(m_rankingArray, tmp, Math.Min(m_rankingArray.Length, tmp.Length));
        m_rankingArray = tmp;
      }
      m_rankingNum = data.RankingSum;

      // Empty slots get placeholder nodes whose GetTime of -1 makes HasData false.
      for(int i=0;i<m_rankingNum;++i){
        if(m_rankingArray[i] == null){
          m_rankingArray[i] = new RankingNode();
        }
      }

      foreach(var rankingInfo in data.RankingInfoList) {
        // Order is 1-based, so order 1 goes to index 0. Each written node is stamped with the
        // fetch time, which makes HasData true.
        RankingNode tgt = m_rankingArray[rankingInfo.Order - 1];
        tgt.Rank = rankingInfo.Order;
        tgt.Point = rankingInfo.Point;
        tgt.Turn = rankingInfo.Turn;
        tgt.AnswerTime = rankingInfo.AnswerTime;
        tgt.UserId = rankingInfo.UserId;
        tgt.UserName = rankingInfo.UserName;
        tgt.Level = rankingInfo.UserLevel;
        tgt.MonsterId = rankingInfo.MonsterId;
        tgt.GetTime = m_getTime;
      }
    }

    public long RankingDataNum {
      get {
        return m_rankingArray != null ? m_rankingArray.Length : 0;
      }
    }

    public RankingNode GetRankingData(long rank)
    {
      // rank is 1-based and valid from 1 to the array length; anything else returns null.
      if(rank <= 0 || m_rankingArray.Length < rank){
        return  null;
      }
      var ret = m_rankingArray[rank-1];

      // A null or unloaded slot with no request pending triggers a fetch starting at that rank.
      if((ret == null || !ret.HasData) && m_reqStatus != 0){
        Request(rank);
      }
      return  ret;
    }

    public bool HasRankingData(long rank)
    {
      if(rank <= 0 || m_rankingArray.Length < rank){
        return  false;
      }
      var ret = m_rankingArray[rank-1];

      if(ret == null || !ret.HasData){
        return  false;
      }
      return  true;
    }

    public long GetTime {
      get {
        return m_getTime;
      }
    }

    //ランキング情報
    public class RankingNode{
      public long Rank;
      public long Point;
      public long Turn;
      public long AnswerTime;
      public long UserId;
      public string UserName;
      public long Level;
      public long MonsterId;
      public long GetTime;

      /// <summary>
      /// Placeholder defaults. GetTime -1 marks the node as not yet fetched until
      /// UpdateRankingArray stamps it.
      /// </summary>
      public RankingNode()
      {
        Rank = 0;
        Point = 0;
        Turn = 0;
        AnswerTime = 0;
        UserId = 0;
        UserName = "uknown";
        Level = 1;
        MonsterId = 312000001;
        GetTime = -1;
      }

      public bool HasData
      {
        get {
          return GetTime >= 0;
        }
      }
    }
  }
}
