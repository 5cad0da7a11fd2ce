namespace TorvoTor.Licensing.DataTypes
{
    /// <summary>
    /// The product version a licence key was issued for. The default value means no version is
    /// known.
    /// </summary>
    public enum LicenseVersion
    {
        /// <summary>No version is known.</summary>
        None = 0,

        /// <summary>Version 1 licences.</summary>
        V1 = 1,

        /// <summary>Version 2 licences.</summary>
        V2 = 2,

        /// <summary>Version 3 licences.</summary>
        V3 = 3,

        /// <summary>Version 4 licences.</summary>
        V4 = 4,

        /// <summary>Version 6 (timed subscription) licences.</summary>
        V6 = 6,

        /// <summary>The same value as <see cref="V6"/>, under the spelling some callers use.</summary>
        v6 = V6,
    }
}
