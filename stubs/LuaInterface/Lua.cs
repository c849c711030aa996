// LuaInterface.Lua, as the game's scripts call it: a Lua state. It hands on to the NLua package
// (NLua.Lua, Lua 5.4 through KeraLua); tables and functions it gives out are this namespace's
// LuaTable and LuaFunction.
using System;

namespace LuaInterface
{
	public class Lua : IDisposable
	{
		private NLua.Lua m_state;

		/// <summary>
		/// A new state with the CLR package loaded, so that scripts can reach the game's classes
		/// with import.
		/// </summary>
		public Lua()
		{
			m_state = new NLua.Lua();
			m_state.LoadCLRPackage();
		}

		/// <summary>A global (or a dotted path into tables); null when unset.</summary>
		public object this[string fullPath]
		{
			get { return LuaValue.FromNLua(m_state[fullPath]); }
			set { m_state[fullPath] = LuaValue.ToNLua(value); }
		}

		/// <summary>
		/// Runs a chunk and returns what it returns; a Lua error is thrown as
		/// NLua.Exceptions.LuaScriptException with the chunk name in its message.
		/// </summary>
		public object[] DoString(string chunk, string chunkName)
		{
			return LuaValue.FromNLua(m_state.DoString(chunk, chunkName));
		}

		/// <summary>The function at that path; null when it is unset or no function.</summary>
		public LuaFunction GetFunction(string fullPath)
		{
			// NLua's own GetFunction throws on a value that is no function, so the value is read
			// and checked here.
			NLua.LuaFunction function = m_state[fullPath] as NLua.LuaFunction;
			return function == null ? null : new LuaFunction(function);
		}

		public void Dispose()
		{
			if (m_state != null)
			{
				m_state.Dispose();
				m_state = null;
			}
		}
	}
}
