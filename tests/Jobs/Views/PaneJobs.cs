/*
 * Drives the pane in a running host through its own controls and checks what reaches the document
 * and the screen. Each test wraps its run in AnswerBoxes, whose list collects the text of every
 * modal box, so later asserts can look for messages that never appear in the pane. Member reaches
 * private fields, properties and parameterless methods by name, which is how menus, lists and the
 * current view are found. Choose and OpenTasks build on Member, and OpenTasks needs StartChecks to
 * finish before it picks from the menu. Tips reads the tooltips on screen for the balloon test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tests.Jobs.Dialogs;
using Tests.Start;
using Xunit;

namespace Tests.Jobs.Views
{
    /// <summary>
    /// The pane's Tasks and Reports views reached as a user reaches them: Start, the pane's start
    /// button, then the checks menu's "Misc" entry (and the view's forward button for Reports).
    /// Every modal box is answered Yes/OK by a timer and its text kept.
    /// </summary>
    public class PaneJobs
    {
        /// <summary>
        /// Most tests open HostRun.CopyOf(Sample) rather than this path; two build a text document
        /// of their own instead.
        /// </summary>
        private static readonly string Sample = Path.Combine(StartTests.TestRoot(), "example", "sample.docx");

        /// <summary>
        /// Looks a member up by name from the object's runtime type through each base type, trying
        /// a field, then a property, then a parameterless method at each level. The first hit wins,
        /// so a field hides a property of the same name. Base types are walked because reflection
        /// on a derived type does not return the private members its bases declare. A method is
        /// invoked, so names like EnsureTopMenu run with whatever they do. A null owner throws at
        /// GetType.
        /// </summary>
        internal static object Member(object owner, string name)
        {
            // Instance members only, public or not, so static members are never found.
            const BindingFlags all = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, all);
                if (field != null) return field.GetValue(owner);
                var property = type.GetProperty(name, all);
                if (property != null) return property.GetValue(owner);
                // Type.EmptyTypes limits the match to overloads with no parameters.
                var method = type.GetMethod(name, all, null, Type.EmptyTypes, null);
                if (method != null) return method.Invoke(owner, null);
            }
            // Reached only when no type in the chain has the name; the message names the runtime
            // type.
            throw new MissingMemberException(owner.GetType().Name, name);
        }

        /// <summary>Answers every modal box with its Yes or OK button (else closes it) and keeps its text.</summary>
        internal static Answer AnswerBoxes(List<string> seen) => new Answer(form =>
        {
            // The box's type name and texts are kept before it is answered; the tests later search
            // these entries for messages such as the table-of-contents and replaced-spaces ones.
            seen.Add(form.GetType().Name + ": " + string.Join("|", Answer.Texts(form)));
            // Buttons can sit in nested panels, so the whole control tree is searched, and the
            // first Yes or OK button in tree order is used.
            var yes = Descendants(form).OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.DialogResult == DialogResult.OK);
            // Boxes of these two type names are closed even when they offer Yes or OK, as is any
            // box without such a button.
            if (yes != null && !new[] { "NagScreen", "ExceptionForm" }.Contains(form.GetType().Name)) yes.PerformClick();
            else form.Close();
        }, 600);

        /// <summary>
        /// Depth-first, each child before its own children; the root itself is not included.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control root) =>
            root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>The pane takes clicks: no run's wait form is showing.</summary>
        private static bool Idle(HostRun run) =>
            run.Pane.Enabled && !Application.OpenForms.OfType<TorvoTor.Controls.Forms.WaitForm>().Any(f => f.Visible);

        /// <summary>Starts the pane's checks and waits until the run ends and the pane takes clicks again.</summary>
        private static ToolStripMenuItem StartChecks(HostRun run)
        {
            // The pane can be null until the ribbon's start button has run, hence the
            // null-conditional in the next wait.
            run.ClickRibbon("StartButtonId");
            Assert.True(HostRun.Pump(10000, () => run.Pane?.Visible == true));
            run.Find<Button>(run.Pane, "StartButton").PerformClick();
            // EnsureTopMenu is a method, so Member calls it and then reads buttonRunSubsystems
            // from its result.
            var menu = (ToolStripMenuItem)Member(Member(run.Pane, "EnsureTopMenu"), "buttonRunSubsystems");
            // The menu gains entries only once the run has filled it.
            Assert.True(HostRun.Pump(30000, () => menu.DropDownItems.Count > 0));
            // An unconditional pump between the menu filling and the idle wait; its result is not
            // checked.
            HostRun.Pump(1000);
            // Menu entries are clicked only after Idle holds: the pane enabled and no wait form
            // visible.
            Assert.True(HostRun.Pump(120000, () => Idle(run)));
            return menu;
        }

        /// <summary>Starts the pane's checks and opens the Tasks view from the checks menu.</summary>
        internal static void OpenTasks(HostRun run)
        {
            // The run ends (the pane takes clicks again) before the user picks from the menu.
            StartChecks(run).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Misc").PerformClick();
            // The view switch is checked after a short pump, by the text of the private
            // currentView value.
            HostRun.Pump(500);
            Assert.Equal("Tasks", Member(run.Pane, "currentView").ToString());
        }

        /// <summary>Chooses an entry of a pane list by keyboard (select, Enter), as the list's button does.</summary>
        internal static void Choose(ListBox list, string text)
        {
            // Items are matched by their ShowText member, not by ToString; an unknown text gives
            // IndexOf -1, which leaves no item selected.
            list.SelectedIndex = list.Items.Cast<object>().Select(i => Member(i, "ShowText").ToString()).ToList().IndexOf(text);
            // OnKeyDown is protected, so it is reached by reflection; Invoke dispatches to the
            // list's override and raises KeyDown, so the list's own Enter handling runs the chosen
            // entry.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new KeyEventArgs(Keys.Enter) });
            HostRun.Pump(500);
        }

        [Fact]
        public void FinalisationTasksChangeTheDocument()
        {
            var seen = new List<string>();
            // The inner using ends first, so the answerer outlives the run and boxes raised while
            // the run closes are still answered.
            using (AnswerBoxes(seen))
            using (var run = new HostRun(HostRun.CopyOf(Sample)))
            {
                var doc = run.Word.ActiveDocument;
                // An author is set so the clear-properties task below has a value to remove.
                doc.BuiltInDocumentProperties["Author"].Value = "Someone";
                // Tracking is on only for the insertion, so that text becomes a revision and no
                // later edit adds another.
                doc.TrackRevisions = true;
                doc.Content.InsertAfter(" Added later.");
                doc.TrackRevisions = false;
                OpenTasks(run);
                // The same TaskListBox member holds the Tasks entries here and the Reports entries
                // in the forward-button test.
                var tasks = (ListBox)Member(Member(run.Pane, "EnsureTaskListContainerPane"), "TaskListBox");

                // Each task is checked against the state it changes: a revision exists before
                // Accept, none after, and the inserted words stay as plain text.
                Assert.True(doc.Revisions.Count > 0);
                Choose(tasks, "Accept tracked changes");
                Assert.Equal(0, doc.Revisions.Count);
                Assert.Contains("Added later.", doc.Content.Text);

                // The sample holds exactly one comment, which the Remove comment boxes task
                // deletes.
                Assert.Equal(1, doc.Comments.Count);
                Choose(tasks, "Remove comment boxes");
                Assert.Equal(0, doc.Comments.Count);

                Choose(tasks, "Clear document properties");
                // The as-cast turns a non-string value into null, so it counts as empty as well.
                Assert.True(string.IsNullOrEmpty(doc.BuiltInDocumentProperties["Author"].Value as string));

                Choose(tasks, "Update table of contents");
                // The sample has no table of contents, so the only sign the task ran is the box
                // text collected in seen.
                Assert.Contains(seen, s => s.Contains("There are no tables of contents"));
            }
        }

        [Fact]
        public void SpaceTasksCleanTheText()
        {
            var seen = new List<string>();
            // Runs of two and three spaces, spaces before a comma, semicolon and full stop, and
            // spaces on both sides of the second line give each space task work.
            var path = HostRun.TextDocument("One  two   three , four ; five .\r\n  Indented line stays.  \r\n");
            using (AnswerBoxes(seen))
            using (var run = new HostRun(path))
            {
                var doc = run.Word.ActiveDocument;
                OpenTasks(run);
                var tasks = (ListBox)Member(Member(run.Pane, "EnsureTaskListContainerPane"), "TaskListBox");
                // The list must be visible with eight entries; the message carries visibility,
                // count, pane state and the collected boxes.
                Assert.True(tasks.Visible && tasks.Items.Count == 8, tasks.Visible + " " + tasks.Items.Count + " " + run.Pane.Visible + string.Join("\n", seen));
                Choose(tasks, "Two spaces to one");
                Choose(tasks, "Remove spaces before punctuation");
                Choose(tasks, "Remove spaces at end of paragraphs");
                // Traced: the space runs become single spaces, the spaces before ',', ';' and '.'
                // go, and the second line loses its trailing spaces but keeps its two leading
                // ones; each paragraph ends in '\r'.
                Assert.Equal("One two three, four; five.\r  Indented line stays.\r", doc.Content.Text);
                // Exactly two of the collected boxes report three replaced spaces.
                Assert.Equal(2, seen.Count(s => s.Contains("replaced: 3 spaces")));
            }
        }

        [Fact]
        public void ChangesReportIsReachedFromTheTasksView()
        {
            var seen = new List<string>();
            using (AnswerBoxes(seen))
            using (var run = new HostRun(HostRun.CopyOf(Sample)))
            {
                OpenTasks(run);
                // The forward button sits in the navigation pane reached through
                // EnsureErrorNavigationPane.
                var forward = (Button)Member(Member(run.Pane, "EnsureErrorNavigationPane"), "forwardButton");
                // The check run's error form closes the pane, and a hidden button takes no
                // PerformClick, so its click is raised as the button would raise it.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(forward, new object[] { EventArgs.Empty });
                HostRun.Pump(500);
                // Assert.True with a message shows the view, button text, enabled state and boxes
                // on failure.
                Assert.True("Reports" == Member(run.Pane, "currentView").ToString(), Member(run.Pane, "currentView") + " " + forward.Text + " " + forward.Enabled + " " + string.Join("\n", seen));
                var reports = (ListBox)Member(Member(run.Pane, "EnsureTaskListContainerPane"), "TaskListBox");
                Assert.True(reports.Visible);
                Choose(reports, "Changes report");
                // SingleOrDefault throws if more than one report form is open and gives null if
                // none is, which the next assert reports with the boxes.
                var report = Application.OpenForms.OfType<PerfectIt.ReportDisplay>().SingleOrDefault();
                Assert.True(report != null, string.Join("\n", seen));
                var text = run.Find<TextBox>(report, "txt_Report").Text;
                Assert.Contains("Hyphenation", text);
                // Every check run is named, those that found nothing too.
                Assert.DoesNotContain(text.Split('\n'), line => line.StartsWith(": "));
                // The button named button_Save is judged by the clipboard: it must hold the full
                // report text.
                run.Find<Button>(report, "button_Save").PerformClick();
                HostRun.Pump(500);
                Assert.Equal(text, Clipboard.GetText());
            }
        }

        [Fact]
        public void ResetAndHideReturnToTheStartView()
        {
            var seen = new List<string>();
            using (AnswerBoxes(seen))
            using (var run = new HostRun(HostRun.CopyOf(Sample)))
            {
                OpenTasks(run);
                // The pane's close box, then the ribbon's Start: the pane comes back at its start view.
                Descendants(run.Window).OfType<Button>().Single(b => b.Text == "X" && b.Visible).PerformClick();
                run.ClickRibbon("StartButtonId");
                // Both must hold: the pane is shown again, and at Start rather than the Tasks view
                // it was closed in.
                Assert.True(run.Pane.Visible && Member(run.Pane, "currentView").ToString() == "Start");

                // A new run: the navigation buttons sit side by side again.
                OpenTasks(run);
                var nav = Member(run.Pane, "EnsureErrorNavigationPane");
                // The skip button's right edge may touch but never pass the forward button's left
                // edge, so the two do not overlap.
                Assert.True(((Control)Member(nav, "skipButton")).Right <= ((Control)Member(nav, "forwardButton")).Left);

                // The top menu's Reset item returns the pane from the Tasks view to Start.
                var top = Member(run.Pane, "EnsureTopMenu");
                ((ToolStripItem)Member(top, "menuReset")).PerformClick();
                HostRun.Pump(500);
                Assert.Equal("Start", Member(run.Pane, "currentView").ToString());

                // Clicking the item menuPaneHide returns must leave the pane hidden.
                menuPaneHide(top).PerformClick();
                HostRun.Pump(500);
                Assert.False(run.Pane.Visible);
            }
        }

        [Fact]
        public void RefreshSettingsReadsTheStylesAgainAndRepeatsTheCheck()
        {
            var seen = new List<string>();
            using (AnswerBoxes(seen))
            using (var run = new HostRun(HostRun.CopyOf(Sample)))
            {
                StartChecks(run);
                var repeat = (Button)Member(Member(run.Pane, "CurrentCheckInfo"), "buttonRepeat");
                // The check counts as settled only when its Repeat button shows and the pane is
                // idle; the same condition is reused after the refresh.
                Func<bool> idle = () => repeat.Visible && Idle(run);
                Assert.True(HostRun.Pump(120000, idle), string.Join("\n", seen));
                // Kept to prove the refresh repeats this same check.
                var check = run.Pane.Model.CurrentCheck;

                // Another window's add-in deletes a style from the shared library: Refresh settings
                // (the Repeat button's handler too) reads the library again and runs the check again.
                var styles = PerfectIt.Configuration.SingletonServices.StyleService;
                // IfNone throws, so a missing style fails the test before anything is deleted.
                var deleted = styles.GetStyle(TorvoTor.PerfectIt.DataTypes.Styles.StyleId.New("US English")).IfNone(() => throw new Exception("US English missing"));
                var other = deleted.Id;
                // The delete goes to the repository, so the service sees it only once it reads the
                // library again.
                PerfectIt.Configuration.SingletonServices.StyleRepository.Delete("DeleteStyle", other);
                try
                {
                    ((ToolStripItem)Member(Member(run.Pane, "EnsureTopMenu"), "menuRefreshSettings")).PerformClick();
                    // Both halves are needed: the service no longer finds the style, and the
                    // repeated check has settled.
                    Assert.True(HostRun.Pump(30000, () => styles.GetStyle(other).IsNone && idle()));
                    Assert.Equal(check, run.Pane.Model.CurrentCheck);
                    Assert.Equal("TestInfo", Member(run.Pane, "currentView").ToString());
                }
                finally
                {
                    // The style goes back into the per-user library, for the next run.
                    styles.ProcessCommand(styles.NewCreateStyleCommand(deleted));
                }
            }
        }

        /// <summary>The texts of the tooltips and balloons on screen.</summary>
        private static IEnumerable<string> Tips()
        {
            // Tooltip windows are not forms and never appear in Application.OpenForms, so the
            // internal window table of the Windows Forms assembly is read by reflection.
            var hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            var windows = (System.Collections.Hashtable)hwnd.GetField("windows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var shown = new List<string>();
            // The values are copied to a list first, so windows created or destroyed during the
            // loop cannot break the enumeration.
            foreach (var h in windows.Values.Cast<object>().ToList())
                try
                {
                    var c = Control.FromHandle((IntPtr)hwnd.GetProperty("Handle").GetValue(h));
                    // Only visible controls whose type name contains ToolTip count, and their Text
                    // is the tip shown.
                    if (c != null && c.Visible && c.GetType().Name.Contains("ToolTip")) shown.Add(c.Text);
                }
                catch (InvalidCastException) { } // a window no control owns
            // Built eagerly, so each call shows the screen at that moment; the wait below calls
            // Tips again on every poll.
            return shown;
        }

        [Fact]
        public void LegalTipAndSeeMoreShow() => HostRun.KeepUserState(() =>
        {
            var seen = new List<string>();
            // The text mixes legal wording with differing spellings of the same words, which the
            // tip and the Preferred spellings check are asserted on below.
            var path = HostRun.TextDocument("Whereas the plaintiff v. Smith sent an e-mail, the defendant sent an email.\r\nHereinafter the statute in Section 4 applies to the color of the centre.\r\n");
            using (AnswerBoxes(seen))
            using (var run = new HostRun(path))
            {
                // The first Start creates the pane so its preferences can be reached.
                run.ClickRibbon("StartButtonId");
                var prefs = (PerfectIt.Preferences.UserPreferences)Member(run.Pane, "PreferencesService");
                // Balloon help and the two tracked items are set before the pane is shown again.
                prefs.BalloonHelp = true;
                prefs.TrackedItems.Set("NumberDisplayed", 2);
                prefs.TrackedItems.Set("BalloonInstanceActive", false);
                // Hiding and starting again shows the pane afresh under the new preferences.
                menuPaneHide(Member(run.Pane, "EnsureTopMenu")).PerformClick();
                run.ClickRibbon("StartButtonId");
                // On failure the message lists every tip on screen.
                Assert.True(HostRun.Pump(12000, () => Tips().Any(t => t.Contains("legal document"))), string.Join("|", Tips()));

                OpenTasks(run);
                var menu = (ToolStripMenuItem)Member(Member(run.Pane, "EnsureTopMenu"), "buttonRunSubsystems");
                // Declared null first so the lambda can call itself; it flattens the menu
                // depth-first, each item before its submenu's items.
                Func<ToolStripItemCollection, IEnumerable<ToolStripItem>> all = null;
                all = items => items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripMenuItem m ? all(m.DropDownItems) : new ToolStripItem[0]));
                // First finds the entry even inside a submenu and throws if it is absent.
                all(menu.DropDownItems).First(i => i.Text == "Preferred spellings").PerformClick();
                var info = (PerfectIt.TaskPaneUI.CurrentCheckInfoPane)Member(run.Pane, "CurrentCheckInfo");
                var seeMore = (Button)Member(info, "buttonSeeMore");
                Assert.True(HostRun.Pump(20000, () => seeMore.Visible), string.Join("\n", seen));
                seeMore.PerformClick();
                var explanation = (Control)Member(run.Pane, "DetailedExplanation");
                // After See more, the detailed explanation must be visible and some control in it
                // must mention British.
                Assert.True(explanation.Visible && Descendants(explanation).Any(c => c.Text.Contains("British")));
            }
        });

        /// <summary>
        /// Returns the menuTaskPaneHorizontal item of the given top menu, which the tests click to
        /// hide the pane.
        /// </summary>
        private static ToolStripItem menuPaneHide(object top) => (ToolStripItem)Member(top, "menuTaskPaneHorizontal");
    }
}
