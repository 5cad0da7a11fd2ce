/*
 * Checks that a style chosen on the ribbon or in the pane is written to the local ini file and
 * becomes current after a restart. Three host runs each open a copy of the sample. The first picks
 * on the ribbon. The second finds that choice in both pickers and picks in the pane. The third
 * confirms the pane's choice. Pick is shared with the other dialog tests.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt.Configuration;
using Tests.Start;
using Xunit;

namespace Tests.Jobs.Dialogs
{
    public class StyleChoiceTests
    {
        internal static readonly string Sample = Path.Combine(StartTests.TestRoot(), "example", "sample.docx");

        /// <summary>Chooses an item as a user does: the selection, then its commit.</summary>
        internal static void Pick(ComboBox box, string name)
        {
            box.SelectedItem = box.Items.Cast<object>().First(item => item.ToString() == name);
            // Setting SelectedItem from code does not raise SelectionChangeCommitted in WinForms,
            // so the protected raiser is invoked through reflection to act as the user's commit.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(box, new object[] { System.EventArgs.Empty });
        }

        [Fact]
        public void TheStyleChosenOnTheRibbonOrInThePaneIsSavedAndCurrentAfterARestart() => HostRun.KeepUserState(() =>
        {
            // This ini file in the local folder holds the saved CurrentStyle line.
            var ini = Path.Combine(SingletonServices.LocalFolder, "PerfectItV42.ini");
            using (var run = new HostRun(HostRun.CopyOf(Sample)))
            {
                run.ClickRibbon("StartButtonId");
                Assert.True(HostRun.Pump(10000, () => run.Pane?.Visible == true));
                Pick(run.Find<ComboBox>(run.Window, "250"), "UK English");
                HostRun.Pump(500);
                Assert.Contains("CurrentStyle = UK English", File.ReadAllText(ini));
            }

            using (var run = new HostRun(HostRun.CopyOf(Sample)))
            {
                Assert.Equal("UK English", run.Find<ComboBox>(run.Window, "250").SelectedItem?.ToString());
                run.ClickRibbon("StartButtonId");
                Assert.True(HostRun.Pump(10000, () => run.Pane?.Visible == true));
                // The pane has its own picker, which must show the same saved style.
                var picker = run.Find<ComboBox>(run.Pane, "StyleNames");
                Assert.Equal("UK English", picker.SelectedItem?.ToString());
                Pick(picker, "MyStyle");
                HostRun.Pump(500);
                // A choice made in the pane must also update the ribbon's picker.
                Assert.Equal("MyStyle", run.Find<ComboBox>(run.Window, "250").SelectedItem?.ToString());
            }

            using (var run = new HostRun(HostRun.CopyOf(Sample)))
                Assert.Equal("MyStyle", run.Find<ComboBox>(run.Window, "250").SelectedItem?.ToString());
        });
    }
}
