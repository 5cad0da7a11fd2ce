namespace TorvoTor.Utilities
{
    using System;
    using DataTypes;
    using LanguageExt;
    using static LanguageExt.Prelude;

    /// <summary>
    /// Provides some convenience functions for working with LanguageExt Either type
    /// </summary>
    public static class EitherHelpers
    {
        /// <summary>
        /// Flatten a LanguageExt Validation to an Either with a single Failure message which is a concatenation of any failures present
        /// </summary>
        public static Either<Failure, T> ToFlatEither<T>(this Validation<Failure, T> validation)
        {
            // Every failure message is joined with a newline and the trailing newline is trimmed,
            // so two failures "a" and "b" give "a\nb". The failure type is always UnexpectedError,
            // whatever types the failures carried.
            return validation.Match(
                Right<Failure, T>,
                failures =>
                    Failure.New(
                        failures.Fold(string.Empty, (a, b) => a + b.Message + Environment.NewLine).TrimEnd(),
                        FailureType.UnexpectedError));
        }

        /// <summary>
        /// Converts any value to an Either using the supplied Failure if the predicate evaluates to false
        /// </summary>
        public static Either<Failure, T> ToEither<T>(this T value, Func<T, bool> predicate, Failure failure)
            => predicate(value) ? Right<Failure, T>(value) : failure;
    }
}
