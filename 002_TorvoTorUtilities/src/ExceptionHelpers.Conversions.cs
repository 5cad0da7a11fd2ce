namespace TorvoTor.Utilities
{
    using DataTypes;
    using LanguageExt;
    using System;
    using static LanguageExt.Prelude;

    public static partial class ExceptionHelpers
    {
        /// <summary>
        /// Runs the Try: a value becomes a Right; an exception is first handed to the handler and
        /// then becomes a Left holding its failure.
        /// </summary>
        public static Either<Failure, T> ToFailureEither<T>(this Try<T> tryT, Action<Exception> exceptionHandler)
        {
            return tryT.Match(
                value => Right<Failure, T>(value),
                ex =>
                {
                    exceptionHandler(ex);
                    return Left<Failure, T>(Failure.New(ex));
                });
        }

        /// <summary>
        /// Adapts an action to a function returning <see cref="Unit"/>, so it can run where a value is expected.
        /// </summary>
        public static Func<Unit> ToFunc(this Action action)
        {
            return () =>
            {
                action();
                return unit;
            };
        }
    }
}
