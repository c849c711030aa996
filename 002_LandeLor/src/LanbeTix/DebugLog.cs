using System.Collections.Generic;

namespace LanbeTix
{
	/// <summary>
	/// The groups of debug log in use.
	/// </summary>
	public static class DebugLog
	{
		private static readonly HashSet<string> s_groups = new HashSet<string>();

		public static void AddGroup(string group)
		{
			s_groups.Add(group);
		}
	}
}
