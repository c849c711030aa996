using System;
using System.Collections.Generic;
using LanbeTix;

namespace LandeLor.Net
{
	/// <summary>
	/// Reply side of a command. A reply is a map keyed 0..n-1: the code first, then the command's
	/// fields in order, then extra data shared by all replies. A list inside it is again a map
	/// keyed 0..n-1, each entry a map of positional fields.
	/// </summary>
	public class ResponseBase
	{
		public ResponseCode ResponseCode;

		/// <summary>
		/// Reads the reply. The default suits a command whose reply has no fields of its own.
		/// </summary>
		public virtual void SetPostMessageUnpack(Dictionary<object, object> objs)
		{
			PostMessageUnpacker unpacker = new PostMessageUnpacker(objs);
			unpacker.Get<ResponseCode>(ref ResponseCode);
			if (ResponseCode < 0)
			{
				unpacker.Terminate();
				return;
			}
			ExtraData(unpacker);
			unpacker.Terminate();
		}

		/// <summary>
		/// Reads the extension objects the server adds after a command's own fields: a record of
		/// the player's own values goes to BelratorGlobal.PlayerInfo.
		/// </summary>
		protected void ExtraData(PostMessageUnpacker unpacker)
		{
			while (unpacker.HasNext())
			{
				object extra = null;
				unpacker.Get<object>(ref extra);
				if (extra is Dictionary<object, object>)
				{
					Singleton<LandeLor.Game.BelratorGlobal>.Instance.PlayerInfo.SetValues(new PostMessageUnpacker((Dictionary<object, object>)extra));
				}
			}
		}

		/// <summary>
		/// Reads the values of one map in sequence. A value that is absent or of another type
		/// leaves the target as it was, is reported through NetGameSession.response_data_type_miss
		/// (0: there is no map at all, 1: the value is absent, 2: it has another type) and still
		/// uses up its position. Only the first miss is kept. Integers arrive as long and are
		/// read into any integer or enum field they fit; nil reads as a null string.
		/// </summary>
		public class PostMessageUnpacker
		{
			private const int MissNull = 0;
			private const int MissAbsent = 1;
			private const int MissType = 2;

			private Dictionary<object, object> m_objs;
			private long m_pos = 0;
			private bool m_terminated = false;

			public PostMessageUnpacker(Dictionary<object, object> objs)
			{
				m_objs = objs;
			}

			public bool Get<T>(ref T value)
			{
				if (m_terminated)
				{
					return false;
				}
				if (m_objs == null)
				{
					ReportMiss(MissNull);
					return false;
				}
				object key = m_pos;
				m_pos++;
				object obj;
				if (!m_objs.TryGetValue(key, out obj))
				{
					ReportMiss(MissAbsent);
					return false;
				}
				T read;
				if (!TryRead(obj, out read))
				{
					ReportMiss(MissType);
					return false;
				}
				value = read;
				return true;
			}

			/// <summary>
			/// Number of values in the map, read or not.
			/// </summary>
			public int GetObjCount()
			{
				return (m_objs != null) ? m_objs.Count : 0;
			}

			/// <summary>
			/// True while the map holds a value at the next position.
			/// </summary>
			public bool HasNext()
			{
				return !m_terminated && m_objs != null && m_objs.ContainsKey(m_pos);
			}

			/// <summary>
			/// Ends the reading; a Get after it reads nothing and reports nothing.
			/// </summary>
			public void Terminate()
			{
				m_terminated = true;
				m_objs = null;
			}

			private static bool TryRead<T>(object obj, out T value)
			{
				value = default(T);
				Type type = typeof(T);
				if (obj == null)
				{
					// Only a string field takes nil.
					return type == typeof(string) || type == typeof(object);
				}
				if (obj is T)
				{
					value = (T)obj;
					return true;
				}
				if (!(obj is long || obj is ulong))
				{
					return false;
				}
				try
				{
					if (type.IsEnum)
					{
						Type under = Enum.GetUnderlyingType(type);
						value = (T)Enum.ToObject(type, Convert.ChangeType(obj, under));
						return true;
					}
					if (type == typeof(int) || type == typeof(short) || type == typeof(sbyte) || type == typeof(byte)
						|| type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong) || type == typeof(long))
					{
						value = (T)Convert.ChangeType(obj, type);
						return true;
					}
				}
				catch (OverflowException)
				{
					return false;
				}
				return false;
			}

			private static void ReportMiss(int kind)
			{
				NetGameSession session = SingletonMonoBehaviour<NetGameSession>.Instance;
				if (session.response_data_type_miss == -1)
				{
					session.response_data_type_miss = kind;
				}
			}
		}
	}
}
