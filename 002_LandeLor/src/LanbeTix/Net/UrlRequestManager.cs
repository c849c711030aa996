using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace LanbeTix.Net
{
	/// <summary>
	/// Owns the raw requests in flight and completes their handlers: each frame, or when a
	/// handler is polled. On completion the handler's receiver runs first, then the handler
	/// turns done, so whoever watches IsDone finds the reply already taken in.
	/// With Emulation on (a debug switch), the network is taken as lost: every new request fails
	/// at once as CANT_REQUEST, as it does when the device has no connection.
	/// </summary>
	public class UrlRequestManager : SingletonMonoBehaviour<UrlRequestManager>
	{
		// Requests in flight.
		Dictionary<UrlRequestRawHandler, WWW> m_entries = new Dictionary<UrlRequestRawHandler, WWW>();

		// Receivers live as long as their handler, so a handler sent again keeps its receiver.
		ConditionalWeakTable<UrlRequestRawHandler, Action<UrlRequestRawHandler>> m_receivers = new ConditionalWeakTable<UrlRequestRawHandler, Action<UrlRequestRawHandler>>();

		List<UrlRequestRawHandler> m_poll_list = new List<UrlRequestRawHandler>();

		bool m_emulation = false;

		public bool Emulation
		{
			get { return m_emulation; }
			set { m_emulation = value; }
		}

		/// <summary>
		/// Starts the POST on the handler, replacing a request it may still have in flight.
		/// </summary>
		public void Begin(UrlRequestRawHandler handler, string url, byte[] body, Dictionary<string, string> headers)
		{
			WWW running;
			if (m_entries.TryGetValue(handler, out running))
			{
				running.Dispose();
				m_entries.Remove(handler);
			}

			handler.data_ = null;
			handler.error_ = UrlRequestRawHandler.Error.NONE;
			handler.hm_state_ = UrlRequestRawHandler.HM_State.PROC;

			if (m_emulation || Application.internetReachability == NetworkReachability.NotReachable)
			{
				handler.www_ = null;
				handler.error_ = UrlRequestRawHandler.Error.CANT_REQUEST;
				handler.state_ = UrlRequestRawHandler.State.END;
				return;
			}

			// A WWW with a body is a POST.
			handler.www_ = new WWW(url, body, headers);
			handler.state_ = UrlRequestRawHandler.State.REQUEST;
			m_entries[handler] = handler.www_;
		}

		/// <summary>
		/// Gives the handler a receiver, run each time it completes without a transport error.
		/// </summary>
		public void SetReceiver(UrlRequestRawHandler handler, Action<UrlRequestRawHandler> receiver)
		{
			if (handler != null)
			{
				m_receivers.AddOrUpdate(handler, receiver);
			}
		}

		/// <summary>
		/// Completes the handler if its request has finished: a transport error (no connection, or
		/// an HTTP error status) leaves data_ null; otherwise data_ holds the body.
		/// </summary>
		public void Poll(UrlRequestRawHandler handler)
		{
			WWW www;
			if (handler == null || !m_entries.TryGetValue(handler, out www))
			{
				return;
			}
			if (!www.isDone)
			{
				return;
			}
			m_entries.Remove(handler);

			if (www.error != null)
			{
				Debug.Log("UrlRequestRaw: " + www.url + " failed: " + www.error);
				handler.error_ = UrlRequestRawHandler.Error.REQUEST_ERROR;
				handler.data_ = null;
			}
			else
			{
				handler.data_ = www.bytes;
				Action<UrlRequestRawHandler> receiver;
				if (m_receivers.TryGetValue(handler, out receiver) && receiver != null)
				{
					receiver(handler);
				}
			}
			handler.state_ = UrlRequestRawHandler.State.END;
		}

		void Update()
		{
			m_poll_list.Clear();
			m_poll_list.AddRange(m_entries.Keys);
			foreach (UrlRequestRawHandler handler in m_poll_list)
			{
				Poll(handler);
			}
		}
	}
}
