/*
 * Works out the licence state at start-up and writes each result into the LicenseDataModel it is
 * given. It reads the stored licence and checks registration, and it checks the trial only when
 * the licence is unregistered. The registration object's HitError flag is read after each check;
 * if either check sets it, the whole result becomes a Failure carrying a support message. On
 * success the caller gets the same model back, together with the nag type and a firstRun flag that
 * the trial check may have changed.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Styles;
using System;
using System.Diagnostics;
using TorvoTor.DataTypes;
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.DataTypes;
using LanguageExt;
using PerfectIt.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using Failure = TorvoTor.DataTypes.Failure;

namespace PerfectIt.Services
{
    public static class LoadingService
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(LoadingService)); //secureHint 

        public static Either<Failure, (LicenseDataModel, NagType, bool)> Initialize(IStyleService styleService, ILicenseRegistration licenseRegistration, LicenseDataModel licenseModel, bool firstRun)
        {
            Logger.TraceEnter($@"Function_['{nameof(Initialize)}'_Begin]", null, new[] { nameof(styleService), nameof(licenseRegistration), nameof(licenseModel), nameof(firstRun) }, styleService, licenseRegistration, licenseModel, firstRun); //secureHint
            var ____eetlocal_diagnosticsStopwatchTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // The three flags are cleared before any check, so a model reused from an earlier
                // call keeps no stale true values if a later check fails partway.
                var nagType = NagType.None;
                licenseModel.IsRegistered = false;
                licenseModel.TrialValid = false;
                licenseModel.TrialInstalled = false;

                // The stored licence goes onto the model first because the registration check
                // takes it as input and may return a different licence, which then replaces it.
                licenseModel.CurrentLicense = licenseRegistration.ReadStoredLicense();

                var (isRegistered, registrationNagType, license) =
                    LicenseDataHelpers.CheckLicenseRegistration(licenseRegistration, licenseModel.CurrentLicense);
                licenseModel.IsRegistered = isRegistered;
                nagType = registrationNagType;
                licenseModel.CurrentLicense = license;

                Either<Failure, (LicenseDataModel, NagType, bool)> ____eetlocal_returnValue; //secureHint
                // HitError is read only after the registration check; when it is set, the trial
                // check is skipped, and the changes already made to the model stay on the caller's
                // object even though a Failure is returned.
                if (licenseRegistration.HitError)
                    ____eetlocal_returnValue = Failure.New("Failed to check your input code with the activation server.\nCheck your licence agreement for details of how to contact support.");
                else
                {
                    // For a registered licence the trial check is skipped, nagType keeps the value
                    // from the registration check and firstRun is passed back as received;
                    // otherwise the trial tuple overwrites TrialValid, TrialInstalled, nagType and
                    // the local firstRun.
                    if (!licenseModel.IsRegistered)
                    {
                        (licenseModel.TrialValid, licenseModel.TrialInstalled, nagType, firstRun) =
                            LicenseDataHelpers.CheckTrialRegistration(licenseRegistration, licenseModel, firstRun);

                        // The trial check can set HitError as well, so it is tested again before
                        // the tuple is returned.
                        if (licenseRegistration.HitError)
                            ____eetlocal_returnValue = Failure.New("Failed to check your input code with the activation server.\nCheck your licence agreement for details of how to contact support.");
                        else
	                        ____eetlocal_returnValue = (licenseModel, nagType, firstRun);
                    }
                    else
	                    ____eetlocal_returnValue = (licenseModel, nagType, firstRun);
                }
                Logger.TraceLeave($@"Function_['{nameof(Initialize)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, ____eetlocal_returnValue); //secureHint
	            return ____eetlocal_returnValue;
            }
            catch (System.Exception ____eetlocal_exception)
            {
                Logger.TraceLeave($@"Function_['{nameof(Initialize)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(____eetlocal_exception) }, ____eetlocal_exception); //secureHint
                throw;
            }
        }
    }
}
