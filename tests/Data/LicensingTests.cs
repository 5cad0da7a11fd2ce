/*
 * Tests licence and trial handling at two levels. The first class gives each test a registry
 * repository under a unique product name and a file repository over a fresh temp folder. It joins
 * them in a Registration whose server URL cannot be reached, so any online verification fails, and
 * removes both stores in Dispose. The second class runs the add-in's real start-up through Load
 * against its own registry key. A field initialiser snapshots that key's values, the constructor
 * deletes the key so the run looks like a first run, and Dispose replays the snapshot. A server
 * process that refuses requests runs for each test's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using PerfectIt.Configuration;
using PerfectIt.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using PerfectIt.Services;
using TorvoTor.Licensing.Core.Extensions;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Licensing.Core.Repositories;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog;
using Xunit;

namespace Tests.Data
{
    /// <summary>
    /// Licence and trial rules, through the registry (Mono's per-user registry) and a licence file,
    /// each test on its own fresh key and folder.
    /// </summary>
    public sealed class LicensingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own registry key and
        /// never sees a trial or licence written by another.
        /// </summary>
        private readonly string product = "PerfectItTest-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Created in the constructor and deleted recursively in Dispose, together with any licence
        /// file written into it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Per-user storage; Dispose removes the registry key given by its KeyPath.
        /// </summary>
        private readonly RegistryLicenseStorageRepository user;
        /// <summary>
        /// Install-folder storage; the read-back test shows that a licence written here is found by
        /// ReadStoredLicense but not by ReadInstalledLicense.
        /// </summary>
        private readonly FileLicenseStorageRepository install;
        private readonly Registration registration;

        public LicensingTests()
        {
            // Created before the file repository is built, so that writes into the folder have
            // somewhere to go.
            Directory.CreateDirectory(folder);
            var logger = new MemoryLoggerService();
            user = new RegistryLicenseStorageRepository(logger, product);
            install = new FileLicenseStorageRepository(logger, folder);
            // nothing listens on port 9: the licensing server cannot be reached
            registration = new Registration(logger, user, install, "http://127.0.0.1:9");
        }

        public void Dispose()
        {
            // With false, a test that never wrote anything (so no key exists) does not throw here.
            Registry.CurrentUser.DeleteSubKeyTree(user.KeyPath, false);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Expiry is counted from now, so negative days give an expiry already past. The arguments
        /// are expiry, grace period, style locks and the activation-required flag, set to false
        /// here, in the order the read-back test maps them.
        /// </summary>
        private static TimedLicenseProperties Timed(double days, int grace, StyleLocks locks = StyleLocks.None) =>
            new TimedLicenseProperties(DateTime.Now.AddDays(days), grace, locks, false);

        [Fact]
        public void NagTypeFollowsDaysLeftAndGracePeriod()
        {
            // Each pair pins one boundary. Forty days ahead gives None while twenty gives
            // SubscriptionExpiring. Once the expiry has passed, no grace gives
            // SubscriptionExpired. Two days past with 20 grace days gives None, with 10 gives
            // GracePeriodExpiring, and ten days past with 7 gives GracePeriodExpired.
            Assert.Equal(NagType.None, LicenseDataHelpers.GetNagType(Timed(40, 0)));
            Assert.Equal(NagType.SubscriptionExpiring, LicenseDataHelpers.GetNagType(Timed(20, 0)));
            Assert.Equal(NagType.SubscriptionExpired, LicenseDataHelpers.GetNagType(Timed(-1, 0)));
            Assert.Equal(NagType.None, LicenseDataHelpers.GetNagType(Timed(-2, 20)));
            Assert.Equal(NagType.GracePeriodExpiring, LicenseDataHelpers.GetNagType(Timed(-2, 10)));
            Assert.Equal(NagType.GracePeriodExpired, LicenseDataHelpers.GetNagType(Timed(-10, 7)));
        }

        [Fact]
        public void FirstRunInstallsTrialAndExpiredTrialIsRefused()
        {
            var model = new LicenseDataModel();
            // With nothing stored, the first check installs a new trial. All three flags are true,
            // the nag is ActiveTrial, and the trial is put on model.Trial.
            var (valid, installed, nag, firstRun) = LicenseDataHelpers.CheckTrialRegistration(registration, model, false);
            Assert.True(valid && installed && firstRun);
            Assert.Equal(NagType.ActiveTrial, nag);
            // The lower bound of TrialPeriodDays - 1 allows for the time that has passed since the
            // trial was written.
            Assert.InRange(model.Trial.Expiry.DaysUntil(), Registration.TrialPeriodDays - 1, Registration.TrialPeriodDays);

            // Overwriting the stored trial with one that expired a minute ago makes the next check
            // read it back and refuse it. It does not install a fresh trial, so firstRun stays
            // false and the nag becomes ExpiredTrial.
            user.WriteTrial(new TrialData(DateTime.Now.AddMinutes(-1)));
            (valid, installed, nag, firstRun) = LicenseDataHelpers.CheckTrialRegistration(registration, model, false);
            Assert.False(valid || firstRun);
            Assert.Equal(NagType.ExpiredTrial, nag);
        }

        [Fact]
        public void LicenceIsRefusedWhenMissingIncompleteOrUnverified()
        {
            // A null licence is refused at once, with no nag and no licence returned.
            Assert.Equal((false, NagType.None, (LicenseData)null), LicenseDataHelpers.CheckLicenseRegistration(registration, null));

            // An email without an at sign is refused before any server call, which is why HitError
            // stays false.
            var noEmail = new LicenseData { Name = "A User", Email = "nobody", Key = "K" };
            Assert.False(LicenseDataHelpers.CheckLicenseRegistration(registration, noEmail).isValid);
            Assert.False(registration.HitError);

            // Complete details pass the local checks, so Registration tries the unreachable
            // server, fails and records HitError.
            var complete = new LicenseData { Name = "A User", Email = "a@b.example", Key = "K" };
            Assert.False(LicenseDataHelpers.CheckLicenseRegistration(registration, complete).isValid);
            Assert.True(registration.HitError);
        }

        [Fact]
        public void StyleLocksComeFromTimedLicences()
        {
            // Style locks are taken only from TimedLicenseProperties. Expiry-only properties and a
            // null licence both give None, since GetStyleLocks is an extension that accepts null.
            var timed = new LicenseData { LicenseProperties = Timed(30, 0, StyleLocks.LockedStyles) };
            Assert.Equal(StyleLocks.LockedStyles, timed.GetStyleLocks());
            Assert.Equal(StyleLocks.None, new LicenseData { LicenseProperties = new ExpiryProperties(DateTime.Now) }.GetStyleLocks());
            Assert.Equal(StyleLocks.None, ((LicenseData)null).GetStyleLocks());
            // LockedStyles maps to the single name "Locks", and None maps to an empty list.
            Assert.Equal(new[] { "Locks" }, StyleLocks.LockedStyles.ToUnlocksList());
            Assert.Empty(StyleLocks.None.ToUnlocksList());
        }

        [Fact]
        public void RegistrationStoresAndReadsBackThroughBothRepositories()
        {
            // On empty storage there is no licence, and ReadStoredTrial returns false with an out
            // value whose Expiry is DateTime.MinValue.
            Assert.Null(registration.ReadStoredLicense());
            Assert.False(registration.ReadStoredTrial(out var none));
            Assert.Equal(DateTime.MinValue, none.Expiry);

            // A fixed expiry rather than DateTime.Now lets the read-back value be compared exactly
            // with Equal.
            var expiry = new DateTime(2030, 1, 2, 3, 4, 5);
            install.WriteLicense(new LicenseData { Name = "Site", Email = "s@b.example", Key = "S", LicenseVersion = LicenseVersion.V6, LicenseProperties = new TimedLicenseProperties(expiry, 7, StyleLocks.LockedStyles, true) });
            // The licence exists only as the install folder's file: the installed read ignores it,
            // while the stored read finds it.
            Assert.Null(registration.ReadInstalledLicense());
            var site = registration.ReadStoredLicense();
            var props = Assert.IsType<TimedLicenseProperties>(site.LicenseProperties);
            // Every field survives the file round trip, including the grace period, the locks and
            // the activation flag.
            Assert.Equal(("Site", "S", LicenseVersion.V6, expiry, 7, StyleLocks.LockedStyles, true),
                (site.Name, site.Key, site.LicenseVersion, props.Expiry, props.GracePeriod, props.StyleLock, props.ActivationRequired));

            // Once a licence is installed per user, both reads return it; the stored read now
            // gives "M" rather than the site licence "S".
            registration.InstallLicense(new LicenseData { Name = "Me", Email = "m@b.example", Key = "M" });
            Assert.Equal("M", registration.ReadInstalledLicense().Key);
            Assert.Equal("M", registration.ReadStoredLicense().Key);
            // No properties were given, so none are read back.
            Assert.Null(registration.ReadInstalledLicense().LicenseProperties);
        }
    }

    /// <summary>
    /// The licence state as the add-in loads it at its start (LoadingService.Initialize with the
    /// add-in's own services), the licence-server stand-in refusing. Each test starts as a first
    /// run (the add-in's registry key removed); the user's key is put back after it.
    /// </summary>
    public sealed class LicensingStartTests : IDisposable
    {
        /// <summary>
        /// Started through mono with a 60-second lifetime. UseShellExecute must be false for
        /// standard output to be redirected, which lets the constructor wait for the first line.
        /// </summary>
        private readonly Process server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseServer.exe") + "\" --seconds 60") { UseShellExecute = false, RedirectStandardOutput = true });

        /// <summary>
        /// The add-in's own key under HKEY_CURRENT_USER, the same one start-up reads.
        /// </summary>
        private static readonly string KeyName = @"Software\" + SingletonServices.ProductName;
        /// <summary>
        /// Field initialisers run before the constructor body, so this snapshot of every value,
        /// with its subkey path and kind, is taken before the key is deleted. ToArray forces the
        /// lazy walk while the key is still open.
        /// </summary>
        private readonly (string Key, string Name, object Value, RegistryValueKind Kind)[] saved = Values(Registry.CurrentUser.OpenSubKey(KeyName), KeyName).ToArray();

        public LicensingStartTests()
        {
            // With the key gone, Load finds no stored trial or licence and behaves as on a first
            // run.
            Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
            // Blocks until the server writes a line or its output ends, so the test does not start
            // before the server is ready or gone.
            server.StandardOutput.ReadLine(); // listening, or gone when the port is already served (it refuses either way)
        }

        public void Dispose()
        {
            // The server may already have exited on its own after 60 seconds; killing it only
            // while it runs avoids an exception.
            if (!server.HasExited)
                server.Kill();
            // Whatever the test wrote is removed first, so after the replay the key holds only the
            // values that were saved.
            Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
            foreach (var value in saved)
                using (var key = Registry.CurrentUser.CreateSubKey(value.Key))
                    key.SetValue(value.Name, value.Value, value.Kind);
        }

        /// <summary>
        /// Walks the key depth first and yields the path, name, value and kind of each value,
        /// extending the path with a backslash for every subkey. A missing key (null) yields
        /// nothing, and each opened key is disposed once its values are read.
        /// </summary>
        private static IEnumerable<(string, string, object, RegistryValueKind)> Values(RegistryKey key, string name)
        {
            if (key == null)
                yield break;
            using (key)
            {
                foreach (var value in key.GetValueNames())
                    yield return (name, value, key.GetValue(value), key.GetValueKind(value));
                foreach (var sub in key.GetSubKeyNames().ToList())
                    foreach (var value in Values(key.OpenSubKey(sub), name + @"\" + sub))
                        yield return value;
            }
        }

        /// <summary>
        /// Runs the add-in's start-up with its singleton services and returns the licence model,
        /// Item1 of the loaded pair. A failure becomes an exception carrying the failure's message,
        /// so the test fails with it.
        /// </summary>
        private static LicenseDataModel Load() =>
            LoadingService.Initialize(SingletonServices.StyleService, SingletonServices.LicenseRegistrationService, SingletonServices.LicenseModel, false)
                .Match(loaded => loaded.Item1, failure => throw new Exception(failure.Message));

        [Fact]
        public void TrialInTheInstallFolderIsNotTakenTheUsersTrialIsInstalled()
        {
            // A licence file in the install folder that holds only a trial expiry. The assertions
            // show start-up ignores it and installs the usual per-user trial of TrialPeriodDays.
            var file = Path.Combine(SingletonServices.InstallFolder, "license.json");
            File.WriteAllText(file, "{\"trialExpiry\":\"2099-01-01T00:00:00\"}");
            try
            {
                var model = Load();
                Assert.True(model.TrialValid && model.TrialInstalled && !model.IsRegistered);
                Assert.InRange(model.Trial.Expiry.DaysUntil(), Registration.TrialPeriodDays - 1, Registration.TrialPeriodDays);
            }
            finally
            {
                // Deleted even when an assertion fails, because the install folder is shared with
                // later tests.
                File.Delete(file);
            }
        }

        [Fact]
        public void RefusedStoredLicenceUnlocksNoStyle()
        {
            // Stores a year-long timed licence with LockedStyles in the add-in's own key. At Load
            // the refusing server leaves the model unregistered, so that licence unlocks nothing.
            new RegistryLicenseStorageRepository(new MemoryLoggerService(), SingletonServices.ProductName).WriteLicense(new LicenseData
            {
                Name = "A User", Email = "someone@example.com", Key = "KEY-1234", LicenseVersion = LicenseVersion.V6,
                LicenseProperties = new TimedLicenseProperties(DateTime.Now.AddYears(1), 30, StyleLocks.LockedStyles, false),
            });
            var locked = Tests.Styles.StyleTestFolder.Style("Locked");
            // Gives the style global settings with no pairs and the LockedStyles lock, which
            // IsStyleLocked then reports as still locked.
            locked = locked.With(GlobalSettings: TorvoTor.PerfectIt.DataTypes.Styles.StyleGlobalSettings.New(new (string, string)[0], StyleLocks.LockedStyles));

            var model = Load();
            Assert.False(model.IsRegistered);
            Assert.True(LicenseDataHelpers.IsStyleLocked(model, locked));
        }
    }
}
