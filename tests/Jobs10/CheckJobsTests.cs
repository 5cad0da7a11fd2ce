using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using Tests.Start;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using Xunit;

namespace Tests.Jobs10
{
    /// <summary>
    /// The jobs of checking a document, run as a user runs them: the module started as WordHost
    /// starts it, Start on the ribbon and in the pane, the trial reminder continued.
    /// </summary>
    public class CheckJobsTests
    {
        private static readonly string Sample = Path.Combine(StartTests.TestRoot(), "example", "sample.docx");

        [Fact]
        public void StartListsTheDocumentsIssuesCheckByCheckAndNextMovesOn()
        {
            using (var run = new CheckRun(Sample))
            {
                run.Start();
                Assert.Equal("Hyphenation", run.Text("checkNameLabel"));
                Assert.StartsWith("e-mail", run.Text("PreferredRadioButton"));
                Assert.StartsWith("email", run.Text("AlternativeRadioButton"));
                Assert.Contains("sends an [e-mail] to every member", run.Find<ListBox>("lbSpellingHyphenationList").Items[0].ToString());

                run.Find<Button>("_nextButton").PerformClick();
                Assert.True(HostRun.Pump(5000, () => run.Text("descriptionLabel").Contains("organise")));
                Assert.Equal("organize (1) / organise (1)", run.Text("descriptionLabel"));

                run.Find<Button>("_nextButton").PerformClick();
                Assert.True(HostRun.Pump(5000, () => run.Text("descriptionLabel").Contains("analysed")));
                Assert.Contains("[analysed] by the team", run.Find<ListBox>("lbSpellingHyphenationList").Items[0].ToString());
                Assert.Empty(run.Dialogs);
            }
        }

        [Fact]
        public void TableListsTheAbbreviationsAndCompileTheComments()
        {
            using (var run = new CheckRun(Sample))
            {
                run.Start();
                run.Host.ClickRibbon("CompileId", 2000);
                Assert.Contains(run.Dialogs, d => d.Contains("Comment Text: Check the date of the next issue.") && d.Contains("Comment author: Editor"));

                run.Host.ClickRibbon("TableId", 3000);
                var report = Application.OpenForms.OfType<ReportDisplay>().Single();
                Assert.Contains("WHO\tWorld Health Organization", string.Join("\n", CheckRun.Texts(report)));
            }
        }

        [Fact]
        public void TheFixAreaShowsBothFormsOrADescriptionAlone()
        {
            var fix = new Fix(null, null);
            Assert.Equal(new[] { true, true, true, false, false }, fix.DescriptionToDisplay(CheckTypes.HyphenationWords));
            Assert.Equal(new[] { true, false, false, true, false }, fix.DescriptionToDisplay(CheckTypes.EditorialComments));
            Assert.Equal(ErrorType.Check, ErrorType.Fixable);
        }
    }
}
