/*
 * Collects per-paragraph facts from an open Word document for the checks that read a GatherData.
 * The main path runs an Aspose-based gather over a converted copy of the document. It then maps
 * that result back onto the Word document and keeps the quote ranges and foot- and endnote text on
 * this instance. The other passes walk document.Paragraphs with a counter starting at 1, fill
 * arrays on the GatherData they are given, raise UpdateForm for progress, and return the same
 * object. Some passes read arrays that an earlier pass must already have allocated, and the range
 * helpers move the Range they receive.
 */
using AddinExpress.MSO;
using TorvoTor.DataTypes;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;
using TorvoTor.PerfectIt.Core.Gather;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Gather;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.Spelling;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using PerfectIt.Helpers;
using PerfectIt.Preferences;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using GatherData = TorvoTor.PerfectIt.Core.DataTypes.GatherData;
using Range = TorvoTor.PerfectIt.Interop.Word.Range;
using w = TorvoTor.PerfectIt.Interop.Word;

namespace PerfectIt;

/// <summary>
/// Summary description for GatherInfo.
/// </summary>
[Guid("8BDE1B8F-A8D7-4970-903E-249EC8761626"), ProgId("TorvoTorPerfectItWordHarness.GatherInfo")]
public class GatherInfo : ADXAddinAdditionalModule
{
    /// <summary>
    /// Shared by all instances. Every public member opens with TraceEnter and closes with
    /// TraceLeave on both paths. On an exception it records it and rethrows it unchanged, so
    /// tracing never swallows an error; on success it records the return value, or the ref
    /// argument, under the given name.
    /// </summary>
    private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(GatherInfo));
    /// <summary>
    /// The Word document that every pass reads. Each pass walks document.Paragraphs with its own
    /// counter, so the arrays filled on GatherData line up by paragraph position only while the
    /// document is not edited between passes.
    /// </summary>
    private w.Document document;


    /// <summary>
    /// Handed to each AsposeGather that RunAsposeGather creates; the constructor rejects null.
    /// </summary>
    private readonly ISpellingService spellingService;


    /// <summary>
    /// Receives the exceptions that RunAsposeGather, getDocumentInfo and FilterResults catch and
    /// turn into results. The static tracer, by contrast, only records entry and exit.
    /// </summary>
    private readonly ILoggerService loggerService;

    /// <summary>
    /// Component container handed out by GetContainer. InitializeComponent creates it, and
    /// GetContainer recreates it if it is ever null.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Constructor using doc object from the VSTO routine
    /// </summary>
    public GatherInfo(w.Document DocForTest, ISpellingService spellingService, ILoggerService logger)
    {
        // Arguments are traced before they are checked, so a null argument still shows up in the
        // trace of the failed construction.
        GatherInfo.logger.TraceEnter(nameof(GatherInfo), null, new[] { "DocForTest", "spellingService", "logger" }, new object[] { DocForTest, spellingService, logger });
        var startTimestamp = Stopwatch.GetTimestamp();

        // Set before anything can throw, so progressUpdateService is never null. RunAsposeGather
        // calls TrackProgress without a check, and this do-nothing service stays in place until
        // SetProgressService replaces it.
        MprogressUpdateService = new NullProgressUpdateService();

        // Exceptions here, including the two ArgumentNullException checks, are traced and rethrown
        // unchanged, so the caller sees the first exception and gets no instance.
        try
        {
            InitializeComponent();
            // Here logger is the parameter, which hides the static field of the same name; the
            // traces in this constructor therefore write GatherInfo.logger to reach the tracer.
            if (logger is null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            if (spellingService is null)
            {
                throw new ArgumentNullException(nameof(spellingService));
            }

            // Runs before the fields are assigned and before any gather, so every later conversion
            // to an Aspose document comes after this call. If it throws, construction fails
            // through the catch below.
            TorvoTor.PerfectIt.AsposeSupport.AsposeHelper.InitializeLicense();

            this.spellingService = spellingService;
            this.loggerService = logger;
            // Unlike the two services, the document is stored without a null check, and the
            // members that read it dereference it directly.
            document = DocForTest;
        }
        catch (Exception ex)
        {
            GatherInfo.logger.TraceLeave(nameof(GatherInfo), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        GatherInfo.logger.TraceLeave(nameof(GatherInfo), null, startTimestamp, Stopwatch.GetTimestamp(), null, null);
    }

    /// <summary>
    /// Creates the container and sets the base module's ModuleName to the class name; called once
    /// from the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ModuleName = nameof(GatherInfo);
    }

    /// <summary>
    /// Returns the same container on every call and creates one first if the field is null, so
    /// callers never get null.
    /// </summary>
    public override IContainer GetContainer()
    {
        logger.TraceEnter(nameof(GetContainer), null, null, null);
        var startTimestamp = Stopwatch.GetTimestamp();
        IContainer returnValue;
        try
        {
            if (components == null)
                components = new Container();

            returnValue = components;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(GetContainer), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(GetContainer), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }



    /// <summary>
    /// Backing field for footAndEndnoteText. getDocumentInfo overwrites it with the aligned
    /// gather's foot- and endnote text after each successful run and leaves it as it was on
    /// failure.
    /// </summary>
    private string FootAndEndnoteText;

    public string footAndEndnoteText
    {
        get
        {
            return FootAndEndnoteText;
        }
        set
        {
            FootAndEndnoteText = value;
        }
    }
    /// <summary>
    /// Backing field for arrHeaderParagraphStrings. Each call to getDocumentInfoCheckHeadingCaps
    /// replaces it with an array indexed by paragraph position; only the paragraphs that call
    /// selects get text, and every other slot stays null.
    /// </summary>
    private string[] HeaderParagraphStrings;

    public string[] arrHeaderParagraphStrings
    {
        get
        {
            return HeaderParagraphStrings;
        }
        set
        {
            HeaderParagraphStrings = value;
        }
    }

    /// <summary>
    /// Raised by the paragraph passes: once before the loop with count 0, the paragraph total as
    /// topValue and 25 as proportionOfBar, then once per paragraph with count 1. With no handler
    /// attached, the null-conditional calls do nothing.
    /// </summary>
    public event UpdateFormHandler UpdateForm;

    public delegate void UpdateFormHandler(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

    /// <summary>
    /// Set to true when RunAsposeGather, getDocumentInfo or FilterResults catch an exception.
    /// Nothing in this class resets it, so once any step fails it stays true for the life of the
    /// instance.
    /// </summary>
    private bool hitError;

    public bool HitError
    {
        get
        {
            return hitError;
        }
        set
        {
            hitError = value;
        }
    }

    private UserPreferences Mprefs;

    public UserPreferences oPrefs
    {
        get
        {
            return Mprefs;
        }
        set
        {
            Mprefs = value;
        }
    }

    public int[] arrCountWordsPerParaFromSplit;
    /// <summary>
    /// Must be set before getDocumentInfo, which passes it to GatherAligner.
    /// </summary>
    public w.Application WordApp;
    public bool useSelectionText;

    /// <summary>
    /// Overwritten by each successful getDocumentInfo run with the aligner's quote ranges; the same
    /// ranges are applied to the sections that run returns.
    /// </summary>
    private Range[] MrngQuoteRangesToSkip;

    public Range[] QuoteRangesToSkip
    {
        get { return MrngQuoteRangesToSkip; }
        set { MrngQuoteRangesToSkip = value; }
    }
    /// <summary>
    /// Passed to GatherAligner by getDocumentInfo, so set it before that call.
    /// </summary>
    public bool blnSelectionSearch;

    /// <summary>
    /// Derives the three gather switches from the style's global settings and the current view,
    /// then delegates to the five-argument overload. That overload returns its failures as a
    /// Failure value rather than throwing them.
    /// </summary>
    public Either<Failure, (GatherData, SectionsData)> getDocumentInfo(string strNamesInThisDoc, StyleDefinition currentStyle)
    {
        logger.TraceEnter(nameof(getDocumentInfo), null, new[] { "strNamesInThisDoc", "currentStyle" }, new object[] { strNamesInThisDoc, currentStyle });
        var startTimestamp = Stopwatch.GetTimestamp();
        Either<Failure, (GatherData, SectionsData)> returnValue;
        try
        {
            var ignoreReferences = currentStyle.GlobalSettings.GetIgnoreReferences();

            // Hidden text is gathered only when the active window shows paragraph marks or all
            // formatting marks; with formatting marks hidden, this is false and hidden text is
            // left out. The document must therefore have an active window.
            var includeHiddenText = document.ActiveWindow.View.ShowParagraphs || document.ActiveWindow.View.ShowAll;
            var ignoreFootnotes = currentStyle.GlobalSettings.GetIgnoreFootnotes();
            returnValue = getDocumentInfo(strNamesInThisDoc, currentStyle, includeHiddenText, ignoreReferences, ignoreFootnotes);
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfo), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfo), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// Runs the Aspose Gather routine
    /// </summary>
    /// <returns></returns>
    public Either<Failure, GatherData> RunAsposeGather(string strNamesInThisDoc, bool useHiddenText, bool ignoreReferences, bool ignoreFootnotes)
    {
        // Converts the Word document to an Aspose document, removes its revisions, runs the gather
        // and attaches the Word text. Exceptions inside the inner try are logged, set hitError and
        // become a Failure, so callers branch on the Either. Only an exception that escapes that
        // handler reaches the outer catch, which traces and rethrows it.
        logger.TraceEnter(nameof(RunAsposeGather), null, new[] { "strNamesInThisDoc", "useHiddenText", "ignoreReferences", "ignoreFootnotes" }, new object[] { strNamesInThisDoc, useHiddenText, ignoreReferences, ignoreFootnotes });
        var startTimestamp = Stopwatch.GetTimestamp();
        Either<Failure, GatherData> returnValue;
        try
        {
            try
            {
                // The fourth argument moves from 3 to 4 around the conversion, so a progress
                // listener sees the conversion step start and finish before the gather reports its
                // own progress.
                progressUpdateService.TrackProgress(0, 0, 0, 3);
                // ValueUnsafe reads the converted document out of the wrapper without checking it
                // first. Any exception that follows lands in the inner catch and becomes a
                // Failure.
                var doc = document.ToAsposeDocument().ValueUnsafe();
                progressUpdateService.TrackProgress(0, 0, 0, 4);

                // A fresh AsposeGather is created for each call with an in-memory logger, so its
                // own log entries go there rather than to loggerService.
                var g = new AsposeGather(spellingService, new TorvoTor.Logging.NLog.MemoryLoggerService());
                // We strip all revisions before running Gather. We apply the same process here, to ensure the results 
                // are consistent.
                g.RemoveRevisions(doc);

                // GatherOptions is positional: hidden text, a fixed false, references, then
                // footnotes. The same progress service is passed on.
                var result = g.RunGather(doc, new GatherOptions(useHiddenText, false, ignoreReferences, ignoreFootnotes), progressUpdateService);
                // Passing Type.Missing for both ends gives the whole main-story range of the live
                // Word document. The result therefore carries the text as Word reports it, not as
                // the Aspose copy holds it.
                result.VSTODocumentText = document.Range(Type.Missing, Type.Missing).Text;

                returnValue = result;
            }
            catch (Exception ex)
            {
                loggerService.LogError(ex);
                hitError = true;
                returnValue = new Failure(ex);
            }
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(RunAsposeGather), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(RunAsposeGather), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// Runs the Aspose gather and, only when it succeeds, maps its data onto the Word document; a
    /// Failure from the gather passes through Map untouched. On success it also updates
    /// QuoteRangesToSkip and footAndEndnoteText on this instance as side effects. Exceptions thrown
    /// inside the Map lambda are caught by the inner try, so alignment errors also come back as a
    /// Failure and set hitError.
    /// </summary>
    public Either<Failure, (GatherData gatherData, SectionsData)> getDocumentInfo(string strNamesInThisDoc, StyleDefinition currentStyle, bool useHiddenText, bool ignoreReferences, bool ignoreFootnotes)
    {
        logger.TraceEnter(nameof(getDocumentInfo), null, new[] { "strNamesInThisDoc", "currentStyle", "useHiddenText", "ignoreReferences", "ignoreFootnotes" }, new object[] { strNamesInThisDoc, currentStyle, useHiddenText, ignoreReferences, ignoreFootnotes });
        var startTimestamp = Stopwatch.GetTimestamp();
        Either<Failure, (GatherData gatherData, SectionsData)> returnValue;
        try
        {
            try
            {
                returnValue = RunAsposeGather(strNamesInThisDoc, useHiddenText, ignoreReferences, ignoreFootnotes)
                    .Map(
                        (e) =>
                        {
                            var visitor = new PerfectIt.Services.GatherAligner(WordApp, currentStyle, blnSelectionSearch, loggerService)
                                .Align(e)
                                .ToDocument(document);

                            // Stored on the instance before the tuple is built, so later callers
                            // can read the ranges without the return value.
                            QuoteRangesToSkip = visitor.QuoteRangesToSkip;

                            // The returned sections are adjusted with the same quote ranges that
                            // are stored on the instance, so both skip the same text.
                            var sectionsData = visitor.Sections.UpdateQuoteRanges(visitor.QuoteRangesToSkip);
                            var gatherData = visitor.AsGatherData();
                            footAndEndnoteText = gatherData.FootnoteAndEndnoteText;
                            return (gatherData, sectionsData);
                        });
            }
            catch (Exception ex)
            {
                loggerService.LogError(ex);
                hitError = true;
                returnValue = new Failure(ex);
            }
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfo), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfo), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }



    /// <summary>
    /// Creates arr of range starts for tables and text boxes etc., used in getDocumentInfoHeaders
    /// </summary>
    /// <returns></returns>
    public int[] CreateArrayGraphicsRanges()
    {
        // Returns the Start positions of graphics: inline shapes, and the anchors of floating
        // shapes. Any graphic whose range has revisions is left out, and so is any text box whose
        // alternative text matches a table title word. The array has one slot more than the shape
        // total, and slot 0 is never filled, so after sorting the unused zeros come first. For
        // example, two inline shapes and one floating shape with one skipped give length 4, such
        // as [0, 0, 120, 480].
        logger.TraceEnter(nameof(CreateArrayGraphicsRanges), null, null, null);
        var startTimestamp = Stopwatch.GetTimestamp();
        int[] returnValue;
        try
        {
            // Upper-cased and padded with a space on each side so that a lookup of ' WORD '
            // matches whole entries only. For example, a list of 'Table Figure' becomes ' TABLE
            // FIGURE ', where ' FIGURE ' is found and ' FIG ' is not.
            string strTableWordsToSearch = (" " + GlobalVars.TableWords.fnTableTitles).ToUpper() + " ";
            int intGraphicsNo = 0;
            int intShapesNo = 0;
            intGraphicsNo = document.InlineShapes.Count;
            intShapesNo = document.Shapes.Count;
            int intGraphicsOfInterest = intGraphicsNo + intShapesNo;
            int intRangeCountForInlineGraphics = 0;
            // Sized for every graphic plus one. The counter is incremented before each write, so
            // writes start at slot 1 and never pass the last slot.
            int[] arrInlineGraphicsRanges = new int[intGraphicsOfInterest + 1];
            if (intGraphicsNo > 0)
            {
                // do inline shapes first
                // with inline shapes we'll collect the start ranges
                foreach (w.InlineShape GraphicFound in document.InlineShapes)
                {
                    try
                    {
                        // Graphics inside tracked changes are left out entirely.
                        if (GraphicFound.Range.Revisions.Count == 0)
                        {
                            bool blnGraphicNoNeed = false;

                            // Only inline text boxes are tested for table title words; every other
                            // inline shape is recorded.
                            if (GraphicFound.Type.Equals(Microsoft.Office.Core.MsoShapeType.msoTextBox))
                            {
                                string strTBContairsTableWords = string.Empty;
                                strTBContairsTableWords = GraphicFound.AlternativeText.Trim();
                                // Spaces are removed before the split, so the split yields a
                                // single element and the loop compares the whole alternative text
                                // as one word. For example, 'Table 1' becomes 'TABLE1' and matches
                                // only if ' TABLE1 ' is in the list.
                                strTBContairsTableWords = strTBContairsTableWords.Replace(" ", string.Empty);
                                if (!string.IsNullOrEmpty(strTBContairsTableWords))
                                {
                                    strTBContairsTableWords = strTBContairsTableWords.ToUpper();
                                    string[] sArrWordsToSearch = new string[1];
                                    sArrWordsToSearch = strTBContairsTableWords.Split(' ');
                                    // At most four words, indexes 0 to 3, are compared. With four
                                    // or fewer words the upper bound is used instead, so one word
                                    // gives i = 0.
                                    int i = 3;     // just check for the first few
                                    if (!(sArrWordsToSearch.GetLength(0) > 3))
                                        i = sArrWordsToSearch.GetUpperBound(0);
                                    for (int j = 0; j <= i; j++)
                                    {
                                        if (!string.IsNullOrEmpty(sArrWordsToSearch[j]))
                                        {
                                            if (strTableWordsToSearch.IndexOf((" " + (sArrWordsToSearch[j] + " "))) > -1)
                                            {
                                                blnGraphicNoNeed = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Inline graphics that the text box test did not exclude are recorded
                            // by their range start.
                            if (!blnGraphicNoNeed)
                            {
                                intRangeCountForInlineGraphics += 1;
                                if (!(intRangeCountForInlineGraphics > arrInlineGraphicsRanges.GetLength(0)))
                                    arrInlineGraphicsRanges[intRangeCountForInlineGraphics] = (int)GraphicFound.Range.Start;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ignore this, it could be image or something else, so doesn't matter 
                    }
                }
            }


            // deal with the traditional drawings                        
            Range rng1 = document.Range(Type.Missing, Type.Missing);
            // Floating shapes share the same counter, so their anchor starts follow the inline
            // starts in the array until the final sort.
            if (intShapesNo > 0)
            {
                int n = 0;
                // Any exception other than a COMException while walking the shapes ends the walk
                // silently; the starts recorded so far are kept.
                try
                {
                    foreach (
                        w.Shape sGraphicFound in document.Shapes)
                    {
                        try
                        {
                            n += 1;
                            // rng1 is reassigned to each shape's anchor, so the revision check and
                            // the recorded start below both refer to the anchor, not to the shape
                            // itself.
                            rng1 = sGraphicFound.Anchor;
                            bool blnGraphicNoNeedTextBox = false;
                            // A shape without a text frame throws here. The catch leaves the flag
                            // false, so such shapes are still recorded.
                            try
                            {
                                // HasText is an Office tri-state, so any nonzero value means the
                                // frame holds text; only shapes with text go through the table
                                // word test.
                                if (!sGraphicFound.TextFrame.HasText.Equals(0))
                                {
                                    string strTextBoxContairTableWords = string.Empty;
                                    strTextBoxContairTableWords = sGraphicFound.AlternativeText.Trim();
                                    strTextBoxContairTableWords = strTextBoxContairTableWords.Replace(" ", string.Empty);
                                    if (!string.IsNullOrEmpty(strTextBoxContairTableWords))
                                    {
                                        strTextBoxContairTableWords = strTextBoxContairTableWords.ToUpper();
                                        string[] sArrWordsToSearch = new string[1];
                                        sArrWordsToSearch = strTextBoxContairTableWords.Split(' ');
                                        int i = 3;     // just check for the first few
                                        if (!(sArrWordsToSearch.GetLength(0) > 3))
                                            i = sArrWordsToSearch.GetUpperBound(0);
                                        for (int j = 0; j <= i; j++)
                                        {
                                            if (!string.IsNullOrEmpty(sArrWordsToSearch[j]))
                                            {
                                                if (strTableWordsToSearch.IndexOf((" " + (sArrWordsToSearch[j] + " "))) > -1)
                                                {
                                                    blnGraphicNoNeedTextBox = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // some shapes like objects don't seem to have a textframe so for now we'll ignore them
                            }

                            // A text box flagged by its alternative text is still recorded if its
                            // text holds any inline shape that is not a text box; for example, a
                            // picture inside the box clears the flag. This loop reads TextFrame
                            // outside the inner try, so a COMException here skips the whole shape.
                            if (blnGraphicNoNeedTextBox)
                            {
                                foreach (w.InlineShape isTextFrameShape in sGraphicFound.TextFrame.TextRange.InlineShapes)
                                {
                                    if (!isTextFrameShape.Type.Equals(Microsoft.Office.Core.MsoShapeType.msoTextBox))
                                        blnGraphicNoNeedTextBox = false;
                                }
                            }

                            if (!blnGraphicNoNeedTextBox)
                            {
                                // The anchor's revisions decide whether the shape is left out, as
                                // with inline graphics.
                                if (rng1.Revisions.Count == 0)
                                {
                                    intRangeCountForInlineGraphics += 1;
                                    if (!(intRangeCountForInlineGraphics > arrInlineGraphicsRanges.GetLength(0)))
                                        arrInlineGraphicsRanges[intRangeCountForInlineGraphics] = (int)rng1.Start;
                                }
                            }
                        }
                        catch (COMException)
                        {
                            // some shapes like objects don't seem to have a textframe so for now we'll ignore them
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // The ascending sort puts the unused zero slots first; the recorded positions follow
            // in document order.
            Array.Sort(arrInlineGraphicsRanges);
            returnValue = arrInlineGraphicsRanges;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(CreateArrayGraphicsRanges), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(CreateArrayGraphicsRanges), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// Progress sink for the Aspose gather. It starts as NullProgressUpdateService and can be
    /// changed only through SetProgressService.
    /// </summary>
    private IProgressUpdateService MprogressUpdateService;

    public IProgressUpdateService progressUpdateService
    {
        get
        {
            return MprogressUpdateService;
        }
    }

    /// <summary>
    /// Replaces the progress sink. Call it before RunAsposeGather or getDocumentInfo to receive
    /// their progress reports.
    /// </summary>
    internal void SetProgressService(IProgressUpdateService service) => MprogressUpdateService = service;

    /// <summary>
    /// Works in one of two modes, chosen by FunctionChooser. For CapInTbls it records, for each
    /// table paragraph, the cell row and column, a table number and the paragraph of the table's
    /// first cell. Otherwise it records each paragraph's outline level, refined by its style name,
    /// plus the text and font of heading-like paragraphs. Either way it stores the test-specific
    /// paragraph types on gatherData, which FilterResults later reads, and it replaces
    /// HeaderParagraphStrings.
    /// </summary>
    public GatherData getDocumentInfoCheckHeadingCaps(GatherData gatherData, CheckType FunctionChooser, string strNamesInThisDoc, TorvoTor.PerfectIt.Styles.Legacy.DataTypes.StyleResults styleResults)
    {
        logger.TraceEnter(nameof(getDocumentInfoCheckHeadingCaps), null, new[] { "gatherData", "FunctionChooser", "strNamesInThisDoc", "styleResults" }, new object[] { gatherData, FunctionChooser, strNamesInThisDoc, styleResults });
        var startTimestamp = Stopwatch.GetTimestamp();
        GatherData returnValue;
        try
        {
            bool blnCapsInTable = FunctionChooser == CheckTypes.CapInTbls;
            bool blnUseStyleListForHeadings = false;
            // Slots 1 to 9 hold the text taken from the heading style settings, by heading level;
            // slot 0 is never written.
            string[] arrStyleListToUse = new string[10];
            // Settings must have at least three columns, because column 2 is read; column 0 holds
            // a style name.
            if (styleResults is not null && styleResults.Settings is not null)
            {
                if (!(styleResults.Settings.GetUpperBound(1) < 2))
                {
                    for (int i = 0; i <= styleResults.Settings.GetUpperBound(0); i++)
                    {
                        if (!string.IsNullOrEmpty(styleResults.Settings[i, 2]))
                        {
                            // IndexOf is case-sensitive, so only upper-case HEADING or TITLE is
                            // found. TITLE is looked for only when HEADING is absent.
                            int intIndexOfHeading = styleResults.Settings[i, 2].IndexOf("HEADING");
                            if (intIndexOfHeading == -1)
                                intIndexOfHeading = styleResults.Settings[i, 2].IndexOf("TITLE");
                            if (intIndexOfHeading > -1 & (intIndexOfHeading + 4 < styleResults.Settings[i, 2].Length))
                            {
                                // The kept text starts four characters after the match. For
                                // example, 'HEADING 1' matches at 0 and has length 9, so
                                // Substring(4, 5) gives 'ING 1'. The length check above keeps the
                                // start inside the string.
                                string stHeadingLevel = styleResults.Settings[i, 2].Substring(intIndexOfHeading + 4, styleResults.Settings[i, 2].Length - intIndexOfHeading - 4).Trim().ToUpper();
                                if (!string.IsNullOrEmpty(stHeadingLevel))
                                {
                                    // Only the names Heading 1 to Heading 9 fill a slot. Any other
                                    // name leaves the list as it was, but the flag below is still
                                    // set, which switches on the style-list test for every
                                    // paragraph.
                                    switch (styleResults.Settings[i, 0])
                                    {
                                        case "Heading 1":
                                            {
                                                {
                                                    arrStyleListToUse[1] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 2":
                                            {
                                                {
                                                    arrStyleListToUse[2] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 3":
                                            {
                                                {
                                                    arrStyleListToUse[3] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 4":
                                            {
                                                {
                                                    arrStyleListToUse[4] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 5":
                                            {
                                                {
                                                    arrStyleListToUse[5] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 6":
                                            {
                                                {
                                                    arrStyleListToUse[6] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 7":
                                            {
                                                {
                                                    arrStyleListToUse[7] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 8":
                                            {
                                                {
                                                    arrStyleListToUse[8] = stHeadingLevel;
                                                    break;
                                                }
                                            }

                                        case "Heading 9":
                                            {
                                                {
                                                    arrStyleListToUse[9] = stHeadingLevel;
                                                    break;
                                                }
                                            }
                                    }
                                    blnUseStyleListForHeadings = true;
                                }
                            }
                        }
                    }
                }
            }

            // The converted types are kept on gatherData as arrExpectedParaTypesTestSpecific, and
            // FilterResults sizes its own array from them.
            int[] arrTableCapsParaTypes = gatherData.arrExpectedParaTypes.TransformToTestSpecificParagraphs(FunctionChooser);
            gatherData.arrExpectedParaTypesTestSpecific = arrTableCapsParaTypes;
            // The arrays below have lngParaCount slots, one fewer than the type array, so their
            // valid indexes are 0 to lngParaCount - 1. The i1 < lngParaCount checks in the loop
            // keep every write in range.
            int lngParaCount = arrTableCapsParaTypes.Length - 1;
            // Columns used here: 1 is the table number, 4 the row index, 5 the column index, and 6
            // the paragraph of the table's first cell. The other columns stay 0.
            gatherData.arrTableNoAndHeading = new int[lngParaCount, 8];
            gatherData.arrOutsideBorder = new bool[lngParaCount];
            gatherData.arrHeaderNumbers = new int[lngParaCount];
            int lngMaxHeadingNo = 0;
            // Finds the largest type between 100 and 999. For example, types {3, 105, 110, 1200}
            // give 110; types of 1000 and over are left out.
            for (int i = 0; i <= arrTableCapsParaTypes.GetUpperBound(0); i++)
            {
                if (arrTableCapsParaTypes[i] > 99)
                {
                    if (arrTableCapsParaTypes[i] < 1000)
                    {
                        if (arrTableCapsParaTypes[i] > lngMaxHeadingNo)
                            lngMaxHeadingNo = arrTableCapsParaTypes[i];
                    }
                }
            }

            const int rowIndexColumn = 4;
            const int columnIndexColumn = 5;

            gatherData.arrStringFontName = new string[lngParaCount];
            HeaderParagraphStrings = new string[lngParaCount];
            int intTableIndex = 0;
            bool blnFindSameHeaderInTable = false;
            int lngMirrorHeader = 0;
            int i1 = 0;

            UpdateForm?.Invoke(0, lngParaCount, 25, 0);

            foreach (w.Paragraph paraToRead in document.Paragraphs)
            {
                i1 += 1;
                UpdateForm?.Invoke(1, 0, 0, 0);
                // Table mode: only paragraphs inside tables are recorded.
                if (blnCapsInTable)
                {
                    Range Rng5 = paraToRead.Range;
                    // Check tables
                    if (Rng5.Tables.Count > 0)
                    {
                        // When a paragraph's end lands on an end-of-row mark, the flag is set. The
                        // next table paragraph then goes to the else branch, which marks it as
                        // outside the border and clears the flag, so the paragraph after each row
                        // end is not recorded.
                        if (!blnFindSameHeaderInTable)
                        {
                            if (i1 < lngParaCount)
                            {
                                HeaderParagraphStrings[i1] = Rng5.Text;
                                gatherData.arrStringFontName[i1] = Rng5.Font.Name.ToString();
                                try
                                {
                                    // Cells[1] is the first cell the paragraph's range touches.
                                    // Ranges that Word cannot place in a cell throw, and both
                                    // indexes fall back to 0.
                                    if (Rng5.Cells.Count > 0)
                                    {
                                        gatherData.arrTableNoAndHeading[i1, rowIndexColumn] = Rng5.Cells[1].RowIndex;
                                        gatherData.arrTableNoAndHeading[i1, columnIndexColumn] = Rng5.Cells[1].ColumnIndex;
                                    }
                                }
                                catch (Exception)
                                {
                                    gatherData.arrTableNoAndHeading[i1, rowIndexColumn] = 0;
                                    gatherData.arrTableNoAndHeading[i1, columnIndexColumn] = 0;
                                }

                                bool blnHeadingFoundInTable = false;
                                // A paragraph starts a new table when it is in row 0 or 1 and
                                // column 0 or 1, and the previous paragraph has table number 0 and
                                // is not outside the border. For example, the first cell right
                                // after body text raises intTableIndex from 2 to 3. For the first
                                // paragraph, the previous slot is index 0, which is never written
                                // and reads 0.
                                if (!(gatherData.arrTableNoAndHeading[i1, rowIndexColumn] > 1))
                                {
                                    if (!(gatherData.arrTableNoAndHeading[i1, columnIndexColumn] > 1))
                                    {
                                        if (gatherData.arrTableNoAndHeading[i1 - 1, 1] == 0)
                                        {
                                            if (!gatherData.arrOutsideBorder[i1 - 1])
                                            {
                                                blnHeadingFoundInTable = true;
                                                // Every later cell of this table copies this
                                                // paragraph number into column 6.
                                                lngMirrorHeader = i1;
                                            }
                                        }
                                    }
                                }
                                if (blnHeadingFoundInTable)
                                    intTableIndex += 1;
                                // this array is used to identify the table, and the ORDER of the tables
                                gatherData.arrTableNoAndHeading[i1, 1] = intTableIndex;
                                // Rng5 is a fresh Range taken from paraToRead, so collapsing it
                                // only moves this range to its end, where the end-of-row test
                                // reads.
                                Rng5.Collapse(WdCollapseDirection.wdCollapseEnd);

                                // track the end of the row
                                if (Rng5.IsEndOfRowMark)
                                    blnFindSameHeaderInTable = true;
                                gatherData.arrTableNoAndHeading[i1, 6] = lngMirrorHeader;
                            }
                        }
                        else
                        {
                            //We're only interested in the heading on the first table row.
                            gatherData.arrOutsideBorder[i1] = true;
                            blnFindSameHeaderInTable = false;
                        }
                    }
                    else
                    {
                        // A paragraph outside any table ends the row tracking and gets table
                        // number 0, which the new-table test reads for the next paragraph.
                        blnFindSameHeaderInTable = false;
                        gatherData.arrTableNoAndHeading[i1, 1] = 0;
                        // normal paragraph
                    }
                }
                else
                {
                    // Caps in headings
                    if (i1 < lngParaCount)
                    {
                        // Word's outline levels 1 to 9 convert to 1 to 9 and body text converts to
                        // 10, so values below 10 mark outline headings.
                        gatherData.arrHeaderNumbers[i1] = Convert.ToInt32(paraToRead.OutlineLevel);
                        Range Rng5 = paraToRead.Range;
                        // Types from 100 up to lngMaxHeadingNo are headings by type and keep their
                        // text. Types below 100 keep their text only when their outline level is
                        // below 10, and types above lngMaxHeadingNo keep none.
                        if (!(arrTableCapsParaTypes[i1] < 100))
                        {
                            if (!(arrTableCapsParaTypes[i1] > lngMaxHeadingNo))
                            {
                                HeaderParagraphStrings[i1] = Rng5.Text;
                                gatherData.arrStringFontName[i1] = Rng5.Font.Name.ToString();
                            }
                        }
                        else
                        // body text may also be important, but less likely, so we can restrict by outline level
                        if (gatherData.arrHeaderNumbers[i1] < 10)
                        {
                            HeaderParagraphStrings[i1] = Rng5.Text;
                            gatherData.arrStringFontName[i1] = Rng5.Font.Name.ToString();
                        }

                        // Check headings have correct style design
                        if ((gatherData.arrHeaderNumbers[i1] < 10 | blnUseStyleListForHeadings) && Rng5.Style is not null)
                        {
                            string stLocalStyleName = Rng5.Style.NameLocal.ToUpper();
                            if (!string.IsNullOrEmpty(stLocalStyleName))
                            {
                                bool blnFoundStyleInStyleList = false;
                                if (blnUseStyleListForHeadings)
                                {
                                    // The upper-cased style name must match a slot exactly, and
                                    // the slot index becomes the header number; for example, a
                                    // match in slot 2 sets 2.
                                    for (int j = 0; j <= arrStyleListToUse.GetUpperBound(0); j++)
                                    {
                                        if (!string.IsNullOrEmpty(arrStyleListToUse[j]))
                                        {
                                            if (arrStyleListToUse[j] == stLocalStyleName)
                                            {
                                                // We've found that the heading has a style similar to "Heading 1"
                                                gatherData.arrHeaderNumbers[i1] = j;
                                                blnFoundStyleInStyleList = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                // Without a list match, a style whose name lacks HEADING resets
                                // the level to 0 even when Word gave it an outline level. For
                                // example, a style named 'TITLE' at outline level 2 gets 0, while
                                // 'Heading 3', upper-cased to 'HEADING 3', keeps its level.
                                if (!blnFoundStyleInStyleList)
                                {
                                    if (stLocalStyleName.IndexOf("HEADING") == -1)
                                        // if not a heading style then set outline level to 0
                                        gatherData.arrHeaderNumbers[i1] = 0;
                                }
                            }
                        }
                    }
                }
            }
            returnValue = gatherData;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfoCheckHeadingCaps), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfoCheckHeadingCaps), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }
    /// <summary>
    /// Replaces arrParagraphStrings with one slot per paragraph plus slot 0, which stays null. Each
    /// slot holds the raw range text with the paragraph mark, such as 'Intro\r'. Any earlier
    /// contents of the array are discarded.
    /// </summary>
    public GatherData getDocumentStrings(GatherData gatherData)
    {
        logger.TraceEnter(nameof(getDocumentStrings), null, new[] { "gatherData" }, new object[] { gatherData });
        var startTimestamp = Stopwatch.GetTimestamp();
        GatherData returnValue;
        try
        {
            gatherData.arrParagraphStrings = new string[document.Paragraphs.Count + 1];
            int lngCount = 0;

            UpdateForm?.Invoke(0, gatherData.arrParagraphStrings.Length, 25, 0);


            foreach (w.Paragraph para in document.Paragraphs)
            {
                UpdateForm?.Invoke(1, 0, 0, 0);
                lngCount += 1;
                gatherData.arrParagraphStrings[lngCount] = para.Range.Text;
            }
            returnValue = gatherData;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentStrings), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentStrings), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// The paragraph strings, and the italic runs of each paragraph between '|' delimiters.
    /// </summary>
    public GatherData getDocumentInfoItalics(GatherData gatherData)
    {
        // Rebuilds arrParagraphStrings first through getDocumentStrings, then gives arrItalicRuns
        // the same length, so both index paragraphs from 1.
        logger.TraceEnter(nameof(getDocumentInfoItalics), null, new[] { "gatherData" }, new object[] { gatherData });
        var startTimestamp = Stopwatch.GetTimestamp();
        GatherData returnValue;
        try
        {
            gatherData = getDocumentStrings(gatherData);
            gatherData.arrItalicRuns = new string[gatherData.arrParagraphStrings.Length];
            int lngCount = 0;
            foreach (w.Paragraph para in document.Paragraphs)
            {
                lngCount += 1;
                var runs = new System.Text.StringBuilder("|");
                // Italic == -1 is Word's true. Each italic character is appended, and the first
                // non-italic character after it closes the run. For example, 'a bc d' with bc
                // italic gives '|bc|', and a paragraph with no italics gives '|'.
                foreach (Range character in para.Range.Characters)
                {
                    if (character.Font.Italic == -1) runs.Append(character.Text);
                    else if (runs[runs.Length - 1] != '|') runs.Append('|');
                }
                // A run that reaches the end of the paragraph is closed here, so every entry
                // starts and ends with '|'.
                gatherData.arrItalicRuns[lngCount] = runs[runs.Length - 1] == '|' ? runs.ToString() : runs.Append('|').ToString();
            }
            returnValue = gatherData;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfoItalics), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfoItalics), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// The paragraph strings, and the terms (letters and digits) of each paragraph that hold a
    /// superscript or subscript digit, each followed by '^' or '_' (the script of its last such
    /// digit), between '|' delimiters.
    /// </summary>
    public GatherData getDocumentInfoScripts(GatherData gatherData)
    {
        // Rebuilds arrParagraphStrings through getDocumentStrings, then fills arrScriptedTerms
        // with the same length, one entry per paragraph from index 1.
        logger.TraceEnter(nameof(getDocumentInfoScripts), null, new[] { "gatherData" }, new object[] { gatherData });
        var startTimestamp = Stopwatch.GetTimestamp();
        GatherData returnValue;
        try
        {
            gatherData = getDocumentStrings(gatherData);
            gatherData.arrScriptedTerms = new string[gatherData.arrParagraphStrings.Length];
            int lngCount = 0;
            foreach (w.Paragraph para in document.Paragraphs)
            {
                lngCount += 1;
                var terms = new System.Text.StringBuilder("|");
                var term = new System.Text.StringBuilder();
                // Holds the mark of the latest superscript or subscript digit in the current term.
                // A later plain digit does not clear it, so 'x²3' still ends with '^'.
                char script = ' ';
                // The paragraph mark ends the last term.
                foreach (Range character in para.Range.Characters)
                {
                    var text = character.Text;
                    // Letters and digits extend the current term. Any other character, including
                    // text longer than one character, ends it.
                    if (text.Length == 1 && char.IsLetterOrDigit(text[0]))
                    {
                        term.Append(text);
                        if (char.IsDigit(text[0]) && character.Font.Superscript == -1) script = '^';
                        else if (char.IsDigit(text[0]) && character.Font.Subscript == -1) script = '_';
                        continue;
                    }
                    // A term is written only if it held a scripted digit. For example, 'H2O is'
                    // with the 2 subscript gives '|H2O_|', 'x2' with no scripting adds nothing,
                    // and a paragraph with no such term gives '|'.
                    if (script != ' ') terms.Append(term).Append(script).Append('|');
                    term.Clear();
                    script = ' ';
                }
                gatherData.arrScriptedTerms[lngCount] = terms.ToString();
            }
            returnValue = gatherData;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfoScripts), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfoScripts), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    ///Get bullet spacing and ranges that start with fullstop etc
    /// </summary>
    /// <returns></returns>
    public GatherData getDocumentInfoBullets(GatherData gatherData, CheckType FunctionChooser)
    {
        // Fills list data for paragraphs of type 6 or 7 only. It writes into arrParagraphStrings
        // without allocating it, so an earlier pass such as getDocumentStrings must have created
        // it with enough slots. It allocates arrStrFirstWordsSplit, which getDocumentInfoTables
        // later needs to exist.
        logger.TraceEnter(nameof(getDocumentInfoBullets), null, new[] { "gatherData", "FunctionChooser" }, new object[] { gatherData, FunctionChooser });
        var startTimestamp = Stopwatch.GetTimestamp();
        GatherData returnValue;
        try
        {
            // here we're adjusting the array so that we're only dealing with bullets and numbered lists.
            var arrBulletPuncParaTypes = gatherData.arrExpectedParaTypes.TransformToTestSpecificParagraphs(FunctionChooser);
            int lngParaCount = arrBulletPuncParaTypes.Length - 1;
            gatherData.arrLngParaStop = new int[lngParaCount];
            gatherData.arrLngParaTableCell = new int[lngParaCount];
            gatherData.arrBlnBoldBullet = new bool[lngParaCount];
            gatherData.arrParaPunctuationCode = new int[lngParaCount];
            gatherData.arrLngTypeOfCharacter = new int[lngParaCount];
            gatherData.arrStrFirstWordsSplit = new string[lngParaCount];
            int lngParaCount1 = 0;
            int lngInTableIndex = 0;

            UpdateForm?.Invoke(0, lngParaCount, 25, 0);

            foreach (w.Paragraph paraToRead in document.Paragraphs)
            {
                lngParaCount1 += 1;
                UpdateForm?.Invoke(1, 0, 0, 0);
                // we only need tables if they're in bullets or similar
                if (arrBulletPuncParaTypes[lngParaCount1] == 7 | arrBulletPuncParaTypes[lngParaCount1] == 6)
                {
                    Range rngParaToTest = paraToRead.Range;
                    gatherData.arrParagraphStrings[lngParaCount1] = rngParaToTest.Text;
                    // LeftIndent is in points, and the cast truncates it; for example, 36.5
                    // becomes 36.
                    gatherData.arrLngParaStop[lngParaCount1] = (int)paraToRead.LeftIndent;
                    // Only a wholly bold first word reads -1; mixed formatting gives another value
                    // and leaves the flag false.
                    if (rngParaToTest.Words.First.Font.Bold == -1)
                        // true for a bold
                        gatherData.arrBlnBoldBullet[lngParaCount1] = true;

                    // Table paragraphs get the current cell counter. The counter advances after
                    // any paragraph whose text holds a CR followed by character 7, the end-of-cell
                    // mark. For example, the first cell's paragraphs get 0, the same value
                    // recorded for paragraphs outside tables, and the next cell's get 1.
                    if (rngParaToTest.Tables.Count == 0)
                        gatherData.arrLngParaTableCell[lngParaCount1] = 0;
                    else
                    {
                        gatherData.arrLngParaTableCell[lngParaCount1] = lngInTableIndex;
                        if (rngParaToTest.Text.IndexOf(((char)13).ToString() + (char)7) > -1)
                            lngInTableIndex += 1;
                    }

                    //Count end of lists or tables as a list
                    if (FunctionChooser == CheckTypes.BulletPuncWithinAList | FunctionChooser == CheckTypes.PuncWithinANoList)
                    {
                        gatherData.arrParaPunctuationCode[lngParaCount1] = GetPunctuationCode(rngParaToTest);

                        // We need to check for list string as text.
                        if (rngParaToTest.ListFormat.ListType == WdListType.wdListNoNumbering)
                        {
                            var uncleanedParaText = paraToRead.Range.Text;
                            var cleanUpParaText = TextAdjuster.CleanUpParaText(uncleanedParaText, false);
                            if (!string.IsNullOrEmpty(cleanUpParaText))
                            {
                                var stFirstWordsSplit = cleanUpParaText.Split();
                                string stFirstWordSplit = TextAdjuster.GetStrFirstWordFromSplit(stFirstWordsSplit);
                                stFirstWordSplit = TextAdjuster.GetFirstWordLikeRange(stFirstWordSplit);
                                gatherData.arrLngTypeOfCharacter[lngParaCount1] = GatherMethods.fnClassifyListType(stFirstWordSplit);
                            }
                        }
                        else
                            gatherData.arrLngTypeOfCharacter[lngParaCount1] = GatherMethods.fnClassifyListType(paraToRead.Range.ListFormat.ListString);
                    }
                    else
                    {
                        // we need to check first words of bullets and numbered list - i.e. list and bullet starting with - such as a, b, c or i, ii, iii and how it's treated
                        if (arrBulletPuncParaTypes[lngParaCount1] == 6)
                        {
                            // this gets the first word as it's displayed in the document
                            var stCleaned = TextAdjuster.CleanUpParaText(rngParaToTest.Text, false);
                            if (!string.IsNullOrEmpty(stCleaned))
                            {
                                var stFirstWordsSplit = stCleaned.Split();
                                gatherData.arrStrFirstWordsSplit[lngParaCount1] = TextAdjuster.GetStrFirstWordFromSplit(stFirstWordsSplit);
                                gatherData.arrLngTypeOfCharacter[lngParaCount1] = GatherMethods.fnClassifyListType(rngParaToTest.ListFormat.ListString);
                            }
                        }
                        else
                        {
                            // We need to check for list string as text - this gets the list string value.
                            if (rngParaToTest.ListFormat.ListType == WdListType.wdListNoNumbering)
                            {
                                string stListNumber = string.Empty;
                                FindNumberOfFirstWordNumberedList(rngParaToTest, ref stListNumber);
                                gatherData.arrStrFirstWordsSplit[lngParaCount1] = stListNumber;

                                var uncleanedParaText = paraToRead.Range.Text;
                                var cleanUpParaText = TextAdjuster.CleanUpParaText(uncleanedParaText, false);
                                if (!string.IsNullOrEmpty(cleanUpParaText))
                                {
                                    var stFirstWordsSplit = cleanUpParaText.Split();
                                    string stFirstWordSplit = TextAdjuster.GetStrFirstWordFromSplit(stFirstWordsSplit);
                                    stFirstWordSplit = TextAdjuster.GetFirstWordLikeRange(stFirstWordSplit);
                                    gatherData.arrLngTypeOfCharacter[lngParaCount1] = GatherMethods.fnClassifyListType(stFirstWordSplit);
                                }
                            }
                            else
                            {
                                var sUncleanedParaText = paraToRead.Range.Text;
                                var sCleanUpParaText = TextAdjuster.CleanUpParaText(sUncleanedParaText, false);
                                if (!string.IsNullOrEmpty(sCleanUpParaText))
                                {
                                    var subs = sCleanUpParaText.Split();
                                    gatherData.arrStrFirstWordsSplit[lngParaCount1] = TextAdjuster.GetStrFirstWordFromSplit(subs);
                                    gatherData.arrLngTypeOfCharacter[lngParaCount1] = GatherMethods.fnClassifyListType(paraToRead.Range.ListFormat.ListString);
                                }
                            }
                        }
                    }
                }
                else if (gatherData.arrLngParaTableCell[lngParaCount1 - 1] > 0)
                {
                    Range rngEachPara = paraToRead.Range;
                    if (rngEachPara.Text.IndexOf(((char)13).ToString() + (char)7) > -1)
                        // track these to see whether paragraph is at end of table, in which case cannot be a list
                        lngInTableIndex += 1;
                }
            }

            returnValue = gatherData;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfoBullets), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfoBullets), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }
    /// <summary>
    /// Records cell data for table paragraphs: cleaned text, first word, a word count and
    /// punctuation code for non-numeric text, a numeric flag, and cell row and column. It reuses
    /// arrParagraphStrings and arrStrFirstWordsSplit without allocating them, so an earlier pass
    /// must have created both. It replaces arrParaPunctuationCode.
    /// </summary>
    public GatherData getDocumentInfoTables(GatherData gatherData)
    {
        logger.TraceEnter(nameof(getDocumentInfoTables), null, new[] { "gatherData" }, new object[] { gatherData });
        var startTimestamp = Stopwatch.GetTimestamp();
        GatherData returnValue;
        try
        {
            int lngParaCount = gatherData.arrExpectedParaTypes.Length - 1;
            gatherData.intNumberOfTablesInDoc = document.Tables.Count;
            gatherData.arrIntRangeCountWords = new int[lngParaCount];  //this gives a count of words for each para
            gatherData.arrParaPunctuationCode = new int[lngParaCount];
            gatherData.arrBlnNumbersInTable = new bool[lngParaCount];
            gatherData.arrColumnNumber = new int[lngParaCount];
            gatherData.arrRowNumber = new int[lngParaCount];
            gatherData.arrPlaceInTable = new int[lngParaCount];
            int lngParaCount2 = 0;
            // Set after a paragraph that ends a row. The next table paragraph is then marked 2 and
            // not recorded, and the flag is cleared.
            bool blnFindSameHeaderInTable = false;

            UpdateForm?.Invoke(0, lngParaCount, 25, 0);

            foreach (w.Paragraph paraToRead in document.Paragraphs)
            {
                lngParaCount2 += 1;
                UpdateForm?.Invoke(1, 0, 0, 0);
                Range rngOfPara = paraToRead.Range;
                if (rngOfPara.Tables.Count > 0)
                {
                    if (!blnFindSameHeaderInTable)
                    {
                        // 1 marks a recorded table paragraph, 2 the paragraph after a row end, and
                        // 0, the default, any paragraph outside a table.
                        gatherData.arrPlaceInTable[lngParaCount2] = 1;
                        // The cleaning below removes form feeds, carriage returns and character 7,
                        // turns non-breaking spaces into spaces and trims. For example, a cell
                        // holding 'Total cost' with a non-breaking space and the cell end marks
                        // becomes 'Total cost'.
                        string strParaInTable = rngOfPara.Text;
                        // to match other paragraphs
                        strParaInTable = strParaInTable.Replace("\f", string.Empty);
                        strParaInTable = strParaInTable.Replace("\r", string.Empty);
                        strParaInTable = strParaInTable.Replace(((char)160).ToString(), " ");
                        strParaInTable = strParaInTable.Replace((char)7 + string.Empty, string.Empty);
                        strParaInTable = strParaInTable.Trim();
                        gatherData.arrParagraphStrings[lngParaCount2] = strParaInTable;
                        if (!string.IsNullOrEmpty(strParaInTable))
                        {
                            // Paragraphs past the end of arrStrFirstWordsSplit keep only their
                            // text.
                            if (!(lngParaCount2 > gatherData.arrStrFirstWordsSplit.GetUpperBound(0)))
                            {
                                var uncleanedParaText = rngOfPara.Text;
                                var cleanUpParaText = TextAdjuster.CleanUpParaText(uncleanedParaText, false);
                                if (!string.IsNullOrEmpty(cleanUpParaText))
                                {
                                    var stFirstWordsSplit = cleanUpParaText.Split();
                                    gatherData.arrStrFirstWordsSplit[lngParaCount2] = TextAdjuster.GetStrFirstWordFromSplit(stFirstWordsSplit);
                                }

                                // Strips characters common in figures before the numeric test. For
                                // example, '-1,234.5%' becomes '12345', is numeric and only sets
                                // arrBlnNumbersInTable; 'N/A' stays text and gets a word count and
                                // a punctuation code.
                                string stToTestIsNumeric = strParaInTable;
                                stToTestIsNumeric = stToTestIsNumeric.Replace(".", string.Empty);
                                stToTestIsNumeric = stToTestIsNumeric.Replace("%", string.Empty);
                                stToTestIsNumeric = stToTestIsNumeric.Replace("$", string.Empty);
                                stToTestIsNumeric = stToTestIsNumeric.Replace(",", string.Empty);
                                stToTestIsNumeric = stToTestIsNumeric.Replace("-", string.Empty);
                                stToTestIsNumeric = stToTestIsNumeric.Replace("+", string.Empty);
                                if (!string.IsNullOrEmpty(stToTestIsNumeric))
                                {
                                    if (!stToTestIsNumeric.IsNumeric())
                                    {
                                        // The word count is taken once and passed on, so
                                        // GetPunctuationCode does not count again.
                                        // GetPunctuationCode moves the range it is given, which is
                                        // why the range is reset from the paragraph afterwards.
                                        gatherData.arrIntRangeCountWords[lngParaCount2] = rngOfPara.Words.Count;
                                        gatherData.arrParaPunctuationCode[lngParaCount2] = GetPunctuationCode(rngOfPara, gatherData.arrIntRangeCountWords[lngParaCount2]);

                                        // problems with code further down as rngOfPara can be adjusted!
                                        rngOfPara = paraToRead.Range;
                                    }
                                    else
                                        gatherData.arrBlnNumbersInTable[lngParaCount2] = true;
                                }
                            }

                        }

                        // Paragraphs that Word cannot place in a single cell throw COMException
                        // and record column and row 0.
                        try
                        {
                            gatherData.arrColumnNumber[lngParaCount2] = rngOfPara.Cells[1].ColumnIndex;
                            gatherData.arrRowNumber[lngParaCount2] = rngOfPara.Cells[1].RowIndex;
                        }
                        catch (COMException)
                        {
                            gatherData.arrColumnNumber[lngParaCount2] = 0;
                            gatherData.arrRowNumber[lngParaCount2] = 0;
                        }
                        // Collapsing the range to its end lets IsEndOfRowMark tell whether this
                        // paragraph closes a row.
                        rngOfPara.Collapse(WdCollapseDirection.wdCollapseEnd);
                        if (rngOfPara.IsEndOfRowMark)
                            blnFindSameHeaderInTable = true; // we only need to test each row once
                    }
                    else
                    {
                        // this is needed or bullets could pick it up
                        gatherData.arrPlaceInTable[lngParaCount2] = 2;
                        blnFindSameHeaderInTable = false;
                    }
                }
            }
            returnValue = gatherData;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfoTables), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfoTables), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// For each paragraph within arrParagraphStrings, records its raw text, range end, place
    /// relative to tables, the shading of first-column cells that close a row, and single-line
    /// borders. It then marks captions and header rows around table ends. It also fills
    /// arrTrackGraphics from CreateArrayGraphicsRanges, and it reads arrExpectedParaTypes, which
    /// must already be set.
    /// </summary>
    public GatherData getDocumentInfoTableHeaders(GatherData gatherData)
    {
        logger.TraceEnter(nameof(getDocumentInfoTableHeaders), null, new[] { "gatherData" }, new object[] { gatherData });
        var startTimestamp = Stopwatch.GetTimestamp();
        GatherData returnValue;
        try
        {
            int lngParaCount = gatherData.arrExpectedParaTypes.Length - 1;
            gatherData.arrColumnNumber = new int[lngParaCount];
            gatherData.arrRowNumber = new int[lngParaCount];
            gatherData.arrTrackGraphics = CreateArrayGraphicsRanges();
            gatherData.arrBlnColouredCell = new bool[lngParaCount];
            gatherData.arrBorderColour = new bool[lngParaCount];
            gatherData.arrLngInABorder = new int[lngParaCount];
            gatherData.arrPlaceInTable = new int[lngParaCount];
            gatherData.arrLngRangeEnd = new int[lngParaCount];
            // An existing arrParagraphStrings at least lngParaCount + 1 long is kept with its
            // contents. A missing or shorter one is replaced by an empty array of lngParaCount
            // slots.
            if (gatherData.arrParagraphStrings is null)
                gatherData.arrParagraphStrings = new string[lngParaCount];
            else if (gatherData.arrParagraphStrings.GetUpperBound(0) < lngParaCount)
                gatherData.arrParagraphStrings = new string[lngParaCount];
            int lngParaCount6 = 0;
            bool blnFindHeader = false;

            UpdateForm?.Invoke(0, lngParaCount, 25, 0);

            foreach (w.Paragraph para in document.Paragraphs)
            {
                lngParaCount6 += 1;
                // Paragraphs beyond the string array's last index are skipped entirely, progress
                // calls included.
                if (!(lngParaCount6 > gatherData.arrParagraphStrings.GetUpperBound(0)))
                {
                    UpdateForm?.Invoke(1, 0, 0, 0);
                    Range rngEachPara = para.Range;
                    gatherData.arrParagraphStrings[lngParaCount6] = rngEachPara.Text;
                    gatherData.arrLngRangeEnd[lngParaCount6] = rngEachPara.End;
                    if (rngEachPara.Tables.Count > 0)
                    {
                        if (!blnFindHeader)
                        {
                            // Place codes set by this pass: 1 for a recorded table paragraph, 4
                            // for the table paragraph after a row end, 0 outside tables, and 3,
                            // set below, for the paragraph two back at a table's end.
                            gatherData.arrPlaceInTable[lngParaCount6] = 1;

                            try
                            {
                                gatherData.arrColumnNumber[lngParaCount6] = rngEachPara.Cells[1].ColumnIndex;
                                gatherData.arrRowNumber[lngParaCount6] = rngEachPara.Cells[1].RowIndex;
                            }
                            catch (COMException)
                            {
                                // this happens when row index not found in table, or applies to several rows
                                gatherData.arrColumnNumber[lngParaCount6] = 0;
                                gatherData.arrRowNumber[lngParaCount6] = 0;
                            }

                            // track end of row
                            rngEachPara.Collapse(WdCollapseDirection.wdCollapseEnd);
                            if (rngEachPara.IsEndOfRowMark)
                            {
                                blnFindHeader = true;
                                // Only a row-closing paragraph in column 1 is tested. The
                                // collapsed range is widened back by one character, and a positive
                                // sum of the background colour index, foreground colour index and
                                // texture marks the cell as coloured.
                                if (gatherData.arrColumnNumber[lngParaCount6] == 1)
                                {
                                    rngEachPara.MoveStart(WdUnits.wdCharacter, -1);
                                    if ((int)rngEachPara.Cells.Shading.BackgroundPatternColorIndex + (int)rngEachPara.Cells.Shading.ForegroundPatternColorIndex + (int)rngEachPara.Cells.Shading.Texture > 0)
                                        gatherData.arrBlnColouredCell[lngParaCount6] = true;
                                }
                            }
                        }
                        else
                        {
                            gatherData.arrPlaceInTable[lngParaCount6] = 4;
                            blnFindHeader = false;
                        }
                    }
                    else
                    {
                        // A single-line outside border counts when its colour index is 0 or below,
                        // such as automatic, or is 15. In either case, a positive background
                        // colour index also sets arrBorderColour.
                        if (rngEachPara.Borders.OutsideLineStyle == WdLineStyle.wdLineStyleSingle)
                        {
                            if (!((int)rngEachPara.Borders.OutsideColorIndex > 0))
                            {
                                gatherData.arrLngInABorder[lngParaCount6] = 1;
                                if ((int)rngEachPara.Shading.BackgroundPatternColorIndex > 0)
                                    gatherData.arrBorderColour[lngParaCount6] = true;
                            }
                            else if ((int)rngEachPara.Borders.OutsideColorIndex == 15)
                            {
                                // 15 is gray in Word
                                gatherData.arrLngInABorder[lngParaCount6] = 1;
                                if ((int)rngEachPara.Shading.BackgroundPatternColorIndex > 0)
                                    gatherData.arrBorderColour[lngParaCount6] = true;
                            }
                        }
                        gatherData.arrPlaceInTable[lngParaCount6] = 0;
                        // Only from the seventh paragraph on does a paragraph just after table
                        // text look back at the paragraphs before it.
                        if (lngParaCount6 > 6)
                        {
                            // we must have found some text in a table
                            if (gatherData.arrPlaceInTable[lngParaCount6 - 1] > 0)
                            {
                                // if next paragraph is 2 then not a caption, but must be a header row
                                if (!(gatherData.arrPlaceInTable[lngParaCount6 - 2] == 2))
                                    gatherData.arrPlaceInTable[lngParaCount6 - 2] = 3;

                                // When the paragraph two back is coloured, the lookback walks up
                                // to six paragraphs. Type 16 paragraphs, and coloured type 17
                                // paragraphs inside a table, are passed over. A non-table
                                // paragraph at n - i sets every positive place from n - i + 1 to n
                                // to 0, and reaching index 0 stops the walk. For example, n = 10
                                // with place[7] = 0 found at i = 3 zeroes places 8 to 10; if none
                                // of the six is outside a table, nothing changes.
                                if (gatherData.arrBlnColouredCell[lngParaCount6 - 2])
                                {
                                    for (int i = 1; i <= 6; i++)
                                    {
                                        if (lngParaCount6 - i > 0)
                                        {
                                            if (gatherData.arrExpectedParaTypes[lngParaCount6 - i] == 16)
                                            {
                                            }
                                            else if (gatherData.arrExpectedParaTypes[lngParaCount6 - i] == 17 & gatherData.arrPlaceInTable[lngParaCount6 - i] >= 1 & gatherData.arrBlnColouredCell[lngParaCount6 - i])
                                            {
                                                // ignore and move on, allows for header and subheader diff.
                                            }
                                            else if (gatherData.arrPlaceInTable[lngParaCount6 - i] == 0)
                                            {
                                                // add the last caption/table to exclude these from table checks
                                                for (int j = (lngParaCount6 - i + 1); j <= lngParaCount6; j++)
                                                {
                                                    if (gatherData.arrPlaceInTable[j] >= 1)
                                                        gatherData.arrPlaceInTable[j] = 0;
                                                }
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            returnValue = gatherData;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(getDocumentInfoTableHeaders), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(getDocumentInfoTableHeaders), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// To remove missed duplicates for headings and caps in tables
    /// </summary>
    /// <param name="gatherData"></param>
    /// <param name="FunctionChooser"></param>
    /// <param name="arrResultsString"></param>
    /// <param name="arrResultsCount"></param>
    /// <param name="iWordVer"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    public (int[,] arrResultsCount, string[,] arrResultsString) FilterResults(GatherData gatherData, int FunctionChooser, string[,] arrResultsString, int[,] arrResultsCount, int iWordVer)
    {
        // Removes results tied to paragraphs that RangeHasToc recognises. Column 0 of
        // arrResultsCount groups results by a row value, column 1 of each array holds a comparison
        // value, and column 2 of arrResultsString carries the CAPINTBLS marker. A null count
        // array, or one whose column 0 is all zero from index 1, comes back unchanged; otherwise
        // both arrays are changed in place and returned. It reads
        // arrExpectedParaTypesTestSpecific, so a pass that sets that array must run first.
        logger.TraceEnter(nameof(FilterResults), null, new[] { "gatherData", "FunctionChooser", "arrResultsString", "arrResultsCount", "iWordVer" }, new object[] { gatherData, FunctionChooser, arrResultsString, arrResultsCount, iWordVer });
        var startTimestamp = Stopwatch.GetTimestamp();
        (int[,] arrResultsCount, string[,] arrResultsString) returnValue;
        try
        {
            if (arrResultsCount is null)
            {
                returnValue = (arrResultsCount, arrResultsString);
            }
            else
            {
                int intMaxRow = 0;
                // Index 0 is skipped because, as elsewhere, the arrays are indexed by paragraph
                // position from 1.
                for (int i = 1; i <= arrResultsCount.GetUpperBound(0); i++)
                {
                    if (arrResultsCount[i, 0] > intMaxRow)
                        intMaxRow = arrResultsCount[i, 0];
                }

                if (intMaxRow > 0)
                {
                    int lngParaCount = 0;
                    // One flag per test-specific paragraph type, set for paragraphs that
                    // RangeHasToc accepts.
                    bool[] arrCaptionParas = new bool[gatherData.arrExpectedParaTypesTestSpecific.Length];

                    UpdateForm?.Invoke(0, gatherData.arrExpectedParaTypesTestSpecific.Length, 25, 0);
                    foreach (w.Paragraph paraToRead in document.Paragraphs)
                    {
                        try
                        {
                            lngParaCount += 1;
                            UpdateForm?.Invoke(1, 0, 0, 0);
                            // Paragraphs past the end of the results are not tested, and rows
                            // whose column 0 is 0 have no result.
                            if (!(lngParaCount > arrResultsCount.GetUpperBound(0)))
                            {
                                if (arrResultsCount[lngParaCount, 0] > 0)
                                {
                                    // Caps in Tables and Caps in Headings 
                                    switch (FunctionChooser)
                                    {
                                        case 44 or 45 or 46 or 47 or 48:
                                            {
                                                // Rows already marked CAPINTBLS are not tested
                                                // again.
                                                if (arrResultsString[lngParaCount, 2] != "CAPINTBLS") // no duplicates for title from table markers
                                                {
                                                    var rngTest = paraToRead.Range;
                                                    switch (FunctionChooser)
                                                    {
                                                        case 44 or 45 or 48:
                                                            {
                                                                // check whether in a caption to table
                                                                try
                                                                {
                                                                    // Narrows rngTest in place to the paragraph's ending
                                                                    // word or punctuation before the contents test. A
                                                                    // failure is logged at debug level and sets
                                                                    // HitError, and the test goes on with the range
                                                                    // wherever it was left.
                                                                    GetRangeForTablePunctuation(ref rngTest, true);
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    HitError = true;
                                                                    loggerService.LogDebug(ex);
                                                                }
                                                                break;
                                                            }

                                                        case 46 or 47:
                                                            {
                                                                // Need check to for heading as part of a numbered list, else first and second words get flagged
                                                                int lngTempNumberOfFirstWordNumberedList = 0;
                                                                string stTemp1 = string.Empty;
                                                                if (gatherData.arrExpectedParaTypesTestSpecific[lngParaCount] == 7)
                                                                {
                                                                    if (paraToRead.Range.ListFormat.ListType == WdListType.wdListNoNumbering)
                                                                        lngTempNumberOfFirstWordNumberedList = FindNumberOfFirstWordNumberedList(rngTest, ref stTemp1);
                                                                    else
                                                                        lngTempNumberOfFirstWordNumberedList = FindNumberOfFirstWordNumberedList(rngTest, ref stTemp1, 0, true);
                                                                }
                                                                else
                                                                    lngTempNumberOfFirstWordNumberedList = FindNumberOfFirstWordNumberedList(rngTest, ref stTemp1, 0, true);

                                                                rngTest = paraToRead.Range.Words[lngTempNumberOfFirstWordNumberedList];
                                                                break;
                                                            }
                                                    }

                                                    // A range that RangeHasToc accepts marks the
                                                    // paragraph and writes CAPINTBLS, which also keeps
                                                    // this row out of the duplicate comparison below.
                                                    if (RangeHasToc(rngTest, iWordVer, 0, 0, 0))
                                                    {
                                                        // block these results
                                                        arrCaptionParas[lngParaCount] = true;
                                                        arrResultsString[lngParaCount, 2] = "CAPINTBLS";
                                                    }
                                                }

                                                break;
                                            }

                                        // These checks test the whole paragraph range.
                                        case 36 or 49:
                                            {
                                                if (arrResultsCount[lngParaCount, 0] != 0)
                                                {
                                                    // 0 means no style results
                                                    var rngFinal = paraToRead.Range;
                                                    if (RangeHasToc(rngFinal, iWordVer, 0, 0, 0))
                                                        arrCaptionParas[lngParaCount] = true;
                                                }

                                                break;
                                            }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // just for dodgy rows without a col or row
                            HitError = true;
                            loggerService.LogDebug(ex);
                        }
                    }

                    switch (FunctionChooser)
                    {
                        case 36 or 44 or 45 or 46 or 47 or 48 or 49:
                            {
                                // Second pass over the flagged paragraphs: for each, every row
                                // sharing its column 0 value is compared. If another row matches,
                                // only the flagged row is cleared; otherwise all rows with that
                                // value are cleared. For example, rows 3 and 8 share value 5 and
                                // row 3 is flagged: if row 8's column 1 string equals row 3's,
                                // only row 3 becomes 0, and if not, both become 0.
                                for (int i = 0; i <= arrCaptionParas.GetUpperBound(0); i++)
                                {
                                    if (arrCaptionParas[i])
                                    {
                                        // look for a caption para and remove dups
                                        bool blnFoundSamePara = false;
                                        int intRowNo = arrResultsCount[i, 0];
                                        for (int j = 1; j <= arrResultsCount.GetUpperBound(0); j++)
                                        {
                                            if (arrResultsCount[j, 0] == intRowNo)
                                            {
                                                switch (FunctionChooser)
                                                {
                                                    // A flagged row carries CAPINTBLS, so the marker
                                                    // test excludes its comparison with itself, and only
                                                    // other unmarked rows can match.
                                                    case 44 or 45 or 46 or 47 or 48:
                                                        {
                                                            if (arrResultsString[j, 2] != "CAPINTBLS") // no title from table markers
                                                            {
                                                                if (arrResultsString[i, 1] == arrResultsString[j, 1])
                                                                {
                                                                    blnFoundSamePara = true;
                                                                }
                                                            }

                                                            break;
                                                        }

                                                    // Here the i != j test excludes the flagged row, and
                                                    // rows match on column 1 of arrResultsCount.
                                                    case 36 or 49:
                                                        {
                                                            if (i != j)
                                                            {
                                                                if (arrResultsCount[i, 1] == arrResultsCount[j, 1])
                                                                    blnFoundSamePara = true;
                                                            }

                                                            break;
                                                        }
                                                }
                                            }
                                        }

                                        if (blnFoundSamePara)
                                        {
                                            // Only column 0 is cleared; the other columns keep
                                            // their values.
                                            arrResultsCount[i, 0] = 0;
                                        }
                                        else
                                        {
                                            // kill all these results
                                            for (int j = 1; j <= arrResultsCount.GetUpperBound(0); j++)
                                            {
                                                if (arrResultsCount[j, 0] == intRowNo)
                                                    arrResultsCount[j, 0] = 0;
                                            }
                                        }
                                    }
                                }

                                break;
                            }
                    }
                }

                returnValue = (arrResultsCount, arrResultsString);
            }
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(FilterResults), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(FilterResults), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// Check whether text is a Caption.
    /// </summary>
    /// <param name="rng"></param>
    /// <param name="gbLngWordVer"></param>
    /// <param name="lngBackUpStart"></param>
    /// <param name="lngBackUpEnd"></param>
    /// <param name="FunctionChooser"></param>
    /// <returns></returns>
    public bool RangeHasToc(Range rng, int gbLngWordVer, int lngBackUpStart = 0, int lngBackUpEnd = 0, int FunctionChooser = 0)
    {
        // Decides whether a range looks like a contents, index or authorities entry, a
        // cross-reference or a label set off by tabs. It works in four stages that stop at the
        // first true. The range is moved while testing and set back to its starting span at the
        // end. The exception is a range inside an actual table of contents, authorities or index,
        // which is left collapsed at its starting end.
        logger.TraceEnter(nameof(RangeHasToc), null, new[] { "rng", "gbLngWordVer", "lngBackUpStart", "lngBackUpEnd", "FunctionChooser" }, new object[] { rng, gbLngWordVer, lngBackUpStart, lngBackUpEnd, FunctionChooser });
        var startTimestamp = Stopwatch.GetTimestamp();
        bool returnValue;
        try
        {
            bool blnHasTOC = false;
            bool blnFlaggedHasFieldToc = false;

            int intRangeStart = rng.Start;
            int intRangeEnd = rng.End;
            lngBackUpStart = intRangeStart;
            lngBackUpEnd = intRangeEnd;
            // Stage 1: widened by two characters on each side, a REF or PAGEREF field within reach
            // counts as a cross-reference.
            rng.MoveStart(WdUnits.wdCharacter, -2);
            rng.MoveEnd(WdUnits.wdCharacter, 2);
            // | evaluates both sides, so Tables.Count is read even when gbLngWordVer > 9.
            if (gbLngWordVer > 9 | rng.Tables.Count == 0)
            {
                foreach (Field fFieldPage in rng.Fields)
                {
                    if (fFieldPage.Type == WdFieldType.wdFieldRef)
                    {
                        blnHasTOC = true;
                        break;
                    }
                    else if (fFieldPage.Type == WdFieldType.wdFieldPageRef)
                    {
                        blnHasTOC = true;
                        break;
                    }
                }
            }

            if (!blnHasTOC)
            {
                // Stage 2: the range goes back to its starting span and out to whole paragraphs,
                // and the first TOC, TOA or Index field found decides.
                rng.SetRange(intRangeStart, intRangeEnd);
                rng.Expand(WdUnits.wdParagraph);
                foreach (Field fFieldPage in rng.Fields)
                {
                    if (fFieldPage.Type == WdFieldType.wdFieldTOC)
                    {
                        foreach (w.TableOfContents tocToc in document.TablesOfContents)
                        {
                            // Containment means the starting start is at or after the table's
                            // start and the starting end is at or before its end. Only then is the
                            // range collapsed and flagged, so the final restore leaves it there. A
                            // TOC field outside any such table still returns true.
                            if (!(intRangeStart < tocToc.Range.Start))
                            {
                                if (!(intRangeEnd > tocToc.Range.End))
                                {
                                    rng.SetRange(intRangeEnd, intRangeEnd);
                                    blnFlaggedHasFieldToc = true;
                                    break;
                                }
                            }
                        }

                        blnHasTOC = true;
                        break;
                    }
                    else if (fFieldPage.Type == WdFieldType.wdFieldTOA)
                    {
                        foreach (w.TableOfAuthorities toaToc in document.TablesOfAuthorities)
                        {
                            if (!(intRangeStart < toaToc.Range.Start))
                            {
                                if (!(intRangeEnd > toaToc.Range.End))
                                {
                                    rng.SetRange(intRangeEnd, intRangeEnd);
                                    blnFlaggedHasFieldToc = true;
                                    break;
                                }
                            }
                        }

                        blnHasTOC = true;
                        break;
                    }
                    else if (fFieldPage.Type == WdFieldType.wdFieldIndex) // Index
                    {
                        foreach (w.Index idxIndex in document.Indexes)
                        {
                            if (!(intRangeStart < idxIndex.Range.Start))
                            {
                                if (!(intRangeEnd > idxIndex.Range.End))
                                {
                                    rng.SetRange(intRangeEnd, intRangeEnd);
                                    blnFlaggedHasFieldToc = true;
                                    break;
                                }
                            }
                        }

                        blnHasTOC = true;
                        break;
                    }
                }
            }

            if (!blnHasTOC)
            {
                // Stage 3: the style of a character near the end, or the words Index or Contents
                // in the text.
                rng.SetRange(intRangeStart, intRangeEnd);
                string strStylePart = string.Empty;
                if (!string.IsNullOrEmpty(rng.Text))
                {
                    // Under four characters, the last character's style is used; otherwise
                    // Characters[length - 2] is read, with the character count used instead if
                    // that index throws. For example, 'Intro\r' has length 6, so character 4, 'r',
                    // is read.
                    int lngCharCount = rng.Text.Length;
                    try
                    {
                        if (lngCharCount < 4)
                        {
                            var characterStyle = rng.Characters.Last.Style;
                            if (characterStyle is not null)
                                strStylePart = characterStyle.NameLocal.ToString();
                        }
                        else
                        {
                            w.Style characterStyle;
                            try
                            {
                                characterStyle = rng.Characters[lngCharCount - 2].Style;
                            }
                            catch
                            {
                                characterStyle = rng.Characters[rng.Characters.Count - 2].Style;
                            }
                            if (characterStyle is not null)
                                strStylePart = characterStyle.NameLocal.ToString();
                        }

                        if (!string.IsNullOrEmpty(strStylePart))
                        {
                            if (strStylePart.Length > 3)
                            {
                                // Style names must be longer than three characters and start with
                                // TOC, INDEX or TOA, case-sensitively. For example, 'TOC 2'
                                // matches, but 'toc 2' and 'Index 1' do not.
                                if (strStylePart.IndexOf("TOC") == 0)
                                    blnHasTOC = true;
                                else if (strStylePart.IndexOf("INDEX") == 0)
                                    blnHasTOC = true;
                                else if (strStylePart.IndexOf("TOA") == 0)
                                    blnHasTOC = true;
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Case-sensitive substring tests on the whole range text: 'Table of Contents'
                    // matches, and 'contents page' does not.
                    if (rng.Text.IndexOf("Index") > -1)
                        blnHasTOC = true;
                    else if (rng.Text.IndexOf("Contents") > -1)
                        blnHasTOC = true;
                }
            }

            if (!blnHasTOC)
            {
                // Stage 4 is skipped when FunctionChooser is 41.
                if (FunctionChooser == 41)
                {
                    // ignore this
                }
                else
                {
                    // we want to ignore headings like Chapter 1 into Heading 1 by checking for first and second word in the heading
                    int intLastCharAscii = 0;
                    int intFirstCharAscii = 0;
                    if (!string.IsNullOrEmpty(rng.Text))
                    {
                        // Character codes of the range's last and first characters; both stay 0
                        // for an empty range.
                        intLastCharAscii = Convert.ToInt32(Convert.ToChar(rng.Text.Substring(rng.Text.Length - 1, 1)));
                        intFirstCharAscii = Convert.ToInt32(Convert.ToChar(rng.Text.Substring(0, 1)));
                    }

                    // Both guards read the same value, so the block runs only when the range does
                    // not end in a space.
                    if (!(intLastCharAscii == 32)) // test above
                    {
                        if (!(intLastCharAscii == 32)) // test below
                        {
                            string strCaption = string.Empty;
                            if (!string.IsNullOrEmpty(rng.Text))
                                strCaption = rng.Text.Trim();
                            // The range is widened by one character on each side so the characters
                            // just outside it can be compared. A form feed on either side, quotes
                            // on both sides, or tabs on both sides give true.
                            rng.MoveStart(WdUnits.wdCharacter, -1);
                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                            bool blnForwardLetter = false;
                            bool blnLastIsSpace = false;
                            string stLastChar = rng.Text.Substring(rng.Text.Length - 1, 1);
                            string stFirstChar = rng.Text.Substring(0, 1);
                            if (stLastChar == "\f")
                                blnHasTOC = true;
                            else if (stFirstChar == "\f")
                                blnHasTOC = true;
                            if (stLastChar == "\"")
                            {
                                if (stFirstChar == "\"") // lets ignore quotes
                                    blnHasTOC = true;
                            }
                            else if (stLastChar == "\t")
                            {
                                if (stFirstChar == "\t")
                                    blnHasTOC = true;
                                else
                                {
                                    // A tab after the range and an ASCII letter at its end: a
                                    // single-word range is checked one more character forward.
                                    if (intLastCharAscii >= 65 & intLastCharAscii <= 90)
                                    {
                                        // is it upper
                                        blnLastIsSpace = true;
                                        blnForwardLetter = true;
                                    }
                                    else if (intLastCharAscii >= 97 & intLastCharAscii <= 122)
                                    {
                                        // is it lower
                                        blnLastIsSpace = true;
                                        blnForwardLetter = true;
                                    }
                                    // ignore all else
                                }
                                // backward
                            }
                            else if (stFirstChar == "\t")
                            {
                                // forward
                                if (intFirstCharAscii >= 65 & intFirstCharAscii <= 90)
                                    // is it upper
                                    blnLastIsSpace = true;
                                else if (intFirstCharAscii >= 97 & intFirstCharAscii <= 122)
                                    // is it lower
                                    blnLastIsSpace = true;
                                // ignore all else
                            }

                            if (!blnHasTOC)
                            {
                                // A single-word range beside a tab is true when the next character
                                // beyond the widened range is a letter. For example, in
                                // 'Chapter\tOne' the widened range ends in the tab and 'r' is a
                                // letter, so the end moves one more, 'O' is read, and the result
                                // is true.
                                if (blnLastIsSpace)
                                {
                                    if (!string.IsNullOrEmpty(strCaption))
                                    {
                                        if (strCaption.IndexOf(" ") == -1)
                                        {
                                            if (blnForwardLetter)
                                            {
                                                rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                stLastChar = rng.Text.Substring(rng.Text.Length - 1, 1);
                                            }
                                            else
                                            {
                                                rng.MoveStart(WdUnits.wdCharacter, -1);
                                                stLastChar = rng.Text.Substring(0, 1);
                                            }
                                            if (stLastChar.First().IsUppercase())
                                                blnHasTOC = true;
                                            else if (stLastChar.First().IsLowercase())
                                                blnHasTOC = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Restores the starting span, unless stage 2 left the range collapsed inside a table
            // of contents, authorities or index.
            if (!blnHasTOC)
                rng.SetRange(intRangeStart, intRangeEnd);
            else if (blnHasTOC)
            {
                // if we have a toc we'll revert back for all TOC functions
                if (!blnFlaggedHasFieldToc)
                    rng.SetRange(intRangeStart, intRangeEnd);
            }
            returnValue = blnHasTOC;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(RangeHasToc), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(RangeHasToc), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    ///  pass certain ranges
    /// </summary>
    /// <param name="rngOfPara"></param>
    /// <param name="intNumberOfWordsInPara"></param>
    /// <returns></returns>
    public int GetPunctuationCode(Range rngOfPara, int intNumberOfWordsInPara = 0)
    {
        // Walks the words from the second-to-last back to the first, looking for the character
        // that decides how the paragraph ends, and maps it to a code: '.' gives 2, or 1 for an
        // ellipsis or abbreviation; '?' or '…' 3; '!' 4; '/' or '#' 1; ':' 5; ',' 9 and ';' 7, or
        // 8 and 10 after 'and' and 'or'. The words 'mr.' and 'dr.' give 8 and 10. A result of 0
        // becomes 11, so the method never returns 0. The range is left moved.
        logger.TraceEnter(nameof(GetPunctuationCode), null, new[] { "rngOfPara", "intNumberOfWordsInPara" }, new object[] { rngOfPara, intNumberOfWordsInPara });
        var startTimestamp = Stopwatch.GetTimestamp();
        int returnValue;
        try
        {
            // then we test for abbreviations - we code abbreviations to standard sentence punctuation
            string strAbbreviationsInCaps = CapTests.AbbreviationWords;

            // A count of 0 means the words are counted here; getDocumentInfoTables passes its own
            // count instead.
            if (intNumberOfWordsInPara == 0)
                intNumberOfWordsInPara = rngOfPara.Words.Count;
            int intStart = rngOfPara.Start;
            int intEnd = rngOfPara.End;
            int lngPunctuationCode = 0;

            // A paragraph of one word, or with no text, goes straight to code 11.
            if (intNumberOfWordsInPara > 1 & !string.IsNullOrEmpty(rngOfPara.Text))
            {
                int lngCharToTest = 0;
                // The last word, usually the paragraph mark, is never tested, and i stops at 1,
                // the first word.
                for (int i = (intNumberOfWordsInPara - 1); i >= 1; i += -1)
                {
                    // Each later word is found again from the full paragraph, because the previous
                    // step narrowed the range. For example, if the words are 'Hello', '.' and
                    // '\r', the walk starts at word 2, '.'.
                    if (i < (intNumberOfWordsInPara - 1))
                        // first time already collapses once at the end.
                        rngOfPara.SetRange(intStart, intEnd);
                    rngOfPara.SetRange(rngOfPara.Words[i].Start, rngOfPara.Words[i].End);
                    if (!string.IsNullOrEmpty(rngOfPara.Text))
                    {
                        string stOneWord = rngOfPara.Text.ToLower();
                        stOneWord = stOneWord.Trim();
                        stOneWord = stOneWord.Replace((Convert.ToChar(160)).ToString(), string.Empty);
                        bool blnSkipCheckForPunc = false;
                        if (!string.IsNullOrEmpty(stOneWord))
                        {
                            if (stOneWord.Length > 1)
                            {
                                // The comparison runs after lower-casing and trimming, so 'Dr.'
                                // and 'MR.' also match; these codes end the search at once.
                                if (stOneWord != "dr.")
                                {
                                    if (stOneWord != "mr.")
                                    {
                                        // Any other word longer than one character goes on to the
                                        // character tests.
                                        if (rngOfPara.Footnotes.Count == 0)
                                            blnSkipCheckForPunc = true;
                                        else
                                            blnSkipCheckForPunc = true;
                                    }
                                    else
                                    {
                                        lngPunctuationCode = 8;
                                        break;
                                    }
                                }
                                else
                                {
                                    lngPunctuationCode = 10;
                                    break;
                                }
                            }
                            else
                                blnSkipCheckForPunc = true;
                        }

                        if (blnSkipCheckForPunc)
                        {
                            // A one-character word is tested as it is; for example, '.' gives 46.
                            if (stOneWord.Length == 1)
                                lngCharToTest = Convert.ToInt32(Convert.ToChar(stOneWord));
                            else if (rngOfPara.Footnotes.Count > 0)
                            {
                                // given foot and end notes count, we'll check for those characters
                                stOneWord = stOneWord.Replace(".", string.Empty);
                                stOneWord = stOneWord.Replace("’s", string.Empty);
                                stOneWord = stOneWord.Replace(Convert.ToString('"'), string.Empty);
                                stOneWord = stOneWord.Replace(Convert.ToString('\''), string.Empty);
                                stOneWord = stOneWord.Replace(Convert.ToString('”'), string.Empty);
                                stOneWord = stOneWord.Replace(Convert.ToString('’'), string.Empty);
                                stOneWord = stOneWord.Replace(Convert.ToString('?'), string.Empty);
                                if (!string.IsNullOrEmpty(stOneWord))
                                    lngCharToTest = Convert.ToInt32(Convert.ToChar(stOneWord.Substring(0, 1)));
                                else
                                    // this is kind of a default space punctuation, where no text is highlighted, we'll call it a space instead of a fullstop
                                    lngCharToTest = 5;

                                if (stOneWord.Length == 2)
                                {
                                    if (lngCharToTest < 32)
                                        // just a quote mark, possibly
                                        lngCharToTest = Convert.ToInt32(Convert.ToChar(stOneWord.Substring(1, 1)));
                                }
                                else
                                {
                                    for (int j = (stOneWord.Length - 1); j >= 0; j += -1)
                                    {
                                        lngCharToTest = Convert.ToInt32(Convert.ToChar(stOneWord.Substring(j, 1)));
                                        if (lngCharToTest < 33 | lngCharToTest == 41 | lngCharToTest == 93)
                                            continue;
                                        // quotes
                                        if (lngCharToTest == 8217 | lngCharToTest == 8221 | lngCharToTest == 34 | lngCharToTest == 39)
                                            continue;
                                        if (lngCharToTest == 44 && j > 0)
                                            continue;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                {
                                    // go backwards through the word, and use the first supported character
                                    // remove unwanted characters
                                    stOneWord = stOneWord.Replace(".", string.Empty);
                                    stOneWord = stOneWord.Replace("’s", string.Empty);
                                    stOneWord = stOneWord.Replace(Convert.ToString('"'), string.Empty);
                                    stOneWord = stOneWord.Replace(Convert.ToString('\''), string.Empty);
                                    stOneWord = stOneWord.Replace(Convert.ToString('”'), string.Empty);
                                    stOneWord = stOneWord.Replace(Convert.ToString('’'), string.Empty);
                                    stOneWord = stOneWord.Replace(Convert.ToString('?'), string.Empty);
                                    // Without notes, the same characters are removed and the last
                                    // remaining character is taken, or the one before it if the
                                    // last is a control character. An empty result gets 5 and the
                                    // search moves on.
                                    if (!string.IsNullOrEmpty(stOneWord))
                                    {
                                        lngCharToTest = Convert.ToInt32(Convert.ToChar(stOneWord.Substring(stOneWord.Length - 1, 1)));
                                        if (lngCharToTest < 32)
                                        {
                                            {
                                                if (stOneWord.Length > 1)
                                                    lngCharToTest = Convert.ToInt32(Convert.ToChar(stOneWord.Substring(stOneWord.Length - 2, 1)));
                                            }
                                        }
                                    }
                                    else
                                        // this is kind of a default space punctuation, where no text is highlighted, we'll call it a space instead of a fullstop
                                        lngCharToTest = 5;
                                }
                            }
                        }

                        if (blnSkipCheckForPunc)
                        {
                            // A non-breaking space (160) makes a longer word be retested from its
                            // first remaining character.
                            if (lngCharToTest == 160)
                            {
                                // blank char
                                if (stOneWord.Length == 1)
                                {
                                    {
                                    }
                                }
                                else
                                {
                                    {
                                        // remove unwanted characters
                                        stOneWord = stOneWord.Replace(".", string.Empty);
                                        stOneWord = stOneWord.Replace("’s", string.Empty);
                                        stOneWord = stOneWord.Replace(Convert.ToString('"'), string.Empty);
                                        stOneWord = stOneWord.Replace(Convert.ToString('\''), string.Empty);
                                        stOneWord = stOneWord.Replace(Convert.ToString('”'), string.Empty);
                                        stOneWord = stOneWord.Replace(Convert.ToString('’'), string.Empty);
                                        if (!string.IsNullOrEmpty(stOneWord))
                                            lngCharToTest = Convert.ToInt32(Convert.ToChar(stOneWord.Substring(0, 1)));
                                        else
                                            // this is kind of a default space punctuation, where no text is highlighted, we'll call it a space instead of a fullstop
                                            lngCharToTest = 5;
                                    }
                                }
                            }
                            // it's some control character we don't won't to test or a something to force us to the next character.
                            if (lngCharToTest < 33 | lngCharToTest == 160)
                            {
                            }
                            else if (lngCharToTest == 46)
                            {
                                lngPunctuationCode = 2;

                                if (i > 0)
                                {
                                    // dealing with 3 dots
                                    if (rngOfPara.Text.IndexOf("...") > -1)
                                        lngPunctuationCode = 1;
                                    else if (rngOfPara.Text.IndexOf((char)8230) > -1)
                                        // new unicode for 3 dots
                                        lngPunctuationCode = 1;

                                    // Looks at the three characters before the full stop, but only
                                    // when the range could move all three back. For 'Hello.' these
                                    // are 'llo', searched as ' llo ' in the abbreviation list. A
                                    // match, or dotted non-numeric text such as 'U.S', gives 1;
                                    // 'llo' leaves 2.
                                    int lngLen = rngOfPara.Text.Length;
                                    rngOfPara.MoveStart(WdUnits.wdCharacter, -3);
                                    if (rngOfPara.Text.Length == lngLen + 3)
                                    {
                                        string stCapsForFalsePosTest = rngOfPara.Text.Substring(0, 3).Trim();
                                        stCapsForFalsePosTest = stCapsForFalsePosTest.ToLower();
                                        if (!string.IsNullOrEmpty(stCapsForFalsePosTest))
                                        {
                                            // A leading control character, such as a paragraph
                                            // mark before a short word, is dropped before the
                                            // lookup.
                                            if (Convert.ToInt32(Convert.ToChar(stCapsForFalsePosTest.Substring(0, 1))) < 32)
                                                stCapsForFalsePosTest = stCapsForFalsePosTest.Substring(1, stCapsForFalsePosTest.Length - 1);
                                            stCapsForFalsePosTest = " " + stCapsForFalsePosTest + " ";
                                            if (strAbbreviationsInCaps.IndexOf(stCapsForFalsePosTest) > -1)
                                                lngPunctuationCode = 1;
                                            else if (stCapsForFalsePosTest.IndexOf(".") > -1)
                                            {
                                                // U.S, D.B and D.Litt etc as well as want to test for numbers
                                                stCapsForFalsePosTest = stCapsForFalsePosTest.Replace(" ", string.Empty);
                                                if (!string.IsNullOrEmpty(stCapsForFalsePosTest.Trim()))
                                                {
                                                    if (!stCapsForFalsePosTest.IsNumeric())
                                                    {
                                                        // no numbers
                                                        lngPunctuationCode = 1;
                                                    }
                                                }
                                                else
                                                    lngPunctuationCode = 1;
                                            }
                                        }
                                    }
                                }

                                break;
                            }
                            else if (lngCharToTest == 63 | lngCharToTest == 8230)
                            {
                                lngPunctuationCode = 3;
                                break;
                            }
                            else if (lngCharToTest == 33)
                            {
                                lngPunctuationCode = 4;
                                break;
                            }
                            else if (lngCharToTest == 47 | lngCharToTest == 35)
                            {
                                lngPunctuationCode = 1;
                                break;
                            }
                            else if (lngCharToTest == 58)
                            {
                                lngPunctuationCode = 5;
                                break;
                            }
                            else if (lngCharToTest == 44 | lngCharToTest == 59)
                            {
                                // bullets may have a ; followed by "and"
                                if (lngCharToTest == 44)
                                    lngPunctuationCode = 9;
                                else
                                    lngPunctuationCode = 7;

                                // Moves back three characters. Text starting with 'and' that has a
                                // non-letter before it gives 8, and text with 'or' at index 1 and
                                // a non-letter before it gives 10. For example, ' or;' gives 10,
                                // while 'for;' stays 7 because 'f' is a letter. After an 'and'
                                // match the start has already moved one further, and the 'or' test
                                // reads from there.
                                if (i > 0)
                                {
                                    rngOfPara.MoveStart(WdUnits.wdCharacter, -3);
                                    string stAndOrInTest = rngOfPara.Text.Substring(0, 3).ToLower();
                                    if (stAndOrInTest.IndexOf("and") == 0)
                                    {
                                        rngOfPara.MoveStart(WdUnits.wdCharacter, -1);
                                        char chrBeforeAndOr = rngOfPara.Text.First();
                                        // a letter before means it's part of a longer word
                                        if (!chrBeforeAndOr.IsLowercase() && !chrBeforeAndOr.IsUppercase())
                                            lngPunctuationCode = 8;
                                    }
                                    if (stAndOrInTest.IndexOf("or") == 1)
                                    {
                                        char chrBeforeAndOr = rngOfPara.Text.First();
                                        // a letter before means it's part of a longer word
                                        if (!chrBeforeAndOr.IsLowercase() && !chrBeforeAndOr.IsUppercase())
                                            lngPunctuationCode = 10;
                                    }
                                }

                                break;
                            }
                            else if (lngCharToTest >= 48 & lngCharToTest <= 57)
                            {
                                // Digits: a footnote reference field in the range sends the search
                                // to the previous word. Otherwise up to five trailing spaces are
                                // trimmed, and a last character that is not superscript means a
                                // plain number and code 0. A superscript mark after a word that
                                // starts with a letter takes its code from the punctuation inside
                                // the word.
                                bool blnFootnote = false;
                                foreach (Field f in rngOfPara.Fields)
                                {
                                    if (f.Type == WdFieldType.wdFieldFootnoteRef)
                                        blnFootnote = true;
                                    else if (f.Type == WdFieldType.wdFieldNoteRef)
                                        blnFootnote = true;
                                }

                                if (!blnFootnote)
                                {
                                    for (int intCounter = 0; intCounter < 5; intCounter++)
                                    {
                                        if (rngOfPara.Text.Substring(rngOfPara.Text.Length - 1, 1) == " ")
                                        {
                                            // delete all spaces at end of para before checking for superscript to get greater accuracy.
                                            if (rngOfPara.Text.Length > 1)
                                                rngOfPara.MoveEnd(WdUnits.wdCharacter, -1);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    if (!(rngOfPara.Characters.Last.Font.Superscript == -1))
                                    {
                                        lngPunctuationCode = 0;
                                        break;
                                    }

                                    char chrFirstOfWord = stOneWord.First();
                                    if (chrFirstOfWord.IsLowercase())
                                        blnFootnote = true;
                                    if (chrFirstOfWord.IsUppercase())
                                        blnFootnote = true;
                                    if (blnFootnote)
                                    {
                                        // catch footnotes in middle of sentence
                                        blnFootnote = false;
                                        // Inside the word, '.' gives 2, ':' 9, '?' 7, '!' 4 and
                                        // '…' 3, checked in that order. If none is present the
                                        // code stays 0 and becomes 11.
                                        if (stOneWord.IndexOf(".") > -1)
                                            lngPunctuationCode = 2;
                                        else if (stOneWord.IndexOf(":") > -1)
                                            lngPunctuationCode = 9;
                                        else if (stOneWord.IndexOf("?") > -1)
                                            lngPunctuationCode = 7;
                                        else if (stOneWord.IndexOf("!") > -1)
                                            lngPunctuationCode = 4;
                                        else if (stOneWord.IndexOf("…") > -1)
                                            lngPunctuationCode = 3;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // An ASCII letter: if the range's first character is a letter, the
                                // character before it is looked up in the literal '126.12.3',
                                // giving 3 when found and 0 otherwise. Any other first character
                                // gives 0, and the search stops here either way.
                                if (lngCharToTest >= 97 & lngCharToTest <= 122 | lngCharToTest >= 65 & lngCharToTest <= 90)
                                {
                                    // letters
                                    char chrUcaseIfLet = rngOfPara.Text.First();
                                    if (chrUcaseIfLet.IsUppercase() || chrUcaseIfLet.IsLowercase())
                                    {
                                        rngOfPara.MoveStart(WdUnits.wdCharacter, -1);
                                        if ("126.12.3".IndexOf(rngOfPara.Text.Substring(0, 1)) > -1)
                                            lngPunctuationCode = 3;
                                        else
                                            lngPunctuationCode = 0;
                                    }
                                    else
                                        lngPunctuationCode = 0;

                                    break;
                                }
                                else if (lngCharToTest == 62 | lngCharToTest == 163 | lngCharToTest == 8364)
                                {
                                    // more sign (>)
                                    lngPunctuationCode = 0;
                                    break;
                                }
                                else if (lngCharToTest >= 35 & lngCharToTest <= 37)
                                {
                                    // # $ %
                                    lngPunctuationCode = 0;
                                    break;
                                }

                                char charLetter = Convert.ToChar(lngCharToTest);
                                // unicode for international characters
                                if (charLetter.IsForeignLetter())
                                {
                                    lngPunctuationCode = 0;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Finding nothing decisive, or a decisive 0, both end as 11.
            if (lngPunctuationCode == 0)
                lngPunctuationCode = 11;
            // uncodable but suspected punc
            returnValue = lngPunctuationCode;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(GetPunctuationCode), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(GetPunctuationCode), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }

    /// <summary>
    /// Returns the 1-based position of the first real word of a list paragraph, skipping separator
    /// and bullet characters. Without list formatting, a first word that is a single character,
    /// starts with a digit, or is accepted by AllRomanNumerals is taken as the list number, and the
    /// next real word is found instead. That next word comes back through StrFirstWordReturn, which
    /// is otherwise empty. A result equal to the word count becomes 1.
    /// </summary>
    public int FindNumberOfFirstWordNumberedList(Range pgph, ref string StrFirstWordReturn, int IntWordsInPara = 0, bool blnFormattingExists = false)
    {
        logger.TraceEnter(nameof(FindNumberOfFirstWordNumberedList), null, new[] { "pgph", "StrFirstWordReturn", "IntWordsInPara", "blnFormattingExists" }, new object[] { pgph, StrFirstWordReturn, IntWordsInPara, blnFormattingExists });
        var startTimestamp = Stopwatch.GetTimestamp();
        int returnValue;
        try
        {
            // look for the start of the text, not necessarily the first character
            if (IntWordsInPara == 0)
                IntWordsInPara = pgph.Words.Count;
            // Looked up with IndexOf, so a word counts as a separator when it occurs anywhere in
            // this string. An empty word always counts, because IndexOf of an empty string is 0.
            string strListNumberSeperators = "•–—“‘’”-«»‹›" + Convert.ToString('–') + Convert.ToString('—') + Convert.ToString('―') + Convert.ToString((char)9) + Convert.ToString('…') + Convert.ToString('•') + Convert.ToString('“') + Convert.ToString('■') + Convert.ToString('"') + Convert.ToString('-') + Convert.ToString((char)21) + Convert.ToString('‘') + Convert.ToString((char)12);
            string stFirstWordAlone = string.Empty;
            string strFirstWord = string.Empty;
            int intFirstWordPosition = 0;
            int intPositionFirstWordAloneIs = 0;
            int intWordsPosition;
            for (intWordsPosition = 1; intWordsPosition <= IntWordsInPara; intWordsPosition++)
            {
                // Loop over each Word in the paragraph - which is slow
                stFirstWordAlone = pgph.Words[intWordsPosition].Text;
                if (!string.IsNullOrEmpty(stFirstWordAlone))
                {
                    stFirstWordAlone = stFirstWordAlone.Trim();
                    stFirstWordAlone = stFirstWordAlone.Replace((Convert.ToChar(160)).ToString(), string.Empty);
                    // A word longer than one character that does not occur in the separator string
                    // is the first word.
                    if (stFirstWordAlone.Length > 1)
                    {
                        if (strListNumberSeperators.IndexOf(stFirstWordAlone) == -1)
                        {
                            intFirstWordPosition = intWordsPosition;
                            intPositionFirstWordAloneIs = intWordsPosition;
                            break;
                        }
                    }
                    else
                    {
                        // A single character that is not a separator is taken too, such as 'a' or
                        // '1'; a tab that trimmed to empty above is skipped.
                        string sFirstWordAlonePreSub;
                        sFirstWordAlonePreSub = stFirstWordAlone;   //quck way to protect the control chars
                        if (string.IsNullOrEmpty(sFirstWordAlonePreSub))
                        {
                            // continue to loop, should equate to a control character
                        }
                        else if (strListNumberSeperators.IndexOf(sFirstWordAlonePreSub) > -1)
                        {
                            // continue
                        }
                        else if (Convert.ToInt32(Convert.ToChar(sFirstWordAlonePreSub)) < 0)
                        {
                            // continue
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(stFirstWordAlone))
                            {
                                intFirstWordPosition = intWordsPosition;
                                intPositionFirstWordAloneIs = intWordsPosition;
                                break;
                            }
                        }
                    }
                }

                // If no word qualifies, the loop ends with the position on the last word, which
                // the final check turns into 1.
                intPositionFirstWordAloneIs = intWordsPosition;
            }

            if (!blnFormattingExists)
            {
                bool blnFlaggedSecondWord = false;
                // The next word is looked for only when at least two words follow the first; for
                // example, with 4 words and the first at 1, the check 2 ≤ 3 passes.
                if (!(intFirstWordPosition + 1 > IntWordsInPara - 1))
                {
                    if (stFirstWordAlone.Length == 1)
                        blnFlaggedSecondWord = true;
                    else if (!string.IsNullOrEmpty(stFirstWordAlone))
                    {
                        // if it is numeric and if we haven't got List Properties, we necessarily get the second word
                        if (stFirstWordAlone.First().IsNumeric())
                            blnFlaggedSecondWord = true;
                        else
                        {
                            // test for Roman Numerals
                            stFirstWordAlone = stFirstWordAlone.Replace(".", string.Empty);
                            // AllRomanNumerals is applied only after dots, double quotes and null
                            // characters are removed.
                            stFirstWordAlone = stFirstWordAlone.Replace(Convert.ToString('"'), string.Empty);
                            stFirstWordAlone = stFirstWordAlone.Replace(Convert.ToString('\0'), string.Empty);
                            if (stFirstWordAlone.AllRomanNumerals(false))
                                blnFlaggedSecondWord = true;
                        }
                    }

                    if (blnFlaggedSecondWord)
                    {
                        // Scans on from the next word, passing over separators and bare spaces; a
                        // space trims to empty and so passes the separator test. For example, if
                        // the words are 'iv', ' ', 'Scope' and '\r' and AllRomanNumerals accepts
                        // 'iv', the result is position 3 and 'Scope'.
                        for (int i = (intFirstWordPosition + 1); i <= IntWordsInPara; i++)
                        {
                            stFirstWordAlone = pgph.Words[i].Text;
                            if (!string.IsNullOrEmpty(stFirstWordAlone))
                            {
                                if (strListNumberSeperators.IndexOf(stFirstWordAlone.Trim()) > -1)
                                {
                                    // continue, no sign of start of list or list formatting
                                }
                                else
                                {
                                    if (pgph.Words[i].Text == " ")
                                    {
                                        // seperate only
                                    }
                                    else
                                    {
                                        strFirstWord = stFirstWordAlone.Trim();
                                        intPositionFirstWordAloneIs = i;
                                        break;
                                    }
                                }
                            }

                            // Without a break, the position tracks the last word looked at.
                            intPositionFirstWordAloneIs = i;
                        }
                    }
                }
            }

            // we need this or problems in deleting out a table/caption
            if (intPositionFirstWordAloneIs == IntWordsInPara)
                intPositionFirstWordAloneIs = 1;
            StrFirstWordReturn = strFirstWord;
            returnValue = intPositionFirstWordAloneIs;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(FindNumberOfFirstWordNumberedList), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(FindNumberOfFirstWordNumberedList), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null, "StrFirstWordReturn" }, new object[] { returnValue, StrFirstWordReturn });
        return returnValue;
    }

    /// <summary>
    /// Looks to identify a head format for caption tests
    /// </summary>
    /// <param name="GetRng"></param>
    /// <param name="blnBullet"></param>
    /// <param name="lngWordCount"></param>
    /// <remarks></remarks>
    public void GetRangeForTablePunctuation(ref Range GetRng, bool blnBullet = false, int lngWordCount = 0)
    {
        // Narrows GetRng in place to the word or punctuation that ends the range, scanning words
        // from the last back to the first. Foot- and endnote marks, superscript digits and
        // trailing spaces are stepped over, and a closing punctuation mark is widened back over up
        // to two characters. With blnBullet, a leading 'and' or 'or' is widened to take in a
        // preceding comma or semicolon. The starting span is not restored.
        logger.TraceEnter(nameof(GetRangeForTablePunctuation), null, new[] { "GetRng", "blnBullet", "lngWordCount" }, new object[] { GetRng, blnBullet, lngWordCount });
        var startTimestamp = Stopwatch.GetTimestamp();
        try
        {
            // this function will need to deal with references [] and (), footnotes etc.
            bool blnBreakOut = false;
            if (lngWordCount == 0)
                lngWordCount = GetRng.Words.Count;
            int intStart = GetRng.Start;
            int intEnd = GetRng.End;
            bool blnBoolFullStop = false;
            bool blnBltValFlag = false;
            for (int i = 1; i <= lngWordCount; i++)
            {
                // Word index counted from the end, so i = 1 is the last word. The range is reset
                // to the full span before each word, because the previous step narrowed it.
                int lngWord = lngWordCount - i + 1;
                if (i > 0)
                    GetRng.SetRange(intStart, intEnd);
                GetRng.SetRange(GetRng.Words[lngWord].Start, GetRng.Words[lngWord].End);
                string stTextToCheck = string.Empty;
                if (!string.IsNullOrEmpty(GetRng.Text))
                    stTextToCheck = GetRng.Text.Replace((Convert.ToChar(160)).ToString(), string.Empty);
                if (!string.IsNullOrEmpty(stTextToCheck))
                {
                    if (stTextToCheck.Length > 1)
                    {
                        // A multi-character word that starts with a printable character.
                        if (Convert.ToInt32(Convert.ToChar(stTextToCheck.Substring(0, 1))) > 32)
                        {
                            // found a letter, number or symbol
                            if (GetRng.Footnotes.Count > 0 | GetRng.Endnotes.Count > 0)
                            {
                                string stFirstWord;
                                stFirstWord = stTextToCheck.Trim();
                                if (stFirstWord.Length == 2)
                                {
                                    GetRng.MoveStart(WdUnits.wdCharacter, -1);
                                    GetRng.SetRange(GetRng.Characters.First.Start, GetRng.Characters.First.End);
                                    GetRng.Expand(WdUnits.wdWord);
                                    GetRng.MoveEnd(WdUnits.wdCharacter, 1);
                                    blnBreakOut = true;
                                    break;
                                }

                                // find the footnote number that's superscript.
                                for (int j = (stTextToCheck.Length - 1); j >= 0; j += -1)
                                {
                                    // Otherwise the word is read from its end past spaces, closing
                                    // brackets, quotes and digits. At the first other character
                                    // the range spans from the word's start to that character, and
                                    // if that span is neither superscript nor holds a note, the
                                    // scan stops. For example, 'end12' with superscript digits
                                    // stops at 'end'.
                                    int intCharVal;
                                    intCharVal = Convert.ToInt32(Convert.ToChar(stTextToCheck.Substring(j, 1)));
                                    if (intCharVal < 33)
                                    {
                                        // skip over spaces and breaks and unknown characters
                                    }
                                    else if (intCharVal == 41 || intCharVal == 93)
                                    {
                                        // skipover brackets
                                    }
                                    else if (intCharVal == 8217 || intCharVal == 8221 || intCharVal == 34 || intCharVal == 39)
                                    {
                                        // skipover quotes
                                    }
                                    else if (intCharVal >= 48 & intCharVal <= 57)
                                    {
                                        // skipover numbers
                                    }
                                    else
                                    {
                                        GetRng.SetRange(GetRng.Characters.First.Start, GetRng.Characters[j + 1].End);
                                        if (!(GetRng.Font.Superscript == -1))
                                        {
                                            if (GetRng.Footnotes.Count == 0 && GetRng.Endnotes.Count == 0)
                                            {
                                                blnBreakOut = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (blnBreakOut)
                                    break;
                            }
                            else
                            {
                                // Without notes, a trailing control character is trimmed and the
                                // word is tested again below. Otherwise a word longer than one
                                // character ends the scan, widened to the whole word. The
                                // exceptions are a superscript number and a word that ends in a
                                // digit and starts with a letter; for example, 'Table1' lets the
                                // scan continue.
                                string stFirstWord;
                                stFirstWord = stTextToCheck.Trim();
                                if (Convert.ToInt32(Convert.ToChar(stTextToCheck.Substring(stTextToCheck.Length - 1, 1))) < 32)
                                    // not punctuation, insert and move on
                                    GetRng.MoveEnd(WdUnits.wdCharacter, -1);
                                else if (stFirstWord.Length > 1)
                                {
                                    blnBreakOut = true;

                                    if (stFirstWord.IsNumeric())
                                    {
                                        if (GetRng.Font.Superscript > 0)
                                            blnBreakOut = false;
                                    }
                                    else
                                    {
                                        char sNumberTest;
                                        sNumberTest = stFirstWord.Last();
                                        if (sNumberTest.IsNumeric())
                                        {
                                            sNumberTest = stFirstWord.First();
                                            if (sNumberTest.IsLowercase())
                                                blnBreakOut = false;
                                            if (sNumberTest.IsUppercase())
                                                blnBreakOut = false;
                                        }
                                    }
                                    if (blnBreakOut)
                                    {
                                        GetRng.Expand(WdUnits.wdWord);
                                        break;
                                    }
                                }
                            }
                        }
                        else if (GetRng.Footnotes.Count > 0 | GetRng.Endnotes.Count > 0)
                        {
                            string stCheckCaption = stTextToCheck.Trim();
                            if (stCheckCaption.Length > 1)
                            {
                                int lngCharCode = Convert.ToInt32(Convert.ToChar(stTextToCheck.Substring(stTextToCheck.Length - 1, 1)));
                                if (lngCharCode < 33)
                                {
                                    // non printing so skip, or spaces so skip, no breaks.
                                }
                                else if (lngCharCode == 46)
                                    blnBreakOut = true;
                                else if (lngCharCode == 63)
                                    blnBreakOut = true;
                                else if (lngCharCode == 33)
                                    blnBreakOut = true;
                                else if (lngCharCode == 58)
                                    blnBreakOut = true;
                                // :
                                else if (lngCharCode == 62)
                                    blnBreakOut = true;
                                // >
                                else if (lngCharCode == 59)
                                    blnBreakOut = true;
                                // ;
                                else if (lngCharCode == 44)
                                    blnBreakOut = true;
                                // ,
                                else if (lngCharCode == 37)
                                    blnBreakOut = true;
                                // %
                                else if (lngCharCode == 8230)
                                    blnBreakOut = true;
                                if (blnBreakOut)
                                {
                                    GetRng.SetRange(GetRng.Characters.Last.Start, GetRng.Characters.Last.End);
                                    break;
                                }
                                else
                                {
                                    GetRng.MoveStart(WdUnits.wdCharacter, -1);
                                    GetRng.SetRange(GetRng.Characters.First.Start, GetRng.Characters.First.End);
                                    GetRng.Expand(WdUnits.wdWord);
                                    blnBreakOut = true;
                                    break;
                                }
                            }
                        }
                    }

                    // When no rule above ended the scan, the word's first character decides.
                    // Closing punctuation sets blnBoolFullStop and stops. A digit stops unless a
                    // note reference field was seen or it is superscript. A letter widens to the
                    // word, sheds trailing digits and spaces, and stops. Control characters and
                    // spaces move on to the previous word.
                    if (!blnBreakOut)
                    {
                        int intMyAscii;
                        intMyAscii = Convert.ToInt32(Convert.ToChar(GetRng.Text.Substring(0, 1)));
                        if (intMyAscii < 33)
                        {
                            // to end quickly
                        }
                        else if (intMyAscii == 46)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 63)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 33)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 58)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 62)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 59)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 44)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 37)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 8230)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 41)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 47)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 93)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 8221)
                            blnBoolFullStop = true;
                        else if (intMyAscii == 8217)
                            blnBoolFullStop = true;
                        else if (intMyAscii >= 48 & intMyAscii <= 57)
                        {
                            // numbers
                            foreach (Field f in GetRng.Fields)
                            {
                                // Once a note reference is seen, the flag stays set for the rest
                                // of the scan, so later digits no longer stop it.
                                if (f.Type == WdFieldType.wdFieldFootnoteRef)
                                    blnBltValFlag = true;
                                else if (f.Type == WdFieldType.wdFieldNoteRef)
                                    blnBltValFlag = true;
                            }

                            if (!blnBltValFlag && !(GetRng.Font.Superscript > 0))
                                break;
                        }
                        else if (intMyAscii >= 65 & intMyAscii <= 90 | intMyAscii >= 97 & intMyAscii <= 122)
                        {
                            GetRng.Expand(WdUnits.wdWord);
                            // now remember the last characters might be a space which we may have to delete
                            string stTempChecker = GetRng.Text.ToString();
                            // Trims from the end: digits and spaces are removed, and any other
                            // character stops the trim, so 'x12 ' ends as 'x'. The text was read
                            // once, so positions refer to the word before trimming.
                            for (int j = 1; j <= stTempChecker.Length; j++)
                            {
                                intMyAscii = Convert.ToInt32(Convert.ToChar(stTempChecker.Substring(stTempChecker.Length - j, 1)));
                                if (!(intMyAscii < 48))
                                {
                                    if (!(intMyAscii > 57))
                                        GetRng.MoveEnd(WdUnits.wdCharacter, -1);
                                    else
                                    {
                                        break;
                                    }
                                }
                                else if (intMyAscii == 32)
                                    GetRng.MoveEnd(WdUnits.wdCharacter, -1);
                                else
                                {
                                    break;
                                }
                            }

                            break;
                        }

                        if (blnBoolFullStop)
                            break;
                    }
                }
            }

            // Walks back up to two characters from the punctuation. A control character or space
            // ends the walk and the start moves forward again. Dots and closing punctuation are
            // passed over, and a digit outside a note reference, or a letter, widens to its word;
            // for example, '3.' widens from '.' to the word holding '3'.
            if (blnBoolFullStop)
            {
                // this claws back numbered fullstop ranges
                bool blnFountFirstChar = false;
                for (int j = 1; j <= 2; j++)
                {
                    GetRng.MoveStart(WdUnits.wdCharacter, -1);
                    int intMyAscii;
                    intMyAscii = Convert.ToInt32(Convert.ToChar(GetRng.Text.Substring(0, 1)));
                    if (intMyAscii < 33)
                    {
                        blnFountFirstChar = true;
                        break;
                    }
                    else if (intMyAscii == 46)
                    {
                    }
                    else if (intMyAscii == 63 || intMyAscii == 33 || intMyAscii == 58 || intMyAscii == 41 || intMyAscii == 59 || intMyAscii == 44 || intMyAscii == 93 || intMyAscii == 8221 || intMyAscii == 8217 || intMyAscii == 8230)
                    {
                    }
                    else if (intMyAscii >= 48 & intMyAscii <= 57)
                    {
                        foreach (Field f in GetRng.Fields)
                        {
                            if (f.Type == WdFieldType.wdFieldFootnoteRef)
                                blnBltValFlag = true;
                            else if (f.Type == WdFieldType.wdFieldNoteRef)
                                blnBltValFlag = true;
                        }

                        if (!blnBltValFlag)
                        {
                            GetRng.Expand(WdUnits.wdWord);
                            break;
                        }
                    }
                    else if (intMyAscii >= 65 & intMyAscii <= 90 | intMyAscii >= 97 & intMyAscii <= 122)
                    {
                        GetRng.Expand(WdUnits.wdWord);
                        break;
                    }
                }

                if (blnFountFirstChar)
                    GetRng.MoveStart(WdUnits.wdCharacter, 1);
            }

            // For bullets, a range starting with 'AND', or with 'OR' at index 0 or 1, is widened
            // left over spaces to take in a comma or semicolon. For example, '; and' is taken
            // whole, while 'x and' returns to 'and' because a letter is met and the start moves
            // forward again.
            if (blnBullet)
            {
                // caps test in bullet - A. XXX starts a sentence so we want the prev char counted.
                bool blnUpperCaseCheck = false;
                string stTestForS = GetRng.Text.ToUpper();
                if (stTestForS.IndexOf("AND") == 0)
                    blnUpperCaseCheck = true;
                else if (stTestForS.IndexOf("OR") == 1 | stTestForS.IndexOf("OR") == 0)
                    blnUpperCaseCheck = true;
                if (blnUpperCaseCheck)
                {
                    GetRng.MoveStart(WdUnits.wdCharacter, -1);
                    if (Convert.ToInt32(Convert.ToChar(GetRng.Text.Substring(0, 1))) == 32)
                    {
                        for (int i2 = 1; i2 <= 2; i2++)
                        {
                            GetRng.MoveStart(WdUnits.wdCharacter, -1);
                            int intCharToTestMove;
                            intCharToTestMove = Convert.ToInt32(Convert.ToChar(GetRng.Text.Substring(0, 1)));
                            if (intCharToTestMove == 32)
                            {
                                // do nothing, we need to find a semicolon or comma
                            }
                            else if (intCharToTestMove == 44)
                            {
                                break;
                            }
                            else if (intCharToTestMove == 59)
                            {
                                // this is a semi colon.
                                break;
                            }
                            else
                            {
                                GetRng.MoveStart(WdUnits.wdCharacter, i2 + 1);
                                break;
                            }
                        }
                    }
                    else
                        GetRng.MoveStart(WdUnits.wdCharacter, 1);
                }
            }

            // When the range starts with a printable character, trailing spaces are trimmed,
            // leaving at least one character.
            if (Convert.ToInt32(Convert.ToChar(GetRng.Text.Substring(0, 1))) > 32)
            {
                int lngLen6;
                lngLen6 = GetRng.Text.Length - 1;
                for (int i = 1; i <= lngLen6; i++)
                {
                    if (Convert.ToInt32(Convert.ToChar(GetRng.Text.Substring(GetRng.Text.Length - 1, 1))) == 32)
                        GetRng.MoveEnd(WdUnits.wdCharacter, -1);
                    else
                    {
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(GetRangeForTablePunctuation), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(GetRangeForTablePunctuation), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "GetRng" }, new object[] { GetRng });
    }

    /// <summary>
    /// Trims up to two trailing characters that IsBelow32 accepts, and only when the range has more
    /// than two characters; spaces are kept. For example, a caption ending in a tab and a paragraph
    /// mark loses both.
    /// </summary>
    public void fnRemoveParaMarks(ref Range rngToRemove)
    {
        logger.TraceEnter(nameof(fnRemoveParaMarks), null, new[] { "rngToRemove" }, new object[] { rngToRemove });
        var startTimestamp = Stopwatch.GetTimestamp();
        try
        {
            // remove tabs and strange controls, but NOT spaces at end of a caption
            int intLengthOfString = rngToRemove.Characters.Count;
            if (intLengthOfString > 2)
            {
                for (int i = 1; i <= 2; i++)
                {
                    if (rngToRemove.Characters.Last.Text.First().IsBelow32())
                        rngToRemove.MoveEnd(WdUnits.wdCharacter, -1);
                    else
                    {
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(fnRemoveParaMarks), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(fnRemoveParaMarks), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "rngToRemove" }, new object[] { rngToRemove });
    }
    /// <summary>
    /// Trims a heading paragraph range to its text. It drops a leading page break (12), the
    /// paragraph mark and one more trailing control character. It then drops leading spaces and
    /// control characters up to and including the first tab within four characters and, for text
    /// longer than five, up to three trailing spaces or controls. For example, '\f\tIntro text\r'
    /// becomes 'Intro text'. If dropping the paragraph mark empties the range, the mark is put
    /// back.
    /// </summary>
    public void AdjustParaForHeading(ref Range adjustRng)
    {
        logger.TraceEnter(nameof(AdjustParaForHeading), null, new[] { "adjustRng" }, new object[] { adjustRng });
        var startTimestamp = Stopwatch.GetTimestamp();
        try
        {
            // remove a page break at the start of the para
            if (Convert.ToInt32(Convert.ToChar(adjustRng.Text.Substring(0, 1))) == 12)
                adjustRng.MoveStart(WdUnits.wdCharacter, 1);
            // remove last para
            adjustRng.MoveEnd(WdUnits.wdCharacter, -1);
            if (!string.IsNullOrEmpty(adjustRng.Text))
            {
                if (Convert.ToInt32(Convert.ToChar(adjustRng.Text.Substring(adjustRng.Text.Length - 1, 1))) < 32)
                    adjustRng.MoveEnd(WdUnits.wdCharacter, -1);
                int intCharToTest45;
                for (int i45 = 1; i45 <= 4; i45++)
                {
                    if (!string.IsNullOrEmpty(adjustRng.Text))
                    {
                        intCharToTest45 = Convert.ToInt32(Convert.ToChar(adjustRng.Text.Substring(0, 1)));
                        // char 9 is tab
                        if (intCharToTest45 == 9)
                        {
                            adjustRng.MoveStart(WdUnits.wdCharacter, 1);
                            break;
                        }
                        else if (intCharToTest45 > 32)
                        {
                            // any printing character belongs to the heading so we can stop
                            break;
                        }
                        else
                            adjustRng.MoveStart(WdUnits.wdCharacter, 1);
                    }
                }

                if (adjustRng.Text.Length > 5)
                {
                    for (int i45 = 1; i45 <= 3; i45++)
                    {
                        if (!string.IsNullOrEmpty(adjustRng.Text))
                        {
                            intCharToTest45 = Convert.ToInt32(Convert.ToChar(adjustRng.Text.Substring(adjustRng.Text.Length - 1, 1)));
                            if (intCharToTest45 > 32)
                            {
                                // any printing character belongs to the heading so we can stop
                                break;
                            }
                            else
                            {
                                adjustRng.MoveEnd(WdUnits.wdCharacter, -1);
                            }
                        }
                    }
                }
            }
            else
            {
                // happens when there was a single break at the end of a heading, and the first test removed that one character.
                adjustRng.MoveEnd(WdUnits.wdCharacter, 1);
            }
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(AdjustParaForHeading), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(AdjustParaForHeading), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "adjustRng" }, new object[] { adjustRng });
    }
    /// <summary>
    /// Looks at up to four characters before the range, upper-cased, and returns false when it
    /// first meets a control character, '!', '.', ':', '?' or '…', or a ')' after a digit or a
    /// Roman-numeral pair. A letter or ',' returns true, as does running out of the four
    /// characters. The range is set back to its starting span before returning.
    /// </summary>
    public bool BlnTestNoFullStop(Range rngToCheck)
    {
        logger.TraceEnter(nameof(BlnTestNoFullStop), null, new[] { "rngToCheck" }, new object[] { rngToCheck });
        var startTimestamp = Stopwatch.GetTimestamp();
        bool returnValue;
        try
        {
            int intRangeStart = rngToCheck.Start;
            int intRangeEnd = rngToCheck.End;
            bool blnHasTOC = true;
            int m = 0;
            while (m < 4)
            {
                rngToCheck.MoveStart(WdUnits.wdCharacter, -1);
                // Because the text is upper-cased, any cased letter tests as upper case and
                // returns true. For example, with the range on 'next', 'word, next' meets ',' and
                // returns true, while 'word. Next' meets '.' after the space and returns false.
                char chrCharToTest = rngToCheck.Text.ToUpper().First();
                if (string.IsNullOrEmpty(Convert.ToString(chrCharToTest)))
                {
                    // not a value
                }
                else if (chrCharToTest.IsBelow32())
                {
                    blnHasTOC = false;
                    break;
                }
                else if (chrCharToTest.IsUppercase())
                {
                    break;
                }
                else
                {
                    int intCharValue;
                    intCharValue = Convert.ToInt32(chrCharToTest);
                    if (intCharValue == 32)
                    {
                        // do nothing, we need to find a semicolon or comma to capture the full stop
                    }
                    else if (intCharValue == 44)
                        // ,
                        break;
                    else if (intCharValue == 33)
                    {
                        // !
                        blnHasTOC = false;
                        break;
                    }
                    else if (intCharValue == 46 | intCharValue == 58 | intCharValue == 63)
                    {
                        blnHasTOC = false;
                        break;
                    }
                    else if (intCharValue == 8230)
                    {
                        blnHasTOC = false;
                        break;
                    }
                    else if (intCharValue == 41)
                    {
                        // )
                        rngToCheck.MoveStart(WdUnits.wdCharacter, -1);
                        // After a ')', the character before it decides. A digit, as in '1)', gives
                        // false. A letter preceded by a non-letter gives false, as in '(a)'. Two
                        // letters are collected right to left, so 'iv)' gives 'VI', and they give
                        // false when AllRomanNumerals accepts them and true otherwise. Any other
                        // character keeps the loop going.
                        chrCharToTest = rngToCheck.Text.ToUpper().First();
                        if (string.IsNullOrEmpty(Convert.ToString(chrCharToTest)))
                        {
                            // not a value
                        }
                        else if (chrCharToTest.IsNumeric())
                        {
                            blnHasTOC = false;
                            break;
                        }
                        else if (chrCharToTest.IsLowercase() | chrCharToTest.IsUppercase())
                        {
                            string sTemp6 = Convert.ToString(chrCharToTest);
                            rngToCheck.MoveStart(WdUnits.wdCharacter, -1);
                            chrCharToTest = rngToCheck.Text.ToUpper().First();
                            if (string.IsNullOrEmpty(Convert.ToString(chrCharToTest)))
                            {
                                blnHasTOC = false;
                                break;
                            }
                            else if (chrCharToTest.IsLowercase() | chrCharToTest.IsUppercase())
                            {
                                sTemp6 += Convert.ToString(chrCharToTest);
                                if (sTemp6.AllRomanNumerals(false))
                                    blnHasTOC = false;
                                break;
                            }
                            else
                            {
                                // exit the loop
                                blnHasTOC = false;
                                break;
                            }
                        }
                    }
                }

                // Each pass counts one step, even when the ')' branch moved further back.
                m++;
            }

            rngToCheck.SetRange(intRangeStart, intRangeEnd);

            returnValue = blnHasTOC;
        }
        catch (Exception ex)
        {
            logger.TraceLeave(nameof(BlnTestNoFullStop), null, startTimestamp, Stopwatch.GetTimestamp(), new[] { "exception" }, new object[] { ex });
            throw;
        }
        logger.TraceLeave(nameof(BlnTestNoFullStop), null, startTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { returnValue });
        return returnValue;
    }
}
