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
                // The checks come in their order; Next moves on until each issue of the sample shows.
                Assert.True(NextUntil(run, "e-mail (1) / email (1)"), run.Text("descriptionLabel") + string.Join("\n", run.Dialogs));
                Assert.Equal("Hyphenation", run.Text("checkNameLabel"));
                Assert.StartsWith("e-mail", run.Text("PreferredRadioButton"));
                Assert.StartsWith("email", run.Text("AlternativeRadioButton"));
                Assert.Contains("sends an [e-mail] to every member", run.Find<ListBox>("lbSpellingHyphenationList").Items[0].ToString());

                Assert.True(NextUntil(run, "organize (1) / organise (1)"), run.Text("descriptionLabel"));
                Assert.True(NextUntil(run, "analysed (1) / analyzed (1)"), run.Text("descriptionLabel"));
                Assert.Contains("[analysed] by the team", run.Find<ListBox>("lbSpellingHyphenationList").Items[0].ToString());
                Assert.Empty(run.Dialogs);
            }
        }

        internal static bool NextUntil(CheckRun run, string description)
        {
            for (int i = 0; i < 6 && run.Text("descriptionLabel") != description; i++)
            {
                var before = run.Text("descriptionLabel");
                run.Find<Button>("_nextButton").PerformClick();
                HostRun.Pump(30000, () => run.Text("descriptionLabel") != before);
            }
            return run.Text("descriptionLabel") == description;
        }

        [Fact]
        public void F6RoutesKeysToThePaneWhoseShortcutsAct()
        {
            using (var run = new CheckRun(Sample))
            {
                run.Start();
                var before = run.Text("descriptionLabel");
                Key(run, Keys.N);
                Assert.Equal(before, run.Text("descriptionLabel"));

                Key(run, Keys.F6);
                Key(run, Keys.N);
                Assert.True(HostRun.Pump(30000, () => run.Text("descriptionLabel") != before));
            }
        }

        /// <summary>A key pressed in the host window: it reaches the module as Word passes it.</summary>
        private static void Key(CheckRun run, Keys key)
        {
            run.Host.Module.GetType().BaseType.GetMethod("RaiseKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(run.Host.Module, new object[] { key });
            HostRun.Pump(1000);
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
