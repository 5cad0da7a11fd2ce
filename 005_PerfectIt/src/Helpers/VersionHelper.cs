using System;
using System.Reflection;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Helpers;

namespace PerfectIt.Helpers
{
    public static class VersionHelper
    {
        private static readonly Lazy<Version> versionLazy = new Lazy<Version>(() =>
        {
            try
            {
                var self = Assembly.GetAssembly(typeof(VersionHelper));
                var attribute = self.GetCustomAttribute<PerfectItVersionAttribute>();
                return  new Version(attribute.Version);
            }
            catch (Exception)
            {
                return new Version(5, 2, 1);
            }
        });

        private static readonly Lazy<Version> buildVersionLazy = new Lazy<Version>(() =>
        {
            try
            {
                var self = Assembly.GetAssembly(typeof(VersionHelper));
                var attribute = self.GetCustomAttribute<AssemblyFileVersionAttribute>();
                return  new Version(attribute.Version);
            }
            catch (Exception)
            {
                return new Version(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
            }
        });

        public static string Name => "PerfectIt";

        public static string Beta => Properties.Settings.Default.Beta ? " Beta" : string.Empty;

        public static Version PerfectItVersion => versionLazy.Value;
        public static Version BuildVersion => buildVersionLazy.Value;

        /// <summary>
        /// Returns build type - "Release" in most cases but "Debug" when testing
        /// </summary>
        public static string BuildType
        {
            get
            {
                return
#if DEBUG
                "Debug";
#else
                "Release";
#endif
            }
        }
        /// <summary>
        /// Returns the PerfectIt version for use in logs
        /// </summary>
        public static string VersionForLogs => "PerfectItVersion: " + PerfectItVersion.ToString().Replace('.', '-');

        public static string NameWithShortVersion
        {
            get
            {
                return string.Format("{0} {1}.{2}",
                    Name,
                    PerfectItVersion.Major,
                    Beta);
            }
        }

        public static string Build => string.Format("{0}{1}{2}{3}", BuildVersion.Major, BuildVersion.Minor.ToString().PadWithLeadingZeros(2), BuildVersion.Build.ToString().PadWithLeadingZeros(2), Revision());

        private static int Revision()
        {
            return BuildVersion.Revision < 0 ? 0 : BuildVersion.Revision;
        }

        public static string VersionAndBuildType => string.Format("{0} {1} {2} {3}", PerfectItVersion, Beta, BuildType, Build);
    }
}
