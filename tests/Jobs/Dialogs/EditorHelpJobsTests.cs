/*
 * Checks two ribbon-level features. Edit Style Sheet must open the StyleSheetEditor on the user's
 * own style, and the help service must turn three topics into three distinct addresses under the
 * configured documentation URL. Each address is passed to the given opener rather than launched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PerfectIt.Properties;
using Tests.Start;
using Xunit;

namespace Tests.Jobs.Dialogs
{
    public class EditorHelpJobsTests
    {
        [Fact]
        public void EditStyleSheetOpensTheEditorOnTheCurrentStyle() => HostRun.KeepUserState(() =>
        {
            using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
            {
                run.ClickRibbon("StartButtonId");
                Assert.True(HostRun.Pump(10000, () => run.Pane?.Visible == true));
                // A built-in style is read-only; the user's own style is the one that opens for editing.
                StyleChoiceTests.Pick(run.Find<ComboBox>(run.Window, "250"), "MyStyle");
                HostRun.Pump(500);
                string editor = null;
                // The first dialog that appears has its type name and visible texts recorded, then
                // it is closed so the ribbon click, given 3 s, can return.
                using (new Answer(form => { editor = form.GetType().Name + "|" + string.Join("\n", Answer.Texts(form)); form.Close(); }))
                    run.ClickRibbon("ManageStyleSheetId", 3000);
                Assert.StartsWith("StyleSheetEditor|", editor);
                Assert.Contains("MyStyle", editor);
            }
        });

        [Fact]
        public void HelpTopicsHandTheDocumentationAddressToTheOpener()
        {
            var opened = new List<string>();
            // Passing opened.Add as the opener records each address instead of opening it.
            var help = new TorvoTor.HelpService.HelpService(new Uri(Settings.Default.DocsUrl), opened.Add);
            help.GettingStarted();
            help.UsingPerfectIt();
            help.Options();
            Assert.Equal(3, opened.Count);
            // The trailing slash is trimmed so the prefix matches whether or not the setting ends
            // with one.
            Assert.All(opened, url => Assert.StartsWith(Settings.Default.DocsUrl.TrimEnd('/'), url));
            // Three distinct entries show that each topic maps to its own address.
            Assert.Equal(3, new HashSet<string>(opened).Count);
        }
    }
}
