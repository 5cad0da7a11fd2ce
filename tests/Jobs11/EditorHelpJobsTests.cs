using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PerfectIt.Properties;
using Tests.Start;
using Xunit;

namespace Tests.Jobs11
{
    public class EditorHelpJobsTests
    {
        [Fact]
        public void EditStyleSheetOpensTheEditorOnTheCurrentStyle()
        {
            using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
            {
                run.ClickRibbon("StartButtonId");
                Assert.True(HostRun.Pump(10000, () => run.Pane?.Visible == true));
                string editor = null;
                using (new Answer(run.Window, form => { editor = form.GetType().Name + "|" + Answer.Texts(form); form.Close(); }))
                    run.ClickRibbon("ManageStyleSheetId", 3000);
                Assert.StartsWith("StyleSheetEditor|", editor);
                Assert.Contains("MyStyle", editor);
            }
        }

        [Fact]
        public void HelpTopicsHandTheDocumentationAddressToTheOpener()
        {
            var opened = new List<string>();
            var help = new TorvoTor.HelpService.HelpService(new Uri(Settings.Default.DocsUrl), opened.Add);
            help.GettingStarted();
            help.UsingPerfectIt();
            help.Options();
            Assert.Equal(3, opened.Count);
            Assert.All(opened, url => Assert.StartsWith(Settings.Default.DocsUrl.TrimEnd('/'), url));
            Assert.Equal(3, new HashSet<string>(opened).Count);
        }
    }
}
