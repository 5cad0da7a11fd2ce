/*
 * Keeps the licence and the trial in a single JSON file in the given folder. Every write reads the
 * whole file, sets or removes one property, and writes the whole file back, so the other property
 * is kept. A missing file reads as an empty object, so both reads then return null.
 */
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging;

namespace TorvoTor.Licensing.Core.Repositories
{
    /// <summary>
    /// Keeps a licence and a trial in a file "license.json" in a folder (the installation folder),
    /// so a licence can be placed there for every user of the machine.
    /// </summary>
    public class FileLicenseStorageRepository : ILicenseStorageRepository
    {
        private const string FileName = "license.json";

        private readonly ILoggerService logger;

        public FileLicenseStorageRepository(ILoggerService logger, string folder)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // A null folder is rejected here; the path is combined once and never changes.
            FilePath = Path.Combine(folder ?? throw new ArgumentNullException(nameof(folder)), FileName);
        }

        /// <summary>Gets the path of the licence file.</summary>
        public string FilePath { get; }

        /// <summary>
        /// A missing file or a missing "license" property gives null, which FromJson turns into no
        /// licence.
        /// </summary>
        public LicenseData ReadLicense() => LicenseRecord.FromJson(Read()["license"]?.ToString());

        public void WriteLicense(LicenseData license) =>
            Write("license", license == null ? null : LicenseRecord.ToJson(license));

        public TrialData ReadTrial()
        {
            // The expiry is stored as a round-trip "o" string, and RoundtripKind reads its
            // DateTimeKind back unchanged.
            var value = Read()["trialExpiry"]?.ToString();
            return string.IsNullOrWhiteSpace(value)
                ? null
                : new TrialData(DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        }

        public void WriteTrial(TrialData trial) =>
            Write("trialExpiry", trial?.Expiry.ToString("o", CultureInfo.InvariantCulture));

        /// <summary>
        /// Text that is not valid JSON makes JObject.Parse throw.
        /// </summary>
        private JObject Read() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        private void Write(string name, string value)
        {
            var content = Read();
            // A null value removes the property, so writing null clears the licence or the trial.
            if (value == null)
            {
                content.Remove(name);
            }
            else
            {
                // The licence is stored as JSON text inside a string property, not as a nested
                // object.
                content[name] = value;
            }

            File.WriteAllText(FilePath, content.ToString());
            logger.LogInfo($"Licence file {FilePath} updated");
        }
    }
}
