using System;

namespace TorvoTor.Licensing.DataTypes
{
    /// <summary>
    /// Clases that provides convience extensions for <see cref="StyleLocks"/> enumeration values.
    /// </summary>
    public static class StyleLockExtensions
    {
        /// <summary>
        /// Create a <see cref="StyleLocks"/> enumeration value based on individual style values.
        /// </summary>
        public static StyleLocks CreateStyleLock(bool cmos, bool style2, bool style3, bool style4, bool style5, bool style6, bool style7, bool style8)
        {
            // Add a bit for each style setting.
            return (StyleLocks)(
                   (cmos ? 1 : 0) |
                   (style2 ? 2 : 0) |
                   (style3 ? 4 : 0) |
                   (style4 ? 8 : 0) |
                   (style5 ? 16 : 0) |
                   (style6 ? 32 : 0) |
                   (style7 ? 64 : 0) |
                   (style8 ? 128 : 0));
        }

        /// <summary>
        /// Convert the a <see cref="StyleLocks"/> enumeration value to a single 
        /// Unicode character in a string.
        /// </summary>
        /// <param name="input">The enumeration value to convert.</param>
        /// <returns>A stirng conatining a single character.</returns>
        public static string ToChars(this StyleLocks input)
        {
            // Values from CreateStyleLock stay within 0 to 255, so each fits in one char. For
            // example, cmos and style3 give 5, stored as U+0005.
            return (((char)input).ToString());
        }

        /// <summary>
        /// Convert a Unicode string containin a single character to <see cref="StyleLocks"/> 
        /// enumeration value. This is simply a wrapper around the other FromChars() function.
        /// </summary>
        /// <param name="input">A string contianing a single character.</param>
        /// <returns>The enumeration value created or StyleLocks.None is the string was empty.</returns>
        public static StyleLocks FromChars(string input)
        {
            // Both null and empty strings fall through to StyleLocks.None, so nothing is ever
            // indexed on an empty string.
            if (!string.IsNullOrEmpty(input))
            {
                // Only the first character is read, and any characters after it are ignored.
                return FromChars(input[0]);
            }
            return StyleLocks.None;
        }

        /// <summary>
        /// Convert a Unicode character to a <see cref="StyleLocks"/> enumation value.
        /// </summary>
        /// <param name="input">The character to convert.</param>
        /// <returns>A enumeration value</returns>
        public static StyleLocks FromChars(char input)
        {
            // The char's code becomes the flags value directly, which reverses ToChars for values
            // built by CreateStyleLock.
            return ((StyleLocks)input);
        }
    }
}
