using TorvoTor.Licensing.DataTypes;

namespace TorvoTor.Licensing.Core
{
    /// <summary>
    /// Reads, verifies and installs the licence and the trial of the current user.
    /// </summary>
    public interface ILicenseRegistration
    {
        /// <summary>
        /// Gets whether the last verification could not reach the licensing server.
        /// </summary>
        bool HitError { get; }

        /// <summary>
        /// Checks a licence with the licensing server.
        /// </summary>
        /// <param name="license">the licence, may be null</param>
        /// <returns>true only when the server accepts the licence</returns>
        bool VerifyLicense(LicenseData license);

        /// <summary>
        /// Reads the licence installed for the current user, or null.
        /// </summary>
        LicenseData ReadInstalledLicense();

        /// <summary>
        /// Reads the licence of the current user, else the one stored with the installation, or
        /// null.
        /// </summary>
        LicenseData ReadStoredLicense();

        /// <summary>
        /// Installs the licence for the current user.
        /// </summary>
        void InstallLicense(LicenseData license);

        /// <summary>
        /// Reads the stored trial.
        /// </summary>
        /// <param name="trial">the trial, or <see cref="TrialData.None"/> when none is stored</param>
        /// <returns>true when a trial is stored</returns>
        bool ReadStoredTrial(out TrialData trial);

        /// <summary>
        /// Stores a new trial that starts now.
        /// </summary>
        /// <param name="extraDays">days added to the standard trial period</param>
        void InstallTrial(int extraDays);
    }
}
