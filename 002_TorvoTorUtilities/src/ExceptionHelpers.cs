namespace TorvoTor.Utilities
{
    using DataTypes;
    using LanguageExt;
    using System;
    using System.Threading.Tasks;
    using static LanguageExt.Prelude;

    public static partial class ExceptionHelpers
    {
        private static Either<Failure, T> ExceptionHandler<T>(this Action<Exception> a, Exception ex) 
        {
            // The handler runs before the failure is built, and nothing here catches an exception
            // the handler itself throws, so it escapes to the caller.
            a(ex);
            return Failure.New(ex);
        }

        /// <summary>
        /// Flattens a Try holding an Either. An inner Left passes through unchanged, and a thrown
        /// exception also becomes a Left. No handler is called on either path.
        /// </summary>
        public static Either<Failure, T> ToFailureEither<T>(this Try<Either<Failure, T>> tryT)
        {
            return tryT.Match(
                tUnit => tUnit.Match(
                    a => Right<Failure, T>(a),
                    b => Left<Failure, T>(b)),
                ex => Left<Failure, T>(Failure.New(ex)));
        }

        /// <summary>
        /// Converts given Try<T> into an Either<Failure, T>.
        /// </summary>
        /// <typeparam name="T">Type of underlying value</typeparam>
        /// <param name="tryT">Try<T> type to convert</param>
        /// <returns>Either<Failure, T></returns>
        public static Either<Failure, T> ToFailureEither<T>(this Try<T> tryT)
        {
            // Running the Try inside Match is what executes the wrapped work, so the exception is
            // caught here rather than at construction.
            return tryT.Match(tUnit => Right<Failure, T>(tUnit),
                              ex => Left<Failure, T>(Failure.New(ex)));
        }

        public static Task<Either<Failure, T>> ToFailureEither<T>(this TryAsync<T> tryT, Action<Exception> exceptionHandler)
        {
            // The handler is invoked only on the exception path. A successful value is wrapped in
            // Right without touching it.
            return tryT.Match(a => Right<Failure, T>(a), ex => exceptionHandler.ExceptionHandler<T>(ex));
        }

        public static Either<Failure, T> TryRunProcess<T>(Action<Exception> exceptionHandler, Func<T> process)
        {
            return Try(process).ToFailureEither(exceptionHandler);
        }

        /// <summary>
        /// Translates an exception from a process that does not return a value to an Either<Failure, Unit> that represents success or failure.
        /// </summary>
        /// <param name="exceptionHandler">The action to take on exception thrown.</param>
        /// <param name="process">The process to execute and test for an exception to be thrown.</param>
        /// <returns>Either a Failure or Unit.</returns>
        public static Either<Failure, Unit> TryRunProcess(Action<Exception> exceptionHandler, Action process)
        {
            // The Action is adapted to a Func returning Unit so it can share the value-returning
            // Try path.
            return Try(process.ToFunc()).ToFailureEither(exceptionHandler);
        }

        /// <summary>
        /// Translates an exception from an asynchronous task that does not return a value to an Either<Failure, Unit>. Represents the result of a conventional Try/Catch.
        /// </summary>
        /// <param name="exceptionHandler">The action to take when an exception is thrown.</param>
        /// <param name="process">The asynchronous task to execute.</param>
        /// <returns>Either a Failure or Unit.</returns>
        public static async Task<Either<Failure, Unit>> TryRunProcess(Action<Exception> exceptionHandler, Func<Task> process)
        {
            // ToUnitTask awaits the caller's task inside TryAsync, so a faulted or throwing task
            // becomes a Left instead of faulting the returned task.
            return await TryAsync(process.ToUnitTask()).ToFailureEither(exceptionHandler);
        }

        /// <summary>
        /// Translates an exception from an asynchronous task that returns a value to an Either<Failure, T>. Represents the result of a conventional Try/Catch.
        /// </summary>
        /// <typeparam name="T">The type of the return value of the task.</typeparam>
        /// <param name="exceptionHandler">The action to take when an exception is thrown.</param>
        /// <param name="process">The asynchronous task to execute.</param>
        /// <returns>Either a Failure or T.</returns>
        public static async Task<Either<Failure, T>> TryRunProcess<T>(Action<Exception> exceptionHandler, Func<Task<T>> process)
        {
            return await TryAsync(process).ToFailureEither(exceptionHandler);
        }

        /// <summary>
        /// Task.Run a process that does not return a value and wraps any thrown exception with a Failure and returns the Either<Failure, Unit> result. Represents the result of a conventional Try/Catch.
        /// </summary>
        /// <param name="exceptionHandler">The action to take on exception thrown.</param>
        /// <param name="process">The process to run.</param>
        /// <returns>Either a Failure, or Unit if the process succeeds.</returns>
        public static async Task<Either<Failure, Unit>> TryTaskRun(Action<Exception> exceptionHandler, Action process)
        {
            // The work runs on the thread pool so the caller is not blocked. Exceptions are
            // converted inside, so the returned task carries a Left rather than faulting, unless
            // the handler throws.
            return await Task.Run(() => TryRunProcess(exceptionHandler, process));
        }

        /// <summary>
        /// Task.Run a process that returns a value and wraps any thrown exception with a Failure and returns the Either<Failure, T> result.  Represents the result of a conventional Try/Catch.
        /// </summary>
        /// <typeparam name="T">The type of T value returned from process.</typeparam>
        /// <param name="exceptionHandler">The action to take on exception thrown.</param>
        /// <param name="process">The process to run.</param>
        /// <returns>Either a Failure, or the value T from process if the process succeeds.</returns>
        public static async Task<Either<Failure, T>> TryTaskRun<T>(Action<Exception> exceptionHandler, Func<T> process)
        {
            // Same as the Action overload, and the value from process comes back in the Right.
            return await Task.Run(() => TryRunProcess(exceptionHandler, process));
        }

        /// <summary>
        /// Task.Run an asynchronous process that returns a value and wraps any thrown exception with a Failure and returns the Either<Failure, T> result.  Represents the result of a conventional Try/Catch.
        /// </summary>
        /// <typeparam name="T">The type of T value returned from process.</typeparam>
        /// <param name="exceptionHandler">The action to take on exception thrown.</param>
        /// <param name="process">The process to run.</param>
        /// <returns>Either a Failure, or the value T from process if the process succeeds.</returns>
        public static async Task<Either<Failure, T>> TryTaskRun<T>(Action<Exception> exceptionHandler, Func<Task<T>> process)
        {
            // The async lambda makes Task.Run unwrap the inner task, so awaiting yields the Either
            // itself and not a nested Task.
            return await Task.Run(async () => await TryRunProcess(exceptionHandler, process));
        }

        /// <summary>
        /// Asynchronous conversion helper from Func<Task> to Task<Unit>
        /// </summary>
        /// <param name="a">A function returning a task to await.</param>
        /// <returns>The task that completes with Unit once the function's task has completed.</returns>
        private static async Task<Unit> ToUnitTask(this Func<Task> a)
        {
            // An exception from a() or from its awaited task propagates to the enclosing TryAsync.
            await a();
            return Unit.Default;
        }
    }
}
