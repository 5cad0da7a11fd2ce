using TorvoTor.Licensing.DataTypes;

namespace TorvoTor.Licensing.Core.Models
{
    /// <summary>
    /// The licence state the add-in works with: the current licence and the stored trial.
    /// </summary>
    public interface ILicenseModel
    {
        /// <summary>Gets or sets the current licence, or null.</summary>
        LicenseData CurrentLicense { get; set; }

        /// <summary>Gets or sets the stored trial.</summary>
        TrialData Trial { get; set; }
    }
}
