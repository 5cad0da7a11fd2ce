using System;
using System.Drawing;
using LanguageExt;

namespace TorvoTor.PerfectIt.UI.Winforms.ViewModels
{
    /// <summary>
    /// What the About box shows: the product, its image, the version, the licensee, the licence
    /// type and expiry, what the licence unlocks, and an optional message.
    /// </summary>
    public sealed class AboutFormViewModel
    {
        private AboutFormViewModel(string applicationName, Image image, string title, string version, string licensee,
            string licenseType, DateTime expiry, Lst<string> unlocks, string message)
        {
            ApplicationName = applicationName ?? string.Empty;
            Image = image;
            Title = title ?? string.Empty;
            Version = version ?? string.Empty;
            Licensee = licensee ?? string.Empty;
            LicenseType = licenseType ?? string.Empty;
            Expiry = expiry;
            Unlocks = unlocks;
            Message = message ?? string.Empty;
        }

        public string ApplicationName { get; }
        public Image Image { get; }
        public string Title { get; }
        public string Version { get; }
        public string Licensee { get; }
        public string LicenseType { get; }

        /// <summary>The licence's expiry; DateTime.MinValue for a licence that does not expire.</summary>
        public DateTime Expiry { get; }

        public Lst<string> Unlocks { get; }
        public string Message { get; }

        public static AboutFormViewModel New(string applicationName, Image image, string title, string version, string licensee,
            string licenseType, DateTime expiry, Lst<string> unlocks, string message = null) =>
            new AboutFormViewModel(applicationName, image, title, version, licensee, licenseType, expiry, unlocks, message);
    }
}
