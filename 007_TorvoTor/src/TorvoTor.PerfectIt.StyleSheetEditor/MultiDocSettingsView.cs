/*
 * A dialog that edits the folder list and test type of a multi-document run. The constructor
 * copies both values from the model into a list box and a combo box. Add and Remove change only
 * those controls. SaveAndClose writes the controls back into the model and then asks the
 * controller to save. Cancel closes through its DialogResult alone and never reaches the model.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PerfectIt.MultiDoc;

namespace TorvoTor.PerfectIt.StyleSheetEditor
{
    /// <summary>
    /// The multi-document run's settings: the folders whose documents are checked and what is
    /// done with each document. OK puts them into the shared model and saves them through the
    /// controller; Cancel leaves both as they were.
    /// </summary>
    public class MultiDocSettingsView : Form
    {
        private readonly MultiDocSettingsModel model;
        private readonly MultiDocController controller;
        private readonly ListBox folderList;
        private readonly ComboBox testTypeBox;

        public MultiDocSettingsView(MultiDocSettingsModel model, MultiDocController controller)
        {
            this.model = model ?? throw new ArgumentNullException(nameof(model));
            this.controller = controller ?? throw new ArgumentNullException(nameof(controller));

            Text = "Multi-document settings";
            Size = new Size(520, 360);

            folderList = new ListBox { Name = "lstFolders", Dock = DockStyle.Fill, IntegralHeight = false };
            // The items are a copy of the model's folders, so adding or removing entries leaves
            // the model unchanged until SaveAndClose runs.
            folderList.Items.AddRange(model.FolderList.Cast<object>().ToArray());

            testTypeBox = new ComboBox { Name = "cmbTestType", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            testTypeBox.Items.AddRange(Enum.GetValues(typeof(MultiDocTestType)).Cast<object>().ToArray());
            // The items are the boxed enum values, so assigning the model's value selects the
            // matching entry by equality.
            testTypeBox.SelectedItem = model.TestType;

            // With right-to-left flow the first control added sits at the right: Cancel, then OK,
            // Remove and, leftmost, Add folder.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK has no DialogResult so that the click reaches SaveAndClose before the form
            // closes; SaveAndClose sets the result itself.
            var ok = new Button { Name = "btnOK", Text = "OK" };
            var remove = new Button { Name = "btnRemoveFolder", Text = "Remove" };
            var add = new Button { Name = "btnAddFolder", Text = "Add folder..." };
            ok.Click += (s, e) => SaveAndClose();
            remove.Click += (s, e) =>
            {
                // With nothing selected SelectedIndex is -1, so Remove does nothing.
                if (folderList.SelectedIndex >= 0)
                    folderList.Items.RemoveAt(folderList.SelectedIndex);
            };
            add.Click += (s, e) => AddFolder();
            buttons.Controls.AddRange(new Control[] { cancel, ok, remove, add });
            AcceptButton = ok;
            CancelButton = cancel;

            // Docking is laid out from the last control added, so the combo claims the top and the
            // buttons the bottom before the Fill list takes the space left.
            Controls.Add(folderList);
            Controls.Add(testTypeBox);
            Controls.Add(buttons);
        }

        private void AddFolder()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // Contains matches the exact string, so a chosen path already in the list is not
                // added twice; a cancelled dialog adds nothing.
                if (dialog.ShowDialog(this) == DialogResult.OK && !folderList.Items.Contains(dialog.SelectedPath))
                    folderList.Items.Add(dialog.SelectedPath);
            }
        }

        private void SaveAndClose()
        {
            // The model's list is replaced with the items in their shown order.
            model.FolderList = folderList.Items.Cast<string>().ToList();
            // With no selection the model keeps its previous test type.
            if (testTypeBox.SelectedItem is MultiDocTestType testType)
                model.TestType = testType;
            // Saving comes after both fields are set, so the controller saves the edited values.
            controller.SaveSettings();

            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
