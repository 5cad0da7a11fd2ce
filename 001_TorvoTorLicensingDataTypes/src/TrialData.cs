using System;

namespace TorvoTor.Licensing.DataTypes
{
    /// <summary>
    /// The stored trial. An expiry of <see cref="DateTime.MinValue"/> means no trial is stored.
    /// </summary>
    public class TrialData
    {
        /// <summary>
        /// The value read when no trial is stored.
        /// </summary>
        public static readonly TrialData None = new TrialData(DateTime.MinValue);

        public TrialData(DateTime expiry)
        {
            Expiry = expiry;
        }

        /// <summary>
        /// Gets the moment the trial ends.
        /// </summary>
        public DateTime Expiry { get; }

        public override string ToString() => Expiry.ToString("o");
    }
}
