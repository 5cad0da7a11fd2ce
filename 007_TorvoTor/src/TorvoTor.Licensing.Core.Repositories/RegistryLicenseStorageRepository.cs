/*
 * Keeps the licence and the trial of the current user as two string values under HKCU, in a key
 * named after the product. The licence is stored as the JSON text LicenseRecord produces, and the
 * trial as its expiry in round-trip "o" format. A read of a missing key or value returns null, and
 * a write of null deletes the value.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging;

namespace TorvoTor.Licensing.Core.Repositories
{
    /// <summary>
    /// Keeps the licence and the trial of the current user in the registry, under
    /// HKEY_CURRENT_USER\Software\{product}.
    /// </summary>
    public class RegistryLicenseStorageRepository : ILicenseStorageRepository
    {
        private const string LicenseValue = "License";
        private const string TrialValue = "TrialExpiry";

        private readonly ILoggerService logger;

        public RegistryLicenseStorageRepository(ILoggerService logger, string productName)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // A blank product name is rejected, so KeyPath always names a subkey below Software.
            if (string.IsNullOrWhiteSpace(productName))
            {
                throw new ArgumentNullException(nameof(productName));
            }

            KeyPath = @"Software\" + productName;
        }

        /// <summary>Gets the path of the key under HKEY_CURRENT_USER.</summary>
        public string KeyPath { get; }

        /// <summary>
        /// A missing value reads as null, and FromJson turns that into no licence.
        /// </summary>
        public LicenseData ReadLicense() => LicenseRecord.FromJson(ReadValue(LicenseValue));

        public void WriteLicense(LicenseData license)
        {
            WriteValue(LicenseValue, license == null ? null : LicenseRecord.ToJson(license));
            // This is logged even when a null licence has just deleted the value.
            logger.LogInfo($"Licence stored in HKCU\\{KeyPath}");
        }

        public TrialData ReadTrial()
        {
            var value = ReadValue(TrialValue);
            // Blank or missing gives no trial; otherwise RoundtripKind keeps the DateTimeKind that
            // "o" wrote.
            return string.IsNullOrWhiteSpace(value)
                ? null
                : new TrialData(DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        }

        public void WriteTrial(TrialData trial)
        {
            WriteValue(TrialValue, trial?.Expiry.ToString("o", CultureInfo.InvariantCulture));
            logger.LogInfo($"Trial stored in HKCU\\{KeyPath}");
        }

        private string ReadValue(string name)
        {
            // Opened read-only; a missing key comes back as null, and the ?. operator then gives a
            // null value.
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                // A value that is not a string, such as a DWORD, reads as absent.
                return key?.GetValue(name) as string;
            }
        }

        private void WriteValue(string name, string value)
        {
            // Opens the key for writing and creates it if it is missing.
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                if (value == null)
                {
                    // Passing false means deleting a value that is not there is no error; the key
                    // itself stays.
                    key.DeleteValue(name, false);
                }
                else
                {
                    key.SetValue(name, value);
                }
            }
        }
    }
}
