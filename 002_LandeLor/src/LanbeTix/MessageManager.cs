using System.Collections.Generic;

namespace LanbeTix
{
	/// <summary>
	/// Message banks by name; a text is looked up by bank and key.
	/// </summary>
	public class MessageManager : Singleton<MessageManager>
	{
		private Dictionary<string, MessageBank> m_banks = new Dictionary<string, MessageBank>();

		/// <summary>
		/// Registers a bank from its data, replacing a bank of the same name.
		/// </summary>
		public void RegisterBank(string name, byte[] data)
		{
			m_banks[name] = new MessageBank(data);
		}

		/// <summary>The bank of that name; null when it is not registered.</summary>
		public MessageBank GetBank(string name)
		{
			MessageBank bank;
			m_banks.TryGetValue(name, out bank);
			return bank;
		}

		/// <summary>
		/// Null when the bank or the key is missing.
		/// </summary>
		public string GetMessage(string bank, string key)
		{
			MessageBank b;
			return m_banks.TryGetValue(bank, out b) ? b.GetMessage(key) : null;
		}
	}
}
