/*
 * Factory methods that create each registration-step outcome typed as the abstract
 * RegistrationResult<T>, so callers can chain steps with Bind without naming the concrete classes.
 */
using System;
using TorvoTor.PerfectIt.UI.Winforms.DataTypes;

namespace TorvoTor.PerfectIt.UI.Winforms
{
    /// <summary>
    /// Makes the outcomes of a registration step (see <see cref="RegistrationResult{T}"/>).
    /// </summary>
    public static class RegistrationResult
    {
        public static RegistrationResult<T> ValidationPassed<T>(T value) => new ValidationPassed<T>(value);

        public static RegistrationResult<T> Success<T>() => new Success<T>();

        public static RegistrationResult<T> Failure<T>() => new Failure<T>();

        /// <summary>
        /// Bind on this result passes the same exception on into each later step's result type.
        /// </summary>
        public static RegistrationResult<T> Exception<T>(Exception exception) => new Exception<T>(exception);
    }
}
