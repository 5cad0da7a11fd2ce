/*
 * Drives the error form two ways and reads what it shows: first it is built directly from a log
 * text with the continue option on or off, then it is raised twice through
 * ExceptionHelpers.ShowErrorForm with one shared logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PerfectIt.Configuration;
using PerfectIt.ExceptionHandling;
using Xunit;

namespace Tests.Controls
{
    public class ExceptionFormTests
    {
        [Fact]
        public void ErrorFormShowsItsLogAndOffersContinueOnlyWhenAsked()
        {
            // The true flag asks for the continue button, and both lines of the log text must
            // reach the log box.
            using (var form = new ExceptionForm(new ProFeaturesService(), "CRITICAL: it broke\nat Step()", true))
            {
                form.Show();
                var log = form.Field<TextBox>("_log").Text;
                Assert.Contains("CRITICAL: it broke", log);
                Assert.Contains("at Step()", log);

                form.Field<Button>("_continue").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            // With the flag false, the continue button is hidden and exit becomes the accept
            // button, so Enter picks exit.
            using (var form = new ExceptionForm(new ProFeaturesService(), "log", false))
            {
                form.Show();
                Assert.False(form.Field<Button>("_continue").Visible);
                Assert.Same(form.Field<Button>("_exit"), form.AcceptButton);
            }
        }

        [Fact]
        public void ASecondErrorShowsItsOwnEntryNotTheFirsts()
        {
            // One memory logger serves both calls, so it still holds the first error's entry when
            // the second form is built.
            var logger = new TorvoTor.Logging.NLog.MemoryLoggerService();
            var shown = new List<string>();
            // The callback records each error form's log text and closes that form.
            using (new Tests.Jobs.Dialogs.Answer(form =>
            {
                shown.Add(form.Field<TextBox>("_log").Text);
                form.Close();
            }))
            {
                foreach (var error in new[] { "first boom", "second boom" })
                    ExceptionHelpers.ShowErrorForm(new ProFeaturesService(), logger, null, null, "doc.docx", TorvoTor.PerfectIt.DataTypes.Styles.StyleId.New("S"),
                        TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes.Contractions, null, new Exception(error), null);
            }
            Assert.Contains("second boom", shown[1]);
            Assert.DoesNotContain("first boom", shown[1]);
        }
    }
}
