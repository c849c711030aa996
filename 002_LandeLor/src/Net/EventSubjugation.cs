/*
 * Three server commands for one event: a ranking page, a paged list of past results, and the
 * current status with its reward tables. Each Request appends its fields in a fixed order to a
 * packer built from the SubUrl. Each Response reads a response code first and gives up on a
 * negative one. It then reads its fields by position and walks each nested table entry by entry,
 * with a new unpacker per level. Nested types are declared inside each Response, so the
 * RankingReward and ItemInfo here are separate types from the same-named ones in the dungeon
 * command.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
    // 討伐イベントランキング情報を取得する
    public class EventSubjugationRank : CommandBase<EventSubjugationRank, EventSubjugationRank.Request, EventSubjugationRank.Response>
    {
        public EventSubjugationRank()
        {
            // Endpoint path for the ranking query.
            this.SubUrl = "/quiz/event/subjugation_rank";
        }

        public class Request : RequestBase
        {
            public long QuestId;
            public long RankingType;
            public long Order;

            public Request()
            {
            }

            /// <summary>
            /// QuestId, RankingType and Order are sent in that order and are matched by position
            /// only, so swapping two Add calls silently swaps their meaning; none of them is
            /// range-checked here.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.QuestId);
                pmp.Add(this.RankingType);
                pmp.Add(this.Order);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            /// <summary>
            /// RankingSum is read before the list, so it can differ from RankingInfoList.Count;
            /// only the entries actually sent are held.
            /// </summary>
            public long RankingSum;
            public List<RankingInfo> RankingInfoList = new List<RankingInfo>();

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                // A negative code leaves RankingSum at 0 and RankingInfoList empty.
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                pmup.Get(ref this.RankingSum);
                Dictionary<object, object> RankingInfoListDictionary = null;
                // Without a ranking table Get returns false and the list stays empty.
                if (pmup.Get(ref RankingInfoListDictionary))
                {
                    // Keys must be the long values 0 to Count-1, since the lookup uses the boxed
                    // long i.
                    for (long i = 0; i < RankingInfoListDictionary.Count; ++i)
                    {
                        RankingInfo dx = new RankingInfo();
                        // Each row has its own unpacker, so its six fields are read from its start
                        // in the order below.
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(RankingInfoListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.Order);
                        pmup1.Get(ref dx.ClearCount);
                        pmup1.Get(ref dx.UserId);
                        pmup1.Get(ref dx.UserName);
                        pmup1.Get(ref dx.UserLevel);
                        pmup1.Get(ref dx.MonsterId);
                        RankingInfoList.Add(dx);
                    }
                }
                // Anything after the ranking list is left to ExtraData before the unpacker is
                // closed.
                this.ExtraData(pmup);
                pmup.Terminate();
            }

            public class RankingInfo
            {
                /// <summary>
                /// One ranking row, filled field by field in declaration order.
                /// </summary>
                public long Order;
                public long ClearCount;
                public long UserId;
                public string UserName;
                public long UserLevel;
                public long MonsterId;

                public RankingInfo()
                {
                }
            }
        }
    }

    // 討伐イベント開催済み情報リストを取得する
    public class EventSubjugationRankPast : CommandBase<EventSubjugationRankPast, EventSubjugationRankPast.Request, EventSubjugationRankPast.Response>
    {
        public EventSubjugationRankPast()
        {
            // Endpoint path for the list of past events.
            this.SubUrl = "/quiz/event/subjugation_rank_past";
        }

        public class Request : RequestBase
        {
            public long PageNo;

            public Request()
            {
            }

            /// <summary>
            /// PageNo is the only argument, sent as given with no bounds check.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.PageNo);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            /// <summary>
            /// Read before the entries; the response keeps it as sent and does not compare it with
            /// PageNo.
            /// </summary>
            public long PageSum;
            public List<RankingResult> RankingResultList = new List<RankingResult>();

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                // On a negative code PageSum stays 0 and RankingResultList empty.
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                pmup.Get(ref this.PageSum);
                Dictionary<object, object> RankingResultListDictionary = null;
                // A missing table leaves RankingResultList empty rather than null.
                if (pmup.Get(ref RankingResultListDictionary))
                {
                    for (long i = 0; i < RankingResultListDictionary.Count; ++i)
                    {
                        RankingResult dx = new RankingResult();
                        // Each entry is unpacked on its own; Name is read first, then the four
                        // numeric fields in declaration order.
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(RankingResultListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.Name);
                        pmup1.Get(ref dx.BannerId);
                        pmup1.Get(ref dx.EndDay);
                        pmup1.Get(ref dx.Order);
                        pmup1.Get(ref dx.ClearCount);
                        RankingResultList.Add(dx);
                    }
                }
                this.ExtraData(pmup);
                pmup.Terminate();
            }

            /// <summary>
            /// One past event with the caller's own Order and ClearCount in it, as read from the
            /// entry.
            /// </summary>
            public class RankingResult
            {
                public string Name;
                public long BannerId;
                public long EndDay;
                public long Order;
                public long ClearCount;

                public RankingResult()
                {
                }
            }
        }
    }

    // 討伐イベント情報を取得する
    public class EventSubjugationShow : CommandBase<EventSubjugationShow, EventSubjugationShow.Request, EventSubjugationShow.Response>
    {
        public EventSubjugationShow()
        {
            // Endpoint path for the current event status.
            this.SubUrl = "/quiz/event/subjugation_show";
        }

        public class Request : RequestBase
        {
            public long QuestId;

            public Request()
            {
            }

            /// <summary>
            /// Only QuestId is packed, after the packer is created from SubUrl.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.QuestId);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            /// <summary>
            /// These seven numbers are read in declaration order right after the response code, and
            /// all stay 0 if that code is negative.
            /// </summary>
            public long RemainTime;
            public long NowCount;
            public long EnemyRank;
            public long TextureId;
            public long Ranking;
            public long DailyOrder;
            public long AllOrder;
            public List<ClearReward> ClearRewardList = new List<ClearReward>();
            public List<RankingReward> DailyRewardList = new List<RankingReward>();
            public List<RankingReward> AllRewardList = new List<RankingReward>();

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                // Stops before any field if the code is negative; Terminate is called on both the
                // error and the success path.
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                pmup.Get(ref this.RemainTime);
                pmup.Get(ref this.NowCount);
                pmup.Get(ref this.EnemyRank);
                pmup.Get(ref this.TextureId);
                pmup.Get(ref this.Ranking);
                pmup.Get(ref this.DailyOrder);
                pmup.Get(ref this.AllOrder);
                Dictionary<object, object> ClearRewardListDictionary = null;
                // ClearRewardList is filled first, then the daily and overall tables, matching the
                // order the reply is read in.
                if (pmup.Get(ref ClearRewardListDictionary))
                {
                    for (long i = 0; i < ClearRewardListDictionary.Count; ++i)
                    {
                        ClearReward dx = new ClearReward();
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(ClearRewardListDictionary[i] as Dictionary<object, object>);
                        // ClearCount is read before the item table; if that table is absent the
                        // entry is kept with an empty ItemList.
                        pmup1.Get(ref dx.ClearCount);
                        Dictionary<object, object> ItemListDictionary = null;
                        if (pmup1.Get(ref ItemListDictionary))
                        {
                            // Items are appended in key order 0 to Count-1, with the same long-key
                            // rule as the outer tables.
                            for (long j = 0; j < ItemListDictionary.Count; ++j)
                            {
                                ItemInfo dx1 = new ItemInfo();
                                PostMessageUnpacker pmup2 = new PostMessageUnpacker(ItemListDictionary[j] as Dictionary<object, object>);
                                pmup2.Get(ref dx1.ItemType);
                                pmup2.Get(ref dx1.ItemId);
                                pmup2.Get(ref dx1.ItemNum);
                                dx.ItemList.Add(dx1);
                            }
                        }
                        ClearRewardList.Add(dx);
                    }
                }
                Dictionary<object, object> DailyRewardListDictionary = null;
                // Daily and overall tables use the same loop and the same RankingReward shape;
                // only the target list differs.
                if (pmup.Get(ref DailyRewardListDictionary))
                {
                    for (long i = 0; i < DailyRewardListDictionary.Count; ++i)
                    {
                        RankingReward dx = new RankingReward();
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(DailyRewardListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.StartOrder);
                        pmup1.Get(ref dx.EndOrder);
                        Dictionary<object, object> ItemListDictionary = null;
                        if (pmup1.Get(ref ItemListDictionary))
                        {
                            for (long j = 0; j < ItemListDictionary.Count; ++j)
                            {
                                ItemInfo dx1 = new ItemInfo();
                                PostMessageUnpacker pmup2 = new PostMessageUnpacker(ItemListDictionary[j] as Dictionary<object, object>);
                                pmup2.Get(ref dx1.ItemType);
                                pmup2.Get(ref dx1.ItemId);
                                pmup2.Get(ref dx1.ItemNum);
                                dx.ItemList.Add(dx1);
                            }
                        }
                        DailyRewardList.Add(dx);
                    }
                }
                Dictionary<object, object> AllRewardListDictionary = null;
                // Read after the daily table, so a reply without a daily table must still keep
                // this one in its place.
                if (pmup.Get(ref AllRewardListDictionary))
                {
                    for (long i = 0; i < AllRewardListDictionary.Count; ++i)
                    {
                        RankingReward dx = new RankingReward();
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(AllRewardListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.StartOrder);
                        pmup1.Get(ref dx.EndOrder);
                        Dictionary<object, object> ItemListDictionary = null;
                        if (pmup1.Get(ref ItemListDictionary))
                        {
                            for (long j = 0; j < ItemListDictionary.Count; ++j)
                            {
                                ItemInfo dx1 = new ItemInfo();
                                PostMessageUnpacker pmup2 = new PostMessageUnpacker(ItemListDictionary[j] as Dictionary<object, object>);
                                pmup2.Get(ref dx1.ItemType);
                                pmup2.Get(ref dx1.ItemId);
                                pmup2.Get(ref dx1.ItemNum);
                                dx.ItemList.Add(dx1);
                            }
                        }
                        AllRewardList.Add(dx);
                    }
                }
                // ExtraData sees the unpacker only after all three tables are consumed.
                this.ExtraData(pmup);
                pmup.Terminate();
            }

            /// <summary>
            /// One clear-count threshold and its items.
            /// </summary>
            public class ClearReward
            {
                public long ClearCount;
                public List<ItemInfo> ItemList = new List<ItemInfo>();

                public ClearReward()
                {
                }
            }

            /// <summary>
            /// A start and end order with the items for that band, filled from both the daily and
            /// the overall table.
            /// </summary>
            public class RankingReward
            {
                public long StartOrder;
                public long EndOrder;
                public List<ItemInfo> ItemList = new List<ItemInfo>();

                public RankingReward()
                {
                }
            }

            /// <summary>
            /// One item reward as type, id and count, read in that order.
            /// </summary>
            public class ItemInfo
            {
                public long ItemType;
                public long ItemId;
                public long ItemNum;

                public ItemInfo()
                {
                }
            }
        }
    }
}
