using System;
using LuaInterface;

namespace LandeLor.Game
{
	/// <summary>
	/// A status (buff or ailment) laid on an enemy, such as raised attack, a damage shell, a seal
	/// or a magic reflect. What it does is written in the status script (QuestScene.StatusBuffLua):
	/// each event calls the script's function of that name with the status, and the script
	/// switches on its ID and changes its owner. The functions are optional:
	/// BuffSetup(status), BuffUpdate(status), BuffReflect(status, partyMember) returning false to
	/// turn the attack back, BuffTurnStart(status), BuffTurnEnd(status), BuffAttack(status),
	/// BuffDamage(status) and BuffRelease(status).
	/// </summary>
	public class BuffStatus
	{
		private int m_id;
		private Enemy m_owner;
		private int m_remainTurn = -1;
		private int m_turn;
		private ChargeMagic m_cmInstance;

		private LuaFunction m_funcUpdate;
		private LuaFunction m_funcReflect;
		private LuaFunction m_funcTurnStart;
		private LuaFunction m_funcTurnEnd;
		private LuaFunction m_funcAttack;
		private LuaFunction m_funcDamage;
		private LuaFunction m_funcRelease;

		public BuffStatus(int id, Enemy owner)
		{
			m_id = id;
			m_owner = owner;
		}

		public int ID
		{
			get { return m_id; }
		}

		/// <summary>
		/// Turns it still lasts; negative for no end. At 0 the owner takes it off.
		/// </summary>
		public int RemainTurn
		{
			get { return m_remainTurn; }
			set { m_remainTurn = value; }
		}

		/// <summary>The charge magic that laid it, when one did; null otherwise.</summary>
		public ChargeMagic CMInstance
		{
			get { return m_cmInstance; }
			set { m_cmInstance = value; }
		}

		/// <summary>
		/// Binds it to the status script and runs the script's BuffSetup. Without a script the
		/// status only counts its turns.
		/// </summary>
		public void SetupLua(Lua lua)
		{
			if (lua == null)
			{
				return;
			}
			m_funcUpdate = lua.GetFunction("BuffUpdate");
			m_funcReflect = lua.GetFunction("BuffReflect");
			m_funcTurnStart = lua.GetFunction("BuffTurnStart");
			m_funcTurnEnd = lua.GetFunction("BuffTurnEnd");
			m_funcAttack = lua.GetFunction("BuffAttack");
			m_funcDamage = lua.GetFunction("BuffDamage");
			m_funcRelease = lua.GetFunction("BuffRelease");

			LuaFunction setup = lua.GetFunction("BuffSetup");
			if (setup != null)
			{
				setup.Call(this);
			}
		}

		/// <summary>
		/// Lets the script run its last event and unbinds it. Called once, when the owner takes
		/// the status off.
		/// </summary>
		public void Release()
		{
			LuaFunction release = m_funcRelease;
			m_funcUpdate = null;
			m_funcReflect = null;
			m_funcTurnStart = null;
			m_funcTurnEnd = null;
			m_funcAttack = null;
			m_funcDamage = null;
			m_funcRelease = null;
			if (release != null)
			{
				release.Call(this);
			}
		}

		/// <summary>
		/// Applies the status to its owner again, after the owner has set its ratios back to
		/// normal.
		/// </summary>
		public void UpdateStatus()
		{
			Call(m_funcUpdate);
		}

		/// <summary>
		/// Whether an attack by that party member gets through; false when the status turns it
		/// back.
		/// </summary>
		public bool ExecuteReflect(PartyMember attacker)
		{
			if (m_funcReflect == null)
			{
				return true;
			}
			object[] ret = m_funcReflect.Call(this, attacker);
			if (ret == null || ret.Length == 0 || ret[0] == null)
			{
				return true;
			}
			return Convert.ToBoolean(ret[0]);
		}

		public void ExecuteTurnStart()
		{
			Call(m_funcTurnStart);
		}

		public void ExecuteTurnEnd()
		{
			Call(m_funcTurnEnd);
		}

		/// <summary>Runs when the owner attacks.</summary>
		public void ExecuteAttack()
		{
			Call(m_funcAttack);
		}

		/// <summary>Runs when the owner takes damage.</summary>
		public void ExecuteDamage()
		{
			Call(m_funcDamage);
		}

		/// <summary>
		/// One turn has passed: one fewer turn left, unless it has no end.
		/// </summary>
		public void IncreaseTurn()
		{
			m_turn++;
			if (m_remainTurn > 0)
			{
				m_remainTurn--;
			}
		}

		private void Call(LuaFunction func)
		{
			if (func != null)
			{
				func.Call(this);
			}
		}
	}
}
