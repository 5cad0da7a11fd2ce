/*
 * Builds the nag dialog's text and button settings, and the store link it offers, from a nag type
 * and the license state. GenerateNagScreenModel picks one of six private builders. The expiring
 * and active-trial builders compute their first line through the public days-left message methods.
 * Those methods truncate the remaining time to whole days and choose between a plural, a singular
 * and a fallback wording. All six builders share the "Quit Word" and "OK" button texts, and
 * GetBuyNowUrl tags the store link with a source value derived from the same nag type.
 */
using TorvoTor.Licensing.Core.Extensions;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using LanguageExt;
using PerfectIt.DataTypes;
using System;

namespace PerfectIt.Helpers
{
    /// <summary>
    /// Holds no state besides the logger, so each result depends only on the arguments and on what
    /// DaysUntil returns.
    /// </summary>
    public static class NagScreenHelpers
    {
        private static LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(NagScreenHelpers));

        /// <summary>
        /// Only the active-trial, subscription-expiring and grace-expiring cases read licenseModel.
        /// The other cases, including the default, never touch it.
        /// </summary>
        public static NagScreenModel GenerateNagScreenModel(NagType nagType, ILicenseModel licenseModel)
        {
            switch (nagType)
            {
                case NagType.ActiveTrial:
                    return GenerateActiveTrialNagScreenModel(licenseModel);

                case NagType.ExpiredTrial:
                    return GenerateExpiredTrialNagScreenModel();

                case NagType.SubscriptionExpiring:
                    // Precondition: the current license's properties must be
                    // TimedLicenseProperties, or the explicit cast throws InvalidCastException. If
                    // there is no current license, the null-conditional passes null to the
                    // builder.
                    return GenerateSubscriptionExpiringNagScreenModel((TimedLicenseProperties)licenseModel.CurrentLicense?.LicenseProperties);

                case NagType.SubscriptionExpired:
                    return GenerateSubscriptionExpiredNagScreenModel();

                case NagType.GracePeriodExpiring:
                    // Same cast and precondition as the subscription case. Here the builder
                    // derives the grace-extended expiry from these properties.
                    return GenerateGracePeriodExpiringNagScreenModel((TimedLicenseProperties)licenseModel.CurrentLicense?.LicenseProperties);

                case NagType.GracePeriodExpired:
                    return GenerateGracePeriodExpiredNagScreenModel();

                // Any nag type not matched above falls back to the subscription-expired dialog
                // instead of throwing.
                default:
                    return GenerateSubscriptionExpiredNagScreenModel();
            }
        }

        public static string GetGracePeriodDaysLeftMessage(DateTime expiryWithGrace)
        {
            // Truncation drops the fraction, so 2.9 days left reads "2 days", and anything from 1
            // up to just under 2 gives the singular line. Below 1, including a partial last day or
            // a date already past, the fallback wording is used.
            var daysLeft = Math.Truncate(expiryWithGrace.DaysUntil());

            // The interpolated count is the truncated value, so a remaining 3.6 prints as "3".
            return daysLeft switch
            {
                > 1 => $"Your Perfect It license has expired. Perfect It will stop working completely in {daysLeft} days.",
                1 => "Your Perfect It license expired 1 day ago. Perfect It will stop working completely in 1 day.",
                _ => "Your Perfect It license is scheduled to stop working completely on the day following its expiry.",
            };
        }

        /// <summary>
        /// Uses the same truncation and three-way choice as the grace message. For example, 5.4
        /// days becomes 5 and the plural text, 1.8 gives the "1 day" text, and 0.3 reads as
        /// expiring today.
        /// </summary>
        public static string GetSubscriptionDaysLeftMessage(DateTime expiry)
        {
            var daysLeft = Math.Truncate(expiry.DaysUntil());

            return daysLeft switch
            {
                > 1 => $"Perfect It will expire in {daysLeft} days. Renew your subscription so you can continue using Perfect It after this time.",
                1 => "Perfect It will expire in 1 day. Renew your subscription so you can continue using Perfect It after this time.",
                _ => "Perfect It will expire today. Renew your subscription so you can continue using Perfect It after today.",
            };
        }

        /// <summary>
        /// Trial counterpart with the same thresholds. Its fallback text says the trial expires
        /// today, which is also what an already-past expiry shows.
        /// </summary>
        public static string GetTrialDaysLeftMessage(DateTime expiry)
        {
            var daysLeft = Math.Truncate(expiry.DaysUntil());

            return daysLeft switch
            {
                > 1 => $"Perfect It trial expires in {daysLeft} days. Buy a license to continue using after this time.",
                1 => "Perfect It trial expires in 1 day. Buy a license to continue using after this time.",
                _ => "Perfect It trial expires today. Buy a license to continue using after today.",
            };
        }

        /// <summary>
        /// Final grace state. MessageLine2 is Option None here, the only builder with no second
        /// line, while the buy-now button stays shown.
        /// </summary>
        private static NagScreenModel GenerateGracePeriodExpiredNagScreenModel() => new(MessageLine1: "Your Perfect It license has expired and it will no longer work.",
                                                                                            MessageLine2: Option<string>.None,
                                                                                            HyperlinkText: "Buy now.",
                                                                                            RenewText: "Renew subscription",
                                                                                            ShowBuyNowButton: true,
                                                                                            NegativeButtonText: "Quit Word",
                                                                                            PositiveButtonText: "OK");

        /// <summary>
        /// The first line counts down to the date LicenseDataHelpers.GetExpiryWithGrace returns
        /// rather than to the plain expiry. The second line is fixed text.
        /// </summary>
        private static NagScreenModel GenerateGracePeriodExpiringNagScreenModel(TimedLicenseProperties licenseProperties) => new(MessageLine1: GetGracePeriodDaysLeftMessage(LicenseDataHelpers.GetExpiryWithGrace(licenseProperties)),
                                                                                                                            MessageLine2: "Your Perfect It license has expired and it will no longer work.",
                                                                                                                            HyperlinkText: "Buy now.",
                                                                                                                            RenewText: "Renew subscription",
                                                                                                                            ShowBuyNowButton: true,
                                                                                                                            NegativeButtonText: "Quit Word",
                                                                                                                            PositiveButtonText: "OK");

        /// <summary>
        /// Serves both SubscriptionExpired and the fallback for unmatched nag types, so a change
        /// here alters both dialogs.
        /// </summary>
        private static NagScreenModel GenerateSubscriptionExpiredNagScreenModel() => new(MessageLine1: "Your Perfect It license has expired and it will no longer work.",
                                                                                            MessageLine2: "Renew your subscription via your account portal to regain access.",
                                                                                            HyperlinkText: "Renew subscription",
                                                                                            RenewText: "Renew subscription",
                                                                                            ShowBuyNowButton: true,
                                                                                            NegativeButtonText: "Quit Word",
                                                                                            PositiveButtonText: "OK");

        /// <summary>
        /// Reads Expiry through an explicit cast to ExpiryProperties, so the properties passed in
        /// must also be ExpiryProperties or the cast throws.
        /// </summary>
        private static NagScreenModel GenerateSubscriptionExpiringNagScreenModel(TimedLicenseProperties licenseProperties) => new(MessageLine1: GetSubscriptionDaysLeftMessage(((ExpiryProperties)licenseProperties).Expiry),
                                                                                                                                MessageLine2: "Renew your subscription via your account portal.",
                                                                                                                                HyperlinkText: "Renew subscription",
                                                                                                                                RenewText: "Renew subscription",
                                                                                                                                ShowBuyNowButton: true,
                                                                                                                                NegativeButtonText: "Quit Word",
                                                                                                                                PositiveButtonText: "OK");

        /// <summary>
        /// The only builder that sets ShowBuyNowButton to false, although its hyperlink text still
        /// reads "Buy now.".
        /// </summary>
        private static NagScreenModel GenerateExpiredTrialNagScreenModel() => new(MessageLine1: "Your trial of Perfect It has expired and it will no longer work.",
                                                                                    MessageLine2: "Buy a license to continue using Perfect It.",
                                                                                    HyperlinkText: "Buy now.",
                                                                                    RenewText: "Buy a license",
                                                                                    ShowBuyNowButton: false,
                                                                                    NegativeButtonText: "Quit Word",
                                                                                    PositiveButtonText: "OK");

        /// <summary>
        /// Counts down to licenseModel.Trial.Expiry, so this case relies on the trial data and not
        /// on CurrentLicense.
        /// </summary>
        private static NagScreenModel GenerateActiveTrialNagScreenModel(ILicenseModel licenseModel) => new(MessageLine1: GetTrialDaysLeftMessage(licenseModel.Trial.Expiry),
                                                                                                                MessageLine2: "Buy a license to continue using Perfect It after the trial.",
                                                                                                                HyperlinkText: "Buy now.",
                                                                                                                RenewText: "Buy a license",
                                                                                                                ShowBuyNowButton: true,
                                                                                                                NegativeButtonText: "Quit Word",
                                                                                                                PositiveButtonText: "OK");

        /// <summary>
        /// Concatenates the source tag into the query string between fixed text, with no escaping
        /// applied.
        /// </summary>
        public static string GetBuyNowUrl(NagType nagType)
        {
            return "https://store.example/buy?source=" + GetBuyNowSourceParameter(nagType) + "&medium=word-addin";
        }

        /// <summary>
        /// Only the four subscription and grace types get their own tags. Every other value,
        /// ActiveTrial and ExpiredTrial included, yields "nag-trial-expired".
        /// </summary>
        private static string GetBuyNowSourceParameter(NagType nagType) => nagType switch
        {
            NagType.SubscriptionExpiring => "nag-sub-expire",
            NagType.SubscriptionExpired => "nag-sub-expired",
            NagType.GracePeriodExpiring => "nag-grace-expire",
            NagType.GracePeriodExpired => "nag-grace-expired",
            _ => "nag-trial-expired"
        };
    }
}
