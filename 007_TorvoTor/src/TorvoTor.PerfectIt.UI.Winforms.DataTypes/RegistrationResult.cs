using System;

namespace TorvoTor.PerfectIt.UI.Winforms.DataTypes
{
    /// <summary>
    /// The outcome of one step of a licence registration: <see cref="ValidationPassed{T}"/> lets
    /// the next step run on its value; <see cref="Success{T}"/>, <see cref="Failure{T}"/> and
    /// <see cref="Exception{T}"/> end the chain as they are.
    /// </summary>
    public abstract class RegistrationResult<T>
    {
        /// <summary>
        /// Runs the next step on the value when this step passed; any other outcome is handed on
        /// unchanged (as the next step's result type).
        /// </summary>
        public abstract RegistrationResult<U> Bind<U>(Func<T, RegistrationResult<U>> next);
    }

    /// <summary>The step passed: the chain goes on with the value.</summary>
    public sealed class ValidationPassed<T> : RegistrationResult<T>
    {
        public ValidationPassed(T value) => Value = value;

        public T Value { get; }

        public override RegistrationResult<U> Bind<U>(Func<T, RegistrationResult<U>> next) => next(Value);
    }

    /// <summary>The registration is complete.</summary>
    public sealed class Success<T> : RegistrationResult<T>
    {
        public override RegistrationResult<U> Bind<U>(Func<T, RegistrationResult<U>> next) => new Success<U>();
    }

    /// <summary>The registration was refused (the user has been told why).</summary>
    public sealed class Failure<T> : RegistrationResult<T>
    {
        public override RegistrationResult<U> Bind<U>(Func<T, RegistrationResult<U>> next) => new Failure<U>();
    }

    /// <summary>The registration failed with an error.</summary>
    public sealed class Exception<T> : RegistrationResult<T>
    {
        public Exception(System.Exception value) => Value = value;

        public System.Exception Value { get; }

        public override RegistrationResult<U> Bind<U>(Func<T, RegistrationResult<U>> next) => new Exception<U>(Value);
    }
}
