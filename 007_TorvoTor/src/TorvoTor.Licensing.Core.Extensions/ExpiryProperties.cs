using System;
using TorvoTor.Licensing.DataTypes;

namespace TorvoTor.Licensing.Core.Extensions
{
    /// <summary>
    /// Properties of a licence that ends at a given moment.
    /// </summary>
    public class ExpiryProperties : LicenseProperties
    {
        public ExpiryProperties(DateTime expiry)
        {
            Expiry = expiry;
        }

        /// <summary>Gets the moment the licence ends.</summary>
        public DateTime Expiry { get; }
    }
}
