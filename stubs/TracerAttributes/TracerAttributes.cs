// Stand-in for Tracer.Fody's TracerAttributes (not served by any registry here).
// The attributes only mark what the weaver would trace; nothing weaves here, so they carry no behaviour.
using System;

namespace TracerAttributes
{
    /// <summary>Which members of a type the tracer weaves.</summary>
    public enum TraceTarget
    {
        Private
    }

    /// <summary>Turns tracing on for the members of the marked type up to the given visibility.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class TraceOn : Attribute
    {
        public TraceOn(TraceTarget target)
        {
            Target = target;
        }

        public TraceTarget Target { get; set; }
    }

    /// <summary>Keeps the marked member out of tracing.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public sealed class NoTrace : Attribute
    {
    }
}
