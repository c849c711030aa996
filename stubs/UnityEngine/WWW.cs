// Stand-in for the Unity engine (UnityEngine.WWW): a real HTTP request (GET, or POST with a body)
// run in the background; isDone turns true once the response has been read.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient();

		private readonly string m_url;

		private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();

		// Written by the request task before m_isDone turns true.
		private volatile bool m_isDone;

		private string m_error;

		private byte[] m_bytes = new byte[0];

		private AssetBundle m_assetBundle;

		private bool m_assetBundleMade;

		// GET.
		public WWW(string url) : this(url, null, null)
		{
		}

		// POST with request headers; the body is application/octet-stream unless they set Content-Type.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url;
			Task.Run(() => Fetch(postData, headers));
		}

		public string url
		{
			get { return m_url; }
		}

		public bool isDone
		{
			get { return m_isDone; }
		}

		// Null on success; "<code> <reason>" on an HTTP error status; the message of a failed connection.
		public string error
		{
			get { return m_isDone ? m_error : null; }
		}

		// The response body; empty until done.
		public byte[] bytes
		{
			get { return m_isDone ? m_bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		// The body read as a bundle, made once; null until done, on an error, or when it is no bundle.
		public AssetBundle assetBundle
		{
			get
			{
				if (m_isDone && !m_assetBundleMade)
				{
					m_assetBundleMade = true;
					if (m_error == null)
					{
						m_assetBundle = AssetBundle.CreateFromMemoryImmediate(m_bytes);
					}
				}
				return m_assetBundle;
			}
		}

		// As the engine does: the UTF-8 bytes of the text, a space as '+', letters, digits and
		// "-_.~*()" as they are, every other byte as '%' and two lower-case hex digits.
		public static string EscapeURL(string s)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				char c = (char)b;
				if (c == ' ')
				{
					escaped.Append('+');
				}
				else if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.~*()".IndexOf(c) >= 0)
				{
					escaped.Append(c);
				}
				else
				{
					escaped.Append('%').Append(b.ToString("x2"));
				}
			}
			return escaped.ToString();
		}

		// Aborts the request if it still runs.
		public void Dispose()
		{
			m_cancel.Cancel();
		}

		private async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> header in headers)
					{
						AddHeader(request, header.Key, header.Value);
					}
				}
				using (HttpResponseMessage response = await s_client.SendAsync(request, m_cancel.Token))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync(m_cancel.Token);
					int code = (int)response.StatusCode;
					if (code >= 400)
					{
						m_error = (code + " " + response.ReasonPhrase).TrimEnd();
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			m_isDone = true;
		}

		// Content headers (Content-Type, ...) go on the body; the rest on the request.
		private static void AddHeader(HttpRequestMessage request, string name, string value)
		{
			if (request.Content != null && string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
			{
				request.Content.Headers.Remove("Content-Type");
				request.Content.Headers.TryAddWithoutValidation(name, value);
			}
			else if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null)
			{
				request.Content.Headers.TryAddWithoutValidation(name, value);
			}
		}
	}
}
