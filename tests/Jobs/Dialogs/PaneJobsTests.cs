/*
 * Exercises behaviour around the task pane and startup. Closing the document during a style
 * upgrade must be refused and show the wait form. Options opened from the pane menu must show and
 * save the jump-error preference, and Start must show the nag screen with the trial state. A
 * Trace.Enable file in the local folder must turn on file logging. Started opens a copy of the
 * sample and waits for the pane, and the caller disposes the run. The tests that change shared
 * state, such as the static upgrade status, the saved preference or the trace file, put it back in
 * finally blocks or at the end.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using PerfectIt.Configuration;
using PerfectIt.Styles;
using Tests.Controls;
using Tests.Start;
using Xunit;

namespace Tests.Jobs.Dialogs
{
    public class PaneJobsTests
    {
        private static HostRun Started()
        {
            var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample));
            run.ClickRibbon("StartButtonId");
            Assert.True(HostRun.Pump(10000, () => run.Pane?.Visible == true));
            return run;
        }

        [Fact]
        public void ClosingTheDocumentWhileStylesUpgradeIsRefusedWithTheWaitForm()
        {
            using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
            {
                // The upgrade status is static and shared, so the old value is restored in finally
                // even if an assertion fails.
                var before = StyleUpgradeHelper.Status;
                StyleUpgradeHelper.Status = StyleUpgradeHelper.StyleServiceStatus.Upgrading;
                try
                {
                    // While the status is Upgrading, closing must be refused: the window stays
                    // visible and the WaitForm is shown.
                    run.Window.Close();
                    HostRun.Pump(500);
                    Assert.True(run.Window.Visible);
                    Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "WaitForm" && f.Visible);
                }
                finally
                {
                    StyleUpgradeHelper.Status = before;
                }
            }
        }

        [Fact]
        public void OptionsFromThePaneMenuShowTheSavedPreferencesAndSaveTheChange()
        {
            using (var run = Started())
            {
                var preferences = SingletonServices.UserPreferencesService;
                var before = preferences.JumpError;
                bool? shown = null;
                using (new Answer(form =>
                {
                    // The ticked state is read before it is flipped, to compare it with the saved
                    // preference.
                    shown = form.Field<CheckBox>("_jump_error_check_box").Checked;
                    form.Field<CheckBox>("_jump_error_check_box").Checked = !before;
                    form.Field<Button>("_ok_button").PerformClick();
                    form.Close();
                }))
                {
                    // The menu item is reached through the pane's topMenu field and clicked as the
                    // user would.
                    run.Pane.Field<object>("topMenu").Field<ToolStripItem>("FileSettingsItem").PerformClick();
                    HostRun.Pump(3000, () => shown != null);
                }
                Assert.Equal(before, shown);
                Assert.Equal(!before, preferences.JumpError);
                // The saved preference is put back and written so later runs start from the old
                // value.
                preferences.JumpError = before;
                preferences.Write();
            }
        }

        [Fact]
        public void TheNagScreenBeforeARunShowsTheTrialState()
        {
            using (var run = Started())
            {
                string nag = null;
                using (new Answer(form =>
                {
                    // Only the nag screen's label is read, but every form is closed so the run is
                    // not blocked.
                    if (form is NagScreen)
                        nag = form.Field<Label>("LblDaysLeft").Text;
                    form.Close();
                }))
                {
                    run.Find<Button>(run.Pane, "StartButton").PerformClick();
                    HostRun.Pump(5000, () => nag != null);
                }
                Assert.Contains("expires in", nag);
            }
        }

        [Fact]
        public void TraceEnableInTheLocalFolderTurnsFileLoggingOn()
        {
            // The empty Trace.Enable file switches logging on at startup, and the host run is
            // expected to write its notice into that same file. The file is deleted in finally.
            var setting = Path.Combine(SingletonServices.LocalFolder, "Trace.Enable");
            Directory.CreateDirectory(SingletonServices.LocalFolder);
            File.WriteAllText(setting, string.Empty);
            try
            {
                using (new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
                    Assert.Contains("Logging mode is active", File.ReadAllText(setting));
            }
            finally
            {
                File.Delete(setting);
            }
        }
    }
}
