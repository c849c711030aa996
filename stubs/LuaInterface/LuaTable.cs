// LuaInterface.LuaTable, as the game's scripts call it: a Lua table. It hands on to the NLua
// package (NLua.LuaTable).
using System.Collections;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaTable
	{
		internal readonly NLua.LuaTable m_table;

		internal LuaTable(NLua.LuaTable table)
		{
			m_table = table;
		}

		/// <summary>The field of that key; a list's first entry has the key 1.</summary>
		public object this[object key]
		{
			get { return LuaValue.FromNLua(m_table[LuaValue.ToNLua(key)]); }
			set { m_table[LuaValue.ToNLua(key)] = LuaValue.ToNLua(value); }
		}

		public ICollection Values
		{
			get { return Convert(m_table.Values); }
		}

		private static ICollection Convert(ICollection values)
		{
			List<object> list = new List<object>(values.Count);
			foreach (object value in values)
			{
				list.Add(LuaValue.FromNLua(value));
			}
			return list;
		}
	}
}
