/*
 * Keeps the task pane's result lists and Word document state in step with the current check.
 * UpdateFixAllButtons reads the current function's row texts, style instructions and result arrays
 * from Model to decide when Fix All is enabled and which rows show a fix button. ReadDocumentText
 * fills documentText and lastFileName from Model.docRange and refreshes bookmark sections.
 * ApplyRevisionsMode sets Model.blnSelectionSearch from the revisions preference and hides or
 * restores revision marks and rulers. Selection-change handlers route their work through
 * InvokeWithHandler, and WaitForStyle polls StyleService for a style.
 */
using TorvoTor.Controls.Helpers;
using TorvoTor.Controls.Utilities;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.UI.Winforms.Helpers;
using TorvoTor.Utilities;
using LanguageExt;
using PerfectIt.Helpers;
using PerfectIt.Models;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ListBox = System.Windows.Forms.ListBox;
using Settings = PerfectIt.Properties.Settings;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : AddinExpress.WD.ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Stores the flag and, once a native window exists, passes it to EnableWindow so the
        /// window's real enabled state follows. Before the handle is created only the field
        /// changes.
        /// </summary>
        public bool Enabled
        {
            get { return enabledState; }
            set
            {
                enabledState = value;
                // Reading Handle on a control without one makes WinForms create it, so this check
                // keeps the setter from forcing window creation.
                if (IsHandleCreated)
                    WinAPI.EnableWindow(Handle, enabledState);
            }
        }

        /// <summary>
        /// Sets the Fix All link in two passes, then sets each row's fix button, then refreshes the
        /// list unless a check is running. The first pass can enable the link; the second can only
        /// disable it.
        /// </summary>
        private void UpdateFixAllButtons(CheckType checkType)
        {
            (var fnListbox, var arrMainInListbox, _, var arrListBoxStrings, var properties) =
                GetCurrentListBoxData();

            var blnActivatedListBox = false;
            // If per function if selected then ensure that there is some selectable item in listview otherwise disable the 
            // Fix All button
            if (checkType != null && checkType.ActivateFixAll() && properties.arrListBoxCurrentText != null &&
                     !(Model.PointInFunctionOnScreen < 0))
                for (var index = 0; index < fnListbox.Items.Count; index++)
                {
                    // Row texts are indexed by the function now on screen and by the row position.
                    var lstText = properties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, index];
                    // Rows matching any of these four resource strings do not count as selectable.
                    // The first row that matches none enables the link; if every row matches, the
                    // link stays disabled.
                    if (lstText == StringResources.GetString(564440968) ||
                        lstText == StringResources.GetString(564441006) ||
                        lstText == StringResources.GetString(564441019) ||
                        lstText == StringResources.GetString(564441037)) continue;

                    blnActivatedListBox = true;
                    break;
                }

            // When checkType is null, Fix All is not allowed, or no function is on screen, the
            // loop is skipped and the link is disabled.
            EnsureTaskListContainerPane().FixAllLink.Enabled = blnActivatedListBox;

            var getInstructions =
                StyleInstructionsHelper.GetCheckStyleInstructions(checkType,
                    Model.GetCurrentCheckDataModel().arrResultsString,
                    Model.GetCurrentCheckDataModel().arrResultsCount, Model.PointInFunctionOnScreen);
            // if there are style override instructions, then disable "FIX/Apply ALL" button
            var blnNoFixAll = getInstructions.RemoveNoFixAll().Item2;
            // This is combined with the first result, so style override instructions can only turn
            // the link off. For example, one selectable row plus blnNoFixAll true gives a disabled
            // link.
            EnsureTaskListContainerPane().FixAllLink.Enabled = !blnNoFixAll && EnsureTaskListContainerPane().FixAllLink.Enabled;

            // Show fix button in style check
            for (var i = 0; i < fnListbox.Items.Count; i++)
            {
                // Rows that are not ErrorItem are skipped, and so are all rows while either result
                // array is null.
                var itemlist = fnListbox.Items[i] as ErrorItem;
                if (itemlist == null ||
                    Model.GetCurrentCheckDataModel().arrResultsCount == null ||
                    Model.GetCurrentCheckDataModel().arrMainMatches == null) continue;
                // Column 4 of the counts for the current function, or -1 when arrResultsCount has
                // fewer than five columns.
                var para =
                    Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(1) >= 4
                        ? Model.GetCurrentCheckDataModel().arrResultsCount.ElementAtOrDefault(Model.PointInFunctionOnScreen, 4)
                        : -1;
                // Column 1 of arrResultsString for the current function, or empty when
                // arrResultsCount has fewer than two columns.
                var params2text =
                    Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(1) >= 1
                        ? Model.GetCurrentCheckDataModel().arrResultsString.ElementAtOrDefault(Model.PointInFunctionOnScreen, 1)
                        : string.Empty;
                // The match text in column i for the current function, empty when i is past the
                // last column, and null when that element is null.
                var resultsMatch =
                    Model.GetCurrentCheckDataModel().arrMainMatches
                        .GetUpperBound(1) >= i
                        ? Model.GetCurrentCheckDataModel().arrMainMatches.ElementAtOrDefault(Model.PointInFunctionOnScreen, i)?.Text
                        : string.Empty;
                // Without a check type no row shows a fix button.
                itemlist.ShowButton = checkType != null && checkType.ShowFixButton(i, resultsMatch, params2text, para);
            }

            // The list contents are only redrawn when no check run is in progress.
            if (!isCheckingStarted)
                RefreshListBoxResults(fnListbox, arrListBoxStrings, arrMainInListbox, properties);
            ReadItemCount(fnListbox);
        }

        /// <summary>
        /// Acts only when the extra reverse list is the top list. It records 4 as the active list
        /// index before selecting that list's range.
        /// </summary>
        private void OnExtraReverseSelectionChanged(object sender, EventArgs e)
        {
            InvokeWithHandler(() =>
            {
                if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().ExtraReverseListBox))
                {
                    activeListIndex = 4;
                    SelectExtraReverseRange();
                }
            }, () => { });
        }

        private void OnExtraMainSelectionChanged(object sender, EventArgs e)
        {
            InvokeWithHandler(SelectExtraMainMatchIfOnTop, () => { });
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            InvokeWithHandler(UpdateCheckDetails, () => { });
        }

        /// <summary>
        /// Asks a Yes/No question and opens the resource URL only on Yes. Both branches return
        /// Unit, so Apply has a single result type.
        /// </summary>
        private void ConfirmOpenLink()
        {
            DialogHelper.ShowBox(this,
                    StringResources.GetString(564446673) + Environment.NewLine + StringResources.GetString(564446635),
                    StringResources.GetString(564447821),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation)
                .Apply(result => DialogHelper.IsYesOrOK(result)
                    ? OpenUrl(StringResources.GetString(564455421))
                    : Unit.Default);
        }

        private Unit OpenUrl(string url)
        {
            Process.Start(url);
            return Unit.Default;
        }

        /// <summary>
        /// Looks the style up once, then retries once a second up to maxAttempts times while it is
        /// missing, adding a wait-form instruction each time. With maxAttempts 3 and a style that
        /// never appears, this makes four lookups, blocks about three seconds, and returns None.
        /// With 0 it makes one lookup and does not wait.
        /// </summary>
        private Option<StyleDefinition> WaitForStyle(StyleId styleId, int maxAttempts)
        {
            var attempts = 0;
            var style = StyleService.GetStyle(styleId);
            while (style.IsNone && attempts < maxAttempts)
            {
                // When there is no wait form, the message is skipped but the wait still happens.
                waitForm?.AddInstruction(StringResources.GetString(564447966) + StyleNameHelper.GetDisplayName(styleId), string.Empty);
                Thread.Sleep(1000);
                style = StyleService.GetStyle(styleId);
                attempts++;
            }

            return style;
        }

        private void ReadDocumentText()
        {
            // Starts from the real bookmark count. In changes-only mode it is raised to the
            // largest number found after the six-character prefix in upper-cased bookmark names.
            // For example, two bookmarks, one named prefix plus 12, give 12.
            var bookmarkCount = Model.docTesting.Bookmarks.Count;
            if (blnChangesOnly)
            {
                if (bookmarkCount > 0)
                {
                    foreach (Bookmark bookmark in Model.docTesting.Bookmarks)
                    {
                        // An exception while reading one bookmark is swallowed and the scan
                        // continues with the next one.
                        try
                        {
                            var name = bookmark.Name.ToUpper();
                            var length = name.Length;
                            var number = 0;
                            if (length > 6 && name.Substring(0, 6) == StringResources.GetString(564408870))
                            {
                                var suffix = name.Substring(6, length - 6);
                                if (suffix.IsNumeric())
                                    number = Convert.ToInt32(suffix);
                                if (number > bookmarkCount)
                                    bookmarkCount = number;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Also runs when the document has no bookmarks but Model.Sections already holds
            // bookmark ranges. A null Sections starts from SectionsData.Empty.
            if (bookmarkCount > 0 || Model.Sections != null && Model.Sections.BookmarkRanges.Any())
                Model.Sections = SectionsDataExtensions.PopulateBookmarks(
                    Model.Sections ?? SectionsData.Empty, Model.docTesting.Bookmarks);

            // A full read resets docRange to the whole main text. lastFileName is that text with
            // one resource string replaced. Footnote and endnote text is appended to both unless
            // the current style ignores footnotes. A refresh keeps docRange as it is and only
            // rereads its text.
            if (!isRefreshing)
            {
                Model.docRange.SetRange(0, Model.docTesting.Content.End);
                documentText = Model.docRange.Text;
                lastFileName = documentText.Replace(StringResources.GetString(564439989), StringResources.GetString(564416707));
                if (!StyleService.GetCurrentStyleIgnoreFootnotes(Model.CurrentStyle) && GetGatherInfo() != null &&
                    !string.IsNullOrEmpty(GetGatherInfo().footAndEndnoteText))
                {
                    documentText += GetGatherInfo().footAndEndnoteText;
                    lastFileName += GetGatherInfo().footAndEndnoteText;
                }
            }
            else
                documentText = Model.docRange.Text;
        }

        /// <summary>
        /// Sets Model.blnSelectionSearch from RevMode. CorrectWithWarning always sets it.
        /// IgnoreWarning sets it when the range has revisions or tracking is on. Ignore clears it,
        /// but if there are more than five revisions or tracking is on while revisions are shown, a
        /// Yes answer saves IgnoreWarning and sets it. Any other mode leaves it unchanged.
        /// </summary>
        private void ApplyRevisionsMode()
        {
            // The earlier value is kept so the code below can tell when selection search turns on
            // or off.
            var wasSelectionSearch = Model.blnSelectionSearch;
            if (PreferencesService.RevMode == RevisionsMode.CorrectWithWarning)
                Model.blnSelectionSearch = true;
            else if (PreferencesService.RevMode == RevisionsMode.IgnoreWarning)
            {
                if (Model.docRange.Revisions.Count > 0 || Model.docTesting.TrackRevisions)
                    Model.blnSelectionSearch = true;
            }
            else if (PreferencesService.RevMode == RevisionsMode.Ignore)
            {
                Model.blnSelectionSearch = false;
                if (Model.docRange.Revisions.Count > 5 || Model.docTesting.TrackRevisions)
                {
                    if (Model.docTesting.ShowRevisions)
                    {
                        var result = DialogHelper.ShowBox(this,
                            StringResources.GetString(564447903) + documentName + StringResources.GetString(564448024),
                            StringResources.GetString(564409284),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                        if (DialogHelper.IsYesOrOK(result))
                        {
                            PreferencesService.RevMode = RevisionsMode.IgnoreWarning;
                            PreferencesService.Write();
                            Model.blnSelectionSearch = true;
                        }
                    }
                }
            }

            if (Model.blnSelectionSearch)
            {
                // The view settings are recorded only when selection search turns on, so they can
                // be restored later when it turns off.
                if (!wasSelectionSearch)
                {
                    PreferencesService.StartedWithRevisions = Model.docTesting.ShowRevisions;
                    PreferencesService.StartedWithRulers = wordApplication.ActiveWindow.DisplayRulers;
                }

                if (PreferencesService.RevMode == RevisionsMode.CorrectWithWarning || PreferencesService.StartedWithRevisions)
                {
                    // The warning appears only when its preference is on and MultiDoc is off.
                    // Revisions and rulers are hidden either way.
                    if (PreferencesService.RevisionsModeWarning && !Settings.Default.MultiDoc)
                    {
                        using (var confirmBox = new ConfirmBox(
                                   StringResources.GetString(564448252) + documentName +
                                   StringResources.GetString(564448232) + documentName +
                                   StringResources.GetString(564448158),
                                   false,
                                   StringResources.GetString(564409284),
                                   false,
                                   string.Empty,
                                   string.Empty))
                        {
                            confirmBox.StartPosition = FormStartPosition.CenterParent;
                            if (DialogHelper.IsYesOrOK(confirmBox.ShowDialog()))
                            {
                                // The "stop showing" choice is saved only when the user confirms
                                // the box.
                                PreferencesService.RevisionsModeWarning = !confirmBox.StopShowingCheckbox;
                                PreferencesService.Write();
                            }
                        }
                    }

                    Model.blnSelectionSearch = true;
                    Model.docTesting.ShowRevisions = false;
                    wordApplication.ActiveWindow.DisplayRulers = false;
                }
            }
            else if (wasSelectionSearch)
            {
                // When selection search turns off, shows a notice and restores revision marks and
                // rulers as they were recorded.
                DialogHelper.ShowBox(this, StringResources.GetString(564447357) + documentName, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                if (PreferencesService.StartedWithRevisions)
                    Model.docTesting.ShowRevisions = true;
                if (PreferencesService.StartedWithRulers)
                    wordApplication.ActiveWindow.DisplayRulers = true;
            }
        }

        private void ReadItemCount(ListBox listBox)
        {
            _ = listBox.Items.Count;
        }

        private void SetListItemHeights()
        {
            // Each of the five lists gets a row height of 20 scaled by GetDPISize.
            EnsureTaskListContainerPane().MainMatchesList.ItemHeight = Utils.GetDPISize(20);
            EnsureTaskListContainerPane().ReverseListBox.ItemHeight = Utils.GetDPISize(20);
            EnsureTaskListContainerPane().ExtraMainListBox.ItemHeight = Utils.GetDPISize(20);
            EnsureTaskListContainerPane().ExtraReverseListBox.ItemHeight = Utils.GetDPISize(20);
            EnsureTaskListContainerPane().TaskListBox.ItemHeight = Utils.GetDPISize(20);
        }
    }
}
