/*
 * Small string helpers: char/string Replace overloads, character-set containment checks,
 * null/empty and null/whitespace tests, and fallbacks that substitute a value for empty text.
 */
using System;
using System.Runtime.CompilerServices;

namespace TorvoTor.Utilities
{
    public static class StringExtensions
    {
        #region Replace
        /// <summary>
        /// The char becomes a one-character string so the built-in string Replace runs, replacing
        /// every occurrence.
        /// </summary>
        public static string Replace(this string text, char oldValue, string newValue)
            => text.Replace(Convert.ToString(oldValue), newValue);


        public static string Replace(this string text, string oldValue, char newValue)
            => text.Replace(oldValue, Convert.ToString(newValue));
        #endregion
        #region ContainsAny
        /// <summary>
        /// Treats containsValue as a set of characters, not a substring: "abc".ContainsAny("xc") is
        /// true because of 'c'. An empty set is always false.
        /// </summary>
        public static bool ContainsAny(this string text, string containsValue)
            => text.ContainsAny(containsValue.ToCharArray());
        public static bool ContainsAny(this string text, char[] containsValue)
            => text.IndexOfAny(containsValue) != -1;
        #endregion
        #region HasValue
        /// <summary>
        /// True for whitespace-only text such as "  "; HasAnyText returns false for it.
        /// </summary>
        public static bool HasValue(this string value)
            => value.IsNotEmpty();

        public static bool HasAnyText(this string value)
            => value.IsNotBlank();
        #endregion
        #region IsNotEmpty
        public static bool IsNotEmpty(this string value)
            => !string.IsNullOrEmpty(value);

        public static bool IsNotBlank(this string value)
            => !string.IsNullOrWhiteSpace(value);
        #endregion
        #region IfNullOrEmpty
        /// <summary>
        /// The delegate is called only when a fallback is needed, so costly defaults are not built
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string IfNullOrEmpty(this string value, Func<string> none) =>
            string.IsNullOrEmpty(value) ? none() : value;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string IfNullOrEmpty(this string value, string noneValue) =>
            string.IsNullOrEmpty(value) ? noneValue : value;
        #endregion
        #region IfNullOrWhiteSpace
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string IfNullOrWhiteSpace(this string value, Func<string> none) =>
            string.IsNullOrWhiteSpace(value) ? none() : value;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string IfNullOrWhiteSpace(this string value, string noneValue) =>
            string.IsNullOrWhiteSpace(value) ? noneValue : value;
        #endregion
    }
}
