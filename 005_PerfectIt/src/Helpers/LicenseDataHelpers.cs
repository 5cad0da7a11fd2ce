/*
 * Turns license and trial data into the answers the UI needs: whether a license or trial is valid,
 * which reminder (nag) applies, and whether a style is locked. CheckLicenseRegistration verifies a
 * stored license and, for v6 licenses, passes the timed properties to GetNagType, which uses
 * GetExpiryWithGrace when a grace period is set. CheckTrialRegistration reads the stored trial,
 * installs one when none exists, and writes it into the license model. IsStyleLocked combines
 * GetStyleLocks with the style's global settings, and StyleLockedGuard runs one of two callbacks
 * on that answer. Every method logs entry, then logs elapsed Stopwatch ticks on exit or on an
 * exception that it rethrows.
 */
namespace PerfectIt.Helpers
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using TorvoTor.Licensing.Core;
    using TorvoTor.Licensing.Core.Extensions;
    using TorvoTor.Licensing.Core.Models;
    using TorvoTor.Licensing.DataTypes;
    using TorvoTor.Logging.NLog.Tracer.Adapters;
    using TorvoTor.PerfectIt.DataTypes.Styles;
    using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;

    /// <summary>
    /// license data helpers
    /// </summary>
    public static class LicenseDataHelpers
    {
        /// <summary>
        /// gets the logger
        /// </summary>
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(
            MethodInfo.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// gets the style locks
        /// </summary>
        /// <param name="license">the license data</param>
        /// <returns>the style locks</returns>
        public static StyleLocks GetStyleLocks(this LicenseData license)
        {
            logger.TraceEnter(new { license });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // A null license, a null LicenseProperties, or properties of any other type all
                // fail the "is not" pattern and give StyleLocks.None. Only TimedLicenseProperties
                // is bound to expiry, and its StyleLock is returned.
                var result = license?.LicenseProperties is not TimedLicenseProperties expiry ? StyleLocks.None : expiry.StyleLock;

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// gets the unlocks as a property
        /// </summary>
        /// <param name="locks">the locks</param>
        /// <returns>the unlocks list</returns>
        public static Lst<string> ToUnlocksList(this StyleLocks locks)
        {
            logger.TraceEnter(new { locks });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // Lst is immutable, so Add returns a new list that must be reassigned. Only the
                // LockedStyles flag is mapped: None gives an empty list, and LockedStyles gives a
                // list holding "Locks".
                var result = Lst<string>.Empty;
                if (locks.HasFlag(StyleLocks.LockedStyles))
                {
                    result = result.Add("Locks");
                }

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// checks if the license is valid
        /// </summary>
        /// <param name="licenseRegistration">the license registration</param>
        /// <param name="currentLicense">the license data</param>
        /// <returns>true/false</returns>
        public static (bool isValid, PerfectIt.DataTypes.NagType nagType, LicenseData newLicense) CheckLicenseRegistration(ILicenseRegistration licenseRegistration, LicenseData currentLicense)
        {
            logger.TraceEnter(new { licenseRegistration, currentLicense });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                (bool isValid, PerfectIt.DataTypes.NagType nagType, LicenseData newLicense) result;
                // The null check short-circuits, so VerifyLicense is never called with null. A
                // null or unverified license gives (false, None). In every branch the third item
                // is currentLicense itself.
                if (currentLicense != null && licenseRegistration.VerifyLicense(currentLicense))
                {
                    if (currentLicense.LicenseVersion == LicenseVersion.v6)
                    {
                        // The direct cast expects v6 properties to be TimedLicenseProperties. Any
                        // other type throws InvalidCastException, which is logged and rethrown.
                        var subscription = (TimedLicenseProperties)currentLicense.LicenseProperties;
                        var nagType = GetNagType(subscription);

                        result = (true, nagType, currentLicense);
                    }
                    else
                    {
                        // other license versions are valid without a nag
                        result = (true, PerfectIt.DataTypes.NagType.None, currentLicense);
                    }
                }
                else
                {
                    result = (false, PerfectIt.DataTypes.NagType.None, currentLicense);
                }

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// gets the expiry with the grace period
        /// </summary>
        /// <param name="props">the properties</param>
        /// <returns>the datetime</returns>
        public static DateTime GetExpiryWithGrace(this TimedLicenseProperties props)
        {
            logger.TraceEnter(new { props });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                var expiry = props.Expiry;
                // The grace period is added to the expiry as days. An expiry on day D with a grace
                // period of 10 gives day D+10.
                var result = expiry.AddDays(props.GracePeriod);
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// gets the nag type for the subscription
        /// </summary>
        /// <param name="props">the properties</param>
        /// <returns>the nag type</returns>
        public static PerfectIt.DataTypes.NagType GetNagType(TimedLicenseProperties props)
        {
            logger.TraceEnter(new { props });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // With a grace period, the deadline is expiry plus grace and the warning window is
                // 14 days. Without one, the raw expiry is used with a 30-day window. The arms
                // match top to bottom, so 0 or fewer days means expired, 1 to 14 (or 1 to 30)
                // means expiring, and 15 (or 31) or more means no nag.
                if (props.GracePeriod > 0)
                {
                    var days = GetExpiryWithGrace(props).DaysUntil();
                    var result = days switch
                    {
                        <= 0 => PerfectIt.DataTypes.NagType.GracePeriodExpired,
                        <= 14 => PerfectIt.DataTypes.NagType.GracePeriodExpiring,
                        _ => PerfectIt.DataTypes.NagType.None
                    };

                    logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                    return result;
                }
                else
                {
                    var days = props.Expiry.DaysUntil();

                    var result = days switch
                    {
                        <= 0 => PerfectIt.DataTypes.NagType.SubscriptionExpired,
                        <= 30 => PerfectIt.DataTypes.NagType.SubscriptionExpiring,
                        _ => PerfectIt.DataTypes.NagType.None
                    };

                    logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                    return result;
                }
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// checks the trial registration
        /// </summary>
        /// <param name="licenseRegistration">the license registration</param>
        /// <param name="licenseModel">the license model</param>
        /// <param name="firstRun">is this our first run?</param>
        /// <returns>whether Perfect It is valid or trial, the nag type, whether its the first run else false.</returns>
        public static (bool isValid, bool canCommit, PerfectIt.DataTypes.NagType nagType, bool firstRun) CheckTrialRegistration(ILicenseRegistration licenseRegistration, ILicenseModel licenseModel, bool firstRun)
        {
            logger.TraceEnter(new { licenseRegistration, licenseModel, firstRun });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                var nagType = PerfectIt.DataTypes.NagType.None;
                // The bool result of the read becomes canCommit, and the trial goes into the model
                // before the checks below, because they read licenseModel.Trial.
                var canCommit = licenseRegistration.ReadStoredTrial(out TrialData trial);
                licenseModel.Trial = trial;

                // A trial is installed only when the read failed and the stored expiry is still
                // DateTime.MinValue. The read is then repeated to refresh canCommit and the trial,
                // and firstRun is forced to true; otherwise firstRun passes through from the
                // caller.
                if (!canCommit && licenseModel.Trial.Expiry == DateTime.MinValue)
                {
                    // no stored trial yet, so install one
                    licenseRegistration.InstallTrial(0);
                    canCommit = licenseRegistration.ReadStoredTrial(out trial);
                    licenseModel.Trial = trial;
                    firstRun = true;
                }

                // Expiry is compared with local DateTime.Now, and the exact expiry moment already
                // counts as expired. isValid is the inverse of trialExpired, and nagType is
                // ExpiredTrial or ActiveTrial to match.
                var trialExpired = DateTime.Now >= licenseModel.Trial.Expiry;
                nagType = trialExpired ? PerfectIt.DataTypes.NagType.ExpiredTrial : PerfectIt.DataTypes.NagType.ActiveTrial;

                var result = (!trialExpired, canCommit, nagType, firstRun);
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// when a style is locked, invoke success or fail
        /// </summary>
        /// <param name="license">the license</param>
        /// <param name="style">the style</param>
        /// <param name="onNotLockedAction">callback when the style is not locked</param>
        /// <param name="onAccessToProFeatureDeniedAction">callback when the style is locked</param>
        public static void StyleLockedGuard(
            PerfectIt.Licensing.LicenseDataModel license,
            StyleDefinition style,
            Action onNotLockedAction,
            Action onAccessToProFeatureDeniedAction)
        {
            logger.TraceEnter(new { license, style, onNotLockedAction, onAccessToProFeatureDeniedAction });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // Exactly one callback runs. Because both run inside the try, an exception from
                // either callback is also logged and rethrown.
                if (IsStyleLocked(license, style))
                {
                    onAccessToProFeatureDeniedAction();
                }
                else
                {
                    onNotLockedAction();
                }
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }

            // The exit trace with a null payload is written only when no exception occurred, since
            // the method returns nothing.
            logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, null);
        }

        /// <summary>
        /// checks if a style is locked
        /// </summary>
        /// <param name="license">the license data</param>
        /// <param name="style">the style</param>
        /// <returns>true/false</returns>
        public static bool IsStyleLocked(
            PerfectIt.Licensing.LicenseDataModel license,
            StyleDefinition style)
        {
            logger.TraceEnter(new { license, style });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();

            try
            {
                var settings = style.GlobalSettings;
                // A null license or a null CurrentLicense makes flags null, and the ?? turns that
                // into the zero value of StyleLocks. The result negates IsUnlocked, so true means
                // locked.
                var flags = license?.CurrentLicense?.GetStyleLocks();
                var result = !settings.IsUnlocked(flags ?? 0);

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }
    }
}
