/*
 * Sends one quest id to the server and turns the reply into timers, clear records, two rank
 * positions and three reward tables. The Request packs its single field. The Response reads the
 * reply strictly by position: the response code comes first, and a negative code stops parsing.
 * Each reward table is a dictionary of entry dictionaries, read with a new unpacker at each
 * nesting level.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
    // 青天井イベント情報を参照する
    public class EventEndlessDungeonShow : CommandBase<EventEndlessDungeonShow, EventEndlessDungeonShow.Request, EventEndlessDungeonShow.Response>
    {
        public EventEndlessDungeonShow()
        {
            // Sets the endpoint path for this command; nothing else is configured in the
            // constructor.
            this.SubUrl = "/quiz/event/inf_dngn_show";
        }

        public class Request : RequestBase
        {
            public long QuestId;

            public Request()
            {
            }

            /// <summary>
            /// Builds the packer from the given SubUrl and appends QuestId as the only argument, so
            /// any new argument needs its own Add call in the position the server expects.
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
            public long RemainTime;
            public long ClearWave;
            public long ClearTurn;
            public long ClearTime;
            public long TextureId;
            public long DailyOrder;
            public long AllOrder;
            /// <summary>
            /// All three lists are created with the object, so callers never see null; a table that
            /// the reply omits just stays empty.
            /// </summary>
            public List<WaveReward> WaveRewardList = new List<WaveReward>();
            public List<RankingReward> DailyRewardList = new List<RankingReward>();
            public List<RankingReward> AllRewardList = new List<RankingReward>();

            public Response()
            {
            }

            /// <summary>
            /// Get takes no key, so the order of these calls alone decides which value fills which
            /// field; moving one call shifts every field read after it.
            /// </summary>
            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                // On a negative code Terminate still runs, but every later field keeps 0, the
                // lists stay empty and ExtraData is never read.
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                pmup.Get(ref this.RemainTime);
                pmup.Get(ref this.ClearWave);
                pmup.Get(ref this.ClearTurn);
                pmup.Get(ref this.ClearTime);
                pmup.Get(ref this.TextureId);
                pmup.Get(ref this.DailyOrder);
                pmup.Get(ref this.AllOrder);
                Dictionary<object, object> WaveRewardListDictionary = null;
                // Get returns false when the table is absent, and the whole block is skipped.
                if (pmup.Get(ref WaveRewardListDictionary))
                {
                    // Entries are looked up with key i, a boxed long, so the table's keys must be
                    // the long values 0 to Count-1; an int key or a gap in the numbering makes the
                    // indexer throw.
                    for (long i = 0; i < WaveRewardListDictionary.Count; ++i)
                    {
                        WaveReward dx = new WaveReward();
                        // The as-cast yields null if an entry is not a dictionary; each entry gets
                        // its own unpacker, so its fields are read from its start.
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(WaveRewardListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.ClearWave);
                        Dictionary<object, object> ItemListDictionary = null;
                        // Both item tables of a wave go into ItemListList as separate lists,
                        // ItemList first: with both present they sit at index 0 and 1, but if only
                        // FirstItemList is present it lands at index 0.
                        if (pmup1.Get(ref ItemListDictionary))
                        {
                            List<ItemInfo> ItemListDictionaryList = new List<ItemInfo>();
                            for (long j = 0; j < ItemListDictionary.Count; ++j)
                            {
                                ItemInfo dx1 = new ItemInfo();
                                PostMessageUnpacker pmup2 = new PostMessageUnpacker(ItemListDictionary[j] as Dictionary<object, object>);
                                pmup2.Get(ref dx1.ItemType);
                                pmup2.Get(ref dx1.ItemId);
                                pmup2.Get(ref dx1.ItemNum);
                                ItemListDictionaryList.Add(dx1);
                            }
                            dx.ItemListList.Add(ItemListDictionaryList);
                        }
                        Dictionary<object, object> FirstItemListDictionary = null;
                        if (pmup1.Get(ref FirstItemListDictionary))
                        {
                            List<ItemInfo> FirstItemListDictionaryList = new List<ItemInfo>();
                            for (long j = 0; j < FirstItemListDictionary.Count; ++j)
                            {
                                ItemInfo dx1 = new ItemInfo();
                                PostMessageUnpacker pmup2 = new PostMessageUnpacker(FirstItemListDictionary[j] as Dictionary<object, object>);
                                pmup2.Get(ref dx1.ItemType);
                                pmup2.Get(ref dx1.ItemId);
                                pmup2.Get(ref dx1.ItemNum);
                                FirstItemListDictionaryList.Add(dx1);
                            }
                            dx.ItemListList.Add(FirstItemListDictionaryList);
                        }
                        WaveRewardList.Add(dx);
                    }
                }
                Dictionary<object, object> DailyRewardListDictionary = null;
                // The daily and overall tables have the same shape, a start and end order plus a
                // flat item list.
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
                // ExtraData receives the unpacker after every named field, so it only sees what
                // follows AllRewardList.
                this.ExtraData(pmup);
                pmup.Terminate();
            }

            public class WaveReward
            {
                public long ClearWave;
                /// <summary>
                /// Holds zero, one or two inner lists per wave, depending on which item tables the
                /// entry carried.
                /// </summary>
                public List<List<ItemInfo>> ItemListList = new List<List<ItemInfo>>();

                public WaveReward()
                {
                }
            }

            public class RankingReward
            {
                public long StartOrder;
                public long EndOrder;
                public List<ItemInfo> ItemList = new List<ItemInfo>();

                public RankingReward()
                {
                }
            }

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
