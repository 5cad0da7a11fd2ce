/*
 * Converts between DateTime and whole seconds or milliseconds since the Unix epoch, with both
 * directions measured from the same start value.
 */
namespace TorvoTor.Utilities
{
    using System;

    public static class EpochDateTimeExtensions
    {
        /// <summary>
        /// Convert.ToInt64 rounds halves to even: 2.5 seconds gives 2, 3.5 gives 4.
        /// </summary>
        public static long ToEpoch(this DateTime value) =>
            Convert.ToInt64(SinceEpoch(value).TotalSeconds);

        public static long ToEpochMilliseconds(this DateTime value) =>
           Convert.ToInt64(SinceEpoch(value).TotalMilliseconds);

        private static TimeSpan SinceEpoch(DateTime value) =>
            value - new DateTime(1970, 1, 1);

        public static DateTime FromEpoch(this long value) =>
            new DateTime(1970, 1, 1).AddSeconds(value);

        public static DateTime FromEpochMilliseconds(this long value) =>
            new DateTime(1970, 1, 1).AddMilliseconds(value);
    }
}
