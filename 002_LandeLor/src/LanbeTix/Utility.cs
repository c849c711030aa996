using System;
using System.Globalization;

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

		/// <summary>
		/// The day of a time in seconds since 1970-01-01 UTC, on the device's clock, as
		/// "yyyy/MM/dd".
		/// </summary>
		public static string GetDayStringFromUNIXTime(long unixTime)
		{
			return DateTimeOffset.FromUnixTimeSeconds(unixTime).ToLocalTime().ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
		}
	}
}
