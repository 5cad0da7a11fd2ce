using System.Text.RegularExpressions;

namespace TorvoTor.Licensing.DataTypes
{
    /// <summary>
    /// A licence: the name, account email and key the user entered, and what verification found
    /// out about the key (type, version and properties).
    /// </summary>
    public class LicenseData
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>Gets or sets the licensee's name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the account email.</summary>
        public string Email { get; set; }

        /// <summary>Gets or sets the licence key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the kind of licence.</summary>
        public LicenseType LicenseType { get; set; }

        /// <summary>Gets or sets the product version the key was issued for.</summary>
        public LicenseVersion LicenseVersion { get; set; }

        /// <summary>Gets or sets the extra properties of the licence, or null when it has none.</summary>
        public LicenseProperties LicenseProperties { get; set; }

        /// <summary>
        /// A name is valid when it has any visible character.
        /// </summary>
        public bool IsNameValid() => !string.IsNullOrWhiteSpace(Name);

        /// <summary>
        /// An email is valid when it has the form local@domain.tld.
        /// </summary>
        public bool IsEmailValid() => !string.IsNullOrWhiteSpace(Email) && EmailPattern.IsMatch(Email.Trim());

        public override string ToString() => $"{Name} <{Email}> {LicenseType} {LicenseVersion}";
    }
}
