/*
 * Handles the teach actions of the task pane's Check menu and a few list and radio events. The two
 * click handlers build an edit context that holds this pane, a menu service over the current style
 * and a null ReturnState. They then pick one awaited action from the current check and run it
 * under a wait cursor. If a result came back, they show it in a balloon and refresh the style by
 * its id. Both handlers end by disabling the set-properties, rename and delete-selected menu
 * items, whatever the outcome, while ShowTeachChoices labels and enables the teach items from the
 * status and debug texts.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using AddinExpress.WD;
using TorvoTor.Controls.Helpers;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using PerfectIt.Configuration;
using PerfectIt.Models;
using TorvoTor.PerfectIt.StyleSheetEditor.Services;
using static LanguageExt.Prelude;
using static TorvoTor.Controls.Helpers.FormExtension;
using static TorvoTor.Controls.Helpers.ThreadSafeHelpers;
using static TorvoTor.Controls.Helpers.ThreadSafeLabelHelpers;
using static TorvoTor.Controls.Helpers.ThreadSafeToolStripStatusLabelHelpers;

namespace PerfectIt
{
    /// <summary>
    /// Extended Word taskpane
    /// </summary>
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        private async void OnAlwaysPreferClicked(object sender, EventArgs e)
        {
            var context = new StyleEditContext();
            context.Pane = this;
            // The preparer's Prepare method is handed to the menu service as a delegate rather
            // than being called here.
            var preparer = new StyleCustomizationPreparer(StyleService, SingletonServices.DefaultMyStyle);
            context.MenuService = new CustomizationMenuService(StyleService, Model.CurrentStyle, preparer.Prepare);
            // ReturnState starts null and is set by the awaited action; it stays null when no
            // action runs.
            context.ReturnState = null;
            context.OnPreferenceAdded = () =>
            {
            };

            // The check is tested against the accessibility editor mode first, and the style sheet
            // editor mode is tried only when that test fails, so a check bespoke to both modes
            // takes the accessibility path.
            switch (TorvoTor.PerfectIt.StyleSheetEditor.Helpers.CheckTypeBespokeExtension.TestBespoke(Model.CurrentCheck,
                TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy.EditorMode.Accessibility))
            {
                case true:
                    // For the accents check, the status text is set from column 0 of the current
                    // fix data at the on-screen index before the preference is added.
                    if (Model.CurrentCheck == TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes.Accents)
                        SetStatusText(Model.GetCurrentFixData().arrReverseTextFromRanges[Model.PointInFunctionOnScreen, 0]);
                    await this.CursorWaitAsync(context.AddPreference);
                    break;
                case false:
                    if (TorvoTor.PerfectIt.StyleSheetEditor.Helpers.CheckTypeBespokeExtension.TestBespoke(Model.CurrentCheck,
                        TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy.EditorMode.StyleSheetEditor))
                    {
                        // A debug text starting with "see also" in any letter case gets
                        // ApplyPrefix, and any other text gets ApplySetting.
                        if (GetDebugText().ToLower().StartsWith((@"see also")))
                        {
                            await this.CursorWaitAsync(context.ApplyPrefix);
                        }
                        else
                        {
                            await this.CursorWaitAsync(context.ApplySetting);
                        }
                    }
                    break;
            }

            // Runs after every branch; when neither mode applies no action ran and there is no
            // result to show.
            if (context.ReturnState != null)
            {
                // The balloon, the callback and the style update all read the same ReturnState,
                // and its style id chooses which style is refreshed on the UI thread.
                ShowStyleReturnBalloon(context.ReturnState);
                context.OnPreferenceAdded();
                UpdateStyleOnUiThread(context.ReturnState.GetStyle().Id);
            }

            // These three items are disabled on every path, including when no action ran.
            SetMenuItemEnabled(this, topMenu.SetPropertiesMenu, false);
            SetMenuItemEnabled(this, topMenu.RenameMenu, false);
            SetMenuItemEnabled(this, topMenu.DeleteSelectedMenu, false);
        }

        /// <summary>The teach items of the Check menu name the two forms of the issue on screen.</summary>
        private void ShowTeachChoices()
        {
            // An issue counts as on screen only when a check is chosen and the index is not
            // negative; for example, index -1 disables all three items whatever the texts are.
            var onIssue = Model.CurrentCheck != CheckType.Empty && Model.PointInFunctionOnScreen >= 0;
            // Labels are rebuilt on every call even when the items end up disabled, so an empty
            // text still yields a label such as Never find "".
            topMenu.menuAlwaysPreferSecond.Text = "Always prefer \"" + GetDebugText() + "\"";
            topMenu.menuNeverFind.Text = "Never find \"" + GetStatusText() + "\"";
            topMenu.menuNeverFindEither.Text = "Never find \"" + GetStatusText() + "\" or \"" + GetDebugText() + "\"";
            topMenu.menuNeverFind.Enabled = onIssue && !string.IsNullOrEmpty(GetStatusText());
            // Always prefer and Never find either share one condition and depend on a non-empty
            // debug text, while Never find depends on the status text alone.
            topMenu.menuAlwaysPreferSecond.Enabled = topMenu.menuNeverFindEither.Enabled = onIssue && !string.IsNullOrEmpty(GetDebugText());
        }

        private async void OnNeverFindClicked()
        {
            var context = new CustomizeContext();
            context.Owner = this;
            var preparer = new StyleCustomizationPreparer(StyleService, SingletonServices.DefaultMyStyle);
            context.MenuService = new CustomizationMenuService(StyleService, Model.CurrentStyle, preparer.Prepare);
            context.ReturnState = null;
            context.OnCompleted = () =>
            {
            };

            // The closure keeps the context as its owner; the first two cases run the closure's
            // actions and the others run the context's own.
            var closure = new CustomStyleClosure();
            closure.Owner = context;
            // The check id, cast to int, picks the action: ids 16 and 18 first copy the issue text
            // at the on-screen index into the closure, while 29 and every other id go straight to
            // a context action.
            switch ((int)Model.CurrentCheck.Id)
            {
                case 16:
                    // The text is lowercased before it is stored, so for example "Colour" is
                    // stored as "colour".
                    closure.ChoiceText = PerfectIt.Models.AppModelExtensions.GetCurrentCheckDataModel(Model).arrResultsString[Model.PointInFunctionOnScreen, 0]
                        .ToLower();
                    await this.CursorWaitAsync(closure.AddNeverFindFirst);
                    break;
                case 18:
                    // Unlike case 16, this text is stored as it is, with no change of case.
                    closure.SecondText = PerfectIt.Models.AppModelExtensions.GetCurrentCheckDataModel(Model).arrMainMatches[Model.PointInFunctionOnScreen, 0].Text;
                    await this.CursorWaitAsync(closure.AddNeverFindSecond);
                    break;
                case 29:
                    await this.CursorWaitAsync(context.AddNeverFindAndShow);
                    break;
                default:
                    await this.CursorWaitAsync(context.AddNeverFindAndSetStyle);
                    break;
            }

            // A failed action leaves ReturnState null, and there is no result to show.
            if (context.ReturnState != null)
            {
                ShowStyleReturnBalloon(context.ReturnState);
                context.OnCompleted();
                UpdateStyleOnUiThread(context.ReturnState.GetStyle().Id);
            }

            SetMenuItemEnabled(this, topMenu.SetPropertiesMenu, false);
            SetMenuItemEnabled(this, topMenu.RenameMenu, false);
            SetMenuItemEnabled(this, topMenu.DeleteSelectedMenu, false);
        }

        private async void OnMainSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Only reinitialises when the last list box is the top one; index 4 must be set
                // before SelectMainLocationAsync runs.
                if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().LastListbox))
                {
                    activeListIndex = 4;
                    await SelectMainLocationAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the list check or the selection is shown in the error form
                // with the sender instead of escaping this async void handler.
                ShowErrorFormWithException(ex, sender, true, () => { });
            }
        }

        private async void FirstRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Settings are saved first through ExecuteSafelyAsync, and only after the await is the
            // preferred radio button checked, so the save runs before that change.
            await ExecuteSafelyAsync(SaveSettingsAsync);
            FixContainer.PreferredRadioButton.Checked = true;
        }
    }
}
