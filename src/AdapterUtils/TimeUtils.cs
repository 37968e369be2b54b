using System;

namespace AdapterUtils
{
	public static class TimeUtils
	{
		/// <summary>
		/// Milliseconds since 1970-01-01 00:00 UTC; a time of unspecified kind is taken as local.
		/// </summary>
		public static double ToMillisSinceUnixEpoch(DateTime time)
		{
			return (time.ToUniversalTime() - DateTime.UnixEpoch).TotalMilliseconds;
		}
	}
}
