/*
 * Runs the two licence forms against a temporary folder that holds a SQLite style store and user
 * and install licence files, with a Registration pointed at a local port. One test plants an
 * executable script at the path the shell tries for the members link's address, so clicking the
 * buy button shows the address was handed on without a browser opening. The other fills in the
 * activation form without a name and checks that nothing is stored. Dispose clears the SQLite
 * pools before it removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using PerfectIt.Configuration;
using PerfectIt.DataTypes;
using PerfectIt.Licensing;
using TorvoTor.Controls.WinForms;
using TorvoTor.Licensing.Core.Repositories;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Database.PerfectIt5;
using Tests.Jobs.Dialogs;
using Xunit;

namespace Tests.Controls
{
    public sealed class LicenceFormsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh folder name.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly MemoryLoggerService logger = new MemoryLoggerService();
        private readonly StyleService styles;
        private readonly Registration registration;
        private readonly LicenseDataModel model = new LicenseDataModel();

        public LicenceFormsTests()
        {
            Directory.CreateDirectory(folder);
            styles = new StyleService(new StyleEventSqlLiteRepository(Path.Combine(folder, "styles.sqlite")));
            // nothing listens on port 9: no licensing server can be reached
            registration = new Registration(logger, new FileLicenseStorageRepository(logger, Path.Combine(folder, "user")),
                new FileLicenseStorageRepository(logger, Path.Combine(folder, "install")), "http://127.0.0.1:9");
        }

        public void Dispose()
        {
            // Pooled connections can keep the styles database open, so they are cleared first to
            // let the recursive delete remove the folder.
            Mono.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MembersLinkHandsItsAddressToTheOpener()
        {
            // Mono's shell first runs the address as a program under the working folder: a script
            // standing there notes that the opener got it, and no browser opens.
            var page = Path.Combine(folder, "https:", "vendor.example", "login");
            var opened = Path.Combine(folder, "opened");
            // Creates the folders named by the address's segments so the script can stand at that
            // path.
            Directory.CreateDirectory(Path.GetDirectoryName(page));
            File.WriteAllText(page, "#!/bin/sh\necho \"$0\" > '" + opened + "'\n");
            // The script must be executable before the click, and waiting for chmod to exit
            // guarantees that.
            Process.Start("chmod", "+x \"" + page + "\"").WaitForExit();
            var cwd = Environment.CurrentDirectory;
            // The working folder is process-wide, so it is switched only around the click and
            // restored in finally.
            Environment.CurrentDirectory = folder;
            try
            {
                using (var form = new StyleActivationForm(logger, new ProFeaturesService(), styles, new LicenseActivationService(logger), registration, model, StyleId.Empty))
                {
                    form.Show();
                    form.Field<Button>("buy_btn").PerformClick();
                    Assert.False(form.HitError);
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            // Polls for up to 5 seconds (50 × 100 ms) until the script's file exists and ends with
            // the newline that echo writes, meaning the write is complete.
            for (var i = 0; i < 50 && !(File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n")); i++)
                System.Threading.Thread.Sleep(100);
            // The script wrote the path it was started as, which must be the working folder joined
            // with the full address exactly as the link passed it.
            Assert.Equal(Path.Combine(folder, "https://vendor.example/login"), File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void ActivationWithAnEmptyNameIsRefusedBeforeAnyRequest()
        {
            using (var form = new ActivationForm(logger, new ProFeaturesService(), styles, new LicenseActivationService(logger), registration, model, StyleId.Empty))
            {
                form.Show();
                // Email and key are filled and the name is left empty, so the name is what the
                // form must refuse.
                form.Field<TorvoTor.Controls.ExTextBox>("m_emailTextbox").Text = "someone@example.com";
                form.Field<TorvoTor.Controls.ExTextBox>("m_licenseKeyTextbox").Text = "KEY-1234";

                // The refusal is a message box; note its caption and close it.
                string caption = null, message = null;
                using (new Answer(box =>
                {
                    caption = box.Text;
                    message = box.Controls.OfType<TextBox>().First().Text;
                    box.Close();
                }))
                    form.Field<Button>("m_registerButton").PerformClick();

                Assert.Equal("Enter Licensing Details", caption);
                Assert.Contains("enter your name", message);
                // Beyond the message nothing moved on: the dialog is not accepted, no error was
                // hit, the model holds no licence and no installed licence was written.
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.False(form.HitError);
                Assert.Null(model.CurrentLicense);
                Assert.Null(registration.ReadInstalledLicense());
            }
        }
    }
}
