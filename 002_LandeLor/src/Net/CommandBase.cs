using System;
using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Net;
using UnityEngine;

namespace LandeLor.Net
{
	/// <summary>
	/// Base of every server command: set SubUrl in the constructor, fill request_, Send, then poll
	/// IsRun until it is false and read response_ and GetResponseCode.
	/// The reply is unpacked into response_ the moment its handler completes, before the handler
	/// reports done, so NetGameSession always judges the code of this reply. IsRun stays true
	/// until NetGameSession has released the request: at once for a good code, after its pop-up
	/// for a shown error, or as failed when it sends the game to the error scene.
	/// </summary>
	public abstract class CommandBase<TSelf, TReq, TResp> : NetBase
		where TSelf : CommandBase<TSelf, TReq, TResp>
		where TReq : RequestBase, new()
		where TResp : ResponseBase, new()
	{
		public string SubUrl = string.Empty;

		public TReq request_ = new TReq();

		public TResp response_ = new TResp();

		// Null until Send; a command that was never sent is not running.
		private UrlRequestRawHandler m_handler = null;

		public void Send()
		{
			NetGameSession session = SingletonMonoBehaviour<NetGameSession>.Instance;
			m_handler = session.Request(this, SubUrl);
			UrlRequestManager.Instance.SetReceiver(m_handler, Receive);
		}

		/// <summary>Sends the command: a coroutine that runs until its reply (or its error) has come.</summary>
		public System.Collections.IEnumerator Run()
		{
			Send();
			while (IsRun())
			{
				yield return null;
			}
		}

		public override bool IsRun()
		{
			if (m_handler == null)
			{
				return false;
			}
			UrlRequestRaw.Update(m_handler);
			return !(m_handler.IsHmOK() || m_handler.IsHmFatal());
		}

		public override List<object> GetPreMessagePack()
		{
			return request_.GetPreMessagePack(SubUrl);
		}

		/// <summary>
		/// The reply's code as a number, as the game's request wrappers keep it.
		/// </summary>
		public new long GetResponseCode()
		{
			return (long)response_.ResponseCode;
		}

		protected override ResponseCode ReadResponseCode()
		{
			return response_.ResponseCode;
		}

		/// <summary>
		/// Called by the scene once it has accepted an Ok reply; a command that keeps something
		/// of its reply (the auth commands) does it here.
		/// </summary>
		public virtual void Success()
		{
		}

		/// <summary>
		/// Runs as the handler completes without a transport error: the session unpacks the body
		/// (and counts the reply for the next signature), then response_ reads it. A reply that
		/// is not a map reads as none; a reply the response cannot read is reported as a data
		/// mismatch, so either way NetGameSession treats it as fatal.
		/// </summary>
		private void Receive(UrlRequestRawHandler handler)
		{
			NetGameSession session = SingletonMonoBehaviour<NetGameSession>.Instance;
			Dictionary<object, object> objs = null;
			try
			{
				objs = session.Realize(handler);
			}
			catch (InvalidCastException)
			{
				objs = null;
			}
			try
			{
				response_.SetPostMessageUnpack(objs);
			}
			catch (Exception e)
			{
				Debug.Log("NET: " + SubUrl + " reply unreadable: " + e.Message);
				if (session.response_data_type_miss == -1)
				{
					session.response_data_type_miss = 2;
				}
			}
		}
	}
}
