/*
 * Copies a licence to and from a flat record, which Newtonsoft.Json writes and reads as JSON text.
 * The kind of licence properties is not written as such: ToJson fills the expiry and timed fields
 * for whichever property types match, and FromJson chooses the type from the fields present. A
 * present GracePeriod means timed properties, otherwise a present Expiry means expiry properties,
 * and with neither the licence has no properties.
 */
using System;
using Newtonsoft.Json;
using TorvoTor.Licensing.Core.Extensions;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Licensing.DataTypes;

namespace TorvoTor.Licensing.Core.Repositories
{
    /// <summary>
    /// The stored form of a licence and a trial, written as JSON by the storage repositories.
    /// </summary>
    internal class LicenseRecord
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Key { get; set; }
        public LicenseType LicenseType { get; set; }
        public LicenseVersion LicenseVersion { get; set; }
        public DateTime? Expiry { get; set; }
        public int? GracePeriod { get; set; }
        public StyleLocks StyleLock { get; set; }
        /// <summary>
        /// Written only for timed properties; for any other licence it stays at its default.
        /// </summary>
        public bool ActivationRequired { get; set; }

        /// <summary>
        /// Converts a licence to its stored JSON text.
        /// </summary>
        public static string ToJson(LicenseData license)
        {
            // These five fields are copied for every licence.
            var record = new LicenseRecord
            {
                Name = license.Name,
                Email = license.Email,
                Key = license.Key,
                LicenseType = license.LicenseType,
                LicenseVersion = license.LicenseVersion,
            };
            // The two type tests run separately, so a properties object that matches both fills
            // both parts.
            if (license.LicenseProperties is ExpiryProperties expiry)
            {
                record.Expiry = expiry.Expiry;
            }

            if (license.LicenseProperties is TimedLicenseProperties timed)
            {
                record.GracePeriod = timed.GracePeriod;
                record.StyleLock = timed.StyleLock;
                record.ActivationRequired = timed.ActivationRequired;
            }

            // By default Newtonsoft.Json writes the enum fields as numbers.
            return JsonConvert.SerializeObject(record);
        }

        /// <summary>
        /// Reads a licence back from its stored JSON text; null or blank text gives null.
        /// </summary>
        public static LicenseData FromJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }

            var record = JsonConvert.DeserializeObject<LicenseRecord>(json);
            // Cases: GracePeriod 30 with no Expiry gives timed properties expiring at
            // DateTime.MinValue; Expiry only gives expiry properties; neither gives null
            // properties.
            return new LicenseData
            {
                Name = record.Name,
                Email = record.Email,
                Key = record.Key,
                LicenseType = record.LicenseType,
                LicenseVersion = record.LicenseVersion,
                LicenseProperties = record.GracePeriod.HasValue
                    ? new TimedLicenseProperties(record.Expiry ?? DateTime.MinValue, record.GracePeriod.Value, record.StyleLock, record.ActivationRequired)
                    : record.Expiry.HasValue ? new ExpiryProperties(record.Expiry.Value) : null,
            };
        }
    }
}
