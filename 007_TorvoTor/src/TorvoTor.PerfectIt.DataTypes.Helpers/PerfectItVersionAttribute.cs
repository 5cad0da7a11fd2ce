using System;

namespace TorvoTor.PerfectIt.DataTypes.Helpers
{
    /// <summary>
    /// The product version of an assembly, e.g. [assembly: PerfectItVersion("5.2.1")].
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class PerfectItVersionAttribute : Attribute
    {
        public PerfectItVersionAttribute(string version)
        {
            Version = version;
        }

        /// <summary>Gets the version text.</summary>
        public string Version { get; }
    }
}
