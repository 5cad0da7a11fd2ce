/*
 * Round-trips text through UTF-8 bytes and Base64, so FromBase64 undoes ToBase64.
 */
namespace TorvoTor.Utilities
{
    using System;
    using System.Text;

    public static class Base64StringExtensions
    {
        public static string ToBase64(this string value)
            => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));

        public static string FromBase64(this string value)
        {
            // Throws FormatException when value is not valid Base64.
            var result = Convert.FromBase64String(value);
            return System.Text.Encoding.UTF8.GetString(result);
        }
    }
}
