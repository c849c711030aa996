/*
 * Holds a party number, a cost-over value and a list of standby positions, where each PosInfo
 * describes the monster at one position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class SelectPartyInfo
	{
		public long No;
		public long IsCostOver;
		public List<PosInfo> PosInfoList = new List<PosInfo>();
		public int GetPosInfoCount(){
			return PosInfoList.Count;
		}
		
		/// <summary>
		/// idx must lie from 0 to GetPosInfoCount()-1; otherwise the List indexer throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public PosInfo GetPosInfoData(int idx){
			return PosInfoList[idx];
		}
	}
	public class PosInfo
	{
		public long Pos;						//スタンバイの位置
		public long SupNo;						//支援No
		public long UniqueId;					//サーバー用ユニークID
		public long MonsterId;					//モンスターID
		public long Lv;							//Lv
		public long Hp;							//Hp
		public long Atc;						//Atk
		public long ability_1;					//ability_1
	}
}
