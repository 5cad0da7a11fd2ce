/*
 * Runs every check group in turn, up to the grammar article check, and for each listed issue
 * selects it, applies its fix and appends a report line to the detail text. The report line holds
 * the document name, the check, the fix list title, the position, the original text and the fixed
 * text. In multi-document mode each fix is also undone, and its original, fixed and undone text is
 * recorded with the results writer. Other members advance to the next check, wrap dispatcher calls
 * so exceptions come back as a Failure, and route embedded browser navigation.
 */
namespace PerfectIt 
{
    using AddinExpress.WD;
    using Aspose.Words;
    using TorvoTor.Controls;
    using TorvoTor.DataTypes;
    using TorvoTor.Licensing.Core;
    using TorvoTor.PerfectIt.AsposeSupport;
    using TorvoTor.PerfectIt.Core.DataTypes.Wrappers;
    using TorvoTor.PerfectIt.DataTypes.Checks;
    using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
    using LanguageExt;
    using NLog;
    using PerfectIt.DataTypes;
    using PerfectIt.ExceptionHandling;
    using TracerAttributes;
    using PerfectIt.Licensing;
    using PerfectIt.Models;
    using PerfectIt.MultiDoc.Results;
    using PerfectIt.Properties;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using Word = Microsoft.Office.Interop.Word;
    using DataTypes;
    using static TorvoTor.PerfectIt.UI.Winforms.Helpers.StyleDetailedExplanationHelpers;
    using LanguageExt.Common;
    using TorvoTor.PerfectIt.Core.DataTypes.Checks;

    public partial class PerfectItTaskPane : AddinExpress.WD.ADXWordTaskPane, ITaskPaneHost
    {
        public enum AddOrReplace
        {
            Add,
            Replace
        }

        /// <summary>
        /// All the work runs inside the UI dispatcher, and the double await waits for the Task
        /// returned by the dispatched lambda, not only for the dispatch itself.
        /// </summary>
        private async Task ButtonRunCheckClick(EventArgs e)
        {
            await await this.uiDispatcher.InvokeAsync<Task>(async () =>
            {
                this.Model.CurrentCheck = CheckType.Empty;

                this.Model.cycleAllTests = false;

                await this.LoadAsync();

                // When there is no results count array, the pass only records the active document
                // as the one being tested and runs no checks.
                if (this.Model.GetCurrentCheckDataModel().arrResultsCount == null)
                {
                    this.Model.docTesting = wordApplication.ActiveDocument;
                }
                else if(this.Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) > -1)
                {
                    // The loop advances only through ShowNextGroupAsync at the end of each
                    // iteration, which must move CurrentCheck forward.
                    while (this.Model.CurrentCheck.Id < CheckType.Grammar1Article1)
                    {
                        // Pass 0 works on the original text list and pass 1 on the alternatives
                        // list; when the alternative option is hidden, only pass 0 runs.
                        int altsToShow = 1;
                        if (FixContainer.AlternativeRadioButton.Visible == false) altsToShow = 0;
                        for (int alts = 0; alts <= altsToShow; alts++)
                        {

                            string fixTitle = Resources.FixOriginalRadioButtonText;

                            if (alts == 1)
                            {
                                fixTitle = Resources.FixAlternativeRadioButtonText;

                                // Checking the alternative option and redisplaying the chosen fix
                                // list makes the next lines pick and walk the alternatives list.
                                this.FixContainer.AlternativeRadioButton.Checked = true;
                                await this.ShowChosenFixListAsync();
                            }

                            ListBox? outputList;
                            if (FixContainer.AlternativeRadioButton.Visible == true && FixContainer.AlternativeRadioButton.Checked == true)
                                outputList = this.EnsureTaskListContainerPane().fixListAlternatives;
                            else
                                outputList = this.EnsureTaskListContainerPane().fixListOriginalText;

                            for (int i = 0; i < outputList.Items.Count; i++)
                            {
                                try
                                {
                                    // The context stays empty unless multi-document mode is on,
                                    // because only that mode records it.
                                    string? strContext = String.Empty;

                                    if (Settings.Default.MultiDoc)
                                    {
                                        strContext = outputList.Items[i].ToString();
                                    }

                                    // Selecting the item comes before reading Selection.Text, so
                                    // the texts read before and after the fix hold the original
                                    // and the fixed text.
                                    outputList.SelectedIndex = i;

                                    string original = wordApplication.Selection.Text;

                                    // Items without a fix button are still reported, with the same
                                    // text as both original and fixed.
                                    if (((ErrorItem)outputList.Items[i]).ShowButton)
                                        await this.HandleFixButtonActionAsync(FixButtonAction.Fix, e);

                                    string fixer = wordApplication.Selection.Text;

                                    // Each entry ends with a <w:p/> marker, which keeps appended
                                    // entries apart in the growing detail text.
                                    string report_text = $"{this.Model.docTesting.Name} " +
                                                            $"{this.Model.CurrentCheck} " +
                                                            $"{fixTitle} " +
                                                            $"{this.Model.PointInFunctionOnScreen} " +
                                                            $"{original} " +
                                                            $"{fixer}<w:p/>";

                                    this.SetDetailText(this.GetDetailText() + report_text);
                            

                                    if (Settings.Default.MultiDoc) // If fixes are run for full reports, log them
                                    {
                                        var fixResult = new DefinitionFixResultItem()
                                        {
                                            Context = strContext,
                                            Original = original,
                                            Fixed = fixer,
                                        };
                                        // Undoing restores the document after the fix is logged,
                                        // and Undone records the selection text that results.
                                        if (((ErrorItem)outputList.Items[i]).ShowButton)
                                        {
                                            await this.HandleFixButtonActionAsync(FixButtonAction.Undo, e);
                                            fixResult.Undone = wordApplication.Selection.Text;
                                        }

                                        // The pass index maps to the location type: pass 0 gives
                                        // value 1 and pass 1 gives value 2.
                                        this.MultiDocWriter.AddFixResult(
                                            Model.CurrentCheck,
                                            Model.PointInFunctionOnScreen,
                                            (LocationTypes)(alts + 1),
                                            fixResult
                                        );
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        // The grammar check test is repeated so the next group is shown only while
                        // checks remain below it.
                        if (this.Model.CurrentCheck.Id < CheckType.Grammar1Article1)
                        {
                            await this.InvokeSafelyAsync(this.ShowNextGroupAsync); 
                        }

                        Refresh();
                    }
                }
            });
        }

        /// <summary>
        /// Advances and processes checks only below the grammar article check, and returns
        /// Unit.Default either way, so callers can treat it as a plain value-returning task.
        /// </summary>
        private async Task<Unit> RunNextCheckAsync()
        {
            if (this.Model.CurrentCheck.Id < CheckType.Grammar1Article1)
            {
                this.MoveToNextCheck();
                await this.ProcessChecksAsync();
            }

            return Unit.Default;
        }

        /// <summary>
        /// Passes HandleDispatchException and the UI dispatcher to
        /// ExceptionHelpers.TryDispatcherInvoke, giving the caller either a Failure or the
        /// function's result.
        /// </summary>
        private async Task<Either<Failure, T>> RunAndCatchExceptionAsync<T>(Func<Task<T>> function) =>
            await ExceptionHelpers.TryDispatcherInvoke<T>(this.HandleDispatchException, this.uiDispatcher, function);

        /// <summary>
        /// The exit token hides the detailed explanation and saves settings, the blank token is
        /// left to load, and any other link is opened externally.
        /// </summary>
        private async void WebBrowser1Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (IsExitUriToken(e.Url))
            {
                CheckDetailsHolder.HideDetailedExplanation();
                await SaveSettingsAsync();
            }
            else if (!IsBlankUriToken(e.Url))
            {
                OpenUrl(e.Url.AbsoluteUri);
                // Cancelling keeps the embedded browser on its current page once the link has been
                // opened externally.
                e.Cancel = true;
            }
        }
    }
}
