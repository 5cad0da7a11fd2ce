/*
 * Finalisation commands for the task pane: updating tables of contents, collapsing repeated
 * spaces, accepting revisions, deleting comments, refreshing reference and sequence fields,
 * showing the log summary, clearing document properties and gathering comment text. Most click
 * handlers follow one shape: trace entry and a timestamp, an inner try that does the work and then
 * calls RefreshOnUiThread, a catch that resets the cursor and shows an error form, a finally that
 * resets the cursor, and an outer catch that traces the exception and rethrows. The spacing
 * cleanups build a WildcardFR, copy the selection flag, Word application and document from Model,
 * switch screen updating off around StorySearcher, and report a count returned through a ref
 * argument. Model.docTesting is the document these handlers act on; CompileTextInComments_Click is
 * the one that rebuilds it when it is null.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorvoTor.PerfectIt.Interop.Word;
using LanguageExt;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.Controls.Helpers;
using AddinExpress.WD;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Updates every table of contents in Model.docTesting and confirms with "Done!", or
        /// reports that there are none; failures in that work are shown through
        /// ShowErrorFormWithException instead of propagating.
        /// </summary>
        public void UpdateTableOfContents_Click(object sender, System.EventArgs e)
        {
            // The sender and event args are logged as parallel name and value arrays; each
            // TraceLeave below uses the stamp taken next to time the call.
            traceLogger.TraceEnter(nameof(UpdateTableOfContents_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {

                // The inner try turns work failures into an error form; the outer try only sees
                // exceptions escaping those handlers, logs them with TraceLeave and rethrows.
                try
                {
                    // Counting first means the "Done!" box appears only after at least one table
                    // was updated.
                    if (Model.docTesting.TablesOfContents.Count > 0)
                    {
                        // Redraw is suspended so Word does not repaint after each table update; it
                        // is switched back on once the loop finishes.
                        wordApplication.ScreenUpdating = false;
                        foreach (TorvoTor.PerfectIt.Interop.Word.TableOfContents toc in Model.docTesting.TablesOfContents)
                        {
                            toc.Update();

                        }

                        wordApplication.ScreenUpdating = true;
                        DialogHelper.ShowBox(this, "Done!", "", MessageBoxButtons.OK);
                    }
                    else
                    {
                        DialogHelper.ShowBox(this, "There are no tables of contents in the current document.", "", MessageBoxButtons.OK);
                    }
                    // Runs after either branch so the pane re-shows its selected error against the
                    // document as it now stands.
                    RefreshOnUiThread();

                }

                catch (System.Exception exp)
                {
                    // The cursor is reset before the error form opens so the form is not shown
                    // under a busy cursor; the finally resets it again on every path.
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });
                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (System.Exception exception)
            {
                // The exception is logged as a name/value pair before the bare throw, which keeps
                // the original stack trace.
                traceLogger.TraceLeave(nameof(UpdateTableOfContents_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(UpdateTableOfContents_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        #region Two Spaces to One

        /// <summary>
        /// Button wrapper that runs TwoSpacesToOne with its default argument, so the multiple-space
        /// cleanup is chosen rather than trailing spaces.
        /// </summary>
        public void TwoSpacesToOne_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(TwoSpacesToOne_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {

                try
                {
                    TwoSpacesToOne();
                    RefreshOnUiThread();
                }

                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(TwoSpacesToOne_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(TwoSpacesToOne_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Runs one WildcardFR cleanup pass and reports how many replacements it made;
        /// trailingSpaces false selects RemoveMultipleSpacesLoop and true selects
        /// RemoveTrailingSpaces. It has no catch that shows an error form, so an exception is
        /// traced and rethrown to the caller, which for the click handler means its own error form.
        /// </summary>
        public void TwoSpacesToOne(bool trailingSpaces = false)
        {
            traceLogger.TraceEnter(nameof(TwoSpacesToOne), null, new[] { nameof(trailingSpaces) }, new object[] { trailingSpaces });
            long stamp = Stopwatch.GetTimestamp();
            try
            {
                // A new WildcardFR is created for each run from the pane's services, so no search
                // state carries over between runs.
                WildcardFR FR = new WildcardFR(FeaturesService, SpellingService, Logger, StyleService);
                // The selection-only flag, Word application and document are copied from Model
                // onto the searcher before StorySearcher uses them.
                FR.blnSelectionSearch = Model.blnSelectionSearch;
                FR.WordApp = wordApplication;
                FR.docTesting = Model.docTesting;
                // Starts at zero; StorySearcher writes its result back through the ref argument.
                int spacesConverted = 0;

                wordApplication.ScreenUpdating = false;

                // The flag picks which cleanup StorySearcher performs; both choices report through
                // the same counter.
                if (!trailingSpaces)
                    FR.StorySearcher(WildcardFR.CleanupChoice.RemoveMultipleSpacesLoop, ref spacesConverted);
                else
                    FR.StorySearcher(WildcardFR.CleanupChoice.RemoveTrailingSpaces, ref spacesConverted);

                wordApplication.ScreenUpdating = true;
                // Singular only for exactly one: a count of 1 gives "1 space", while 0 or 3 give
                // "0 spaces" and "3 spaces".
                string singleSpace = "space";

                if (spacesConverted != 1)
                    singleSpace += "s";

                // The count box is shown first, prefixed by documentName on its own line; any
                // error log follows it.
                DialogHelper.ShowBox(this, documentName + Environment.NewLine + "Two spaces replaced: " + spacesConverted.ToString() + " " + singleSpace + ".", "", MessageBoxButtons.OK);

                // When the searcher's HitError is set after the pass, the text collected by Logger
                // is shown through ShowErrorFormAndContinue with an empty continuation.
                if (FR.HitError)
                {
                    ShowErrorFormAndContinue(Logger.ToText(), true, () =>
                    {
                    });
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(TwoSpacesToOne), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(TwoSpacesToOne), null, stamp, Stopwatch.GetTimestamp(), null, null);

        }

        #endregion

        /// <summary>
        /// Same sequence as TwoSpacesToOne with the RemoveHiddenText cleanup choice and
        /// invisiblesRemoved as the counter; exceptions are traced and rethrown to the caller.
        /// </summary>
        private void RemoveHiddenText()
        {
            traceLogger.TraceEnter(nameof(RemoveHiddenText), null, null, null);
            long stamp = Stopwatch.GetTimestamp();
            try
            {
                WildcardFR FR = new WildcardFR(FeaturesService, SpellingService, Logger, StyleService);

                FR.blnSelectionSearch = Model.blnSelectionSearch;
                FR.WordApp = wordApplication;
                FR.docTesting = Model.docTesting;
                int invisiblesRemoved = 0;

                // Redraw is off only while StorySearcher runs and is restored before any dialog
                // opens.
                wordApplication.ScreenUpdating = false;
                FR.StorySearcher(WildcardFR.CleanupChoice.RemoveHiddenText, ref invisiblesRemoved);
                wordApplication.ScreenUpdating = true;
                string singleInvisible = "space";

                // Pluralises on any count other than one, as in TwoSpacesToOne.
                if (invisiblesRemoved != 1)
                    singleInvisible += "s";

                DialogHelper.ShowBox(this, documentName + Environment.NewLine + "Two spaces replaced: " + invisiblesRemoved.ToString() + " " + singleInvisible + ".", "", MessageBoxButtons.OK);

                // The Logger text appears only after the count box has been dismissed, and only
                // when HitError is set.
                if (FR.HitError)
                {

                    ShowErrorFormAndContinue(Logger.ToText(), true, () =>
                    {
                    });
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(RemoveHiddenText), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(RemoveHiddenText), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Same sequence with the RemoveSpaceBeforePunctuationLoop cleanup choice, counting into
        /// punctuationConverted and reporting through the same dialogs.
        /// </summary>
        private void RemoveSpaceBeforePunctuation()
        {
            traceLogger.TraceEnter(nameof(RemoveSpaceBeforePunctuation), null, null, null);
            long stamp = Stopwatch.GetTimestamp();
            try
            {
                WildcardFR FR = new WildcardFR(FeaturesService, SpellingService, Logger, StyleService);

                FR.blnSelectionSearch = Model.blnSelectionSearch;
                FR.WordApp = wordApplication;
                FR.docTesting = Model.docTesting;
                int punctuationConverted = 0;

                wordApplication.ScreenUpdating = false;
                FR.StorySearcher(WildcardFR.CleanupChoice.RemoveSpaceBeforePunctuationLoop, ref punctuationConverted);
                wordApplication.ScreenUpdating = true;

                string singlePunctuation = "space";

                // A count of 1 keeps the singular word; 0, 2 and higher counts add "s".
                if (punctuationConverted != 1)
                    singlePunctuation += "s";

                DialogHelper.ShowBox(this, documentName + Environment.NewLine + "Two spaces replaced: " + punctuationConverted.ToString() + " " + singlePunctuation + ".", "", MessageBoxButtons.OK);

                // The error log follows the count box, as in the other cleanups.
                if (FR.HitError)
                {
                    ShowErrorFormAndContinue(Logger.ToText(), true, () =>
                    {
                    });

                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(RemoveSpaceBeforePunctuation), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(RemoveSpaceBeforePunctuation), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Runs ShowSelectedError through uiDispatcher so the pane refresh executes on the
        /// dispatcher's thread; the click handlers call this inside their inner try, so a refresh
        /// failure reaches their error form.
        /// </summary>
        private void RefreshOnUiThread()
        {
            traceLogger.TraceEnter(nameof(RefreshOnUiThread), null, null, null);
            long stamp = Stopwatch.GetTimestamp();
            try
            {
                // Invoke rather than an asynchronous call, so the refresh has happened by the time
                // the caller continues.
                uiDispatcher.Invoke(new Action(ShowSelectedError));
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(RefreshOnUiThread), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }
            traceLogger.TraceLeave(nameof(RefreshOnUiThread), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }


        #region "Accept Changes"
        /// <summary>
        /// Three outcomes: no revisions gives a message, a document protected as
        /// allow-only-revisions gives a message asking to remove protection, and otherwise the user
        /// must confirm before acceptAllChanges runs.
        /// </summary>
        private void AcceptAllRevisions_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(AcceptAllRevisions_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {

                try
                {
                    // Checking the revision count first avoids asking for confirmation when there
                    // is nothing to accept.
                    if (Model.docTesting.Revisions.Count > 0)
                    {
                        // Revision-only protection is refused with a message and no prompt; every
                        // other protection type goes on to the confirmation.
                        if (Model.docTesting.ProtectionType != TorvoTor.PerfectIt.Interop.Word.WdProtectionType.wdAllowOnlyRevisions)
                        {
                            DialogResult answer = DialogHelper.ShowBox(this, "This will clear all markup from the document. Proceed?", "PerfectIt - Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                            // Any answer other than Yes or OK leaves the document unchanged,
                            // though the pane is still refreshed.
                            if (DialogHelper.IsYesOrOK(answer))
                                acceptAllChanges();
                        }
                        else
                        {
                            DialogHelper.ShowBox(this, "This document contains tracked changes and is protected. Please turn off document protection before running " + documentName + " again.", "", MessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        DialogHelper.ShowBox(this, "There is no markup in the current document.", "", MessageBoxButtons.OK);
                    }
                    RefreshOnUiThread();
                }

                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(AcceptAllRevisions_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(AcceptAllRevisions_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion

        #region "Delete Comments"

        /// <summary>
        /// Asks for confirmation before deleteAllComments, but only when the document has at least
        /// one comment; otherwise it just reports that there are none.
        /// </summary>
        private void DeleteComments_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(DeleteComments_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {

                try
                {
                    if (Model.docTesting.Comments.Count > 0)
                    {
                        var answer = DialogHelper.ShowBox(this, "This will remove all comments. Continue?", "PerfectIt - Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        // A No answer skips deletion; RefreshOnUiThread still runs afterwards.
                        if (DialogHelper.IsYesOrOK(answer))
                        {
                            deleteAllComments();
                        }

                    }
                    else
                    {
                        DialogHelper.ShowBox(this, "There are no comments in the current document.", "", MessageBoxButtons.OK);
                    }
                    RefreshOnUiThread();
                }

                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(DeleteComments_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(DeleteComments_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion

        #region "Update Fields"

        /// <summary>
        /// Updates only REF and SEQ fields and leaves every other field type untouched. For
        /// example, a document with one PAGE field and two SEQ fields gets two updates and a
        /// "Done!" box.
        /// </summary>
        private void UpdateFields_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(UpdateFields_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();

            try
            {
                try
                {
                    // Records whether any field matched; it picks which of the two messages is
                    // shown.
                    bool updateFlag = false;
                    foreach (TorvoTor.PerfectIt.Interop.Word.Field f in Model.docTesting.Fields)
                    {
                        // Fields of other types are passed over without an update.
                        if (f.Type == WdFieldType.wdFieldRef || f.Type == WdFieldType.wdFieldSequence)
                        {
                            f.Update();
                            updateFlag = true;
                        }
                    }

                    if (updateFlag)
                        DialogHelper.ShowBox(this, "Done!",  "", MessageBoxButtons.OK);
                    else
                        DialogHelper.ShowBox(this, "No reference, caption or sequence fields in this document.", "", MessageBoxButtons.OK);
                    RefreshOnUiThread();
                }

                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(UpdateFields_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(UpdateFields_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        #endregion

        /// <summary>
        /// Builds a summary report from the total and fixed location counts, the document word
        /// count and the start and end times, then shows it through the dispatcher; a null or empty
        /// strLog gives a "no corrections" message instead.
        /// </summary>
        private void ShowLogSummary_Click(object sender, EventArgs e)
        {
            traceLogger.TraceEnter(nameof(ShowLogSummary_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {

                try
                {
                    if (!string.IsNullOrEmpty(strLog))
                    {
                        ReportDisplayHolder r = new ReportDisplayHolder();
                        int wordCount = 0;

                        try
                        {
                            // The style's ignore-footnotes setting is inverted and passed to
                            // ComputeStatistics, so footnote and endnote words are counted unless
                            // the current style ignores footnotes.
                            bool isChecked = !StyleService.GetCurrentStyleIgnoreFootnotes(Model.CurrentStyle);

                            wordCount = Model.docTesting.ComputeStatistics(WdStatistic.wdStatisticWords, isChecked);
                        }
                        catch
                        {
                            wordCount = 0;
                        }

                        // The normalised text is written back to the strLog field, so later calls
                        // see it.
                        strLog = strLog.Replace(Environment.NewLine, "\r\n");

                        // The LogSummary text is passed with AppendLog to CondExt.Apply, and every
                        // "<banana>" marker in the result becomes a line break.
                        r.ReportTitle = CondExt.Apply(CheckRunner.LogSummary(FeaturesService.ApplicationName, Model.arrCountTotalLocations, Model.arrCountFixedLocations, wordCount, startTime, endTime), AppendLog)
                            .Replace("<banana>", Environment.NewLine);

                        // ShowReport runs on the dispatcher's thread, with ReportTitle already
                        // set.
                        uiDispatcher.Invoke(new Action(r.ShowReport));
                    }
                    else
                    {
                        DialogHelper.ShowBox(this, documentName + Environment.NewLine + "There are no corrections to show.", "", MessageBoxButtons.OK);
                    }
                    RefreshOnUiThread();
                }
                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(ShowLogSummary_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(ShowLogSummary_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Button wrapper for RemoveSpaceBeforePunctuation that adds the refresh and turns
        /// exceptions into the error form.
        /// </summary>
        private void RemoveSpaceBeforePunctuation_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(RemoveSpaceBeforePunctuation_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {
                try
                {
                    RemoveSpaceBeforePunctuation();
                    RefreshOnUiThread();
                }
                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(RemoveSpaceBeforePunctuation_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(RemoveSpaceBeforePunctuation_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Wraps the document in MetaData and calls DeleteProperties and then
        /// DeleteCustomProperties; if the first throws, the second is skipped and the error form is
        /// shown instead of the confirmation.
        /// </summary>
        private void DeleteDocumentProperties_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(DeleteDocumentProperties_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {
                try
                {
                    MetaData doc = new MetaData(Model.docTesting);

                    doc.DeleteProperties();
                    doc.DeleteCustomProperties();
                    DialogHelper.ShowBox(this, "Manual document properties are now clear for this document.", "", MessageBoxButtons.OK);
                    RefreshOnUiThread();
                }
                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(DeleteDocumentProperties_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(DeleteDocumentProperties_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Adds only tracing around OpenLinkFromPane: there is no inner catch, so an exception is
        /// traced and rethrown to the event source without an error form or cursor reset.
        /// </summary>
        private void ForwardAndTrace_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(ForwardAndTrace_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();
            try
            {
                OpenLinkFromPane(sender);
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(ForwardAndTrace_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(ForwardAndTrace_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Concatenates the index, text, author and scope of each comment into one block and shows
        /// it in a FlexiMessageBox; with no qualifying comment it shows the "no comments" message.
        /// </summary>
        public void CompileTextInComments_Click(object sender, System.EventArgs e)
        {
            traceLogger.TraceEnter(nameof(CompileTextInComments_Click), null, new[] { nameof(sender), nameof(e) }, new object[] { sender, e });
            long stamp = Stopwatch.GetTimestamp();

            try
            {
                try
                {
                    string comment = string.Empty;
                    string author, commentRange, commentRef;
                    // With no current document, the wordApplication field is rebuilt from
                    // WordAppObj through an as-cast and its ActiveDocument becomes
                    // Model.docTesting, which changes state shared by every other handler.
                    if (Model.docTesting == null)
                    {
                        wordApplication = new TorvoTor.PerfectIt.Interop.Word.Application(WordAppObj as Microsoft.Office.Interop.Word.Application);
                        Model.docTesting = wordApplication.ActiveDocument;
                    }
                    // A failure while enumerating the comments is reported as "no comments" rather
                    // than through the error form, and the refresh is skipped.
                    try
                    {
                        foreach (TorvoTor.PerfectIt.Interop.Word.Comment c in Model.docTesting.Comments)
                        {
                            // The empty catch drops a comment whose properties cannot be read and
                            // keeps the entries already gathered.
                            try
                            {
                                commentRef = c.Scope.Text;
                                author = c.Author;
                                commentRange = c.Range.Text;

                                // A comment is included only when its text is non-empty. Its
                                // author line needs a non-empty author, and its scope line also
                                // needs that author plus a trimmed scope that is not empty and an
                                // untrimmed length above 1, so " x " is shown as "x" while "a" is
                                // left out.
                                if (!string.IsNullOrEmpty(commentRange))
                                {
                                    comment = comment + Environment.NewLine + "Comment Index: " + c.Index.ToString() + Environment.NewLine + "Comment Text: " + commentRange;
                                    if (!string.IsNullOrEmpty(author))
                                    {
                                        comment = comment + Environment.NewLine + "Comment author: " + author + Environment.NewLine + "";
                                        if (!string.IsNullOrEmpty(commentRef))
                                        {
                                            if (!string.IsNullOrEmpty(commentRef.Trim()))
                                                if (commentRef.Length > 1)
                                                {
                                                    comment = comment + Environment.NewLine + "Comment scope: " + commentRef.Trim() + Environment.NewLine;
                                                }
                                        }
                                    }
                                    // A separator line closes each included comment, whether or
                                    // not an author or scope line was added.
                                    comment = comment + Environment.NewLine + "______________________________________________" + Environment.NewLine;
                                }
                            }
                            catch
                            {

                            }
                        }
                        // An empty result means no comment had readable text.
                        if (!string.IsNullOrEmpty(comment))
                        {
                            // The lambda captures the finished string and shows it on the
                            // dispatcher's thread with this pane as owner.
                            uiDispatcher.Invoke(() =>
                            {
                                TorvoTor.Controls.WinForms.FlexiMessageBox.Show(this, comment, "Compiled comments", MessageBoxButtons.OK);
                            });
                        }
                        else
                            DialogHelper.ShowBox(this, documentName + "There are no comments in the current document.", "", MessageBoxButtons.OK);
                        RefreshOnUiThread();
                    }
                    catch
                    {
                        DialogHelper.ShowBox(this, documentName + "There are no comments in the current document.", "", MessageBoxButtons.OK);

                    }

                }
                catch (Exception exp)
                {
                    Cursor.Current = Cursors.Default;
                    ShowErrorFormWithException(exp, sender, true, () => { });

                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                traceLogger.TraceLeave(nameof(CompileTextInComments_Click), null, stamp, Stopwatch.GetTimestamp(), new[] { nameof(exception) }, new object[] { exception });
                throw;
            }

            traceLogger.TraceLeave(nameof(CompileTextInComments_Click), null, stamp, Stopwatch.GetTimestamp(), null, null);
        }
    }

}
