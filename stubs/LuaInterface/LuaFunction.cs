// LuaInterface.LuaFunction, as the game's scripts call it: a Lua function. It hands on to the
// NLua package (NLua.LuaFunction).
namespace LuaInterface
{
	public class LuaFunction
	{
		internal readonly NLua.LuaFunction m_function;

		internal LuaFunction(NLua.LuaFunction function)
		{
			m_function = function;
		}

		/// <summary>
		/// Calls the function and returns its results, empty when it returns none. Lua integers
		/// come back as long and other numbers as double.
		/// </summary>
		public object[] Call(params object[] args)
		{
			object[] results = m_function.Call(LuaValue.ToNLua(args));
			return results == null ? new object[0] : LuaValue.FromNLua(results);
		}
	}
}
