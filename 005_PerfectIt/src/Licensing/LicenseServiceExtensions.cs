/*
 * Moves a license from an older storage repository into the current license service. An already
 * installed license always wins. Otherwise the old license is read, installed only if it verifies,
 * and returned either way. Calls are traced on entry and exit.
 */
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Licensing
{
    public static class LicenseServiceExtensions
    {
        private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(LicenseServiceExtensions));

        public static LicenseData UpgradeLicense(this ILicenseRegistration licenseService, ILicenseStorageRepository oldRepository)
        {
            logger.TraceEnter(licenseService, oldRepository);
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // check if a license is already installed
                var currentReg = licenseService.ReadInstalledLicense();
                // When a license is already installed, the old repository is never read.
                if (currentReg != null) return currentReg;

                // no new license installed - check if there is an old one
                var oldReg = oldRepository.ReadLicense();

                // Installing depends on verification, but oldReg is returned even when
                // verification fails. Callers can therefore receive an unverified or null license.
                if (licenseService.VerifyLicense(oldReg))
                {
                    licenseService.InstallLicense(oldReg);
                }
                return oldReg;
            }
            catch (System.Exception e)
            {
                logger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                logger.TraceLeave(stopwatch, null);
            }
        }
    }
}
