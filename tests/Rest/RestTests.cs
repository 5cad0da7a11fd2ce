/*
 * Drives four pieces of the add-in against documents opened through the Word interop types:
 * tracked-change marking and highlighting in Changes, the per-tool Category stamp and property
 * clearing in ChangeDocumentProperties and MetaData, and style-driven replacement in AutoFix. Open
 * writes each test's lines to a text file in the temporary style folder and opens it. It returns
 * the wrapper application, the wrapper document and the raw host document, so asserts can read the
 * host's own state after the wrappers have acted. Answering records the text of each modal form
 * the code under test opens and closes that form, so the call can return.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using PerfectIt;
using PerfectIt.Configuration;
using PerfectIt.Licensing;
using PerfectIt.Models;
using PerfectIt.Preferences;
using TorvoTor.Controls.WinForms;
using TorvoTor.Logging.NLog;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.Spelling.NetSpell;
using Tests.Jobs.Dialogs;
using Tests.Styles;
using Xunit;
using W = Microsoft.Office.Interop.Word;
using Word = TorvoTor.PerfectIt.Interop.Word;

namespace Tests.Rest
{
    /// <summary>
    /// Changes, ChangeDocumentProperties, MetaData and AutoFix over a document opened in the Word stand-in.
    /// </summary>
    public sealed class RestTests : IDisposable
    {
        private readonly StyleTestFolder temp = new StyleTestFolder();
        private readonly MemoryLoggerService logger = new MemoryLoggerService();
        private readonly SpellingService spelling = new SpellingService(Path.GetTempPath());
        /// <summary>
        /// Each Open sets this to a new application, so it always refers to the latest one.
        /// </summary>
        private W.Application host;

        public void Dispose() => temp.Dispose();

        private (Word.Application, Word.Document, W.Document) Open(params string[] lines)
        {
            // A fresh GUID name keeps two documents in one test apart, as in the second Open of
            // the tracked-changes test.
            var path = temp.PathOf(Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, lines);
            host = new W.Application();
            var document = host.Documents.Open(path);
            // Both wrappers sit over the same host objects, so edits made through the raw document
            // are what Changes and the other classes see.
            return (new Word.Application(host), new Word.Document(document), document);
        }

        /// <summary>Runs the action, closing each message box or report it opens; gives their texts.</summary>
        private static string[] Answering(Action action)
        {
            // The handler runs through Answer's BeginInvoke while the opened modal form pumps
            // messages, so each text is added before the action returns.
            var seen = new System.Collections.Generic.List<string>();
            using (new Answer(open =>
            {
                // A FlexiMessageBox is read from its first TextBox. Any ReportDisplay is recorded
                // only as "report", so a test can expect it without depending on the report's
                // content.
                seen.Add(open is FlexiMessageBox box ? box.Controls.OfType<TextBox>().First().Text : open is ReportDisplay ? "report" : open.Text);
                open.Close();
            }))
                action();
            return seen.ToArray();
        }

        [Fact]
        public void ChangesMarksAndHighlightsTheTrackedInsertions()
        {
            var (app, document, hostDoc) = Open("One two three.", "Four five.");
            hostDoc.TrackRevisions = true;
            // Offset 4 is just after "One ", so "big " spans offsets 4 to 8, which is where the
            // asserts below expect the start and end bookmarks.
            hostDoc.Range(4, 4).InsertAfter("big ");
            // IndexOf runs on the text after the first insertion, so this offset already includes
            // the four characters of "big ".
            hostDoc.Range(hostDoc.Text.IndexOf("five"), hostDoc.Text.IndexOf("five")).InsertAfter("and ");
            var changes = new Changes(spelling, logger, temp.NewService(), new ProFeaturesService(), null) { docTesting = document, WordApp = app };

            // Each inserted change is bracketed by a pair of PERFECTIT_ bookmarks, and the user is told.
            var said = Answering(() => changes.Revisions(WildcardFR.CleanupChoice.OnlyCheckChanges));
            Assert.Equal(new[] { "There are changes to view in the document." }, said);
            // Two insertions with a start and an end bookmark each give 4.
            Assert.Equal(4, hostDoc.Bookmarks.Count);
            Assert.Contains(hostDoc.Bookmarks, b => b.Name.StartsWith("PERFECTIT_START_") && b.Range.Start == 4);
            Assert.Contains(hostDoc.Bookmarks, b => b.Name.StartsWith("PERFECTIT_END_") && b.Range.Start == 8);

            // Highlighting counts the changes and colours them.
            said = Answering(() => changes.Revisions(WildcardFR.CleanupChoice.HighlightChanges));
            Assert.Equal(2, changes.iLocations);
            Assert.Equal(W.WdColorIndex.wdYellow, hostDoc.Range(4, 8).HighlightColorIndex);
            // "One" lies before the insertion and must stay unhighlighted.
            Assert.Equal(W.WdColorIndex.wdNoHighlight, hostDoc.Range(0, 3).HighlightColorIndex);
            Assert.Equal(new[] { "PerfectIt has highlighted the places in the document that are different." }, said);

            // Over 4000 changes the user is asked first; answering No marks nothing.
            (app, document, hostDoc) = Open(string.Join(" ", Enumerable.Repeat("b", 4001)));
            hostDoc.TrackRevisions = true;
            // Going from the last offset down keeps every earlier offset valid after each
            // insertion, which yields 4001 tracked insertions, one over the limit.
            for (int i = 4000; i >= 0; i--)
                hostDoc.Range(2 * i, 2 * i).InsertAfter("a");
            changes = new Changes(spelling, logger, temp.NewService(), new ProFeaturesService(), null) { docTesting = document, WordApp = app };
            // Only the question is shown; the handler closes it rather than confirming it, and no
            // bookmarks follow.
            Assert.Single(Answering(() => changes.Revisions(WildcardFR.CleanupChoice.OnlyCheckChanges)));
            Assert.Equal(0, hostDoc.Bookmarks.Count);
        }

        [Fact]
        public void CategoryIsStampedOncePerToolAndPropertiesAreCleared()
        {
            var (_, document, hostDoc) = Open("Text.");
            var category = hostDoc.BuiltInDocumentProperties["Category"];

            new ChangeDocumentProperties(document, ChangeDocumentProperties.SelectProgram.AutoFix).AddComment();
            // The AutoFix marker goes into the built-in Category property.
            Assert.Equal("comment_includes_AF", category.Value);
            new ChangeDocumentProperties(document, ChangeDocumentProperties.SelectProgram.Cleanup).AddComment();
            new ChangeDocumentProperties(document, ChangeDocumentProperties.SelectProgram.AutoFix).AddComment();
            // The second AutoFix call adds nothing, while Cleanup's marker is appended on a new
            // line.
            Assert.Equal("comment_includes_AF" + Environment.NewLine + "comment_includes_CU", category.Value);
            // A tool with no marker leaves the category as it is.
            new ChangeDocumentProperties(document, ChangeDocumentProperties.SelectProgram.Other).AddComment();
            // Other has no marker, so the stamp stays as it was.
            Assert.Equal("comment_includes_AF" + Environment.NewLine + "comment_includes_CU", category.Value);

            // Clearing the document properties (finalisation task) empties built-in and custom ones.
            hostDoc.CustomDocumentProperties["Client"].Value = "Acme";
            var metaData = new MetaData(document);
            metaData.DeleteProperties();
            metaData.DeleteCustomProperties();
            Assert.All(hostDoc.BuiltInDocumentProperties, p => Assert.Null(p.Value));
            Assert.Null(hostDoc.CustomDocumentProperties["Client"].Value);
        }

        [Fact]
        public void AutoFixReplacesWhatTheStyleSays()
        {
            var styles = temp.NewService();
            var mine = StyleId.New("Fixes");
            // The built-in style is copied into an editable one before an AutoFix entry mapping
            // "e-mail" to "email" is added to it; IsRight means the command succeeded.
            Assert.True(styles.ProcessCommand(styles.NewCopyStyleCommand(StyleId.New("UK English"), mine)).IsRight);
            Assert.True(styles.ProcessCommand(styles.NewCreateStyleChoiceCommand(StyleChoiceGroup.Empty, mine, CheckTypes.AutoFix.Id,
                SearchTerm.New("e-mail"), ReplaceTerm.New("email"), StyleInstructions.Empty, false, false, false, StyleAnnotations.Empty)).IsRight);
            var (app, document, hostDoc) = Open("Send an e-mail today.", "Another e-mail here.");
            var preferences = new UserPreferences(new PreferencesRepository(temp.PathOf("prefs")), mine);
            var model = new AppModel { docTesting = document };
            var help = new PerfectIt.Help(new Uri("http://127.0.0.1/docs/"), _ => { });

            using (var form = new AutoFix(spelling, logger, styles, new ProFeaturesService(), preferences, model, help, new LicenseDataModel()) { WordApp = app })
            {
                form.Show();
                // The grid lists the style's AutoFix entries.
                var grid = (DataGridView)form.GetType().GetField("styleChoicesGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                Assert.Equal("e-mail", grid.Rows[0].Cells["SearchFor"].Value);
                Assert.Equal("email", grid.Rows[0].Cells["ReplaceWith"].Value);

                // Clicking Run applies the fixes; the only form it opens is the report.
                var said = Answering(() => ((Button)form.GetType().GetField("btnRun", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form)).PerformClick());
                Assert.Equal(new[] { "report" }, said);
            }
            // The host joins paragraphs with "\r", and both occurrences were replaced.
            Assert.Equal("Send an email today.\rAnother email here.\r", hostDoc.Text);
        }
    }
}
