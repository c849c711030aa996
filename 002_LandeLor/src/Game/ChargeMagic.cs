using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// An enemy's charge magic. It charges one point a turn (Enemy.IncreaseTurn) and can be cast
	/// once the charge reaches its cost: first after the first-turn count, then after each
	/// interval. It is cast through Enemy.ExecuteChargeMagic.
	/// </summary>
	public class ChargeMagic
	{
		/// <summary>Check result of a one-shot magic that has been cast.</summary>
		public const int CHECK_SPENT = -1;

		private int m_id;
		private int m_charge;
		private int m_cost;
		private int m_interval;
		private bool m_spent;
		private Enemy m_owner;
		private ExcelDataStructure.stChargeMagicEnTable m_table;

		private ChargeMagic()
		{
		}

		/// <summary>
		/// A charge magic ready after firstTurn turns, then every interval turns; an interval of 0
		/// or less makes it a one-shot.
		/// </summary>
		public static ChargeMagic CreateChargeMagic(int id, int firstTurn, int interval, Enemy owner)
		{
			ChargeMagic cm = new ChargeMagic();
			cm.m_id = id;
			cm.m_charge = 0;
			cm.m_cost = (firstTurn > 0) ? firstTurn : 0;
			cm.m_interval = interval;
			cm.m_owner = owner;
			cm.m_table = FindTable(id);
			return cm;
		}

		/// <summary>Kind of effect from the enemy charge magic table; -1 when it has no such row.</summary>
		public int Type
		{
			get { return (m_table != null) ? m_table.m_type : -1; }
		}

		/// <summary>Points charged so far; the owner keeps it at Cost or below.</summary>
		public int Charge
		{
			get { return m_charge; }
			set { m_charge = value; }
		}

		/// <summary>Points needed before the next cast.</summary>
		public int Cost
		{
			get { return m_cost; }
		}

		/// <summary>
		/// Turns left until it can be cast: 0 when ready, CHECK_SPENT when a one-shot has gone.
		/// </summary>
		public int Check()
		{
			if (m_spent)
			{
				return CHECK_SPENT;
			}
			int remain = m_cost - m_charge;
			return (remain > 0) ? remain : 0;
		}

		/// <summary>
		/// Casts it if it is ready: the charge starts again towards the interval. Returns false
		/// when it was cast, true when it was not ready, which is how Enemy.ExecuteChargeMagic
		/// tells the two apart.
		/// </summary>
		public bool Execute()
		{
			if (Check() != 0)
			{
				return true;
			}
			m_charge = 0;
			if (m_interval > 0)
			{
				m_cost = m_interval;
			}
			else
			{
				m_spent = true;
			}
			return false;
		}

		private static ExcelDataStructure.stChargeMagicEnTable FindTable(int id)
		{
			ExcelDataStructure.stChargeMagicEnTable[] table = Singleton<BelratorGlobal>.Instance.ChargeMagicTableEnemy;
			if (table == null)
			{
				return null;
			}
			for (int i = 0; i < table.Length; i++)
			{
				if (table[i].m_id == id)
				{
					return table[i];
				}
			}
			return null;
		}
	}
}
