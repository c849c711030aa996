/*
 * Queries the arena's current state with an empty request and reads six values back in a fixed
 * order: TimeLeft, CurrentSeason, NeedMP, CurrentClass, CurrentClassName and WizardPoint.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ArenaShow : CommandBase<ArenaShow, ArenaShow.Request, ArenaShow.Response>
	{
		public ArenaShow()
		{
			SubUrl = "/quiz/arena/show";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			public long TimeLeft;
			public long CurrentSeason;
			public long NeedMP;
			public long CurrentClass;
			public string CurrentClassName;
			public long WizardPoint;

			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				// The unpacker takes no field names, so these Gets must match the order of the
				// reply. Swapping two long reads would silently swap their values rather than
				// fail.
				unpacker.Get<long>(ref TimeLeft);
				unpacker.Get<long>(ref CurrentSeason);
				unpacker.Get<long>(ref NeedMP);
				unpacker.Get<long>(ref CurrentClass);
				unpacker.Get<string>(ref CurrentClassName);
				unpacker.Get<long>(ref WizardPoint);
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
