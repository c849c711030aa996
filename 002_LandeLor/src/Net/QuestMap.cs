/*
 * Requests a quest map from "/quiz/quest/map" and unpacks a long reply into flat values and typed
 * lists. These include maps, areas, banners, pop-ups, daily and cumulative login bonuses, and
 * achievement ids. Top-level reads alternate between scalars and arrays in one fixed sequence.
 * Each array element gets its own PostMessageUnpacker, which reads its fields in order.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class QuestMap : CommandBase <QuestMap, QuestMap.Request, QuestMap.Response>
	{
		public QuestMap()
		{
			SubUrl = "/quiz/quest/map";
		}

		public class Request : RequestBase
		{
			public long MapId;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				// A negative MapId is clamped, so -1 is sent as 0. Zero and positive ids pass
				// unchanged.
				p.Add<long>(MapId >= 0L ? MapId : 0L);
				// The second request value is the string held in
				// LandeLor.Game.BelratorGlobal.MapData when the request is packed.
				p.Add<string>(LandeLor.Game.BelratorGlobal.MapData);

				return p.Get();
			}
		};

		public class Response : ResponseBase
		{
			public	long					HomeMap;
			public	long					Event;
			public	long					Tournament;
			public	long					GiftNum;
			public	long					DailyLoginBonusIndex;
			public	long					Loop;
			public	long					AccumulationLoginTimes;
			public  long					MessageNum;
			public  long					InformationPageNumber;
			public  long					IsClearMission;
			public  long					IncompleteMissionNum;
			public  long					SalePopupType;
			public	long					ArenaClass;
			public	long					SeasonResultFlag;

			/// <summary>
			/// The lists start empty and are only appended to, so a missing array in the reply
			/// leaves its list empty.
			/// </summary>
			public	List<MapInfo>			MapInfoList			= new List<MapInfo>();
			public	List<MapAreaInfo>		MapAreaInfoList		= new List<MapAreaInfo>();
			public	List<BannerInfo>		BannerList			= new List<BannerInfo>();
			public	List<PopUpInfo>			PopUpInfoList		= new List<PopUpInfo>();

			public	List< List< LoginBonus > >	DailyLoginBonuses	= new List< List< LoginBonus > >();
			public	List<LoginBonus>		AccumulationLoginBonuses	= new List<LoginBonus>();
			public	List<long>			AchieveIdList	= new List<long>();

			public Response()
			{
			}

			public override void
			SetPostMessageUnpack(Dictionary< object, object > objs)
			{
				PostMessageUnpacker		p = new PostMessageUnpacker(objs);

				p.Get<ResponseCode>(ref ResponseCode);
				if(ResponseCode < 0L)
				{
					p.Terminate();
					return;
				}

				// Arrays arrive as dictionaries keyed 0 to Count-1. Each element is itself a
				// dictionary, read by a child unpacker as id, name and state.
				Dictionary< object, object >	mapInfoArray = null;
				if(p.Get<Dictionary< object, object >>(ref mapInfoArray))
				{
					for(long i= 0; i<mapInfoArray.Count; ++i)
					{
						MapInfo	mapInfo = new MapInfo();

						PostMessageUnpacker		childP = new PostMessageUnpacker(mapInfoArray[i] as Dictionary< object, object >);

						childP.Get<long>(ref mapInfo.MapId);
						childP.Get<string>(ref mapInfo.MapName);
						childP.Get<long>(ref mapInfo.MapState);

						MapInfoList.Add(mapInfo);
					}
				}

				// HomeMap sits between the two arrays in the reply. Every top-level Get here has
				// to follow that exact sequence.
				p.Get<long>(ref HomeMap);

				Dictionary< object, object >		mapAreaInfoArray = null;
				if(p.Get<Dictionary< object, object >>(ref mapAreaInfoArray))
				{
					for(long i= 0; i<mapAreaInfoArray.Count; ++i)
					{
						MapAreaInfo	mapAreaInfo = new MapAreaInfo();

						PostMessageUnpacker		childP = new PostMessageUnpacker(mapAreaInfoArray[i] as Dictionary< object, object >);

						childP.Get<long>(ref mapAreaInfo.AreaId);
						childP.Get<string>(ref mapAreaInfo.AreaName);
						childP.Get<long>(ref mapAreaInfo.AreaState);

						MapAreaInfoList.Add(mapAreaInfo);
					}
				}

				p.Get<long>(ref Event);
				p.Get<long>(ref Tournament);

				Dictionary< object, object >	bannerArray = null;

				// Each banner element supplies six values, read in the order TextureId, Type,
				// SubId, StartTime, EndTime, DispOrder.
				if (p.Get<Dictionary< object, object >>(ref bannerArray))
				{
					for (long idx = 0; idx < bannerArray.Count; ++idx)
					{
						BannerInfo	bannerInfo = new BannerInfo();

						PostMessageUnpacker		childP = new PostMessageUnpacker(bannerArray[idx] as Dictionary< object, object >);

						childP.Get<long>(ref bannerInfo.TextureId);
						childP.Get<string>(ref bannerInfo.Type);
						childP.Get<long>(ref bannerInfo.SubId);
						childP.Get<long>(ref bannerInfo.StartTime);
						childP.Get<long>(ref bannerInfo.EndTime);
						childP.Get<long>(ref bannerInfo.DispOrder);

						BannerList.Add(bannerInfo);
					}
				}

				Dictionary< object, object >	popUpArray = null;

				// Each pop-up element is read as Title and Body first, then four longs.
				if (p.Get<Dictionary< object, object >>(ref popUpArray))
				{
					for (long idx = 0; idx < popUpArray.Count; ++idx)
					{
						PopUpInfo	popUpInfo = new PopUpInfo();

						PostMessageUnpacker		childP = new PostMessageUnpacker(popUpArray[idx] as Dictionary< object, object >);

						childP.Get<string>(ref popUpInfo.Title);
						childP.Get<string>(ref popUpInfo.Body);
						childP.Get<long>(ref popUpInfo.ImageId);
						childP.Get<long>(ref popUpInfo.WindowType);
						childP.Get<long>(ref popUpInfo.BtnType);
						childP.Get<long>(ref popUpInfo.GroupId);

						PopUpInfoList.Add(popUpInfo);
					}
				}

				p.Get<long>(ref GiftNum);
				p.Get<long>(ref DailyLoginBonusIndex);
				p.Get<long>(ref Loop);

				Dictionary< object, object >		dailyLoginBouses = null;

				// Daily bonuses are nested: each outer entry is a bar, and its inner entries are
				// bonus dictionaries. The inner loop runs GetObjCount times and skips any entry
				// whose Get fails, yet the bar is still added. For example, bars holding 3 and 0
				// readable items give DailyLoginBonuses lists of sizes 3 and 0.
				if (p.Get<Dictionary< object, object >>(ref dailyLoginBouses))
				{
					for (long barIdx = 0; barIdx < dailyLoginBouses.Count; ++barIdx)
					{
						List< LoginBonus >		bar = new List<LoginBonus>();

						PostMessageUnpacker		barP = new PostMessageUnpacker(dailyLoginBouses[barIdx] as Dictionary< object, object >);

						for (int itemIdx = 0; itemIdx < barP.GetObjCount(); ++itemIdx)
						{
							Dictionary< object, object > import_item = null;

							if (barP.Get<Dictionary< object, object >>(ref import_item))
							{
								LoginBonus	item = new LoginBonus();

								PostMessageUnpacker		itemP = new PostMessageUnpacker(import_item);

								itemP.Get<long>(ref item.BonusId);
								itemP.Get<long>(ref item.ItemId);
								itemP.Get<long>(ref item.Count);

								bar.Add(item);
							}
						}

						DailyLoginBonuses.Add(bar);
					}
				}

				p.Get<long>(ref AccumulationLoginTimes);

				Dictionary< object, object > accumulationLoginBonuses = null;

				if (p.Get<Dictionary< object, object >>(ref accumulationLoginBonuses))
				{
					// Unlike the other arrays, this one is walked with foreach and its keys are
					// ignored. Entry order follows the dictionary's enumeration, not the key
					// values.
					foreach (var item in accumulationLoginBonuses)
					{
						LoginBonus	lb = new LoginBonus();

						PostMessageUnpacker		itemP = new PostMessageUnpacker(item.Value as Dictionary< object, object >);

						itemP.Get<long>(ref lb.BonusId);
						itemP.Get<long>(ref lb.ItemId);
						itemP.Get<long>(ref lb.Count);

						AccumulationLoginBonuses.Add(lb);
					}
				}

				Dictionary< object, object > achieveIdList = null;

				// Each achievement value is cast directly to long, with keys looked up from 0 to
				// Count-1.
				if (p.Get<Dictionary< object, object >>(ref achieveIdList))
				{
					for (long idx = 0; idx < achieveIdList.Count; ++idx)
						AchieveIdList.Add((long)achieveIdList[idx]);
				}

				// Seven scalars end the reply, and ExtraData reads whatever follows them.
				p.Get<long>(ref MessageNum);
				p.Get<long>(ref InformationPageNumber);
				p.Get<long>(ref IsClearMission);
				p.Get<long>(ref IncompleteMissionNum);
				p.Get<long>(ref SalePopupType);
				p.Get<long>(ref ArenaClass);
				p.Get<long>(ref SeasonResultFlag);

				ExtraData(p);
				p.Terminate();
			}

			/// <summary>
			/// The nested classes are plain holders filled field by field by the parser above.
			/// Their fields stay at default values for anything the reply does not supply.
			/// </summary>
			public class MapInfo
			{
				public long MapId;
				public string MapName;
				public long MapState;
			}

			public class MapAreaInfo
			{
				public long AreaId;
				public string AreaName;
				public long AreaState;
			}

			public class BannerInfo
			{
				public		long TextureId;
				public		string Type;
				public		long SubId;
				public		long StartTime;
				public		long EndTime;
				public		long DispOrder;
			}

			public class PopUpInfo
			{
				public string Title;
				public string Body;
				public long ImageId;
				public long WindowType;
				public long BtnType;
				public long GroupId;
			}

			public class LoginBonus
			{
				public long BonusId;
				public long ItemId;
				public long Count;
			}
		}
	}
}
