/*
 * Checks two ribbon dialogs. About must show the version and an unlicensed trial. Activation
 * against a local license server must be refused, and afterwards no licence may be current,
 * registered or installed. The server is a separate process started for the test and killed in
 * finally if it has not already exited.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using PerfectIt.Configuration;
using Tests.Controls;
using Tests.Start;
using TorvoTor.Controls.WinForms;
using Xunit;

namespace Tests.Jobs.Dialogs
{
    public class RibbonJobsTests
    {
        [Fact]
        public void AboutShowsTheVersionAndTheLicenceState()
        {
            using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
            {
                string text = null;
                // All visible texts of the first dialog are joined so each expected phrase can be
                // searched for.
                using (new Answer(form => { text = string.Join("\n", Answer.Texts(form)); form.Close(); }))
                    run.ClickRibbon("[564407230]", 2000);
                Assert.Contains("Version: ", text);
                Assert.Contains("Licence: No license", text);
                Assert.Contains("Trial", text);
            }
        }

        [Fact]
        public void ActivationIsRefusedByTheServerAndTheFormSaysSo()
        {
            // The server runs under mono and is given a 60 s limit, so it ends by itself even if
            // the kill is never reached.
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseServer.exe") + "\" --seconds 60") { UseShellExecute = false });
            try
            {
                using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
                {
                    string refusal = null;
                    using (new Answer(form =>
                    {
                        // The activation form is filled and submitted, then cancelled. Any other
                        // form, such as the refusal message, has its text kept and is closed.
                        if (form is ActivationForm activation)
                        {
                            activation.Field<TorvoTor.Controls.ExTextBox>("m_nameTextbox").Text = "A User";
                            activation.Field<TorvoTor.Controls.ExTextBox>("m_emailTextbox").Text = "someone@example.com";
                            activation.Field<TorvoTor.Controls.ExTextBox>("m_licenseKeyTextbox").Text = "KEY-1234";
                            activation.Field<Button>("m_registerButton").PerformClick();
                            activation.Field<Button>("m_cancelButton").PerformClick();
                        }
                        else
                        {
                            refusal = string.Join("\n", Answer.Texts(form));
                            form.Close();
                        }
                    }))
                        run.ClickRibbon("[564407175]", 5000);
                    // the stand-in refuses the key's verification: the form asks for a valid key
                    Assert.Contains("must enter a valid key", refusal);
                    // A refused activation must leave no licence in memory or installed.
                    Assert.Null(SingletonServices.LicenseModel.CurrentLicense);
                    Assert.False(SingletonServices.LicenseModel.IsRegistered);
                    Assert.Null(SingletonServices.LicenseRegistrationService.ReadInstalledLicense());
                }
            }
            finally
            {
                if (!server.HasExited) // it leaves when the port is already served (a started add-in's stand-in)
                    server.Kill();
            }
        }
    }
}
