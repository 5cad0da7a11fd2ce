/*
 * Holds an error message with a FailureType so a failure can be passed around as a value.
 * Constructors that take no type default to FailureType.Error, the static New overloads only
 * forward to them, and the JsonConstructor mark lets Json.NET fill both readonly fields.
 */
using System;
using LanguageExt;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TorvoTor.DataTypes
{
    [Serializable]
    public sealed class Failure : Record<Failure>
    {
        [JsonConstructor]
        public Failure(string message, FailureType failureType)
        {
            this.Message = message;
            this.FailureType = failureType;
        }

        public Failure(string message) : this(message, FailureType.Error)
        {
        }

        /// <summary>
        /// Only the exception's message is kept; its type, inner exceptions and stack trace are
        /// dropped.
        /// </summary>
        public Failure(Exception ex) : this(ex.Message, FailureType.Error)
        {
            this.Message = ex.Message;
        }

        public static Failure New(string message, FailureType failureType)
        {
            return new Failure(message, failureType);
        }

        public static Failure New(string message)
        {
            return new Failure(message);
        }

        public static Failure New(Exception ex)
        {
            return new Failure(ex);
        }

        public readonly string Message;
        public readonly FailureType FailureType;
    }
}
