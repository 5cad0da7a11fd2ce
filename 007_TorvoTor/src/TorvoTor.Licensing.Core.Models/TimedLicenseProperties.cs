using System;
using TorvoTor.Licensing.Core.Extensions;
using TorvoTor.Licensing.DataTypes;

namespace TorvoTor.Licensing.Core.Models
{
    /// <summary>
    /// Properties of a subscription (version 6) licence: when it ends, how many days of grace
    /// follow, which styles it unlocks and whether it must be activated online.
    /// </summary>
    public class TimedLicenseProperties : ExpiryProperties
    {
        public TimedLicenseProperties(DateTime expiry, int gracePeriod, StyleLocks styleLock, bool activationRequired)
            : base(expiry)
        {
            GracePeriod = gracePeriod;
            StyleLock = styleLock;
            ActivationRequired = activationRequired;
        }

        /// <summary>Gets the days the licence keeps working after it expires.</summary>
        public int GracePeriod { get; }

        /// <summary>Gets the styles the licence unlocks.</summary>
        public StyleLocks StyleLock { get; }

        /// <summary>Gets whether the licence must be activated with the licensing server.</summary>
        public bool ActivationRequired { get; }
    }
}
