/*
 * Builds a dialog with the current style's name at the top, the available checks as a ticked list
 * in their Order, and a row of buttons at the bottom. The ticks start from the stored selection,
 * and the Select all, Clear all and Defaults buttons all reset them through SetChecked with a
 * different test. OK writes the ticked checks into the preferences, saves them, and closes with
 * DialogResult.OK. Cancel, or the Escape key, closes without touching the preferences.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using UserPreferences = global::PerfectIt.Preferences.UserPreferences;
using Help = global::PerfectIt.Help;

namespace TorvoTor.PerfectIt.Core
{
    /// <summary>
    /// Lets the user choose which of the product's checks a run goes through. The ticked checks
    /// are stored in the preferences (<see cref="UserPreferences.SelectedChecks"/>, written to the
    /// preferences file) on OK; the caller reads them back and keeps those the style includes.
    /// </summary>
    public class ChooseChecks : Form
    {
        private readonly UserPreferences preferences;
        private readonly CheckedListBox checkList;

        public ChooseChecks(IStyleService styleService, IFeaturesService featuresService, UserPreferences preferences, StyleId currentStyle,
            string programName, Help help)
        {
            // Only preferences is checked for null; styleService and featuresService are used
            // below without a check.
            this.preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));

            Text = programName + " - Choose Checks";
            Size = new Size(420, 520);
            // The form gets key events before its controls do.
            KeyPreview = true;

            // If the service finds no style, the id's own name is shown, or nothing when the id is
            // null.
            var styleName = styleService.GetStyle(currentStyle).Map(s => s.Id.Name).IfNone(currentStyle?.Name ?? string.Empty);
            var styleLabel = new Label { Name = "lblStyle", Dock = DockStyle.Top, Height = 24, Text = "Style: " + styleName };

            checkList = new CheckedListBox { Name = "lstChecks", Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            var selected = preferences.SelectedChecks;
            // Ticks come from Contains on the stored list, so a check counts as selected only if
            // that list holds an equal CheckType.
            foreach (var check in featuresService.AvailableTests.OrderBy(c => c.Order))
                checkList.Items.Add(new CheckItem(check), selected.Contains(check));

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 72 };
            AddButton(buttons, "btnSelectAll", "Select all", () => SetChecked(_ => true));
            AddButton(buttons, "btnClearAll", "Clear all", () => SetChecked(_ => false));
            AddButton(buttons, "btnDefaults", "Defaults", () =>
            {
                var defaults = CheckTypes.GetDefaultChecks();
                SetChecked(defaults.Contains);
            });
            // With no Help object, the button does nothing.
            AddButton(buttons, "btnHelp", "Help", () => help?.UnderstandingTheTests());
            AddButton(buttons, "btnOK", "OK", SaveAndClose);
            // Its DialogResult closes the dialog without saving, and setting CancelButton makes
            // Escape do the same.
            var cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            CancelButton = cancel;
            HelpRequested += (s, e) => { help?.UnderstandingTheTests(); e.Handled = true; };

            // The list is added first so it docks last and fills the space left between the label
            // at the top and the buttons at the bottom.
            Controls.Add(checkList);
            Controls.Add(styleLabel);
            Controls.Add(buttons);
        }

        /// <summary>A check as the list shows it: by its display name.</summary>
        private sealed class CheckItem
        {
            public CheckItem(CheckType check) => Check = check;

            public CheckType Check { get; }

            /// <summary>
            /// The list shows this text for each entry.
            /// </summary>
            public override string ToString() => Check.DisplayName.Value;
        }

        private static void AddButton(Control panel, string name, string text, Action action)
        {
            var button = new Button { Name = name, Text = text };
            button.Click += (s, e) => action();
            panel.Controls.Add(button);
        }

        /// <summary>
        /// Each row's tick is set from the test applied to its check.
        /// </summary>
        private void SetChecked(Func<CheckType, bool> isChecked)
        {
            for (var i = 0; i < checkList.Items.Count; i++)
                checkList.SetItemChecked(i, isChecked(((CheckItem)checkList.Items[i]).Check));
        }

        /// <summary>Stores the ticked checks, in the list's order, and writes the preferences.</summary>
        private void SaveAndClose()
        {
            // CheckedItems follows the list's order, so the stored selection stays in Order.
            preferences.SelectedChecks = checkList.CheckedItems.Cast<CheckItem>().Select(i => i.Check).ToList();
            preferences.Write();

            // Setting OK before Close makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
