using System;

namespace TorvoTor.Licensing.Core.Extensions
{
    /// <summary>
    /// Date helpers for licence expiry.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Days from now until the date, with the fraction of a day; negative once it has passed.
        /// </summary>
        public static double DaysUntil(this DateTime date) => (date - DateTime.Now).TotalDays;
    }
}
