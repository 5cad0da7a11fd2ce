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
            using (var form = new ExceptionForm(new ProFeaturesService(), "CRITICAL: it broke\nat Step()", true))
            {
                form.Show();
                var log = form.Field<TextBox>("_log").Text;
                Assert.Contains("CRITICAL: it broke", log);
                Assert.Contains("at Step()", log);

                form.Field<Button>("_continue").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            using (var form = new ExceptionForm(new ProFeaturesService(), "log", false))
            {
                form.Show();
                Assert.False(form.Field<Button>("_continue").Visible);
                Assert.Same(form.Field<Button>("_exit"), form.AcceptButton);
            }
        }
    }
}
