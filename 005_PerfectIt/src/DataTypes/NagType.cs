namespace PerfectIt.DataTypes
{
    /// <summary>
    /// Which licence reminder to show.
    /// </summary>
    public enum NagType
    {
        /// <summary>No reminder.</summary>
        None = 0,

        /// <summary>A trial that is still running.</summary>
        ActiveTrial,

        /// <summary>A trial that has ended.</summary>
        ExpiredTrial,

        /// <summary>A subscription that ends soon.</summary>
        SubscriptionExpiring,

        /// <summary>A subscription that has ended.</summary>
        SubscriptionExpired,

        /// <summary>A subscription in its grace period, which ends soon.</summary>
        GracePeriodExpiring,

        /// <summary>A subscription whose grace period has ended.</summary>
        GracePeriodExpired,
    }
}
