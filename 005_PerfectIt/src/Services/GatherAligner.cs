using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Gather.Alignment;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.Logging;
using PerfectIt.Properties;
using LanguageExt;
using System;
using System.Linq;
using static ListExtensions;
using static ArrExtensions;
using static LanguageExt.Prelude;

namespace PerfectIt.Services
{
    /// <summary>
    /// Elements of this class were taken from the old WordEngine's GetGatherData 
    /// and HandleGatherParagraph methods.  The Vsto-based GetGatherData proved too slow on 
    /// large documents.  The Aspose-based retrieval was much faster, but produced slightly
    /// different results (including additional blank paragraphs compared to Vsto).
    /// This class resolves the Aspose and Vsto representations, enabling us to 
    /// generate a GatherData object from the Aspose data.
    /// </summary>
    public class GatherAligner
    {
        public GatherAligner(Application word, StyleDefinition currentStyle, bool selectionSearch, ILoggerService logger)
        {
            Sections = SectionsData.Empty;

            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.word = word ?? throw new ArgumentNullException(nameof(word));
            this.currentStyle = currentStyle ?? throw new ArgumentNullException(nameof (currentStyle));
            this.selectionSearch = selectionSearch;
        }

        #region Members and properties

        private GatherData gatherData;
        private readonly ILoggerService logger;
        private readonly Application word;
        private readonly StyleDefinition currentStyle;
        private readonly bool selectionSearch;

        public Seq<ParagraphAlignment> AsposeAlignments { get; set; }
        public Seq<ParagraphAlignment> VstoAlignments { get; set; }

        public Seq<ParagraphAlignment> FinalAlignments { get; set; }

        public SectionsData Sections { get; set; }

        public Range[] QuoteRangesToSkip { get; set; }

        #endregion Members and properties

        /// <summary>
        /// Part 1.  Create Aspose-based alignments (no empty paragraphs, no contents, etc, index and 
        ///          mailing paragraphs will be broken up).
        /// </summary>
        public GatherAligner Align(GatherData gatherData)
        {
            // The shortest of the four source arrays sets the count, so every index read below is
            // in bounds. If any of them is empty, no alignments are added.
            int paraCount = Math.Min(
                            Math.Min(gatherData.arrExpectedParaTypes.Length,
                                     gatherData.WordCountInEachParaFromSplit.Length),
                            Math.Min(gatherData.arrStrUcaseFirstWordsSplit.Length,
                                gatherData.arrParagraphStrings.Length));

            // This original data is kept so that AsGatherData can copy per-paragraph attributes by
            // each alignment's originalIndex.
            this.gatherData = gatherData;

            for (int pos = 0; pos < paraCount; pos++)
            {
                // Each call appends to any alignments already present, so calling Align twice on
                // one instance doubles the list.
                AsposeAlignments = AsposeAlignments.Add(
                       new ParagraphAlignment(
                               gatherData.arrExpectedParaTypes[pos],
                               gatherData.arrParagraphStrings[pos]?.WordCount() ?? 0,
                               gatherData.arrStrUcaseFirstWordsSplit[pos],
                               gatherData.arrParagraphStrings[pos],
                               0,
                               pos));
            }

            return this;
        }

        /// <summary>
        /// Part 2.  Create Vsto-based alignments from a Word document (empty paragraphs, small contents 
        ///          blocks, index and mailing paragraphs will be one, larger paragraphs).
        /// </summary>
        public GatherAligner ToDocument(Document document)
        {
            GatherAligner result;

            // A null document, or one with a null range, records 0 for both the start and the end.
            Sections = Sections.With(
                TextPosition.New(document?.Range()?.Start ?? 0),
                TextPosition.New(document?.Range()?.End ?? 0));

            var quoteFinder = new QuoteFinder(word, document, currentStyle, selectionSearch);

            // The first alignment isn't an actual paragraph, so we add this to line 
            // things up.  This entails quite a bt of complexity elsewhere.
            VstoAlignments = VstoAlignments.Add(ParagraphAlignment.Blank());

            int index = 0;
            Arr<Range> quoteRangesToSkip = Arr.empty<Range>();

            var paragraphs = document?.Paragraphs;
            // Without paragraphs, the Aspose alignments are used unchanged and QuoteRangesToSkip
            // keeps its previous value.
            if (paragraphs is null)
            {
                FinalAlignments = AsposeAlignments;
                result = this;
            }
            else
            {
                foreach (Paragraph paragraph in paragraphs)
                {
                    Range range = paragraph?.Range;
                    // A skipped paragraph does not advance index, so keys and alignment indexes
                    // count only paragraphs that have a range.
                    if (range is null)
                        continue;

                    // Key 0 also receives the first paragraph's bounds, so it and key 1 describe
                    // the same range.
                    if (index == 0)
                        Sections = Sections.With(paragraphRanges: Sections.ParagraphRanges.AddOrUpdate(ParagraphKey.New(0), TextBounds.New(range.Start, range.End)));

                    // Don't add more than a max of 1 and a number beyond the length of the aspose alignments
                    // (so quites/paragraph tallies match later on)
                    if (index <= AsposeAlignments.Length() + 1)
                        Sections = Sections.With(paragraphRanges: Sections.ParagraphRanges.AddOrUpdate(ParagraphKey.New(index + 1), TextBounds.New(range.Start, range.End)));

                    string text = TextAdjuster.CleanUpParaText(range.Text);
                    int vstoWordCount = text.WordCount();

                    // Aspose definition;  LingInParaSplitBreaks in python
                    int simpleWordcount = (range?.Text ?? string.Empty).Split(' ').Length - 1;

                    string firstWord = text.FirstWord();
                    // An empty cleaned-up text gets type 17; anything else gets type 14.
                    int para_type = string.IsNullOrEmpty(text) ? 17 : 14;


                    VstoAlignments = VstoAlignments.Add(new ParagraphAlignment(
                        para_type, 
                        vstoWordCount, 
                        firstWord, 
                        text, 
                        simpleWordcount, 
                        index));

                    // Quotes aren't found by GetAllParaGatherInformation;  now we add this in by 
                    // locating in the Word document range passed
                    var quoteRanges = quoteFinder.Invoke(range, Sections, text, ParagraphKey.New(index + 1));
                    quoteRangesToSkip = quoteRangesToSkip.AddRange(quoteRanges);

                    index++;
                }

                // Ranges of quotes inside paragraphs to skip, as they will be caught
                // in quote processing.
                QuoteRangesToSkip = quoteRangesToSkip.ToArray();

                // The aligner reconciles both sequences. Its result, not either input, drives the
                // size of the GatherData built in AsGatherData.
                FinalAlignments = new ParagraphAligner().Align(AsposeAlignments, VstoAlignments);

                result = this;
            }

            return result;
        }

        /// <summary>
        /// Part 3.  Converts the result of this class to a GatherData object
        /// </summary>
        public GatherData AsGatherData()
        {
            // An empty FinalAlignments gives paraCount 0, so InitialiseArrayFields receives -1.
            // That yields zero-length arrays, apart from arrExpectedParaTypes and arrFigurePoints,
            // which get length 1.
            int paraCount = FinalAlignments.Length();

            // Extra arrays need to fit the paraCount + 2; 0 and paraCount + 1
            var newGatherData = new GatherData(this.gatherData)
            {
                arrExpectedParaTypes = new int[paraCount + 1],
                WordCountInEachParaFromSplit = new int[paraCount],
                arrStrUcaseFirstWordsSplit = new string[paraCount],
                arrParagraphStrings = new string[paraCount],
            };

            // Passing paraCount - 1 sizes most arrays to paraCount and arrExpectedParaTypes and
            // arrFigurePoints to paraCount + 1. For example, 5 final alignments give arrays of 5
            // and 6, so indexes 0 to 4 in the loop below always fit. This call replaces the arrays
            // set in the initializer above.
            newGatherData = InitialiseArrayFields(newGatherData, paraCount - 1);

            var hasEmptyOriginalIndex = false;

            for (int i = 0; i < FinalAlignments.Length(); i++)
            {
                var alignment = FinalAlignments[i];
                newGatherData.arrExpectedParaTypes[i] = alignment.expectedParagraphType;
                // The count of breaks between words ("A big dog" gives 2), as the paragraph
                // adjuster measures the document's paragraphs when it matches them to these.
                newGatherData.WordCountInEachParaFromSplit[i] = alignment.simpleWordCount;
                newGatherData.arrStrUcaseFirstWordsSplit[i] = alignment.firstWord;
                newGatherData.arrParagraphStrings[i] = alignment.text;

                var origIdx = alignment.originalIndex;
                // The warning is logged for each misaligned paragraph, but the log file is created
                // only once, after the loop.
                if (origIdx < 0 || origIdx >= this.gatherData.arrIntSignsOfReference.Length)
                {
                    logger.LogWarning(string.Format(Resources.AlignmentIssue, alignment));
                    hasEmptyOriginalIndex = true;
                }

                // ElementAtOrDefault returns the type's default (0, false or null) for a negative
                // or out-of-range origIdx. A misaligned paragraph therefore gets blank attributes
                // instead of throwing.
                newGatherData.arrIsAbstract[i] = this.gatherData.arrIsAbstract.ElementAtOrDefault(origIdx);
                newGatherData.arrIntSignsOfReference[i] = this.gatherData.arrIntSignsOfReference.ElementAtOrDefault(origIdx);
                newGatherData.arrStrFirstWordsSplit[i] = this.gatherData.arrStrFirstWordsSplit.ElementAtOrDefault(origIdx);
                newGatherData.arrFigurePoints[i] = this.gatherData.arrFigurePoints.ElementAtOrDefault(origIdx);
                newGatherData.arrLngInABorder[i] = this.gatherData.arrLngInABorder.ElementAtOrDefault(origIdx);
                newGatherData.arrBorderColour[i] = this.gatherData.arrBorderColour.ElementAtOrDefault(origIdx);
                newGatherData.arrStrFirstForBullets[i] = this.gatherData.arrStrFirstForBullets.ElementAtOrDefault(origIdx);
                newGatherData.arrLngParaStop[i] = this.gatherData.arrLngParaStop.ElementAtOrDefault(origIdx);
                newGatherData.arrLngParaTableCell[i] = this.gatherData.arrLngParaTableCell.ElementAtOrDefault(origIdx);
                newGatherData.arrParaPunctuationCode[i] = this.gatherData.arrParaPunctuationCode.ElementAtOrDefault(origIdx);
                newGatherData.arrLngTypeOfCharacter[i] = this.gatherData.arrLngTypeOfCharacter.ElementAtOrDefault(origIdx);
                newGatherData.arrIntRangeCountWords[i] = this.gatherData.arrIntRangeCountWords.ElementAtOrDefault(origIdx);
                newGatherData.arrRowNumber[i] = this.gatherData.arrRowNumber.ElementAtOrDefault(origIdx);
                newGatherData.arrPlaceInTable[i] = this.gatherData.arrPlaceInTable.ElementAtOrDefault(origIdx);
                newGatherData.arrBlnColouredCell[i] = this.gatherData.arrBlnColouredCell.ElementAtOrDefault(origIdx);
                newGatherData.arrSimpleHeadingCase[i] = this.gatherData.arrSimpleHeadingCase.ElementAtOrDefault(origIdx);
            }


            if (hasEmptyOriginalIndex)
                FileLoggingSetup.CreateLogFile(logger);

            return newGatherData;
        }

        /// <summary>
        /// Allocates the per-paragraph arrays of the given GatherData for the given paragraph count
        /// </summary>
        private static GatherData InitialiseArrayFields(GatherData newGatherData, int paraCount)
        {
            newGatherData.arrIntSignsOfReference = new int[paraCount + 1];
            newGatherData.arrExpectedParaTypes = new int[paraCount + 2];
            newGatherData.arrIsAbstract = new bool[paraCount + 1];
            newGatherData.WordCountInEachParaFromSplit = new int[paraCount + 1];
            newGatherData.arrStrUcaseFirstWordsSplit = new string[paraCount + 1];
            newGatherData.arrParagraphStrings = new string[paraCount + 1];
            newGatherData.arrStrFirstWordsSplit = new string[paraCount + 1];
            newGatherData.arrFigurePoints = new int[paraCount + 2];
            newGatherData.arrBlnNumbersInTable = new bool[paraCount + 1];
            newGatherData.arrLngInABorder = new int[paraCount + 1];
            newGatherData.arrBorderColour = new bool[paraCount + 1];
            newGatherData.arrStrFirstForBullets = new string[paraCount + 1];
            newGatherData.arrLngParaStop = new int[paraCount + 1];
            newGatherData.arrLngParaTableCell = new int[paraCount + 1];
            newGatherData.arrParaPunctuationCode = new int[paraCount + 1];
            newGatherData.arrLngTypeOfCharacter = new int[paraCount + 1];
            newGatherData.arrIntRangeCountWords = new int[paraCount + 1];
            newGatherData.arrRowNumber = new int[paraCount + 1];
            newGatherData.arrPlaceInTable = new int[paraCount + 1];
            newGatherData.arrBlnColouredCell = new bool[paraCount + 1];
            newGatherData.arrSimpleHeadingCase = new int[paraCount + 1];

            return newGatherData;
        }
    }
}
