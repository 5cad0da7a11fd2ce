using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using PerfectIt;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using PerfectIt.Models;
using PerfectIt.MultiDoc;
using PerfectIt.Properties;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using Tests.Jobs.Views;
using Tests.Start;
using Xunit;
using W = Microsoft.Office.Interop.Word;
using Word = TorvoTor.PerfectIt.Interop.Word;

namespace Tests.Jobs.MultiDocument
{
    /// <summary>
    /// The multi-document run and the regression harness. Both sit behind the
    /// multi-document pane, which the pane shows only for a registered licence with the MultiDoc
    /// setting on; the licence stand-in refuses every activation, so a user never reaches them.
    /// </summary>
    public sealed class MultiJobs : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "multi-" + Guid.NewGuid().ToString("N"));

        public MultiJobs() => Directory.CreateDirectory(folder);

        public void Dispose()
        {
            Settings.Default.MultiDoc = false;
            File.Delete(FileHelper.FullFilePath("MultiDocSettings.json"));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// With the MultiDoc setting on, Start loads the saved run settings (MultiDocController) but
        /// the unregistered (trial) licence keeps the multi-document pane, and so the run, hidden.
        /// </summary>
        [Fact]
        public void MultiDocSettingsLoadButThePaneStaysClosedWhenUnregistered()
        {
            var sample = Path.Combine(StartTests.TestRoot(), "example", "sample.docx");
            File.Copy(sample, Path.Combine(folder, "a.docx"));
            var saved = new MultiDocSettingsModel { TestType = MultiDocTestType.Dynamic };
            saved.FolderList.Add(folder);
            new MultiDocController(saved).SaveSettings();
            Settings.Default.MultiDoc = true;

            using (PaneJobs.AnswerBoxes(new List<string>()))
            using (var run = new HostRun(HostRun.CopyOf(sample)))
            {
                run.ClickRibbon("StartButtonId");
                Assert.True(HostRun.Pump(10000, () => run.Find<Button>(run.Pane, "StartButton")?.Visible == true));
                HostRun.Pump(500);

                Assert.Equal(MultiDocTestType.Dynamic, run.Pane.MultiDocSettings.TestType);
                Assert.Equal(new[] { Path.Combine(folder, "a.docx") }, run.Pane.MultiDocSettings.TestFiles());
                Assert.False(run.Pane.LicenseModel.IsRegistered);
                var multi = (Control)PaneJobs.Member(run.Pane, "EnsureMultiCheckPane");
                Assert.Same(run.Find<Button>(run.Pane, "StartButton").Parent.Parent, multi.Parent);
                Assert.False(multi.Visible);
            }
        }

        /// <summary>
        /// The pane's run, as its Run button starts it (behind the gate: the test calls it), over a
        /// folder of documents in Fix mode and in Dynamic mode: each document is opened (Fix) or
        /// handed to CheckRunner2 (Dynamic) in turn, and its results are written under its own
        /// name, with the result counts of its own issues (Fix mode also logs each fix it makes and
        /// undoes). The pane outlives the documents it closes.
        /// </summary>
        [Fact]
        public void RunWritesEachDocumentsResultsUnderItsName()
        {
            void Docx(string name, params string[] lines)
            {
                var text = Path.Combine(folder, name + ".txt");
                File.WriteAllLines(text, lines);
                var document = new W.Application().Documents.Open(text);
                document.SaveAs(Path.Combine(folder, name + ".docx"));
                File.Delete(text);
            }
            Docx("mixed", "Send an email today.", "Reply by e-mail.", "The colour is red.", "The color is blue.", "Another e-mail here.");
            Docx("plain", "A short note.", "Nothing else here.");
            Settings.Default.MultiDoc = true;

            using (PaneJobs.AnswerBoxes(new List<string>()))
            using (var run = new HostRun(HostRun.CopyOf(Path.Combine(StartTests.TestRoot(), "example", "sample.docx"))))
            {
                run.ClickRibbon("StartButtonId");
                Assert.True(HostRun.Pump(10000, () => run.Find<Button>(run.Pane, "StartButton")?.Visible == true));
                var pane = run.Pane;
                pane.MultiDocSettings.FolderList.Add(folder);
                var name = "." + pane.PreferencesService.CurrentStyle + "." + VersionHelper.VersionForLogs + ".json";
                int Count(string file) => Regex.Matches(File.ReadAllText(file), "\"mainLocationsCount\": (\\d+)").Cast<Match>().Sum(m => int.Parse(m.Groups[1].Value));

                foreach (var mode in new[] { MultiDocTestType.Fix, MultiDocTestType.Dynamic })
                {
                    pane.MultiDocSettings.TestType = mode;
                    var before = Directory.GetDirectories(FileHelper.FullFilePath(string.Empty));
                    var task = (Task)typeof(PerfectItTaskPane).GetMethod("MultiDocOpenAndCheckFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane, new object[] { EventArgs.Empty });
                    Assert.True(HostRun.Pump(300000, () => task.IsCompleted));
                    task.GetAwaiter().GetResult();
                    var results = Directory.GetDirectories(FileHelper.FullFilePath(string.Empty)).Except(before).Single();

                    foreach (var doc in new[] { "mixed", "plain" })
                        Assert.Contains("\"document\": \"" + doc + "\"", File.ReadAllText(Path.Combine(results, doc + name)));
                    // Fix mode's own file holds the counts of each check it ran; Dynamic mode's are CheckRunner2's, one per edit.
                    var counts = new[] { "mixed", "plain" }.Select(doc => Directory.GetFiles(results, doc + ".*.json").Sum(Count)).ToList();
                    Assert.True(counts[0] > 0 && counts[1] == 0, mode + ": " + string.Join(", ", counts));
                    // Fix mode makes each listed fix, logs it and undoes it.
                    if (mode == MultiDocTestType.Fix)
                        Assert.Matches("\"fixed\": \"email\",\\s*\"undone\": \"e-mail\"", File.ReadAllText(Path.Combine(results, "mixed" + name)));
                    Assert.False(pane.IsDisposed);
                    Directory.Delete(results, true);
                }
            }
        }

        /// <summary>
        /// CheckRunner2 over one document through its own code (the multi-document run's Dynamic
        /// mode; it needs no registration itself): per edit an edited copy, the gather JSON of both
        /// passes, the expected and actual results, and a comparison per check. Deleting the
        /// paragraph holding an "e-mail" changes the hyphenation result but not the spacing one;
        /// two separate deletions are a complex change, for which no check is compared.
        /// </summary>
        [Fact]
        public async Task RegressionHarnessWritesEditedCopiesAndComparisons()
        {
            var doc = Path.Combine(folder, "report.txt");
            File.WriteAllLines(doc, Enumerable.Range(1, 14).Select(i => i == 1 ? "Send an email today." : i == 2 ? "Reply by e-mail." : i == 5 ? "Another e-mail here." : "Paragraph " + i + "."));
            var assembly = typeof(AddinModule).Assembly;
            var entries = assembly.GetType("EntryCollection");
            var task = (Task)assembly.GetType("CheckRunner2").GetMethod("RunAllChecks").Invoke(null, new[] { new AppModel(), new Word.Application(new W.Application()), doc,
                new List<CheckType> { CheckTypes.HyphenationWords, CheckTypes.HyphenationSpaces }, entries.GetMethod("CreateEmpty").Invoke(null, null),
                Activator.CreateInstance(assembly.GetType("MarkupWriter"), new MemoryStream()), folder, new LicenseDataModel() });
            await task;
            var results = ((IEnumerable<FileCheckResult>)entries.GetMethod("GetEntries").Invoke(task.GetType().GetProperty("Result").GetValue(task), null)).ToList();

            Assert.Equal(8, results.Count);
            var deleteFifth = results.Single(r => r.test == "[564418438]");
            Assert.Equal(new[] { "HyphenationWords" }, deleteFifth.FailedChecks);
            Assert.Empty(deleteFifth.Errors);
            Assert.Equal(new[] { "[564418232]" }, results.Single(r => r.test == "[564417628]").Errors);

            Assert.DoesNotContain("Another e-mail", File.ReadAllText(Path.Combine(folder, "report[564418535][564418438][564400451]")));
            Assert.Contains("\"Text\": \"Another e-mail here.\"", File.ReadAllText(Path.Combine(folder, "report[564418303][564418438][564418263]")));
            Assert.Contains("\"mainLocationsCount\": 1", File.ReadAllText(folder + "\\report.MyStyle.[564418438][564418527].json"));
            Assert.Contains("\"mainLocationsCount\": 2", File.ReadAllText(folder + "\\report.MyStyle.[564418438][564418537].json"));
        }
    }
}
