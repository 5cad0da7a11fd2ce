using System;
using System.IO;
using System.Windows.Forms;
using PerfectIt;
using PerfectIt.Preferences;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using Xunit;

namespace Tests.Controls
{
    public sealed class OptionsFormTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private UserPreferences Stored()
        {
            var preferences = new UserPreferences(new PreferencesRepository(folder), StyleId.New("UK English"));
            preferences.Read();
            return preferences;
        }

        private OptionsForm Open(UserPreferences preferences)
        {
            var form = new OptionsForm(null, "App", preferences, new PerfectIt.Help(new Uri("http://127.0.0.1/docs/"), _ => { }));
            form.Show();
            return form;
        }

        [Fact]
        public void ShowsTheStoredPreferencesAndOkWritesTheChangesCancelDoesNot()
        {
            var stored = Stored();
            stored.BalloonHelp = false;
            stored.JumpError = true;
            stored.RevMode = RevisionsMode.AlwaysIfShorter;
            stored.Write();

            using (var form = Open(Stored()))
            {
                Assert.False(form.Field<CheckBox>("_balloon_help_check_box").Checked);
                Assert.True(form.Field<CheckBox>("_jump_error_check_box").Checked);
                Assert.True(form.Field<RadioButton>("revisions_shorter_radio_button").Checked);
                Assert.False(form.Field<RadioButton>("revisions_never_radio_button").Checked);

                form.Field<CheckBox>("_balloon_help_check_box").Checked = true;
                form.Field<RadioButton>("revisions_always_with_warning_radio_button").Checked = true;
                form.Field<Button>("_ok_button").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            var afterOk = Stored();
            Assert.True(afterOk.BalloonHelp);
            Assert.Equal(RevisionsMode.AlwaysWithOutput, afterOk.RevMode);

            using (var form = Open(Stored()))
            {
                form.Field<CheckBox>("_jump_error_check_box").Checked = false;
                form.Field<Button>("_cancel_button").PerformClick();
            }

            Assert.True(Stored().JumpError);
        }
    }
}
