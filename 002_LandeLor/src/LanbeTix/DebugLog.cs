using System.Collections.Generic;
using UnityEngine;

namespace LanbeTix
{
	/// <summary>
	/// The groups of debug log in use; a line logged under a group that is not in use is dropped.
	/// </summary>
	public static class DebugLog
	{
		private static readonly HashSet<string> s_groups = new HashSet<string>();

		public static void AddGroup(string group)
		{
			s_groups.Add(group);
		}

		/// <summary>Writes "[group] message" to the log when the group is in use.</summary>
		public static void Log(string group, string message)
		{
			if (s_groups.Contains(group))
			{
				Debug.Log("[" + group + "] " + message);
			}
		}
	}
}
