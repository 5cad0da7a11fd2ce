/*
 * Drives the add-in over the sample document to check that choices taught during a run shape the
 * next one. An issue's Check menu items write always-prefer and never-find entries into the
 * current style. The Choose Checks dialog narrows which checks run, and a style's StyleToIgnore
 * setting drops sections from the search. The UI tests run inside KeepUserState so the per-user
 * files they change are restored, and they share helpers that fill a dialog through the run's Fill
 * hook, repeat or restart a run, and reach Check menu items. The last test calls the Ranges search
 * directly with different text-section preferences and compares the hit counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt.Configuration;
using PerfectIt.Models;
using Tests.Start;
using Xunit;
using static Tests.Start.HostRun;

namespace Tests.Jobs.Checks
{
    /// <summary>
    /// Teaching the style from an issue, choosing the checks and choosing the sections, each
    /// followed by the next run. What they change in the per-user folder (MyStyle, the current
    /// style, the chosen checks) is put back afterwards.
    /// </summary>
    public class TeachAndChooseTests
    {
        /// <summary>
        /// Each UI test opens this document in its own CheckRun.
        /// </summary>
        private static readonly string Sample = Path.Combine(StartTests.TestRoot(), "example", "sample.docx");

        /// <summary>Opens a dialog and fills it in as a user would; the run answers the rest.</summary>
        private static void InDialog<T>(CheckRun run, Action open, Action<T> fill) where T : Form
        {
            // The hook fills and claims only a form of type T by returning true. Any other form
            // returns false, so the run answers it itself.
            run.Fill = form =>
            {
                if (!(form is T dialog)) return false;
                fill(dialog);
                return true;
            };
            // The dialog is shown and handled during the two-second pump. Fill is cleared
            // afterwards so a later dialog of the same type is not filled again.
            open();
            HostRun.Pump(2000);
            run.Fill = null;
        }

        private static ToolStripItem CheckMenu(CheckRun run, string item)
        {
            // Opening and closing the drop-down raises its opening events first, so any item text
            // or state set there is current when the item is read.
            var menu = (ToolStripDropDownItem)run.Find<ToolStrip>("mainStrip").Items["Check_dropdown"];
            menu.ShowDropDown();
            menu.HideDropDown();
            return menu.DropDownItems[item];
        }

        private static void Repeat(CheckRun run)
        {
            // The old description is kept so the wait below can tell when a new issue has replaced
            // it.
            var before = run.Text("descriptionLabel");
            run.Find<Button>("buttonRepeat").PerformClick();
            // The check's introduction shows first, then its first issue (on Next, when the introduction waits).
            var intro = StringResources.GetString(564439040);
            // This waits up to 10 s for a description that is neither the old one nor the
            // introduction. Only if that wait times out while the introduction is showing is Next
            // pressed, with up to 30 s more to leave it. A timeout on any other text does nothing
            // further.
            if (!HostRun.Pump(10000, () => run.Text("descriptionLabel") != before && run.Text("descriptionLabel") != intro) && run.Text("descriptionLabel") == intro)
            {
                run.Find<Button>("_nextButton").PerformClick();
                HostRun.Pump(30000, () => run.Text("descriptionLabel") != intro);
            }
        }

        /// <summary>
        /// This starts a fresh run from the pane's Start button, so settings changed since the last
        /// run are read again.
        /// </summary>
        private static void StartAgain(CheckRun run) => run.Host.Find<Button>(run.Pane, "StartButton").PerformClick();

        [Fact]
        public void AlwaysPreferAndNeverFindGoIntoTheStyleAndTheNextRunFollowsThem() => KeepUserState(() =>
        {
            using (var run = new CheckRun(Sample))
            {
                run.Start();
                // The failure message shows the description reached, to tell where the stepping
                // stopped.
                Assert.True(CheckJobsTests.NextUntil(run, "e-mail (1) / email (1)"), run.Text("descriptionLabel"));
                Assert.Equal("Always prefer \"e-mail\"", CheckMenu(run, "menuAlwaysPreferSecond").Text);
                CheckMenu(run, "menuAlwaysPreferSecond").PerformClick();
                HostRun.Pump(1000);
                // The run records each message it answered, so the confirmation of the new
                // preference can be checked by its text.
                Assert.Contains(run.Dialogs, d => d.Contains("'always prefer' choice") && d.Contains("suggestion e-mail"));
                // The preference must land in a writable style.
                Assert.False(SingletonServices.StyleService.IsCurrentStyleReadOnly(run.Pane.Model.CurrentStyle));

                // The re-run offers only the preferred form.
                Repeat(run);
                Assert.Equal("email (1) / e-mail (1)", run.Text("descriptionLabel"));
                Assert.False(run.Find<Control>("AlternativeRadioButton").Visible);

                Assert.True(CheckJobsTests.NextUntil(run, "organize (1) / organise (1)"), run.Text("descriptionLabel"));
                Assert.Equal("Never find \"organise\"", CheckMenu(run, "menuNeverFind").Text);
                CheckMenu(run, "menuNeverFind").PerformClick();
                HostRun.Pump(1000);
                Assert.Contains(run.Dialogs, d => d.Contains("registered built-in term"));
                Assert.True(CheckJobsTests.NextUntil(run, "analysed (1) / analyzed (1)"), run.Text("descriptionLabel"));

                // Neither form: both go into the user-defined list, and the re-run no longer finds them.
                Assert.Equal("Never find \"analyzed\" or \"analysed\"", CheckMenu(run, "menuNeverFindEither").Text);
                CheckMenu(run, "menuNeverFindEither").PerformClick();
                HostRun.Pump(1000);
                Assert.Contains(run.Dialogs, d => d.Contains("]analyzed[") && d.Contains("]analysed["));
                Repeat(run);
                // "organise" was refused as a built-in term, so its pair is still found first.
                // Stepping past it must not reach the analysed/analyzed pair, which is now in the
                // never-find list.
                Assert.Equal("organize (1) / organise (1)", run.Text("descriptionLabel"));
                run.Find<Button>("_nextButton").PerformClick();
                HostRun.Pump(30000, () => run.Text("descriptionLabel") != "organize (1) / organise (1)");
                Assert.NotEqual("analysed (1) / analyzed (1)", run.Text("descriptionLabel"));
            }
        });

        [Fact]
        public void TheNextRunGoesThroughTheChosenChecksOnly() => KeepUserState(() =>
        {
            using (var run = new CheckRun(Sample))
            {
                run.Host.ClickRibbon("StartButtonId");
                HostRun.Pump(10000, () => run.Pane?.Visible == true);
                // The Choose Checks dialog opens from btnStartProof. The fill clears every tick,
                // then ticks only the item whose text is "Preferred spellings".
                InDialog<TorvoTor.PerfectIt.Core.ChooseChecks>(run, run.Find<Button>("btnStartProof").PerformClick, dialog =>
                {
                    var list = run.Host.Find<CheckedListBox>(dialog, "lstChecks");
                    run.Host.Find<Button>(dialog, "btnClearAll").PerformClick();
                    list.SetItemChecked(list.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Preferred spellings"), true);
                    run.Host.Find<Button>(dialog, "btnOK").PerformClick();
                });
                // The new selection applies only to a run started after the dialog closes.
                StartAgain(run);
                // Up to 90 s is allowed because the whole document is checked before the first
                // issue shows.
                HostRun.Pump(90000, () => run.Text("descriptionLabel") == "organize (1) / organise (1)");
                Assert.True(CheckJobsTests.NextUntil(run, "analysed (1) / analyzed (1)"));
                Assert.Equal("Preferred spellings", run.Text("checkNameLabel"));
                run.Find<Button>("_nextButton").PerformClick();
                // After the check's last issue, Next moves to whichever check follows. That check
                // must not be one that was unticked.
                HostRun.Pump(5000, () => run.Text("checkNameLabel") != "Preferred spellings");
                Assert.DoesNotContain(run.Text("checkNameLabel"), new[] { "International spelling", "Abbreviations defined twice" });
            }
        });

        [Fact]
        public void TheNextRunLeavesOutTheSectionsTheStyleSkips() => KeepUserState(() =>
        {
            using (var run = new CheckRun(Sample))
            {
                run.Host.ClickRibbon("StartButtonId");
                HostRun.Pump(10000, () => run.Pane?.Visible == true);
                // MyStyle is chosen on the ribbon so the sections editor edits the user's own
                // style.
                Dialogs.StyleChoiceTests.Pick(run.Host.Find<ComboBox>(run.Host.Window, "250"), "MyStyle");
                HostRun.Pump(500);
                InDialog<TorvoTor.PerfectIt.StyleSheetEditor.StyleSheetEditor>(run, () => run.Host.ClickRibbon("SectionsId"), editor =>
                {
                    var rows = run.Host.Find<DataGridView>(editor, "gridSettings").Rows.Cast<DataGridViewRow>();
                    // Single throws unless exactly one Sections/StyleToIgnore row exists, so a
                    // missing or repeated row fails the test.
                    rows.Single(r => r.Cells["Check"].Value.ToString() == "Sections" && r.Cells["Setting"].Value.ToString() == "StyleToIgnore").Cells["Value"].Value = "Normal";
                    run.Host.Find<Button>(editor, "btnOK").PerformClick();
                });
                StartAgain(run);
                // The body text is left out: the first issue is the headings'.
                Assert.True(HostRun.Pump(90000, () => run.Text("checkNameLabel") == "Capitalisation of headings"), run.Text("checkNameLabel") + " " + run.Text("descriptionLabel"));
            }
        });

        [Fact]
        public void TheRangeSearchLeavesOutTheSectionsTheStyleSkips()
        {
            // The second paragraph carries a "Heading 1|" prefix. "email" occurs in paragraphs
            // one, two and four, and "e-mail" in paragraph three.
            using var doc = new Core.CoreTestDocument("Send an email today.", "Heading 1|The email arrived", "Reply by e-mail.", "Our email.");
            var (gatherData, sections) = doc.Gathered();
            using var styles = new Styles.StyleTestFolder();
            var ranges = new PerfectIt.Ranges(new ProFeaturesService(), doc.Spelling, doc.Logger, styles.NewService(), doc.App, 16, doc.Document);
            var text = doc.Document.Range().Text;
            // -1 is true in the Word object model. This makes the first "email" italic.
            doc.Document.Range(text.IndexOf("email today"), text.IndexOf(" today")).Font.Italic = -1;
            // The range covers the five letters of "email" in the last paragraph and marks them as
            // not proofed.
            doc.HostApp.ActiveDocument.Range(text.IndexOf("email."), text.IndexOf("email.") + 5).NoProofing = -1;
            // A new StyleResults is made on each call, so the preferences set for one count do not
            // carry into the next.
            int Found(bool italics, bool noProofing, string style)
            {
                ranges.oStyle = new TorvoTor.PerfectIt.Styles.Legacy.DataTypes.StyleResults();
                (ranges.oStyle.TextSectionPreferences.IgnoreItalics, ranges.oStyle.TextSectionPreferences.IgnoreSectionsWithDoNotCheckSpelling, ranges.oStyle.TextSectionPreferences.StyleToIgnore) = (italics, noProofing, style);
                // The first cell of the result counts is the number of hits for the first form
                // found.
                return ranges.GetRangeArrays(new ProFeaturesService(), TorvoTor.PerfectIt.DataTypes.Styles.StyleId.New("Test"), TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes.HyphenationWords, null,
                    doc.Check(TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes.HyphenationWords).ToCheckDataModel(), gatherData.arrExpectedParaTypes, sections, false, "test", string.Empty, gatherData.DocumentText).arrResultsCount[0, 0];
            }

            // With nothing left out, all three "email" hits count.
            Assert.Equal(3, Found(false, false, string.Empty));
            // Leaving out italics drops paragraph one, so the count is 3 - 1 = 2. Likewise,
            // leaving out unproofed text drops paragraph four, and leaving out Heading 1 drops
            // paragraph two.
            Assert.Equal(2, Found(true, false, string.Empty));
            Assert.Equal(2, Found(false, true, string.Empty));
            Assert.Equal(2, Found(false, false, "Heading 1"));
            // Leaving out Normal drops both body paragraphs, so only the heading's hit remains.
            Assert.Equal(1, Found(false, false, "Normal"));
        }
    }
}
