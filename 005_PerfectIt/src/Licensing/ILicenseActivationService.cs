namespace PerfectIt.Licensing
{
    /// <summary>
    /// Activates licences with the licensing server.
    /// </summary>
    public interface ILicenseActivationService
    {
        /// <summary>
        /// Asks the server to activate the key for the account.
        /// </summary>
        /// <param name="memberEmail">the account email</param>
        /// <param name="activationKey">the key</param>
        /// <returns>true only when the server reports success</returns>
        bool ActivateLicense(string memberEmail, ActivationKey activationKey);
    }
}
