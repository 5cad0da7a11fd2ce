/*
 * Mutable holder for license state: the installed license, trial details, and flags for
 * registration and trial validity. It has no logic of its own.
 */
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Licensing
{
    public class LicenseDataModel : ILicenseModel
    {
        private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(LicenseDataModel));

        public LicenseData CurrentLicense { get; set; }
        public TrialData Trial { get; set; }
        public bool IsRegistered { get; set; }
        public bool TrialValid { get; set; }
        public bool TrialInstalled { get; set; }
    }
}
