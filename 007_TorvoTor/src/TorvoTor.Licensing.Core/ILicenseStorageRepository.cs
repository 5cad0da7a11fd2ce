using TorvoTor.Licensing.DataTypes;

namespace TorvoTor.Licensing.Core
{
    /// <summary>
    /// A place where a licence and a trial are kept.
    /// </summary>
    public interface ILicenseStorageRepository
    {
        /// <summary>
        /// Reads the stored licence, or null when none is stored.
        /// </summary>
        LicenseData ReadLicense();

        /// <summary>
        /// Stores the licence, replacing any stored one.
        /// </summary>
        void WriteLicense(LicenseData license);

        /// <summary>
        /// Reads the stored trial, or null when none is stored.
        /// </summary>
        TrialData ReadTrial();

        /// <summary>
        /// Stores the trial, replacing any stored one.
        /// </summary>
        void WriteTrial(TrialData trial);
    }
}
