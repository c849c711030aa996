/*
 * Six friend commands built on one pattern: three user lookups that return the same user summary
 * list, a follow action that returns a count, and two list reads for followed users and followers.
 * Each Request packs its fields in declaration order after the SubUrl. Each Response reads a
 * response code, stops on a negative one, and then reads its fields by position. Lists are filled
 * entry by entry with keys 0 to Count-1. The three lookup responses read the same five
 * ProtComFineUserInfo fields in the same order, so a change to that layout must be made in all
 * three.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
    // 招待コードよりユーザー情報を取得する
    public class FriendFindInviteCode : CommandBase<FriendFindInviteCode, FriendFindInviteCode.Request, FriendFindInviteCode.Response>
    {
        public FriendFindInviteCode()
        {
            // Endpoint path for looking up a user by invite code.
            this.SubUrl = "/quiz/friend/find_invitecode";
        }

        public class Request : RequestBase
        {
            public string InviteCode;

            public Request()
            {
            }

            /// <summary>
            /// InviteCode is sent as given; this class does not check it for null or format.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.InviteCode);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            /// <summary>
            /// The result is a list even for a code lookup; it stays empty when the reply has no
            /// user table.
            /// </summary>
            public List<ProtComFineUserInfo> UserInfoList = new List<ProtComFineUserInfo>();

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                // A negative code leaves UserInfoList empty and skips ExtraData.
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                Dictionary<object, object> UserInfoListDictionary = null;
                if (pmup.Get(ref UserInfoListDictionary))
                {
                    // Keys must be the long values 0 to Count-1, because the indexer is called
                    // with the boxed long i.
                    for (long i = 0; i < UserInfoListDictionary.Count; ++i)
                    {
                        ProtComFineUserInfo dx = new ProtComFineUserInfo();
                        // Each user gets its own unpacker; the five Get calls below must stay in
                        // this order, as they are matched by position.
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(UserInfoListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.UserId);
                        pmup1.Get(ref dx.UserName);
                        pmup1.Get(ref dx.UserLevel);
                        pmup1.Get(ref dx.LeaderMonstId);
                        pmup1.Get(ref dx.SelfIntroduction);
                        UserInfoList.Add(dx);
                    }
                }
                // ExtraData is read only after the user list, on the success path.
                this.ExtraData(pmup);
                pmup.Terminate();
            }
        }
    }

    // おすすめフレンド
    public class FriendFindRecommend : CommandBase<FriendFindRecommend, FriendFindRecommend.Request, FriendFindRecommend.Response>
    {
        public FriendFindRecommend()
        {
            // Endpoint path for recommended users.
            this.SubUrl = "/quiz/friend/find_recommendation";
        }

        public class Request : RequestBase
        {
            public Request()
            {
            }

            /// <summary>
            /// Takes no arguments: the packed list holds only what the packer builds from SubUrl.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            public List<ProtComFineUserInfo> UserInfoList = new List<ProtComFineUserInfo>();

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                // Parsing is the same as in the invite-code lookup, field for field.
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                Dictionary<object, object> UserInfoListDictionary = null;
                if (pmup.Get(ref UserInfoListDictionary))
                {
                    for (long i = 0; i < UserInfoListDictionary.Count; ++i)
                    {
                        ProtComFineUserInfo dx = new ProtComFineUserInfo();
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(UserInfoListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.UserId);
                        pmup1.Get(ref dx.UserName);
                        pmup1.Get(ref dx.UserLevel);
                        pmup1.Get(ref dx.LeaderMonstId);
                        pmup1.Get(ref dx.SelfIntroduction);
                        UserInfoList.Add(dx);
                    }
                }
                this.ExtraData(pmup);
                pmup.Terminate();
            }
        }
    }

    // ユーザー名よりユーザー情報を取得する
    public class FriendFindUserName : CommandBase<FriendFindUserName, FriendFindUserName.Request, FriendFindUserName.Response>
    {
        public FriendFindUserName()
        {
            // Endpoint path for looking up users by name.
            this.SubUrl = "/quiz/friend/find_username";
        }

        public class Request : RequestBase
        {
            public string UserName;

            public Request()
            {
            }

            /// <summary>
            /// UserName is the only argument and is packed unchanged.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.UserName);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            public List<ProtComFineUserInfo> UserInfoList = new List<ProtComFineUserInfo>();

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                // Same layout as the other two lookups, so the three must change together.
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                Dictionary<object, object> UserInfoListDictionary = null;
                if (pmup.Get(ref UserInfoListDictionary))
                {
                    for (long i = 0; i < UserInfoListDictionary.Count; ++i)
                    {
                        ProtComFineUserInfo dx = new ProtComFineUserInfo();
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(UserInfoListDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.UserId);
                        pmup1.Get(ref dx.UserName);
                        pmup1.Get(ref dx.UserLevel);
                        pmup1.Get(ref dx.LeaderMonstId);
                        pmup1.Get(ref dx.SelfIntroduction);
                        UserInfoList.Add(dx);
                    }
                }
                this.ExtraData(pmup);
                pmup.Terminate();
            }
        }
    }

    // フォローする
    public class FriendFollow : CommandBase<FriendFollow, FriendFollow.Request, FriendFollow.Response>
    {
        public FriendFollow()
        {
            // Endpoint path for following a user.
            this.SubUrl = "/quiz/friend/follow";
        }

        public class Request : RequestBase
        {
            public long UserId;

            public Request()
            {
            }

            /// <summary>
            /// Only the target UserId is sent; no local check of the id is made.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.UserId);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            /// <summary>
            /// The single count the server returns after the follow; it stays 0 when the code is
            /// negative.
            /// </summary>
            public long FollowNum;

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                // With no list to read, a successful reply is just the code, FollowNum and then
                // ExtraData.
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                pmup.Get(ref this.FollowNum);
                this.ExtraData(pmup);
                pmup.Terminate();
            }
        }
    }

    // フォローリスト取得
    public class FriendFollowList : CommandBase<FriendFollowList, FriendFollowList.Request, FriendFollowList.Response>
    {
        public FriendFollowList()
        {
            // Endpoint path for the follow list.
            this.SubUrl = "/quiz/friend/follow_list";
        }

        public class Request : RequestBase
        {
            public long GetDir;
            public long BaseFollowId;

            public Request()
            {
            }

            /// <summary>
            /// GetDir goes first and BaseFollowId second; both are passed through unchanged and
            /// matched by position.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.GetDir);
                pmp.Add(this.BaseFollowId);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            /// <summary>
            /// Filled in reply order; it stays empty on a negative code or a missing table.
            /// </summary>
            public List<FollowUserInfo> FollowUserInfoLst = new List<FollowUserInfo>();

            public Response()
            {
            }

            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                // A missing table makes Get return false and skips the loop.
                Dictionary<object, object> FollowUserInfoLstDictionary = null;
                if (pmup.Get(ref FollowUserInfoLstDictionary))
                {
                    for (long i = 0; i < FollowUserInfoLstDictionary.Count; ++i)
                    {
                        FollowUserInfo dx = new FollowUserInfo();
                        // Each entry is unpacked on its own, FollowId first, then six more fields
                        // in the order below.
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(FollowUserInfoLstDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.FollowId);
                        pmup1.Get(ref dx.UserId);
                        pmup1.Get(ref dx.UserName);
                        pmup1.Get(ref dx.EachFollowFlag);
                        pmup1.Get(ref dx.UserLevel);
                        pmup1.Get(ref dx.LeaderMonstId);
                        pmup1.Get(ref dx.SelfIntroduction);
                        FollowUserInfoLst.Add(dx);
                    }
                }
                // The unpacker is passed on to ExtraData before being closed.
                this.ExtraData(pmup);
                pmup.Terminate();
            }
        }
    }

    // フォロワーリスト取得
    public class FriendFollowerList : CommandBase<FriendFollowerList, FriendFollowerList.Request, FriendFollowerList.Response>
    {
        public FriendFollowerList()
        {
            // Endpoint path for the follower list.
            this.SubUrl = "/quiz/friend/follower_list";
        }

        public class Request : RequestBase
        {
            public long GetDir;
            public long BaseFollowerId;

            public Request()
            {
            }

            /// <summary>
            /// Same shape as the follow-list request, but the second value is BaseFollowerId.
            /// </summary>
            public override List<object> GetPreMessagePack(string SubUrl)
            {
                PreMessagePacker pmp = new PreMessagePacker(SubUrl);
                pmp.Add(this.GetDir);
                pmp.Add(this.BaseFollowerId);
                return pmp.Get();
            }
        }

        public class Response : ResponseBase
        {
            public List<FollowerUserInfo> FollowerUserInfoLst = new List<FollowerUserInfo>();

            public Response()
            {
            }

            /// <summary>
            /// Mirrors the follow-list parsing, except that the first field of each entry is
            /// FollowerId.
            /// </summary>
            public override void SetPostMessageUnpack(Dictionary<object, object> objs)
            {
                PostMessageUnpacker pmup = new PostMessageUnpacker(objs);
                pmup.Get(ref this.ResponseCode); if ((long)this.ResponseCode < 0) { pmup.Terminate(); return; }
                Dictionary<object, object> FollowerUserInfoLstDictionary = null;
                // Without a follower table the list stays empty and parsing goes on to ExtraData.
                if (pmup.Get(ref FollowerUserInfoLstDictionary))
                {
                    for (long i = 0; i < FollowerUserInfoLstDictionary.Count; ++i)
                    {
                        FollowerUserInfo dx = new FollowerUserInfo();
                        // The as-cast gives null for an entry that is not a dictionary; the entry
                        // is still appended after its fields are read.
                        PostMessageUnpacker pmup1 = new PostMessageUnpacker(FollowerUserInfoLstDictionary[i] as Dictionary<object, object>);
                        pmup1.Get(ref dx.FollowerId);
                        pmup1.Get(ref dx.UserId);
                        pmup1.Get(ref dx.UserName);
                        pmup1.Get(ref dx.EachFollowFlag);
                        pmup1.Get(ref dx.UserLevel);
                        pmup1.Get(ref dx.LeaderMonstId);
                        pmup1.Get(ref dx.SelfIntroduction);
                        FollowerUserInfoLst.Add(dx);
                    }
                }
                // ExtraData runs only on the success path, after the follower list.
                this.ExtraData(pmup);
                pmup.Terminate();
            }
        }
    }
}
