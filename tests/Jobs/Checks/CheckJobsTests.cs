using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using Tests.Start;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using Xunit;

namespace Tests.Jobs.Checks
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
                // The preferred form is the one the listed location becomes.
                Assert.StartsWith("email", run.Text("PreferredRadioButton"));
                Assert.StartsWith("e-mail", run.Text("AlternativeRadioButton"));
                Assert.Contains("sends an [e-mail] to every member", run.Find<ListBox>("lbSpellingHyphenationList").Items[0].ToString());
                // The Word selection moves to the issue shown.
                Assert.Equal("e-mail", run.Host.Word.Selection.Text);

                Assert.True(NextUntil(run, "organize (1) / organise (1)"), run.Text("descriptionLabel"));
                Assert.Equal("organize", run.Host.Word.Selection.Text);
                Assert.True(NextUntil(run, "analysed (1) / analyzed (1)"), run.Text("descriptionLabel"));
                Assert.Contains("[analysed] by the team", run.Find<ListBox>("lbSpellingHyphenationList").Items[0].ToString());
                // Back returns to the check's previous group.
                run.Find<Button>("_prevButton").PerformClick();
                Assert.True(HostRun.Pump(30000, () => run.Text("descriptionLabel") == "organize (1) / organise (1)"), run.Text("descriptionLabel"));
                Assert.Empty(run.Dialogs);
            }
        }

        [Fact]
        public void EachRowMarksTheOccurrenceItStandsFor()
        {
            using (var run = new CheckRun(HostRun.TextDocument("We send an e-mail first and an e-mail later.\r\nReply by email.\r\n")))
            {
                run.Start();
                Assert.True(NextUntil(run, "e-mail (2) / email (1)"), run.Text("descriptionLabel") + string.Join("\n", run.Dialogs));
                var rows = run.Find<ListBox>("lbSpellingHyphenationList").Items;
                Assert.Contains("send an [e-mail] first and an e-mail later", rows[0].ToString());
                Assert.Contains("send an e-mail first and an [e-mail] later", rows[1].ToString());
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
        public void SummaryListsWhatEveryCheckFoundInOnePass()
        {
            using (var run = new CheckRun(Sample))
            {
                run.Host.ClickRibbon("SummaryId");
                Assert.True(HostRun.Pump(120000, () => run.Dialogs.Any(d => d.Contains(" results:"))), string.Join("\n", run.Dialogs));
                var summary = run.Dialogs.Single(d => d.Contains(" results:"));
                Assert.Contains("e-mail", summary);
                Assert.True(summary.Contains("organise"), summary);
                // Once the summary is shown the run's wait form is gone.
                Assert.True(HostRun.Pump(5000, () => !Application.OpenForms.OfType<TorvoTor.Controls.Forms.WaitForm>().Any(f => f.Visible)));

                // The pane's run of all checks ends only once its summary is shown.
                run.Dialogs.Clear();
                var runAll = run.Pane.RunAllTests();
                Assert.True(HostRun.Pump(120000, () => runAll.IsCompleted));
                Assert.Contains(run.Dialogs, d => d.Contains(" results:"));
            }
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
                Assert.True(HostRun.Pump(30000, () => run.Text("descriptionLabel") != before), before + string.Join("\n", run.Dialogs));
            }
        }

        [Fact]
        public void UpDownAndTActOnTheListShown()
        {
            var path = HostRun.TextDocument("We send an e-mail first and an e-mail later.\r\nReply by email.\r\nThen email again.\r\n");
            using (var run = new CheckRun(path))
            {
                run.Start();
                var word = run.Host.Word;
                Key(run, Keys.F6);
                // Down and Up move in the preferred fix's list, and Word's selection with them.
                Key(run, Keys.Down);
                Assert.Equal(1, run.Find<ListBox>("lbSpellingHyphenationList").SelectedIndex);
                // A screen reader hears the row selected, and only that one.
                var rowsRead = run.Find<ListBox>("lbSpellingHyphenationList").AccessibilityObject;
                Assert.Equal(AccessibleStates.Selected, rowsRead.GetChild(1).State & AccessibleStates.Selected);
                Assert.Equal(AccessibleStates.None, rowsRead.GetChild(0).State & AccessibleStates.Selected);
                Assert.Equal(word.ActiveDocument.Content.Text.LastIndexOf("e-mail"), word.Selection.Start);
                Key(run, Keys.Up);
                Assert.Equal(word.ActiveDocument.Content.Text.IndexOf("e-mail"), word.Selection.Start);
                // T switches to the alternative fix's list, where Down moves too.
                Key(run, Keys.T);
                Assert.True(run.Find<CheckBox>("AlternativeRadioButton").Checked);
                Assert.Contains("Reply by [email]", run.Find<ListBox>("lbSpellingReplacementList").Items[0].ToString());
                Key(run, Keys.Down);
                Assert.Equal(word.ActiveDocument.Content.Text.LastIndexOf("email"), word.Selection.Start);
                Assert.Empty(run.Dialogs);
            }
            File.Delete(path);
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
                Assert.Contains("WHO\tWorld Health Organization", string.Join("\n", Tests.Jobs.Dialogs.Answer.Texts(report)));
            }
        }

        [Fact]
        public void FixChangesTheTextAndUndoRestoresIt()
        {
            using (var run = new CheckRun(Sample))
            {
                run.Start();
                Assert.True(NextUntil(run, "e-mail (1) / email (1)"), run.Text("descriptionLabel"));
                var list = run.Find<ListBox>("lbSpellingHyphenationList");
                // Each group shows with the preferred form chosen, its locations listed.
                Assert.True(run.Find<CheckBox>("PreferredRadioButton").Checked);
                string Line(int i) => run.Host.Word.ActiveDocument.Content.Text.Split('\r')[i];
                // The row's Fix button (Enter on the row) fixes it; on the fixed row it undoes.
                list.SelectedIndex = 0;
                Press(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Contains("sends an email to", Line(1));
                Press(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Contains("sends an e-mail to", Line(1));
                Key(run, Keys.F6);
                Key(run, Keys.F);
                Assert.Contains("sends an email to", Line(1));
                Key(run, Keys.U);
                Assert.Contains("sends an e-mail to", Line(1));

                // The alternative form lists the other form's locations and fixes them to it.
                Press(run.Find<CheckBox>("AlternativeRadioButton"), "OnClick", System.EventArgs.Empty);
                Key(run, Keys.F);
                Assert.Contains("will e-mail a summary", Line(2));

                // Of an abbreviation defined twice the later definition becomes the abbreviation alone.
                Assert.True(NextUntil(run, "World Health Organization (WHO) (2) / WHO (2)"), run.Text("descriptionLabel"));
                Key(run, Keys.F);
                Assert.StartsWith("The WHO also asks", Line(2));
                Key(run, Keys.U);
                Assert.StartsWith("The World Health Organization (WHO) also asks", Line(2));
                Assert.Empty(run.Dialogs);
            }
        }

        /// <summary>A click or key on a control, as a user gives it.</summary>
        private static void Press(Control control, string handler, System.EventArgs e)
        {
            control.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { e });
            HostRun.Pump(1000);
        }

        [Fact]
        public void FixAllChangesEveryOccurrenceAndCountsThoseItCouldNot()
        {
            var path = HostRun.TextDocument(string.Join(System.Environment.NewLine, "Send an e-mail today.", "The e-mail arrived late.", "Reply by e-mail soon.", "An email came back.") + System.Environment.NewLine);
            using (var run = new CheckRun(path))
            {
                run.Start();
                Assert.Equal("e-mail (3) / email (1)", run.Text("descriptionLabel"));
                // A location the user changed by hand meanwhile can't be fixed: the summary counts it.
                var doc = run.Host.Word.ActiveDocument;
                var at = doc.Content.Text.IndexOf("by e-mail") + 3;
                doc.Range(at, at + 6).Text = "email";
                Press(run.Find<LinkLabel>("LinkError1"), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));
                HostRun.Pump(10000, () => run.Dialogs.Count > 1);
                Assert.Equal("Send an email today.\rThe email arrived late.\rReply by email soon.\rAn email came back.\r", doc.Content.Text);
                Assert.StartsWith("ConfirmBox", run.Dialogs[0]);
                Assert.Equal("FlexiMessageBox: PerfectIt[564439382]1[564439398][564439364] OK", run.Dialogs[1]);
            }
            File.Delete(path);
        }

        [Fact]
        public void FixMovesAnAbbreviationsDefinitionToItsFirstUse()
        {
            var path = HostRun.TextDocument(string.Join(System.Environment.NewLine, "The WHO met.", "The World Health Organization (WHO) said so.") + System.Environment.NewLine);
            using (var run = new CheckRun(path))
            {
                run.Start();
                Assert.Equal("WHO (2) / World Health Organization (WHO) (0)", run.Text("descriptionLabel"));
                var list = run.Find<ListBox>("lbSpellingHyphenationList");
                string Text() => run.Host.Word.ActiveDocument.Content.Text;
                // The use takes the definition; the definition, the last line, becomes the abbreviation alone.
                foreach (var row in new[] { 0, 1 })
                {
                    list.SelectedIndex = row;
                    Press(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                }
                Assert.Equal("The World Health Organization (WHO) met.\rThe WHO said so.\r", Text());
                Press(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal("The World Health Organization (WHO) met.\rThe World Health Organization (WHO) said so.\r", Text());
            }
            File.Delete(path);
        }

        [Fact]
        public void CapitalisationOfPhrasesCountsEachFormLikeTheOtherPairChecks()
        {
            // The pane shows the counts on the options of the checks it numbers 1, 2, 4, 6, 8, 9, 12,
            // 21 and 35; 35 is the capitalisation of phrases.
            var path = HostRun.TextDocument(string.Join(System.Environment.NewLine, "We met the Prime Minister today.", "Later the Prime Minister left.", "The prime minister spoke.") + System.Environment.NewLine);
            using (var run = new CheckRun(path))
            {
                run.Start();
                Assert.Equal("Capitalisation of phrases", run.Text("checkNameLabel"));
                Assert.StartsWith("prime minister 1 issue found", run.Text("PreferredRadioButton"));
                Assert.StartsWith("Prime Minister 2 issues found", run.Text("AlternativeRadioButton"));
            }
            File.Delete(path);
        }

        [Fact]
        public void ScriptedDigitsAreFixedByTheirFormattingAndOpenBracketsKeepTheirText()
        {
            // "m2" with a superscript 2 in one place and plain in another, in a .docx made by the Word stand-in.
            var text = HostRun.TextDocument("The room is 20 m2 in all.\r\nThe hall is 40 m2 in all.\r\n");
            var path = Path.ChangeExtension(text, ".docx");
            var source = new Microsoft.Office.Interop.Word.Application().Documents.Open(text);
            var first = source.Content.Text.IndexOf("m2");
            source.Range(first + 1, first + 2).Font.Superscript = -1;
            source.SaveAs(path);
            using (var run = new CheckRun(path))
            {
                run.Start();
                Assert.Equal("Superscript and subscript digits", run.Text("checkNameLabel"));
                Assert.Equal("m2 (1) / m2 (1)", run.Text("descriptionLabel"));
                // The listed use is the plain one; Fix changes its formatting, not its text, and Undo puts it back.
                var doc = run.Host.Word.ActiveDocument;
                var plain = doc.Range(doc.Content.Text.LastIndexOf("m2") + 1, doc.Content.Text.LastIndexOf("m2") + 2);
                var list = run.Find<ListBox>("lbSpellingHyphenationList");
                list.SelectedIndex = 0;
                Press(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal("The room is 20 m2 in all.\rThe hall is 40 m2 in all.\r", doc.Content.Text);
                Assert.NotEqual(0, plain.Font.Superscript + plain.Font.Subscript);
                Press(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(0, plain.Font.Superscript + plain.Font.Subscript);
                Assert.Empty(run.Dialogs);
            }
            File.Delete(text);
            File.Delete(path);

            // A bracket left open has no other form: Fix writes no other bracket over it.
            path = HostRun.TextDocument("The figures (see table 2 are final for the year.\r\nThe totals were agreed by the board.\r\n");
            using (var run = new CheckRun(path))
            {
                run.Start();
                Assert.True(NextUntil(run, "( (1)"), run.Text("descriptionLabel"));
                var list = run.Find<ListBox>("lbSpellingHyphenationList");
                list.SelectedIndex = 0;
                Press(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal("The figures (see table 2 are final for the year.\rThe totals were agreed by the board.\r", run.Host.Word.ActiveDocument.Content.Text);
            }
            File.Delete(path);
        }

        [Fact]
        public void TheFixAreaShowsBothFormsOrADescriptionAlone()
        {
            var fix = new Fix(null, null);
            Assert.Equal(new[] { true, true, true, false, false }, fix.DescriptionToDisplay(CheckTypes.HyphenationWords));
            Assert.Equal(new[] { true, false, false, true, false }, fix.DescriptionToDisplay(CheckTypes.EditorialComments));
        }
    }
}
