using System.Collections.Generic;
using System.Text;

namespace LanbeTix
{
	/// <summary>
	/// One bank of messages: UTF-8 text, a message a line as key, tab, text; "\n" in the text is a
	/// line break. Empty lines and lines starting with '#' are skipped.
	/// </summary>
	public class MessageBank
	{
		private Dictionary<string, string> m_messages = new Dictionary<string, string>();

		// The keys in the order of their first line.
		private List<string> m_labels = new List<string>();

		public MessageBank(byte[] data)
		{
			foreach (string line in Encoding.UTF8.GetString(data).Split('\n'))
			{
				string l = line.TrimEnd('\r');
				int tab = l.IndexOf('\t');
				if (l.Length == 0 || l[0] == '#' || tab < 0)
				{
					continue;
				}
				string key = l.Substring(0, tab);
				if (!m_messages.ContainsKey(key))
				{
					m_labels.Add(key);
				}
				m_messages[key] = l.Substring(tab + 1).Replace("\\n", "\n");
			}
		}

		/// <summary>How many messages the bank holds.</summary>
		public int count
		{
			get { return m_labels.Count; }
		}

		/// <summary>The key of the message at that place, in the bank's order.</summary>
		public string GetLabel(int index)
		{
			return m_labels[index];
		}

		public string GetMessage(string key)
		{
			string text;
			m_messages.TryGetValue(key, out text);
			return text;
		}
	}
}
