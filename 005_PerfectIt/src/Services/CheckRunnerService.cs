/*
 * Runs a single style check against a Word document and returns the updated gather data, sections
 * and test results, or a Failure. A locked style is rejected first. Otherwise the style is
 * converted into legacy StyleResults, and paragraph data may be adjusted to the current document
 * text. Sections are then narrowed to the checked range and prepared for references, tables,
 * figures and abstracts. Check-specific data is gathered into a deep clone of the gather data, and
 * CheckRunner.StartTest runs on that clone. For some list, table and heading checks, result
 * positions are then filtered, and the matching arrays on the clone are copied back to the
 * caller's gather data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoTor.DataTypes;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Gather;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Core.Gather.Dynamic;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.Spelling;
using LanguageExt;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using PerfectIt.MultiDoc;
using PerfectIt.Properties;
using TorvoTor.PerfectIt.Styles.DataTypes.Legacy.Extensions;
using GatherDataExtensions = TorvoTor.PerfectIt.Core.Checks.GatherDataExtensions;
using StyleDefinition = TorvoTor.PerfectIt.DataTypes.Styles.StyleDefinition;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace PerfectIt.Services;

/// <summary>
/// Gathering and checking the word document for the specific test in the user's style
/// </summary>
public static class CheckRunnerService
{
    /// <summary>
    /// Returns the same outcome as RunCheckImpl but drops the fourth tuple element, the expected
    /// gather data, for callers that only need the gather data, sections and test results.
    /// </summary>
    public static async Task<Either<Failure, (GatherData, SectionsData, TestData)>> RunCheck(
        Func<string, string> buildError,
        Action<string> setInstructionText,
        PerfectItTest.ProgressUpdateHandler updateProgress,
        ILoggerService logger,
        ISpellingService spellingService,
        GatherInfo gatherInfo,
        GatherData gatherData,
        SectionsData sections,
        TestData testData,
        StyleDefinition currentStyle,
        Document docTesting,
        Range docRange,
        int wordVersion,
        bool isMultiDoc,
        string multiDocCheckTypeText,
        MultiDocSettingsModel multiDocSettings,
        Action<TestData> writeMultiDocTestResults,
        LicenseDataModel license
    )
    {
        // MapAsync only reshapes a successful result; a Failure from RunCheckImpl passes through
        // unchanged.
        var result = await RunCheckImpl(
            buildError,
            setInstructionText,
            updateProgress,
            logger,
            spellingService,
            gatherInfo,
            gatherData,
            sections,
            testData,
            currentStyle,
            docTesting,
            docRange,
            wordVersion,
            isMultiDoc,
            multiDocCheckTypeText,
            multiDocSettings,
            writeMultiDocTestResults,
            license
        )
        .MapAsync(static x => (x.Item1, x.Item2, x.Item3));

        return result;
    }

    /// <summary>
    /// The steps run in a fixed order: lock check, style conversion, paragraph adjustment, range
    /// narrowing, section preparation, cloning, string gathering, the test, then position
    /// filtering. Each later step reads fields written by an earlier one. The fourth element of the
    /// result is the clone that the test actually ran against.
    /// </summary>
    public static async Task<Either<Failure, (GatherData, SectionsData, TestData, GatherData)>> RunCheckImpl(
        Func<string, string> buildError,
        Action<string> setInstructionText,
        PerfectItTest.ProgressUpdateHandler updateProgress,
        ILoggerService logger,
        ISpellingService spellingService,
        GatherInfo gatherInfo,
        GatherData gatherData,
        SectionsData sections,
        TestData testData,
        StyleDefinition currentStyle,
        Document docTesting,
        Range docRange,
        int wordVersion,
        bool isMultiDoc,
        string multiDocCheckTypeText,
        MultiDocSettingsModel multiDocSettings,
        Action<TestData> writeMultiDocTestResults,
        LicenseDataModel? license = null
    )
    {
        // This runs before any conversion or document access, so a locked style costs no work and
        // is reported as a Warning rather than an error.
        if (PerfectIt.Helpers.LicenseDataHelpers.IsStyleLocked(license, currentStyle))
        {
            return Failure.New(
                $"{Resources.MessageBoxText_ErrorCheckingDocument}{Environment.NewLine}"
              + Resources.MessageBoxText_StyleLocked,
                FailureType.Warning
            );
        }

        //the outcome of this is that the style was not locked AND selectedStyle has been given Instructions in
        //.ToStyleResults()
        var styleResults =
            currentStyle
                .MergeExceptTermsToStyleInstructions()
                .ToStyleResults(testData.TestType);
        // The throwing fallback passed to IfNone only runs when the option is None, and the IsSome
        // test has already ruled that out.
        if (styleResults.IsSome)
        {
            testData.StyleResults = styleResults.IfNone(
                new Func<StyleResults>(() => throw new Exception("Failed to convert style definition to legacy StyleResults")));
        }
        else
        {
            return Failure.New("Failed to read the instructions of the selected style");
        }

        // This reads testData.StyleResults, so it must follow the assignment above.
        setInstructionText(TestDataExtensions.GetDescriptionForSelector(testData.TestType, testData.StyleResults, true));

        // When all tests are being cycled, paragraph adjustment is skipped here entirely.
        // ProcessMultiDoc also applies its own check-type and multi-doc conditions.
        if (!testData.cycleAllTests)
        {
            (gatherData, sections) = ProcessMultiDoc(
                updateProgress,
                docTesting,
                sections,
                gatherData,
                testData.TestType,
                isMultiDoc,
                multiDocSettings.TestType
            );
        }

        // Sections are limited to the start and end of docRange. The next statement then blanks
        // expected paragraph types outside that range, so every preparation step below only sees
        // paragraphs inside it.
        sections = sections.With(
            TextPosition.New(docRange.Start),
            TextPosition.New(docRange.End)
        );
        gatherData.arrExpectedParaTypes =
            gatherData.arrExpectedParaTypes.BlankExpectedParasOutsideOfRange(sections);
        // Each Prepare call returns a new SectionsData that feeds the next one. FillHeaderRanges
        // runs last and uses the same range-limited paragraph types as the earlier steps.
        sections = sections
            .PrepareReferences(testData.TestType, currentStyle, gatherData)
            .PrepareReferencesForEndnote(docTesting.Fields)
            .PrepareTables(testData.TestType, currentStyle, gatherData.arrExpectedParaTypes)
            .PrepareFigureTitles(testData.TestType, currentStyle, gatherData.arrExpectedParaTypes)
            .PrepareAbstracts(testData.TestType, currentStyle, gatherData.arrIsAbstract)
            .FillHeaderRanges(gatherData.arrExpectedParaTypes);

        // The deep clone absorbs reference stripping and check-specific gathering, so gatherData
        // keeps its own arrays. CopyTestSpecificData later writes back only the arrays relevant to
        // the check.
        var expectedGatherData = gatherData.DeepClone();
        // Only the clone's DocumentText and testData.docTextForRegex are stripped. Both use the
        // clone's DelimitedTextOfRefs, and check types outside the list in
        // RemoveRefsWithDelimitedString leave the text as it was.
        if (currentStyle.GlobalSettings.GetIgnoreReferences())
        {
            //swap all references, so they are stripped for the collecting of docstrings.
            expectedGatherData.DocumentText = RemoveRefsWithDelimitedString(
                testData.TestType,
                expectedGatherData,
                expectedGatherData.DocumentText);
            testData.docTextForRegex = RemoveRefsWithDelimitedString(
                testData.TestType,
                expectedGatherData,
                testData.docTextForRegex);
        }

        // expectedSections starts as the prepared sections. Only the CapOfPhrases branch of
        // GatherFromString gives it new header ranges.
        var expectedSections = sections;
        (expectedGatherData, expectedSections) = GatherFromString(
            testData.TestType, gatherInfo, expectedGatherData, expectedSections, testData, isMultiDoc, multiDocCheckTypeText);

        // Clearing the flag first means only an error raised by this test run can trigger the
        // HitError failure below.
        testData.HitError = false;
        try
        {
            // In a multi-doc run the test executes on the calling thread and its results go
            // straight to writeMultiDocTestResults. A single document runs on the thread pool, and
            // ConfigureAwait(false) means the code after the await is not marshalled back to the
            // original context.
            if (isMultiDoc)
            {
                testData = CheckRunner.StartTest(logger, spellingService, updateProgress, expectedGatherData, testData);
                writeMultiDocTestResults(testData);
            }
            else
            {
                testData = await Task.Run(() => CheckRunner.StartTest(logger, spellingService, updateProgress, expectedGatherData, testData))
                    .ConfigureAwait(false);
            }
        }
        catch (Exception e)
        {
            // A thrown exception is logged as critical with its message and stack trace, then
            // returned as a Failure that wraps the exception.
            var errorMessage = buildError(Resources.CheckRunnerService_ErrorCheckingDoc);
            logger.LogCritical(errorMessage, e.Message + e.StackTrace);
            return new Failure(e);
        }
        finally
        {
            // The cursor is reset whether the test finished, failed or threw.
            Cursor.Current = Cursors.Default;
        }

        // StartTest can also report a problem through HitError without throwing. In that case the
        // failure text is everything the logger has collected.
        if (testData.HitError)
        {
            var failureText = buildError(Resources.CheckRunnerService_ErrorCheckingDoc);
            logger.LogDebug(failureText);
            return new Failure(logger.ToText());
        }

        // Position filtering runs on the clone. Only on success are the caller's gatherData
        // updated via CopyTestSpecificData and the four-part tuple built, so a Failure leaves
        // gatherData untouched by the copy.
        var result = CheckTextPositions(
                wordVersion,
                testData.TestType,
                gatherInfo,
                expectedGatherData,
                testData
            )
            .Map(x => (CopyTestSpecificData(gatherData, expectedGatherData, testData.TestType), sections, x, expectedGatherData));

        return result;
    }

    /// <summary>
    /// Mutates and returns the caller's gatherData, assigning it the fields that GatherFromString
    /// filled on the clone for this check. The groups match the gather branches for heading caps,
    /// list punctuation and caps, table punctuation, and table titles. Any other check type returns
    /// gatherData unchanged.
    /// </summary>
    private static GatherData CopyTestSpecificData(GatherData gatherData, GatherData expectedGatherData, CheckType checkType)
    {
        if (checkType == CheckTypes.CapOfHeadings || checkType == CheckTypes.CapInTbls)
        {
            gatherData.arrOutsideBorder = expectedGatherData.arrOutsideBorder;
            gatherData.arrStringFontName = expectedGatherData.arrStringFontName;
            gatherData.arrHeaderNumbers = expectedGatherData.arrHeaderNumbers;
            gatherData.arrTableNoAndHeading = expectedGatherData.arrTableNoAndHeading;
        }
        else if (checkType == CheckTypes.BulletPuncWithinAList || checkType == CheckTypes.PuncWithinANoList || checkType == CheckTypes.BulletCapWithinAList || checkType == CheckTypes.CapWithinANoList)
        {
            // These four list checks share one gather method, so they copy the same set of fields.
            gatherData.arrLngParaStop = expectedGatherData.arrLngParaStop;
            gatherData.arrLngParaTableCell = expectedGatherData.arrLngParaTableCell;
            gatherData.arrBlnBoldBullet = expectedGatherData.arrBlnBoldBullet;
            gatherData.arrParaPunctuationCode = expectedGatherData.arrParaPunctuationCode;
            gatherData.arrLngTypeOfCharacter = expectedGatherData.arrLngTypeOfCharacter;
        }
        else if (checkType == CheckTypes.TablePunc)
        {
            // TablePunc shares the table position fields with the table title checks but also
            // takes the punctuation codes and the numbers-in-table flags.
            gatherData.arrParaPunctuationCode = expectedGatherData.arrParaPunctuationCode;
            gatherData.arrBlnNumbersInTable = expectedGatherData.arrBlnNumbersInTable;
            gatherData.arrColumnNumber = expectedGatherData.arrColumnNumber;
            gatherData.arrRowNumber = expectedGatherData.arrRowNumber;
            gatherData.arrPlaceInTable = expectedGatherData.arrPlaceInTable;
            gatherData.intNumberOfTablesInDoc = expectedGatherData.intNumberOfTablesInDoc;
        }
        else if (checkType == CheckTypes.TableTitlesConsistency || checkType == CheckTypes.TableTitlesMissing || checkType == CheckTypes.TableBoxFigureOrder)
        {
            // The table title and order checks also need cell colour, border and graphics
            // tracking, which TablePunc does not copy.
            gatherData.arrColumnNumber = expectedGatherData.arrColumnNumber;
            gatherData.arrRowNumber = expectedGatherData.arrRowNumber;
            gatherData.arrPlaceInTable = expectedGatherData.arrPlaceInTable;
            gatherData.intNumberOfTablesInDoc = expectedGatherData.intNumberOfTablesInDoc;
            gatherData.arrBlnColouredCell = expectedGatherData.arrBlnColouredCell;
            gatherData.arrBorderColour = expectedGatherData.arrBorderColour;
            gatherData.arrLngInABorder = expectedGatherData.arrLngInABorder;
            gatherData.arrTrackGraphics = expectedGatherData.arrTrackGraphics;
        }

        return gatherData;
    }

    /// <summary>
    /// Only list, table punctuation and heading capitalisation checks are filtered here; every
    /// other check type returns testResult unchanged. The check's numeric Id and the Word version
    /// are passed to gatherInfo.FilterResults. Its returned counts and strings then replace the
    /// ones on testResult.
    /// </summary>
    private static Either<Failure, TestData> CheckTextPositions(int wordVersion, CheckType checkType, GatherInfo gatherInfo, GatherData expectedGatherData, TestData testResult)
    {
        if (checkType == CheckTypes.BulletPuncWithinAList || checkType == CheckTypes.PuncWithinANoList || checkType == CheckTypes.BulletCapWithinAList || checkType == CheckTypes.CapWithinANoList || checkType == CheckTypes.TablePunc || checkType == CheckTypes.CapOfHeadings || checkType == CheckTypes.CapInTbls)
        {
            // The flag is cleared so that only a problem raised during this filtering causes the
            // failure below.
            gatherInfo.HitError = false;
            var arrResultsString = testResult.arrResultsString;
            var arrResultsCount = testResult.arrResultsCount;
            // FilterResults reads the clone, so the test-specific paragraph types must be stored
            // on it before the call.
            expectedGatherData.arrExpectedParaTypesTestSpecific = expectedGatherData.arrExpectedParaTypes
                .TransformToTestSpecificParagraphs(checkType);
            (var arrResultsCount1, var arrResultsString1) = gatherInfo.FilterResults(expectedGatherData, (int)checkType.Id, arrResultsString, arrResultsCount, wordVersion);
            testResult.arrResultsCount = arrResultsCount1;
            testResult.arrResultsString = arrResultsString1;

            // must not have a problem with finding the doc text locations.
            if (gatherInfo.HitError)
            {
                return new Failure(Resources.CheckRunnerService_CouldntParseResult);
            }
        }

        return testResult;
    }

    // the GatherFromStringMethod
    private static (GatherData, SectionsData) GatherFromString(CheckType checkType, GatherInfo gatherInfo, GatherData expectedGatherData, SectionsData expectedSections, TestData testResult, bool isMultiDoc, string multiDocCheckTypeText)
    {
        if (checkType == CheckTypes.CapOfPhrases)
        {
            // When all tests are being cycled, document strings are not gathered again and the
            // clone's existing strings are used.
            if (!testResult.cycleAllTests) expectedGatherData = gatherInfo.getDocumentStrings(expectedGatherData);
            expectedGatherData.arrExpectedParaTypesTestSpecific = expectedGatherData.arrExpectedParaTypes
                .TransformToTestSpecificParagraphs(testResult.TestType);
            // Header ranges are rebuilt from the test-specific paragraph types, replacing those
            // filled from the general types during section preparation.
            expectedSections = expectedSections.FillHeaderRanges(expectedGatherData.arrExpectedParaTypesTestSpecific);
        }
        else if (checkType == CheckTypes.LongSentences || checkType == CheckTypes.LongQuotes)
        {
            expectedGatherData = gatherInfo.getDocumentStrings(expectedGatherData);
        }
        else if (checkType == CheckTypes.OpenBrackets || checkType == CheckTypes.OxfordComma)
        {
            expectedGatherData = gatherInfo.getDocumentStrings(expectedGatherData);
        }
        else if (checkType == CheckTypes.Italics)
        {
            expectedGatherData = gatherInfo.getDocumentInfoItalics(expectedGatherData);
        }
        else if (checkType == CheckTypes.Superscript)
        {
            expectedGatherData = gatherInfo.getDocumentInfoScripts(expectedGatherData);
        }
        else if (checkType == CheckTypes.CapOfHeadings || checkType == CheckTypes.CapInTbls)
        {
            expectedGatherData = gatherInfo.getDocumentInfoCheckHeadingCaps(expectedGatherData, checkType, testResult.strPhrasesInCaps, testResult.StyleResults);
            // The paragraph strings are taken from gatherInfo after the heading gather call, so
            // this line must follow it.
            expectedGatherData.arrParagraphStrings = gatherInfo.arrHeaderParagraphStrings;
        }
        else if (checkType == CheckTypes.BulletPuncWithinAList || checkType == CheckTypes.PuncWithinANoList || checkType == CheckTypes.BulletCapWithinAList || checkType == CheckTypes.CapWithinANoList)
        {
            expectedGatherData = gatherInfo.getDocumentInfoBullets(expectedGatherData, checkType);
        }
        else if (checkType == CheckTypes.TablePunc)
        {
            expectedGatherData = gatherInfo.getDocumentInfoTables(expectedGatherData);
        }
        else if (checkType == CheckTypes.TableTitlesConsistency || checkType == CheckTypes.TableTitlesMissing || checkType == CheckTypes.TableBoxFigureOrder)
        {
            expectedGatherData = gatherInfo.getDocumentInfoTableHeaders(expectedGatherData);
        }
        else if (checkType == CheckTypes.EditorialComments)
        {
            if (!testResult.cycleAllTests) expectedGatherData = gatherInfo.getDocumentStrings(expectedGatherData);
            else
            {
                //‘Modified to allow this to run efficiently when testing all selectors
                expectedGatherData.arrStrUcaseFirstWordsSplit = new string[expectedGatherData.arrStrFirstWordsSplit.GetUpperBound(0) + 1];
                // The uppercase array has the same length as the source, upper bound plus one.
                // Null or empty entries stay null, so ["see", "", null] becomes ["SEE", null,
                // null]. ToUpper uses the current culture.
                for (var i = 0; i <= expectedGatherData.arrStrFirstWordsSplit.GetUpperBound(0); i++)
                {
                    if (!string.IsNullOrEmpty(expectedGatherData.arrStrFirstWordsSplit[i])) expectedGatherData.arrStrUcaseFirstWordsSplit[i] = expectedGatherData.arrStrFirstWordsSplit[i].ToUpper();
                }
            }
        }

        return (expectedGatherData, expectedSections);
    }

    /// <summary>
    /// Only the listed spelling, hyphenation, dash, abbreviation, comment and warning checks get
    /// references removed from the text. For any other check type the input text is returned as is.
    /// </summary>
    private static string RemoveRefsWithDelimitedString(CheckType checkType, GatherData gatherData, string text)
    {
        if (checkType == CheckTypes.HyphenationSpaces || checkType == CheckTypes.HyphenationWords || checkType == CheckTypes.EnDashSpaces || checkType == CheckTypes.EnDashHyphens || checkType == CheckTypes.ConfusedWords || checkType == CheckTypes.PreferredSpelling || checkType == CheckTypes.IntlSpelling || checkType == CheckTypes.NumCharacters || checkType == CheckTypes.CommonTypos || checkType == CheckTypes.Contractions || checkType == CheckTypes.CompoundWords || checkType == CheckTypes.AbbrevInTwoForms || checkType == CheckTypes.AbbrevWithTwoDefinitions || checkType == CheckTypes.AbbrevUsedBeforeDefinition || checkType == CheckTypes.AbbrevDefinedTwice || checkType == CheckTypes.AbbrevWithoutDefinitions || checkType == CheckTypes.AbbrevNotUsed || checkType == CheckTypes.EditorialComments || checkType == CheckTypes.WarningWords)
        {
            return TorvoTor.PerfectIt.Core.Gather.GatherFromString.RemoveRefsWithDelimitedString(text, gatherData.DelimitedTextOfRefs);
        }

        return text;
    }

    private static (GatherData, SectionsData) ProcessMultiDoc(PerfectItTest.ProgressUpdateHandler updateProgress, Document docTesting, SectionsData expectedSections, GatherData expectedGatherData, CheckType checkType, bool isMultiDoc, MultiDocTestType multiDocTestType)
    {
        // The adjustment is skipped for a multi-doc run in Error or Gather mode. For a single
        // document, or a multi-doc run in any other mode, it depends only on whether the check
        // type is in the list.
        if (!(isMultiDoc && (multiDocTestType == MultiDocTestType.Error || multiDocTestType == MultiDocTestType.Gather)) &&
            (checkType == CheckTypes.AbbrevWithoutDefinitions || checkType == CheckTypes.CapOfPhrases || checkType == CheckTypes.CapOfHeadings || checkType == CheckTypes.BulletPuncWithinAList || checkType == CheckTypes.PuncWithinANoList || checkType == CheckTypes.BulletCapWithinAList || checkType == CheckTypes.CapWithinANoList || checkType == CheckTypes.CapInTbls || checkType == CheckTypes.TableTitlesConsistency || checkType == CheckTypes.TableTitlesMissing || checkType == CheckTypes.TableBoxFigureOrder || checkType == CheckTypes.TablePunc || checkType == CheckTypes.OxfordComma || checkType == CheckTypes.OpenBrackets || checkType == CheckTypes.EditorialComments))
        {
            updateProgress(0, expectedGatherData.arrExpectedParaTypes.GetUpperBound(0) - 2, 10, 0);
            // The paragraph adjuster wraps an adjuster built on the document itself. It is then
            // given the full document text, not just the checked range.
            var interParagraphChangeAdjuster = new VSTOInterParagraphChangeAdjuster(docTesting);
            var paragraphAdjuster = new ParagraphAdjuster(interParagraphChangeAdjuster);
            (expectedGatherData, expectedSections) = paragraphAdjuster.AdjustExpected(expectedGatherData, expectedSections, docTesting.Range().Text);
        }

        return (expectedGatherData, expectedSections);
    }
}
