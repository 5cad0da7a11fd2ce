namespace TorvoTor.Licensing.DataTypes
{
    /// <summary>
    /// The kind of licence a key was issued as.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>No licence type is known.</summary>
        None = 0,

        /// <summary>A trial licence.</summary>
        Trial,

        /// <summary>A licence issued through a reseller.</summary>
        Selsarex,
    }
}
