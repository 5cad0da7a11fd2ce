using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using TorvoTor.Licensing.Core.Extensions;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging;

namespace TorvoTor.Licensing.Core.Repositories
{
    /// <summary>
    /// The licence registration of the current user. Licences and trials are installed in the
    /// user's repository; a licence placed in the installation's repository is read when the user
    /// has none. The trial is only the one installed for the user. A licence counts as valid only
    /// when the licensing server accepts it; the server's answer tells the licence type, version
    /// and subscription properties.
    /// </summary>
    public class Registration : ILicenseRegistration
    {
        /// <summary>
        /// Days a newly installed trial lasts before extra days are added.
        /// </summary>
        public const int TrialPeriodDays = 14;

        private readonly ILoggerService logger;
        private readonly ILicenseStorageRepository userRepository;
        private readonly ILicenseStorageRepository installRepository;
        private readonly string licensingApiUrl;

        /// <param name="logger">the logger</param>
        /// <param name="userRepository">the current user's store</param>
        /// <param name="installRepository">the installation's store</param>
        /// <param name="licensingApiUrl">the licensing server; the add-in's LicensingApiUrl setting when null</param>
        public Registration(ILoggerService logger, ILicenseStorageRepository userRepository, ILicenseStorageRepository installRepository, string licensingApiUrl = null)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.userRepository = userRepository ?? throw new ArgumentNullException(nameof(userRepository));
            this.installRepository = installRepository ?? throw new ArgumentNullException(nameof(installRepository));
            this.licensingApiUrl = licensingApiUrl ?? global::PerfectIt.Properties.Settings.Default.LicensingApiUrl;
        }

        public bool HitError { get; private set; }

        /// <summary>
        /// A licence without a valid name, email or key is refused without asking the server.
        /// When the server cannot be reached, <see cref="HitError"/> is set and the licence is
        /// refused. What the licence grants (expiry, grace period, style locks) comes only from
        /// the server's answer: a refused licence keeps no stored properties.
        /// </summary>
        public bool VerifyLicense(LicenseData license)
        {
            HitError = false;
            if (license != null)
            {
                license.LicenseProperties = null;
            }

            if (license == null || !license.IsNameValid() || !license.IsEmailValid() || string.IsNullOrWhiteSpace(license.Key))
            {
                return false;
            }

            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers.Add("Content-Type", "application/json");
                    var body = JsonConvert.SerializeObject(new { name = license.Name, email = license.Email, key = license.Key });
                    var answer = JsonConvert.DeserializeObject<VerifyResponse>(client.UploadString(licensingApiUrl.TrimEnd('/') + "/licenses/verify", body));
                    if (answer?.Status != "VALID")
                    {
                        return false;
                    }

                    license.LicenseType = answer.LicenseType;
                    license.LicenseVersion = answer.LicenseVersion;
                    license.LicenseProperties = answer.Expiry.HasValue
                        ? new TimedLicenseProperties(answer.Expiry.Value, answer.GracePeriod, answer.StyleLock, answer.ActivationRequired)
                        : null;
                    return true;
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                // the server answered and refused the licence
                logger.LogInfo($"Licence refused by the licensing server: {e.Message}");
                return false;
            }
            catch (Exception e)
            {
                HitError = true;
                logger.LogError(e);
                return false;
            }
        }

        public LicenseData ReadInstalledLicense() => userRepository.ReadLicense();

        public LicenseData ReadStoredLicense() => userRepository.ReadLicense() ?? installRepository.ReadLicense();

        public void InstallLicense(LicenseData license) => userRepository.WriteLicense(license);

        public bool ReadStoredTrial(out TrialData trial)
        {
            var stored = userRepository.ReadTrial();
            trial = stored ?? TrialData.None;
            return stored != null;
        }

        public void InstallTrial(int extraDays) =>
            userRepository.WriteTrial(new TrialData(DateTime.Now.AddDays(TrialPeriodDays + extraDays)));

        /// <summary>
        /// The licensing server's answer to a verification.
        /// </summary>
        private class VerifyResponse
        {
            public string Status { get; set; }
            public LicenseType LicenseType { get; set; }
            public LicenseVersion LicenseVersion { get; set; }
            public DateTime? Expiry { get; set; }
            public int GracePeriod { get; set; }
            public StyleLocks StyleLock { get; set; }
            public bool ActivationRequired { get; set; }
        }
    }
}
