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
				m_messages[l.Substring(0, tab)] = l.Substring(tab + 1).Replace("\\n", "\n");
			}
		}

		public string GetMessage(string key)
		{
			string text;
			m_messages.TryGetValue(key, out text);
			return text;
		}
	}
}
