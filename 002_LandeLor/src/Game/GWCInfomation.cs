/*
 * Holds rank, point, cost, win counts and reward lists as plain public fields with the same names
 * as GWCData, and sends no network request. Wait always returns 1, so code that polls it the way
 * it polls GWCData.Wait sees it as complete at once.
 */
using System;
using System.Collections.Generic;
using LanbeTix;

namespace LandeLor.Game
{
  public class GWCInfomation
  {
    /// <summary>獲得称号</summary>
    public int Rank;
    /// <summary>獲得称号名</summary>
    public string RankName;
    /// <summary>獲得ポイント</summary>
    public int Point;
    /// <summary>次称号まで</summary>
    public int NeedPoint;
    /// <summary>必要消費スタミナ</summary>
    public int Cost;
    /// <summary>1勝</summary>
    public int NumWin1;
    /// <summary>2勝</summary>
    public int NumWin2;
    /// <summary>3勝</summary>
    public int NumWin3;

    /// <summary>1勝報酬</summary>
    public List<LandeLor.Net.GWCShow.Response.ItemInfo> Reward1 = new List<LandeLor.Net.GWCShow.Response.ItemInfo>();
    /// <summary>2勝報酬</summary>
    public List<LandeLor.Net.GWCShow.Response.ItemInfo> Reward2 = new List<LandeLor.Net.GWCShow.Response.ItemInfo>();
    /// <summary>3勝報酬</summary>
    public List<LandeLor.Net.GWCShow.Response.ItemInfo> Reward3 = new List<LandeLor.Net.GWCShow.Response.ItemInfo>();

    public int Wait() {
      return  1;
    }

    /// <summary>順位報酬リストの取得</summary>
    public LandeLor.Net.GWCShow.Response.ItemInfo[] GetRewardInfo(int rank)
    {
      // The reward lists start empty, so ranks 1 to 3 give an empty array until the lists are
      // filled, and any other rank gives null. The returned array is a fresh copy of the list.
      List<LandeLor.Net.GWCShow.Response.ItemInfo> src = null;
      switch(rank) {
        case 1: src = Reward1; break;
        case 2: src = Reward2; break;
        case 3: src = Reward3; break;
      }
      if(src == null) { return null; }

      LandeLor.Net.GWCShow.Response.ItemInfo[] dest = new LandeLor.Net.GWCShow.Response.ItemInfo[src.Count];
      src.CopyTo(dest);
      return dest;
    }
  }
}
