// Stand-in for the game's server: the API. A request is the client's signature line,
// "//belrator:<user>:<session>:<count>:<hash>\r\n", then its MessagePack payload; the answer is a
// MessagePack map of positional values keyed 0, 1, 2..., the response code first, read from the
// plain data file Data/<path after /quiz/>.json (a JSON array; an array inside it is a list or a
// record, sent as a map keyed the same way); the replies that change the player's own values end in
// the record of Data/player.json. The hash must be the Blake2b-16 of the payload and the
// count. Auth requests carry the licence block, which this stand-in holds no key to verify: they
// are refused with ERROR_AUTH_LVL_FAILED, unless a test's own call has it answer the next one as a
// server that verified the licence would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using Konscious.Security.Cryptography;
using MessagePack;
using MessagePack.Resolvers;

namespace GameServer
{
	public class Api
	{
		// The client's ResponseCode values this stand-in answers with.
		private const long ERROR_AUTH_LVL_FAILED = -20002;
		private const long ERROR_REQUEST_ILLEGAL = -40001;
		private const long ERROR_REQUEST_NOTFOUND = -40002;

		// The replies that change the player's own values end in them, as an extension object: the
		// record of Data/player.json.
		private static readonly string[] PlayerReplies =
		{
			"/quiz/auth/regist", "/quiz/auth/login", "/quiz/quest/result", "/quiz/arena/result", "/quiz/shop/continue",
			"/quiz/shop/recovery", "/quiz/shop/holder_up", "/quiz/shop/spfree", "/quiz/shop/purchase",
			"/quiz/gacha/play", "/quiz/monster/enhance", "/quiz/monster/sell", "/quiz/party/select_list",
		};

		private readonly string m_dataRoot;
		private readonly object m_lock = new object();
		private int m_verifiedAuth;
		private Dictionary<string, Queue<byte[]>> m_next = new Dictionary<string, Queue<byte[]>>();

		private readonly List<KeyValuePair<string, byte[]>> m_requests = new List<KeyValuePair<string, byte[]>>();

		/// <summary>Every request body taken so far, by path, in order (a copy).</summary>
		public List<KeyValuePair<string, byte[]>> Requests
		{
			get
			{
				lock (m_lock)
				{
					return new List<KeyValuePair<string, byte[]>>(m_requests);
				}
			}
		}

		public Api(string dataRoot)
		{
			m_dataRoot = dataRoot;
		}

		/// <summary>
		/// For tests only: the next auth request is answered from its data as if its licence block
		/// had been verified.
		/// </summary>
		public void AnswerNextAuthAsVerified()
		{
			lock (m_lock)
			{
				m_verifiedAuth++;
			}
		}

		/// <summary>For tests only: the next request to the path gets this body as its answer.</summary>
		public void AnswerNext(string path, byte[] body)
		{
			lock (m_lock)
			{
				if (!m_next.ContainsKey(path))
				{
					m_next[path] = new Queue<byte[]>();
				}
				m_next[path].Enqueue(body);
			}
		}

		public byte[] Answer(string path, byte[] body)
		{
			lock (m_lock)
			{
				m_requests.Add(new KeyValuePair<string, byte[]>(path, body));
				Queue<byte[]> next;
				if (m_next.TryGetValue(path, out next) && next.Count > 0)
				{
					return next.Dequeue();
				}
			}
			int end = Array.IndexOf(body, (byte)'\n');
			string[] sign = (end < 0) ? new string[0] : Encoding.ASCII.GetString(body, 0, end).TrimEnd('\r').Split(':');
			if (sign.Length != 5 || sign[0] != "//belrator")
			{
				return Code(ERROR_REQUEST_ILLEGAL);
			}
			if (path == "/quiz/auth/start" || path == "/quiz/auth/login")
			{
				lock (m_lock)
				{
					if (m_verifiedAuth == 0)
					{
						return Code(ERROR_AUTH_LVL_FAILED);
					}
					m_verifiedAuth--;
				}
			}
			else if (sign[4] != Hash(body, end + 1, sign[3]))
			{
				return Code(ERROR_REQUEST_ILLEGAL);
			}
			string file = (m_dataRoot == null) ? null : Path.Combine(m_dataRoot, path.Substring("/quiz/".Length) + ".json");
			if (file == null || !File.Exists(file))
			{
				return Code(ERROR_REQUEST_NOTFOUND);
			}
			using (JsonDocument data = JsonDocument.Parse(File.ReadAllText(file)))
			{
				object reply = Read(data.RootElement);
				string player = Path.Combine(m_dataRoot, "player.json");
				if (Array.IndexOf(PlayerReplies, path) >= 0)
				{
					using (JsonDocument values = JsonDocument.Parse(File.ReadAllText(player)))
					{
						Dictionary<object, object> map = (Dictionary<object, object>)reply;
						map[(long)map.Count] = Read(values.RootElement);
					}
				}
				return Pack(reply);
			}
		}

		// Lowercase hex of the 16-byte Blake2b of the payload followed by the count in decimal.
		private static string Hash(byte[] body, int start, string count)
		{
			byte[] counted = Encoding.ASCII.GetBytes(count);
			byte[] data = new byte[body.Length - start + counted.Length];
			Array.Copy(body, start, data, 0, body.Length - start);
			Array.Copy(counted, 0, data, body.Length - start, counted.Length);
			using (HMACBlake2B blake = new HMACBlake2B(128))
			{
				return Convert.ToHexString(blake.ComputeHash(data)).ToLowerInvariant();
			}
		}

		private static byte[] Code(long code)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			map[0L] = code;
			return Pack(map);
		}

		private static byte[] Pack(object value)
		{
			return MessagePackSerializer.Serialize<object>(value, ContractlessStandardResolver.Options);
		}

		// JSON to the client's shapes: an array is a map keyed 0..n-1, a whole number a long.
		private static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Array:
				Dictionary<object, object> map = new Dictionary<object, object>();
				long i = 0;
				foreach (JsonElement item in e.EnumerateArray())
				{
					map[i++] = Read(item);
				}
				return map;
			case JsonValueKind.Number:
				long whole;
				return e.TryGetInt64(out whole) ? (object)whole : e.GetDouble();
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.True:
				return 1L;
			case JsonValueKind.False:
				return 0L;
			default:
				return null;
			}
		}
	}
}
