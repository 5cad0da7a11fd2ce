using System.IO;
using System.Windows.Forms;
using PerfectIt.Configuration;
using PerfectIt.ExceptionHandling;
using Xunit;

namespace Tests.Controls
{
    public class ExceptionFormTests
    {
        [Fact]
        public void ErrorFormWritesItsLogAndOffersContinueOnlyWhenAsked()
        {
            var path = Path.GetTempFileName();
            try
            {
                using (var form = new ExceptionForm(new ProFeaturesService(), "CRITICAL: it broke\nat Step()", true))
                {
                    form.Show();
                    form.SaveReport(path);
                    var report = File.ReadAllText(path);
                    Assert.Contains("CRITICAL: it broke", report);
                    Assert.Contains("at Step()", report);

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
            finally
            {
                File.Delete(path);
            }
        }
    }
}
