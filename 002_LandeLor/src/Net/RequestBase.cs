using System.Collections;
using System.Collections.Generic;
using LanbeTix;

namespace LandeLor.Net
{
	/// <summary>
	/// Request side of a command. A command's Request lists its fields in the order the server
	/// reads them; one without fields sends only the base entry.
	/// </summary>
	public class RequestBase
	{
		public virtual List<object> GetPreMessagePack(string SubUrl)
		{
			PreMessagePacker packer = new PreMessagePacker(SubUrl);
			return packer.Get();
		}

		/// <summary>
		/// Collects the values of a request by position. The sub-URL goes first, so the server can
		/// check the body against the route it came in on; a packer for a record inside a list is
		/// made with an empty sub-URL and holds only the record's values.
		/// Values it takes: integers, strings (null included) and lists of such values, nested
		/// lists too. Any other value is left out and NetGameSession.request_data_type_miss is set
		/// to its position, which stops the request from being sent.
		/// </summary>
		public class PreMessagePacker
		{
			private List<object> m_values = new List<object>();

			public PreMessagePacker(string subUrl)
			{
				if (!string.IsNullOrEmpty(subUrl))
				{
					m_values.Add(subUrl);
				}
			}

			public void Add<T>(T value)
			{
				object obj = value;
				if (!IsPackable(obj))
				{
					NetGameSession session = SingletonMonoBehaviour<NetGameSession>.Instance;
					// Only the first refused value is kept.
					if (session.request_data_type_miss == -1)
					{
						session.request_data_type_miss = m_values.Count;
					}
					return;
				}
				m_values.Add(obj);
			}

			public List<object> Get()
			{
				return m_values;
			}

			private static bool IsPackable(object obj)
			{
				if (obj == null || obj is string)
				{
					return true;
				}
				if (obj is long || obj is int || obj is short || obj is sbyte || obj is ulong || obj is uint || obj is ushort || obj is byte)
				{
					return true;
				}
				IList list = obj as IList;
				if (list != null)
				{
					foreach (object item in list)
					{
						if (!IsPackable(item))
						{
							return false;
						}
					}
					return true;
				}
				return false;
			}
		}
	}
}
