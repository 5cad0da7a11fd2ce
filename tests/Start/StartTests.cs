/*
 * Opens a copy of the sample document in the host through HostRun, waits for the style list to be
 * filled, then clicks the ribbon start button and waits for the pane to appear. The sample path is
 * built from the project root, which is found by walking up from the run directory.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.Start
{
    public class StartTests
    {
        private static readonly string Sample = Path.Combine(TestRoot(), "example", "sample.docx");

        internal static string TestRoot()
        {
            var dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            // Climbs one parent at a time and stops at the first folder that holds Program.csproj.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Program.csproj")))
                dir = dir.Parent;
            return dir.FullName;
        }

        [Fact]
        public void StartingTheModuleFillsTheStyleListAndStartOpensThePane()
        {
            using (var run = new HostRun(HostRun.CopyOf(Sample)))
            {
                var styles = run.Find<ComboBox>(run.Window, "250");
                // The result of this wait is not checked; if the list is still empty when the
                // limit of 10000 runs out, the Contains assertion below fails instead.
                HostRun.Pump(10000, () => styles.Items.Count > 0);
                Assert.Contains(styles.Items.Cast<object>(), item => item.ToString() == "UK English");
                Assert.StartsWith("PerfectIt", run.Find<GroupBox>(run.Window, "startGroup").Text);

                run.ClickRibbon("StartButtonId");
                // Pane is read with ?. because it may be null until the start button has opened
                // it.
                Assert.True(HostRun.Pump(10000, () => run.Pane?.Visible == true));
                Assert.True(run.Pane.Width >= 250);
            }
        }
    }
}
