/*
 * Maps keyboard shortcuts in the task pane to the same buttons, fix choices and commands that the
 * mouse reaches, and keeps Tab, Enter, Space and the arrow keys moving within the pane.
 * HandleKeyDownAsync takes Windows virtual-key codes from the add-in host's key-down event and
 * returns whether it consumed the key. Any key it does not recognise takes the pane out of
 * keyboard mode. The nested closure classes carry the pane as their owner, together with the one
 * value each callback needs, into menu building, report display, tree-node clicks and style
 * transforms.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.MSO;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using LanguageExt;
using PerfectIt.TaskPaneUI;

namespace PerfectIt
{
    public partial class PerfectItTaskPane
    {
        /// <summary>
        /// Holds the menu item and tree view that one menu build fills, so that each check group or
        /// check type lands in both at once.
        /// </summary>
        private sealed class MenuBuildContext
        {
            public PerfectItTaskPane owner;
            public MainStripMenuItemEx menuItem;
            public TorvoTor.Controls.PopupTreeView treeView;
            public Action<IGrouping<string, CheckType>> addGroupAction;
            public Action<CheckType> addCheckTypeAction;

            internal void ApplyResult(Either<CheckType, IGrouping<string, CheckType>> e)
            {
                // The Either's right side, a named group of check types, goes to AddGroup and its
                // left side, a single CheckType, goes to AddCheckType; both delegates are created
                // on first use and reused afterwards.
                e.Match(addGroupAction ??= new Action<IGrouping<string, CheckType>>(AddGroup), addCheckTypeAction ??= new Action<CheckType>(AddCheckType));
            }

            /// <summary>
            /// The tree view is cast to the WinForms TreeView to reach its Nodes collection, and
            /// the group is added to the dropdown and to the tree in the same call.
            /// </summary>
            internal void AddGroup(IGrouping<string, CheckType> e) => owner.AddCheckGroupMenu(menuItem.DropDownItems, ((TreeView)treeView).Nodes, e);

            internal void AddCheckType(CheckType e) => owner.AddCheckMenuItem(menuItem.DropDownItems, ((TreeView)treeView).Nodes, e);
        }

        /// <summary>
        /// Carries the finished report text to a callback that displays it.
        /// </summary>
        private sealed class AbbrevTableResult
        {
            public string reportText;
            public PerfectItTaskPane owner;

            /// <summary>
            /// The report window opens modeless, so this returns as soon as the window is shown.
            /// </summary>
            internal void ShowReport()
            {
                ReportDisplay reportDisplay = new ReportDisplay(reportText, StringResources.GetString(564405376));
                reportDisplay.Show();

                // After the report appears, any regex pattern on the current check data model is
                // cleared; with no current model, the report is still shown and nothing else
                // changes.
                if (PerfectIt.Models.AppModelExtensions.GetCurrentCheckDataModel(owner.Model) != null)
                {
                    PerfectIt.Models.AppModelExtensions.GetCurrentCheckDataModel(owner.Model).RegexPattern = string.Empty;
                }
            }
        }

        /// <summary>
        /// The empty lambda passed as the second argument means nothing extra runs once
        /// RunChecksAsync completes through the handler.
        /// </summary>
        private async void OnRunChecksAsync(object sender, EventArgs e)
        {
            await InvokeWithHandlerAsync(RunChecksAsync, () => { });
        }

        /// <summary>
        /// The sender's string form is used as the command name, the same way tree-node clicks pass
        /// their node text.
        /// </summary>
        private async void OnCommandItemClick(object sender, EventArgs e)
        {
            await ExecuteCommandAsync(sender.ToString());
        }

        /// <summary>
        /// Returns true for every key listed below, even where the key does nothing at the moment,
        /// such as Left and Right or Enter on a control with no action; only the default branch
        /// returns false.
        /// </summary>
        internal async Task<bool> HandleKeyDownAsync(object sender, ADXKeyDownEventArgs e)
        {
            bool handled = true;
            switch (e.VirtualKey)
            {
                // A clicks Apply, B goes to the previous error, X closes the pane, and J starts a
                // check run without waiting for it.
                case 65:
                    EnsureTaskListContainerPane().ApplyButton.PerformClick();
                    break;
                case 66:
                    EnsureErrorNavigationPane().PreviousButton.PerformClick();
                    break;
                case 88:
                    OnCloseClicked(sender, e);
                    break;
                case 72:
                case 112:
                    // F1
                    ShowCheckHelp();
                    break;
                case 74:
                    OnRunChecksAsync(sender, e);
                    break;
                // F fixes and U undoes through the same awaited handler, and S clicks Start, while
                // N goes to the next error.
                case 70:
                    await HandleFixButtonActionAsync(PerfectIt.DataTypes.FixButtonAction.Fix, e);
                    break;
                case 83:
                    EnsureStartButtonsPane().StartButton.PerformClick();
                    break;
                case 78:
                    EnsureErrorNavigationPane().NextButton.PerformClick();
                    break;
                case 85:
                    await HandleFixButtonActionAsync(PerfectIt.DataTypes.FixButtonAction.Undo, e);
                    break;
                case 84:
                    // Switching between fixes is only allowed when both radio buttons are shown.
                    // The list on the side being switched to is reset to its first entry and
                    // refreshed before its radio button is checked, and ShowChosenFixListAsync runs
                    // after either branch.
                    if (((System.Windows.Forms.Control)FixContainer.PreferredRadioButton).Visible
                        && ((System.Windows.Forms.Control)FixContainer.AlternativeRadioButton).Visible)
                    {
                        // If the preferred fix is checked, T switches to the alternative;
                        // otherwise it switches to the preferred fix.
                        if (((TorvoTor.Controls.CheckBox)FixContainer.PreferredRadioButton).Checked)
                        {
                            EnsureTaskListContainerPane().AlternativeListBox.SelectedIndex = 0;
                            await SelectReverseLocationAsync();
                            ((TorvoTor.Controls.CheckBox)FixContainer.AlternativeRadioButton).Checked = true;
                        }
                        else
                        {
                            EnsureTaskListContainerPane().PreferredListBox.SelectedIndex = 0;
                            await SelectMainLocationAsync();
                            ((TorvoTor.Controls.CheckBox)FixContainer.PreferredRadioButton).Checked = true;
                        }
                        await ShowChosenFixListAsync();
                    }
                    break;
                case 9:
                    // Tab
                    var focusedControl = PerfectItTaskPane.FindFocusedControl(this);
                    var nextControl = ((System.Windows.Forms.Control)this).GetNextControl(focusedControl, forward: true);
                    // With nothing after the focused control, focus wraps to Start only when that
                    // button is visible; otherwise nextControl stays null and focus does not move.
                    if (nextControl == null)
                    {
                        if (((System.Windows.Forms.Control)EnsureStartButtonsPane().StartButton).Visible)
                        {
                            nextControl = EnsureStartButtonsPane().StartButton;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Controls that cannot take focus by Tab are skipped, and the
                            // preferred radio button is always skipped, so Tab never lands on it.
                            while (!(nextControl.TabStop && nextControl.Visible && nextControl.Enabled)
                                   || (object)nextControl == (object)FixContainer.PreferredRadioButton)
                            {
                                nextControl = ((System.Windows.Forms.Control)this).GetNextControl(nextControl, forward: true);
                                if (nextControl == null)
                                {
                                    // Running off the end wraps to Start, but here the test is on
                                    // the whole start-buttons pane being visible rather than on
                                    // the button itself.
                                    if (EnsureStartButtonsPane().Visible)
                                    {
                                        nextControl = EnsureStartButtonsPane().StartButton;
                                    }

                                    break;
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                            // If walking the controls throws, focus falls back to Start when it is
                            // visible, or stays on the last control reached.
                            if (((System.Windows.Forms.Control)EnsureStartButtonsPane().StartButton).Visible)
                            {
                                nextControl = EnsureStartButtonsPane().StartButton;
                            }
                        }
                    }

                    // Null-conditional call, so a null nextControl leaves focus where it is.
                    nextControl?.Focus();

                    break;
                case 13:
                case 32:
                    // Enter or Space
                    focusedControl = PerfectItTaskPane.FindFocusedControl(this);
                    // Only these four buttons respond to Enter or Space; on any other focused
                    // control the key is still counted as handled but nothing happens.
                    if ((object)focusedControl == (object)EnsureTaskListContainerPane().ApplyButton)
                    {
                        EnsureTaskListContainerPane().ApplyButton.PerformClick();
                    }
                    else if ((object)focusedControl == (object)EnsureErrorNavigationPane().PreviousButton)
                    {
                        EnsureErrorNavigationPane().PreviousButton.PerformClick();
                    }
                    else if ((object)focusedControl == (object)EnsureErrorNavigationPane().NextButton)
                    {
                        EnsureErrorNavigationPane().NextButton.PerformClick();
                    }
                    else if ((object)focusedControl == (object)EnsureStartButtonsPane().StartButton)
                    {
                        EnsureStartButtonsPane().StartButton.PerformClick();
                    }

                    break;
                // Left and Right are consumed without any action, so they do not drop the pane out
                // of keyboard mode.
                case 37:
                case 39: break;
                // The radio button is checked before its handler is called, so the handler sees
                // the new choice, just as after a click.
                case 49:
                case 97:
                    // One, also on the numpad
                    ((TorvoTor.Controls.CheckBox)FixContainer.PreferredRadioButton).Checked = true;
                    OnPreferredFixClickedAsync(FixContainer.PreferredRadioButton, new System.EventArgs());
                    break;
                case 50:
                case 98:
                    // Two, also on the numpad
                    ((TorvoTor.Controls.CheckBox)FixContainer.AlternativeRadioButton).Checked = true;
                    OnAlternativeFixClickedAsync(FixContainer.AlternativeRadioButton, new System.EventArgs());
                    break;
                // Up and Down move within whichever list GetCurrentListBoxData reports as current;
                // its other tuple parts are unused here.
                case 38:
                case 40:
                    var (listBox, ranges, leftTexts, rightTexts, listBoxProperties) = GetCurrentListBoxData();
                    if ((object)listBox == (object)EnsureTaskListContainerPane().PreferredListBox)
                    {
                        // With nothing selected, the first Up or Down selects item 0 and does not
                        // move the document selection.
                        if (EnsureTaskListContainerPane().PreferredListBox.SelectedIndex == -1)
                        {
                            EnsureTaskListContainerPane().PreferredListBox.SelectedIndex = 0;
                        }
                        else
                        {
                            // At either end the key is ignored: with 3 items and index 2, Down
                            // breaks out of the outer switch and leaves index 2.
                            if (EnsureTaskListContainerPane().PreferredListBox.SelectedIndex == EnsureTaskListContainerPane().PreferredListBox.Items.Count - 1
                                && e.VirtualKey == 40)
                            {
                                break;
                            }

                            if (EnsureTaskListContainerPane().PreferredListBox.SelectedIndex == 0 && e.VirtualKey == 38)
                            {
                                break;
                            }

                            switch (e.VirtualKey)
                            {
                                case 40:
                                {
                                    EnsureTaskListContainerPane().PreferredListBox.SelectedIndex++;
                                    // Moving in the preferred list moves the document selection to
                                    // that entry's location.
                                    await SelectMainLocationAsync();
                                    break;
                                }
                                case 38:
                                {
                                    EnsureTaskListContainerPane().PreferredListBox.SelectedIndex--;
                                    await SelectMainLocationAsync();
                                    break;
                                }
                            }
                        }
                    }
                    else if ((object)listBox == (object)EnsureTaskListContainerPane().AlternativeListBox)
                    {
                        // Same rules as the preferred list, but moves go through
                        // SelectReverseLocationAsync.
                        if (EnsureTaskListContainerPane().AlternativeListBox.SelectedIndex == -1)
                        {
                            EnsureTaskListContainerPane().AlternativeListBox.SelectedIndex = 0;
                        }
                        else
                        {
                            if (EnsureTaskListContainerPane().AlternativeListBox.SelectedIndex == EnsureTaskListContainerPane().AlternativeListBox.Items.Count - 1
                                && e.VirtualKey == 40)
                            {
                                break;
                            }

                            if (EnsureTaskListContainerPane().AlternativeListBox.SelectedIndex == 0 && e.VirtualKey == 38)
                            {
                                break;
                            }

                            switch (e.VirtualKey)
                            {
                                case 40:
                                    EnsureTaskListContainerPane().AlternativeListBox.SelectedIndex++;
                                    await SelectReverseLocationAsync();
                                    break;
                                case 38:
                                    EnsureTaskListContainerPane().AlternativeListBox.SelectedIndex--;
                                    await SelectReverseLocationAsync();
                                    break;
                            }
                        }
                    }
                    else if ((object)listBox == (object)EnsureTaskListContainerPane().CategoryListBox)
                    {
                        // Category moves only change the list index; nothing further is awaited
                        // here, unlike the two fix lists.
                        if (EnsureTaskListContainerPane().CategoryListBox.SelectedIndex == -1)
                        {
                            EnsureTaskListContainerPane().CategoryListBox.SelectedIndex = 0;
                        }
                        else
                        {
                            if (EnsureTaskListContainerPane().CategoryListBox.SelectedIndex == EnsureTaskListContainerPane().CategoryListBox.Items.Count - 1
                                && e.VirtualKey == 40)
                            {
                                break;
                            }

                            if (EnsureTaskListContainerPane().CategoryListBox.SelectedIndex == 0 && e.VirtualKey == 38)
                            {
                                break;
                            }

                            // The boundary checks above guarantee the index stays within 0 to
                            // Items.Count - 1 after this step.
                            switch (e.VirtualKey)
                            {
                                case 40:
                                    EnsureTaskListContainerPane().CategoryListBox.SelectedIndex++;
                                    break;
                                case 38:
                                    EnsureTaskListContainerPane().CategoryListBox.SelectedIndex--;
                                    break;
                            }
                        }
                    }

                    break;
                // An unhandled key turns off the field and the pane state together, so a later
                // shortcut must restore keyboard mode first.
                default:
                    handled = false;
                    blnKeyBoardMode = false;
                    SetKeyboardMode(false);
                    break;
            }

            return handled;
        }

        /// <summary>
        /// Captures one tree-node click so its command can run asynchronously after the event
        /// returns.
        /// </summary>
        private sealed class TreeNodeClickClosure
        {
            public PerfectItTaskPane owner;
            public TreeNodeMouseClickEventArgs clickArgs;

            /// <summary>
            /// The clicked node's text is the command name passed to ExecuteCommandAsync.
            /// </summary>
            internal async void RunClick()
            {
                await owner.ExecuteCommandAsync(clickArgs.Node.Text);
            }
        }

        /// <summary>
        /// Holds the editor mode for the callbacks that run when a style transform succeeds or
        /// fails.
        /// </summary>
        private sealed class TransformClosure
        {
            public PerfectItTaskPane owner;
            public EditorMode editorMode;

            /// <summary>
            /// The chosen style itself is ignored; success only opens the style sheet editor in the
            /// captured mode.
            /// </summary>
            internal void OnStyleChosen(StyleDefinition e) => owner.ShowStyleSheetEditor(editorMode);

            /// <summary>
            /// A failure is reported in a box with an exclamation icon and an OK button, showing
            /// the failure's message along with a resource string.
            /// </summary>
            internal void OnFailure(Failure e) => DialogHelper.ShowBox(
                owner,
                e.Message,
                StringResources.GetString(564440597),
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation
            );
        }
    }
}
