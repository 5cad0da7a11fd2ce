/*
 * Lifts a value into Some when the predicate accepts it, otherwise returns None.
 */
using LanguageExt;
using System;
using static LanguageExt.Prelude;

namespace TorvoTor.Utilities
{
    public static class OptionHelpers
    {
        public static Option<T> ToOption<T>(this T value, Func<T, bool> predicate)
        {
            return predicate(value) ? Some(value) : Option<T>.None;
        }
    }
}
