/*
 * Defines client network commands. Each one ties a server sub-URL to a nested Request that packs
 * its arguments and a nested Response that unpacks the reply. The constructor stores the sub-URL
 * in SubUrl. Request.GetPreMessagePack starts a PreMessagePacker from that sub-URL, Adds the
 * request fields and returns the packed list. Response.SetPostMessageUnpack reads ResponseCode
 * first and stops on a negative code. Otherwise it reads each field in turn, passes the unpacker
 * to ExtraData and calls Terminate. The order of Add and Get calls is the message layout, so
 * reordering, inserting or removing a call shifts every later value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LandeLor.Net
{
	/// <summary>
	/// Asks for the player's follow, follower and invite counters; the request carries nothing but
	/// the sub-URL.
	/// </summary>
	public class FriendMenu : 
		CommandBase
		<
			FriendMenu,
			FriendMenu.Request,
			FriendMenu.Response
		>
	{
		public FriendMenu()
		{
			this.SubUrl = "/quiz/friend/menu";
		}
		
		public class Request : RequestBase
		{
			public Request()
			{
			}
			
			/// <summary>
			/// No Add calls are made, so the packed list holds only what PreMessagePacker builds
			/// from the sub-URL.
			/// </summary>
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public long FollowNum;
			public long FollowMax;
			public long FollowerNum;
			public long FollowerMax;
			public long InvateRewardLimit;
			public long InvateNum;
			public Response()
			{
			}
			
			/// <summary>
			/// Successive Get calls on one unpacker take successive values, so the Get order here
			/// must match the order the reply sends them in: code, FollowNum, FollowMax,
			/// FollowerNum, FollowerMax, InvateRewardLimit, InvateNum.
			/// </summary>
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				// On a negative code no more fields are read and ExtraData is skipped. Every field
				// then keeps its default (0 for the longs), so callers should check ResponseCode
				// before using them.
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				unpacker.Get(ref this.FollowNum);
				unpacker.Get(ref this.FollowMax);
				unpacker.Get(ref this.FollowerNum);
				unpacker.Get(ref this.FollowerMax);
				unpacker.Get(ref this.InvateRewardLimit);
				unpacker.Get(ref this.InvateNum);
				
				// ExtraData runs only after every named field has been taken, so whatever values
				// are left go to the shared handling in ResponseBase.
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Asks for the relationship between the player and one other user, given by UserId.
	/// </summary>
	public class FriendStatus : 
		CommandBase
		<
			FriendStatus,
			FriendStatus.Request,
			FriendStatus.Response
		>
	{
		public FriendStatus()
		{
			this.SubUrl = "/quiz/friend/status";
		}
		
		public class Request : RequestBase
		{
			public long UserId;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				// UserId is the only packed argument; it follows whatever the packer built from
				// the sub-URL.
				packer.Add(this.UserId);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public string Name;
			public long FollowFlag;
			public long FollowerFlag;
			public long BlockFlag;
			public Response()
			{
			}
			
			/// <summary>
			/// Name is read as a string and the three flags as longs; the flag values are passed
			/// through without being interpreted here.
			/// </summary>
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				unpacker.Get(ref this.Name);
				unpacker.Get(ref this.FollowFlag);
				unpacker.Get(ref this.FollowerFlag);
				unpacker.Get(ref this.BlockFlag);
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Unfollows the user in UserId; the reply carries the updated FollowNum.
	/// </summary>
	public class FriendUnfollow : 
		CommandBase
		<
			FriendUnfollow,
			FriendUnfollow.Request,
			FriendUnfollow.Response
		>
	{
		public FriendUnfollow()
		{
			this.SubUrl = "/quiz/friend/unfollow";
		}
		
		public class Request : RequestBase
		{
			public long UserId;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				packer.Add(this.UserId);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public long FollowNum;
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				unpacker.Get(ref this.FollowNum);
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Fetches the details of one gacha, given by GachaId, including two list fields.
	/// </summary>
	public class GachaDetail : 
		CommandBase
		<
			GachaDetail,
			GachaDetail.Request,
			GachaDetail.Response
		>
	{
		public GachaDetail()
		{
			this.SubUrl = "/quiz/gacha/detail";
		}
		
		public class Request : RequestBase
		{
			public long GachaId;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				packer.Add(this.GachaId);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public long Id;
			public string Name;
			public string Type;
			/// <summary>
			/// Lists start empty and unpacking only appends to them. Calling SetPostMessageUnpack
			/// twice on the same instance therefore doubles their contents.
			/// </summary>
			public List<long> CostList = new List<long>();
			public long FriendPtTimes;
			public long Free;
			public long EndTimeStamp;
			public long EndTimeEnable;
			public long EndTimeDisp;
			public long DispOrder;
			public long BgType;
			public long TextureId;
			/// <summary>
			/// The 3 is only the starting capacity; more entries can still be added.
			/// </summary>
			public List<string> BtnTypeList = new List<string>(3);
			public string MenuText;
			public string Comment;
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				unpacker.Get(ref this.Id);
				unpacker.Get(ref this.Name);
				unpacker.Get(ref this.Type);
				Dictionary<object, object> sys_CostList = null;
				// Get reports whether a dictionary was present. If it was not, the list stays
				// empty and reading carries on with FriendPtTimes.
				if(unpacker.Get(ref sys_CostList))
				{
					// The loop looks up keys 0 to Count-1 as boxed longs. A key stored under
					// another numeric type, such as int, does not compare equal and the lookup
					// throws KeyNotFoundException. For example, an entry with two values needs
					// keys 0L and 1L.
					for(long i = 0; i < sys_CostList.Count; ++i)
					{
						
						// The explicit cast unboxes, so each value must be a boxed long exactly. A
						// boxed int makes the cast throw InvalidCastException.
						this.CostList.Add((long)sys_CostList[i]);
					}
				}
				
				unpacker.Get(ref this.FriendPtTimes);
				unpacker.Get(ref this.Free);
				unpacker.Get(ref this.EndTimeStamp);
				unpacker.Get(ref this.EndTimeEnable);
				unpacker.Get(ref this.EndTimeDisp);
				unpacker.Get(ref this.DispOrder);
				unpacker.Get(ref this.BgType);
				unpacker.Get(ref this.TextureId);
				Dictionary<object, object> sys_BtnTypeList = null;
				if(unpacker.Get(ref sys_BtnTypeList))
				{
					for(long i = 0; i < sys_BtnTypeList.Count; ++i)
					{
						
						// A string cast accepts a null value, so a null entry is added to the list
						// as null.
						this.BtnTypeList.Add((string)sys_BtnTypeList[i]);
					}
				}
				
				unpacker.Get(ref this.MenuText);
				unpacker.Get(ref this.Comment);
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Sends a gacha Id together with a UniqueId; the reply carries only the response code.
	/// </summary>
	public class GachaFix : 
		CommandBase
		<
			GachaFix,
			GachaFix.Request,
			GachaFix.Response
		>
	{
		public GachaFix()
		{
			this.SubUrl = "/quiz/gacha/fix";
		}
		
		public class Request : RequestBase
		{
			public long Id;
			public long UniqueId;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				// Id is packed before UniqueId; swapping the two lines swaps their meaning for the
				// receiver.
				packer.Add(this.Id);
				packer.Add(this.UniqueId);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public Response()
			{
			}
			
			/// <summary>
			/// The reply has no named fields; a zero or positive code still passes through
			/// ExtraData.
			/// </summary>
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Fetches every gacha entry as GachaInfo records. The list keeps the order it arrives in until
	/// SortDispOrder is called.
	/// </summary>
	public class GachaList : 
		CommandBase
		<
			GachaList,
			GachaList.Request,
			GachaList.Response
		>
	{
		public GachaList()
		{
			this.SubUrl = "/quiz/gacha/list";
		}
		
		public class Request : RequestBase
		{
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public List<GachaInfo> GachaInfoList = new List<GachaInfo>();
			public Response()
			{
			}
			
			/// <summary>
			/// Sorts GachaInfoList in place by ascending DispOrder. SetPostMessageUnpack does not
			/// call it, so callers call it after unpacking.
			/// </summary>
			public void SortDispOrder()
			{
				if(this.GachaInfoList == null) { return; }
				
				this.GachaInfoList.Sort((x, y)=>
				{
					// The comparer's sign gives the order. For DispOrder 3 and 7, 3 minus 7 is -4,
					// so the entry with 3 sorts first.
					return (int)(x.DispOrder - y.DispOrder);
				});
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				Dictionary<object, object> sys_GachaInfoList = null;
				if(unpacker.Get(ref sys_GachaInfoList))
				{
					for(long i = 0; i < sys_GachaInfoList.Count; ++i)
					{
						GachaInfo sys_value = new GachaInfo();
						// Each element gets its own unpacker, so fields inside one record are read
						// from the start of that record. The `as` cast passes null for an element
						// that is not a dictionary.
						ResponseBase.PostMessageUnpacker sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_GachaInfoList[i] as Dictionary<object, object>);
						
						// The order of these thirteen reads is the record layout: Id, GachaType,
						// Name, Balloon, Free, EndTime, EndTimeEnable, EndTimeDisp, DispOrder,
						// BgType, TextureId, MenuText, Comment.
						sys_unpacker.Get(ref sys_value.Id);
						sys_unpacker.Get(ref sys_value.GachaType);
						sys_unpacker.Get(ref sys_value.Name);
						sys_unpacker.Get(ref sys_value.Balloon);
						sys_unpacker.Get(ref sys_value.Free);
						sys_unpacker.Get(ref sys_value.EndTime);
						sys_unpacker.Get(ref sys_value.EndTimeEnable);
						sys_unpacker.Get(ref sys_value.EndTimeDisp);
						sys_unpacker.Get(ref sys_value.DispOrder);
						sys_unpacker.Get(ref sys_value.BgType);
						sys_unpacker.Get(ref sys_value.TextureId);
						sys_unpacker.Get(ref sys_value.MenuText);
						sys_unpacker.Get(ref sys_value.Comment);
						
						this.GachaInfoList.Add(sys_value);
					}
				}
				
				// The outer unpacker took only the code and the list, so ExtraData receives
				// whatever follows the list.
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Plays a gacha. The reply gives the gacha Id, Stock, Num and one result entry per monster
	/// drawn.
	/// </summary>
	public class GachaPlay : 
		CommandBase
		<
			GachaPlay,
			GachaPlay.Request,
			GachaPlay.Response
		>
	{
		public GachaPlay()
		{
			this.SubUrl = "/quiz/gacha/play";
		}
		
		public class Request : RequestBase
		{
			public long Id;
			public long Free;
			public long BtnNo;
			public long FriendTimes;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				// The four arguments go out in the order Id, Free, BtnNo, FriendTimes, and the
				// receiver reads them by position.
				packer.Add(this.Id);
				packer.Add(this.Free);
				packer.Add(this.BtnNo);
				packer.Add(this.FriendTimes);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			/// <summary>
			/// One drawn monster. The three-argument constructor lets other code build an entry
			/// directly; unpacking uses the empty constructor and fills the fields by reference.
			/// </summary>
			public class GachaResult
			{
				public long UniqueId;
				public long MonsterId;
				public long MonsterLevel;
				public GachaResult()
				{}
				
				public GachaResult(long uid, long mid, long level)
				{
					UniqueId = uid;
					MonsterId = mid;
					MonsterLevel = level;
				}
			}
			public long GachaId;
			public long Stock;
			public long Num;
			public List<GachaResult> ResultList = new List<GachaResult>();
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				unpacker.Get(ref this.GachaId);
				unpacker.Get(ref this.Stock);
				unpacker.Get(ref this.Num);
				Dictionary<object, object> sys_ResultList = null;
				// Each list element is a dictionary read as UniqueId, MonsterId, MonsterLevel. The
				// outer dictionary must use boxed long keys 0 to Count-1.
				if(unpacker.Get(ref sys_ResultList))
				{
					for(long i = 0; i < sys_ResultList.Count; ++i)
					{
						GachaResult sys_value = new GachaResult();
						ResponseBase.PostMessageUnpacker sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_ResultList[i] as Dictionary<object, object>);
						
						sys_unpacker.Get(ref sys_value.UniqueId);
						sys_unpacker.Get(ref sys_value.MonsterId);
						sys_unpacker.Get(ref sys_value.MonsterLevel);
						
						this.ResultList.Add(sys_value);
					}
				}
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Fetches earlier gacha results for redisplay as a list of groups, with no request arguments.
	/// </summary>
	public class GachaRedisplay : 
		CommandBase
		<
			GachaRedisplay,
			GachaRedisplay.Request,
			GachaRedisplay.Response
		>
	{
		public GachaRedisplay()
		{
			this.SubUrl = "/quiz/gacha/redisplay";
		}
		
		public class Request : RequestBase
		{
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			/// <summary>
			/// This result type differs from GachaPlay's: it carries the gacha Id and a Fixed value
			/// in place of a UniqueId.
			/// </summary>
			public class GachaResult
			{
				public long GachaId;
				public long MonsterId;
				public long MonsterLevel;
				public long Fixed;
				public GachaResult()
				{}
				
				public GachaResult(long gid, long mid, long level, long fix)
				{
					GachaId = gid;
					MonsterId = mid;
					MonsterLevel = level;
					Fixed = fix;
				}
			}
			/// <summary>
			/// The outer list holds one inner list per group. Each inner list holds that group's
			/// results in the order they are read.
			/// </summary>
			public List<List<GachaResult>> ResultList = new List<List<GachaResult>>();
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				Dictionary<object, object> sys_ResultList = null;
				if(unpacker.Get(ref sys_ResultList))
				{
					for(long i = 0; i < sys_ResultList.Count; ++i)
					{
						List<GachaResult> sys_value = new List<GachaResult>();
						ResponseBase.PostMessageUnpacker sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_ResultList[i] as Dictionary<object, object>);
						
						// The bound is evaluated again on every pass, and each pass takes one more
						// value from the group's unpacker, which reads the group's entries in
						// turn.
						for(int sys_i = 0; sys_i < sys_unpacker.GetObjCount(); sys_i++)
						{
							Dictionary<object, object> sys_sys_value = null;
							// An entry that does not read as a dictionary is skipped. The inner
							// list can then be shorter than GetObjCount while the outer list still
							// keeps its place.
							if(sys_unpacker.Get(ref sys_sys_value))
							{
								GachaResult sys_sys_result = new GachaResult();
								ResponseBase.PostMessageUnpacker sys_sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_sys_value);
								
								sys_sys_unpacker.Get(ref sys_sys_result.GachaId);
								sys_sys_unpacker.Get(ref sys_sys_result.MonsterId);
								sys_sys_unpacker.Get(ref sys_sys_result.MonsterLevel);
								sys_sys_unpacker.Get(ref sys_sys_result.Fixed);
								
								sys_value.Add(sys_sys_result);
							}
						}
						
						// A group is appended even when none of its entries were read, so the
						// outer list has one inner list per outer key.
						this.ResultList.Add(sys_value);
					}
				}
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Repeats a gacha play. The request and reply have the same layout as GachaPlay, but the
	/// sub-URL is different.
	/// </summary>
	public class GachaReplay : 
		CommandBase
		<
			GachaReplay,
			GachaReplay.Request,
			GachaReplay.Response
		>
	{
		public GachaReplay()
		{
			this.SubUrl = "/quiz/gacha/replay";
		}
		
		public class Request : RequestBase
		{
			public long Id;
			public long Free;
			public long BtnNo;
			public long FriendTimes;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				packer.Add(this.Id);
				packer.Add(this.Free);
				packer.Add(this.BtnNo);
				packer.Add(this.FriendTimes);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public class GachaResult
			{
				public long UniqueId;
				public long MonsterId;
				public long MonsterLevel;
				public GachaResult()
				{}
				
				public GachaResult(long uid, long mid, long level)
				{
					UniqueId = uid;
					MonsterId = mid;
					MonsterLevel = level;
				}
			}
			public long GachaId;
			public long Stock;
			public long Num;
			public List<GachaResult> ResultList = new List<GachaResult>();
			public Response()
			{
			}
			
			/// <summary>
			/// Reads GachaId, Stock, Num and then the result list of UniqueId, MonsterId,
			/// MonsterLevel, the same sequence as GachaPlay.
			/// </summary>
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				unpacker.Get(ref this.GachaId);
				unpacker.Get(ref this.Stock);
				unpacker.Get(ref this.Num);
				Dictionary<object, object> sys_ResultList = null;
				if(unpacker.Get(ref sys_ResultList))
				{
					for(long i = 0; i < sys_ResultList.Count; ++i)
					{
						GachaResult sys_value = new GachaResult();
						ResponseBase.PostMessageUnpacker sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_ResultList[i] as Dictionary<object, object>);
						
						sys_unpacker.Get(ref sys_value.UniqueId);
						sys_unpacker.Get(ref sys_value.MonsterId);
						sys_unpacker.Get(ref sys_value.MonsterLevel);
						
						this.ResultList.Add(sys_value);
					}
				}
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Fetches notices a page at a time. The request gives GetDir and BaseId, and the reply gives
	/// the entries plus IsNext.
	/// </summary>
	public class InfomationList : 
		CommandBase
		<
			InfomationList,
			InfomationList.Request,
			InfomationList.Response
		>
	{
		public InfomationList()
		{
			this.SubUrl = "/quiz/information/list";
		}
		
		public class Request : RequestBase
		{
			public long GetDir;
			public long BaseId;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				// GetDir is packed before BaseId; the code passes both through unchanged and does
				// not interpret them.
				packer.Add(this.GetDir);
				packer.Add(this.BaseId);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public class InformationData
			{
				public long Id;
				public long Type;
				public string Subject;
				public string Body;
				public long Time;
				public InformationData()
				{}
				
				public InformationData(long id, long type, string sub, string body, long time)
				{
					Id = id;
					Type = type;
					Subject = sub;
					Body = body;
					Time = time;
				}
			}
			/// <summary>
			/// Each entry is read as Id, Type, Subject, Body, Time from its own dictionary.
			/// </summary>
			public List<InformationData> InformationDataList = new List<InformationData>();
			public long IsNext;
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				Dictionary<object, object> sys_InformationDataList = null;
				if(unpacker.Get(ref sys_InformationDataList))
				{
					for(long i = 0; i < sys_InformationDataList.Count; ++i)
					{
						InformationData sys_value = new InformationData();
						ResponseBase.PostMessageUnpacker sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_InformationDataList[i] as Dictionary<object, object>);
						
						sys_unpacker.Get(ref sys_value.Id);
						sys_unpacker.Get(ref sys_value.Type);
						sys_unpacker.Get(ref sys_value.Subject);
						sys_unpacker.Get(ref sys_value.Body);
						sys_unpacker.Get(ref sys_value.Time);
						
						this.InformationDataList.Add(sys_value);
					}
				}
				
				// IsNext is read only after the list. A reply without the list dictionary still
				// reaches this read, because a failed list Get skips only the loop.
				unpacker.Get(ref this.IsNext);
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Fetches two counters, MessageNum and InformationPageNumber, and sends no arguments.
	/// </summary>
	public class InformationMymenu : 
		CommandBase
		<
			InformationMymenu,
			InformationMymenu.Request,
			InformationMymenu.Response
		>
	{
		public InformationMymenu()
		{
			this.SubUrl = "/quiz/information/my_menu";
		}
		
		public class Request : RequestBase
		{
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public long MessageNum;
			public long InformationPageNumber;
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				// MessageNum is read before InformationPageNumber; swapping these lines would swap
				// their values.
				unpacker.Get(ref this.MessageNum);
				unpacker.Get(ref this.InformationPageNumber);
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Sends a code string; the reply has only the response code.
	/// </summary>
	public class InviteInput : 
		CommandBase
		<
			InviteInput,
			InviteInput.Request,
			InviteInput.Response
		>
	{
		public InviteInput()
		{
			this.SubUrl = "/quiz/invite/input";
		}
		
		public class Request : RequestBase
		{
			public string Code;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				// The string is packed as given; no check for null or empty is made here.
				packer.Add(this.Code);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Fetches the player's items as a list of records with no request arguments.
	/// </summary>
	public class ItemTop : 
		CommandBase
		<
			ItemTop,
			ItemTop.Request,
			ItemTop.Response
		>
	{
		public ItemTop()
		{
			this.SubUrl = "/quiz/item/top";
		}
		
		public class Request : RequestBase
		{
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			/// <summary>
			/// Each item record is read as ItemType, ItemId, ItemNum, DispOrder. The list is kept
			/// in arrival order and is not sorted by DispOrder.
			/// </summary>
			public class ItemInfo
			{
				public long ItemType;
				public long ItemId;
				public long ItemNum;
				public long DispOrder;
				public ItemInfo()
				{}
			}
			public List<ItemInfo> ItemInfoList = new List<ItemInfo>();
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				Dictionary<object, object> sys_ItemInfoList = null;
				if(unpacker.Get(ref sys_ItemInfoList))
				{
					for(long i = 0; i < sys_ItemInfoList.Count; ++i)
					{
						ItemInfo sys_value = new ItemInfo();
						ResponseBase.PostMessageUnpacker sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_ItemInfoList[i] as Dictionary<object, object>);
						
						sys_unpacker.Get(ref sys_value.ItemType);
						sys_unpacker.Get(ref sys_value.ItemId);
						sys_unpacker.Get(ref sys_value.ItemNum);
						sys_unpacker.Get(ref sys_value.DispOrder);
						
						this.ItemInfoList.Add(sys_value);
					}
				}
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
	/// <summary>
	/// Claims a mission by MissionIndex. The reply may carry one mission record holding a nested
	/// reward list.
	/// </summary>
	public class ChallengeMissionExchange : 
		CommandBase
		<
			ChallengeMissionExchange,
			ChallengeMissionExchange.Request,
			ChallengeMissionExchange.Response
		>
	{
		public ChallengeMissionExchange()
		{
			this.SubUrl = "/quiz/mission/exchange";
		}
		
		public class Request : RequestBase
		{
			public long MissionIndex;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				// MissionIndex is the only argument; the code passes it through unchanged.
				packer.Add(this.MissionIndex);
				
				return packer.Get();
			}
		}
		
		public class Response : ResponseBase
		{
			public class MissionInfo
			{
				public string Name;
				public string ListText;
				public long TargetParam;
				public string Goto;
				public string PopText;
				public List<RewardInfo> RewardList = new List<RewardInfo>();
				public MissionInfo()
				{}
			}
			public class RewardInfo
			{
				public long Type;
				public long Id;
				public long Num;
				public RewardInfo()
				{}
			}
			/// <summary>
			/// The field stays null unless the reply contains the mission dictionary, so callers
			/// check it for null even when the code is not negative.
			/// </summary>
			public MissionInfo MissionInfoData;
			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				unpacker.Get(ref this.ResponseCode);
				if(this.ResponseCode < 0) { unpacker.Terminate(); return; }
				
				Dictionary<object, object> sys_MissionInfoData = null;
				if(unpacker.Get(ref sys_MissionInfoData))
				{
					// This local shares the field's name and hides it. The field is not touched
					// until the record is fully read.
					MissionInfo MissionInfoData = new MissionInfo();
					ResponseBase.PostMessageUnpacker unpacker2 = new ResponseBase.PostMessageUnpacker(sys_MissionInfoData);
					
					unpacker2.Get(ref MissionInfoData.Name);
					unpacker2.Get(ref MissionInfoData.ListText);
					unpacker2.Get(ref MissionInfoData.TargetParam);
					unpacker2.Get(ref MissionInfoData.Goto);
					unpacker2.Get(ref MissionInfoData.PopText);
					Dictionary<object, object> sys_MissionInfoData_RewardList = null;
					// The reward list sits inside the mission record, so it is read with unpacker2
					// after PopText. Each reward has its own unpacker reading Type, Id, Num.
					if(unpacker2.Get(ref sys_MissionInfoData_RewardList))
					{
						for(long i = 0; i < sys_MissionInfoData_RewardList.Count; ++i)
						{
							RewardInfo sys_value = new RewardInfo();
							ResponseBase.PostMessageUnpacker sys_unpacker = new ResponseBase.PostMessageUnpacker(sys_MissionInfoData_RewardList[i] as Dictionary<object, object>);
							
							sys_unpacker.Get(ref sys_value.Type);
							sys_unpacker.Get(ref sys_value.Id);
							sys_unpacker.Get(ref sys_value.Num);
							
							MissionInfoData.RewardList.Add(sys_value);
						}
					}
					
					// The fully built record is stored only here. A reply without the mission
					// dictionary leaves the field null, and ExtraData still runs.
					this.MissionInfoData = MissionInfoData;
				}
				
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
	}
}
