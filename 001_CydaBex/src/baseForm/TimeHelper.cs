/*
 * Converts between DateTime and the server's millisecond timestamps. For example, 1970-01-01
 * 00:00:01 UTC gives 1000, and Long2DateTime(1000) returns that instant in local time.
 */
using System;

namespace CydaBex.baseForm
{
    /// <summary>The server's times are milliseconds since 1970-01-01 UTC.</summary>
    public static class TimeHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long DateTime2Long(DateTime dt)
        {
            return (long)(dt.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        public static DateTime Long2DateTime(long ms)
        {
            return Epoch.AddMilliseconds(ms).ToLocalTime();
        }
    }
}
