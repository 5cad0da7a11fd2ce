/*
 * Uses three separate host runs to check that Manage Styles changes persist across restarts.
 * Styles are made, copied and renamed in the first run, listed and deleted in the second, and
 * confirmed gone in the third. Manage answers every form opened by the ribbon click: it runs the
 * work inside the ManageStyles form and closes any other form, such as a message box.
 */
using System.Linq;
using System.Windows.Forms;
using Tests.Start;
using Xunit;

namespace Tests.Jobs.Dialogs
{
    public class ManageStylesJobTests
    {
        /// <summary>
        /// A name, when given, is typed into txtName before the button is pressed. First throws if
        /// no such control exists, so a renamed control fails the test.
        /// </summary>
        private static void Press(Form form, string button, string name = null)
        {
            if (name != null)
                form.Controls.Find("txtName", true).OfType<TextBox>().First().Text = name;
            form.Controls.Find(button, true).OfType<Button>().First().PerformClick();
        }

        private static void Select(Form form, string style)
        {
            var list = form.Controls.Find("lstStyles", true).OfType<ListBox>().First();
            // First throws when the style is not listed.
            list.SelectedItem = list.Items.Cast<object>().First(i => i.ToString() == style);
        }

        /// <summary>
        /// The ribbon combo "250" lists the style library. Its items are read fresh on each call.
        /// </summary>
        private static string[] RibbonStyles(HostRun run) =>
            run.Find<ComboBox>(run.Window, "250").Items.Cast<object>().Select(i => i.ToString()).ToArray();

        /// <summary>Opens Manage Styles from the ribbon and works in it; message boxes are answered with OK.</summary>
        private static void Manage(HostRun run, System.Action<Form> work)
        {
            using (new Answer(form =>
            {
                if (form.GetType().Name == "ManageStyles")
                {
                    work(form);
                    form.Close();
                }
                else
                    form.Close();
            }))
                run.ClickRibbon("ManageStylesId", 4000);
        }

        [Fact]
        public void StylesMadeCopiedRenamedAndDeletedInManageStylesStayInTheLibrary()
        {
            using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
                Manage(run, form =>
                {
                    Press(form, "btnNew", "Managed A");
                    Press(form, "btnCopy", "Managed B");
                    Press(form, "btnRename", "Managed C");
                });

            using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
            {
                Assert.Contains("Managed A", RibbonStyles(run));
                Assert.Contains("Managed C", RibbonStyles(run));
                Assert.DoesNotContain("Managed B", RibbonStyles(run));
                Manage(run, form =>
                {
                    Select(form, "Managed A");
                    Press(form, "btnDelete");
                    Select(form, "Managed C");
                    Press(form, "btnDelete");
                });
            }

            using (var run = new HostRun(HostRun.CopyOf(StyleChoiceTests.Sample)))
                Assert.DoesNotContain(RibbonStyles(run), s => s.StartsWith("Managed "));
        }
    }
}
