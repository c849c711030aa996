using System;

namespace LanbeTix
{
	/// <summary>
	/// Small helpers.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// Seconds since 1970-01-01 UTC.
		/// </summary>
		public static long GetCurrentUnixTime()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}
}
