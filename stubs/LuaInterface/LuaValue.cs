// Passes values between the game's scripts and the NLua package: NLua's tables and functions are
// handed out as this namespace's LuaTable and LuaFunction, and taken back as NLua's own.
namespace LuaInterface
{
	internal static class LuaValue
	{
		internal static object FromNLua(object value)
		{
			NLua.LuaTable table = value as NLua.LuaTable;
			if (table != null)
			{
				return new LuaTable(table);
			}
			NLua.LuaFunction function = value as NLua.LuaFunction;
			if (function != null)
			{
				return new LuaFunction(function);
			}
			return value;
		}

		internal static object[] FromNLua(object[] values)
		{
			if (values == null)
			{
				return null;
			}
			object[] result = new object[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = FromNLua(values[i]);
			}
			return result;
		}

		internal static object ToNLua(object value)
		{
			LuaTable table = value as LuaTable;
			if (table != null)
			{
				return table.m_table;
			}
			LuaFunction function = value as LuaFunction;
			if (function != null)
			{
				return function.m_function;
			}
			return value;
		}

		internal static object[] ToNLua(object[] values)
		{
			if (values == null)
			{
				return new object[0];
			}
			object[] result = new object[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = ToNLua(values[i]);
			}
			return result;
		}
	}
}
