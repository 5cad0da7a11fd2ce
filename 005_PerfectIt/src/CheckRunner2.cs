/*
 * Runs a set of document checks twice on one Word file for each scripted edit and compares the
 * issues the two runs find. RunAllChecks walks the edit table and hands each edit to CheckFile.
 * CheckFile first runs GatherExpectedResults on a freshly opened copy, applying the edit before
 * gathering, then runs CompareResults on another fresh copy, where gathering happens before the
 * edit. The two passes share issuesByCheck and gatherByCheck: the first fills them and the second
 * reads them, so the first must finish before the second starts. Each pass resets the check state
 * on AppModel, writes JSON dumps into the output directory and closes its document without saving.
 * Failures and mismatches are folded into a FileCheckResult, which each step replaces through its
 * With calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Word = TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Gather.DataTypes;
using TorvoTor.PerfectIt.Core.Gather.Dynamic;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using LanguageExt;
using Newtonsoft.Json;
using PerfectIt;
using PerfectIt.Configuration;
using PerfectIt.Licensing;
using PerfectIt.Models;
using PerfectIt.MultiDoc;

internal static class CheckRunner2
{
    /// <summary>
    /// Maps a resource-string label to an edit applied right after a document is opened. Nested
    /// calls run innermost first and each result feeds the next call. In the fourth entry,
    /// paragraphs are inserted at 5, then 13, 23, 45, 31 and 38, in that order. The eighth entry
    /// deletes at 5, 10, 17, 20, 32, 40, 41 and finally 22. The initializer uses Add, so two labels
    /// that resolve to the same string throw when the class is first used.
    /// </summary>
    private static Dictionary<string, Action<Word.Document>> documentEdits = new Dictionary<string, Action<Word.Document>>
    {
        { StringResources.GetString(564418511),
          doc => DocumentExtensions.InsertStyledParagraph(doc, 5, StringResources.GetString(564416699)) },
        { StringResources.GetString(564418495),
          doc => DocumentExtensions.InsertStyledParagraph(
                     DocumentExtensions.InsertStyledParagraph(doc, 5, StringResources.GetString(564416699)),
                     6, StringResources.GetString(564416699)) },
        { StringResources.GetString(564418479),
          doc => DocumentExtensions.InsertStyledParagraph(
                     DocumentExtensions.InsertStyledParagraph(doc, 5, StringResources.GetString(564416699)),
                     10, StringResources.GetString(564416699)) },
        { StringResources.GetString(564418450),
          doc => DocumentExtensions.InsertStyledParagraph(
                     DocumentExtensions.InsertStyledParagraph(
                         DocumentExtensions.InsertStyledParagraph(
                             DocumentExtensions.InsertStyledParagraph(
                                 DocumentExtensions.InsertStyledParagraph(
                                     DocumentExtensions.InsertStyledParagraph(doc, 5, StringResources.GetString(564416699)),
                                     13, StringResources.GetString(564416699)),
                                 23, StringResources.GetString(564416699)),
                             45, StringResources.GetString(564416699)),
                         31, StringResources.GetString(564416699)),
                     38, StringResources.GetString(564416699)) },
        { StringResources.GetString(564418438),
          doc => DocumentExtensions.DeleteParagraph(doc, 5) },
        { StringResources.GetString(564417643),
          doc => DocumentExtensions.DeleteParagraph(DocumentExtensions.DeleteParagraph(doc, 5), 5) },
        { StringResources.GetString(564417628),
          doc => DocumentExtensions.DeleteParagraph(DocumentExtensions.DeleteParagraph(doc, 5), 10) },
        { StringResources.GetString(564417604),
          doc => DocumentExtensions.DeleteParagraph(
                     DocumentExtensions.DeleteParagraph(
                         DocumentExtensions.DeleteParagraph(
                             DocumentExtensions.DeleteParagraph(
                                 DocumentExtensions.DeleteParagraph(
                                     DocumentExtensions.DeleteParagraph(
                                         DocumentExtensions.DeleteParagraph(
                                             DocumentExtensions.DeleteParagraph(doc, 5),
                                             10),
                                         17),
                                     20),
                                 32),
                             40),
                         41),
                     22) }
    };

    /// <summary>
    /// Builds a gather context for one open document with a new in-memory logger on every call, so
    /// the two passes never share a logger instance; WordApp is set by the initializer after
    /// construction.
    /// </summary>
    private static GatherInfo CreateGatherInfo(Word.Application wordApp, Word.Document document) =>
        new GatherInfo(document, SingletonServices.SpellingService, new MemoryLoggerService())
        {
            WordApp = wordApp
        };

    /// <summary>
    /// Checks the same file once per edit-table entry, awaiting each CheckFile before starting the
    /// next. Append's return value is reassigned, so eight entries add eight results to the
    /// accumulator passed in. The styleName argument is passed on as CheckFile's reportName, which
    /// both passes use as the output directory.
    /// </summary>
    public static async Task<EntryCollection> RunAllChecks(AppModel appModel,
                                                         Word.Application wordApp,
                                                         string filePath,
                                                         IEnumerable<CheckType> checkTypes,
                                                         EntryCollection resultAccumulator,
                                                         MarkupWriter progressLog,
                                                         string styleName,
                                                         LicenseDataModel licenseData)
    {
        foreach (var edit in documentEdits)
        {
            // The entry's key becomes the source tag and part of every output file name; its value
            // is the edit to apply after opening.
            var fileResult = await CheckFile(appModel, wordApp, filePath, checkTypes, edit.Value, edit.Key, progressLog, styleName, licenseData);
            resultAccumulator = resultAccumulator.Append(fileResult);
        }

        return resultAccumulator;
    }

    /// <summary>
    /// Runs both passes for one file and one edit. Each pass gets its own JSON writer, so the
    /// results and errors of the first pass are saved apart from those of the second. The style
    /// name saved with the JSON comes from the app model's current style, not from any argument.
    /// </summary>
    public static async Task<FileCheckResult> CheckFile(AppModel appModel,
                                                      Word.Application wordApp,
                                                      string filePath,
                                                      IEnumerable<CheckType> checkTypes,
                                                      Action<Word.Document> onOpen,
                                                      string sourceTag,
                                                      MarkupWriter progressLog,
                                                      string reportName,
                                                      LicenseDataModel licenseData)
    {
        var expectedWriter = new MultiDocJsonWriter();
        var actualWriter = new MultiDocJsonWriter();
        var fileBaseName = Path.GetFileNameWithoutExtension(filePath);
        // Starts with both string lists empty; CompareResults returns the updated copy, which
        // becomes this method's result.
        var fileResult = new FileCheckResult(fileBaseName, sourceTag, Lst<string>.Empty, Lst<string>.Empty);
        var styleName = appModel.CurrentStyle.Name;

        // The progress attribute is written before either pass runs, so later WriteStart and
        // WriteEnd entries follow it.
        progressLog.WriteAttribute(fileBaseName, sourceTag);

        var issuesByCheck = new Dictionary<CheckType, List<Issue>>();
        var gatherByCheck = new Dictionary<CheckType, (GatherData, GatherData)>();

        await GatherExpectedResults(appModel, wordApp, filePath, checkTypes, onOpen, sourceTag, reportName,
                                    expectedWriter, fileBaseName, styleName, issuesByCheck, gatherByCheck, licenseData);

        fileResult = await CompareResults(appModel, wordApp, filePath, checkTypes, onOpen, sourceTag, progressLog, reportName,
                                          actualWriter, fileBaseName, fileResult, styleName, issuesByCheck, gatherByCheck, licenseData);

        return fileResult;
    }

    /// <summary>
    /// Returns a deep copy with ClassicGroupNumber set to 0, so the comparison ignores grouping
    /// while the stored issues stay untouched. An issue numbered 3 in one pass and 7 in the other
    /// compares equal once both copies read 0.
    /// </summary>
    private static Issue ResetGroupNumber(Issue issue)
    {
        Issue copiedIssue = ObjectExtensions.DeepCopy(issue);
        copiedIssue.ClassicGroupNumber = 0;
        return copiedIssue;
    }

    private static async Task GatherExpectedResults(AppModel appModel,
                                                    Word.Application wordApp,
                                                    string filePath,
                                                    IEnumerable<CheckType> checkTypes,
                                                    Action<Word.Document> onOpen,
                                                    string checkKey,
                                                    string outputDirectory,
                                                    MultiDocJsonWriter jsonWriter,
                                                    string fileBaseName,
                                                    string styleName,
                                                    Dictionary<CheckType, List<Issue>> issuesByCheck,
                                                    Dictionary<CheckType, (GatherData, GatherData)> gatherByCheck,
                                                    LicenseDataModel licenseData)
    {
        // A check failure reaches only the writer's error list and adds nothing to issuesByCheck,
        // so the second pass treats a Right result for that check as failed.
        Action<Failure> logFailure = failure => jsonWriter.AddError(failure.Message);

        // Clears check state left by earlier files or passes before the document opens.
        appModel.CheckData = new Dictionary<CheckId, CheckDataModel>();
        appModel.CommonCheckData = new CommonCheckDataModel();

        Word.Document document = wordApp.Documents.Open(filePath);

        // The edit is applied before gathering here, so the gathered data, the saved copy and the
        // check results all describe the edited document.
        onOpen(document);

        // Saves the edited document into the output directory under a name built from the base
        // name, resource strings and check key; after SaveAs, Word treats the open document as
        // that new file.
        document.SaveAs(Path.Combine(outputDirectory,
                                     fileBaseName + StringResources.GetString(564418535) + checkKey + StringResources.GetString(564400451)));

        var gatherInfo = CreateGatherInfo(wordApp, document);

        // Returns an Either, and the block below runs only on Right. A gathering failure therefore
        // leaves both dictionaries empty and writes no gather JSON.
        var getDocInfoResult = gatherInfo.getDocumentInfo(string.Empty, StyleDefinition.Empty);

        await EitherExtensions.MapAsync<Failure, (GatherData, SectionsData), Unit>(getDocInfoResult, async models =>
        {
            var (gatherData, sectionsData) = models;
            var jsonString = JsonConvert.SerializeObject(GatherDataConverters.ToDocumentModel(gatherData), Formatting.Indented);
            File.WriteAllText(Path.Combine(outputDirectory,
                                           fileBaseName + StringResources.GetString(564418303) + checkKey + StringResources.GetString(564418272)), jsonString);

            // Reset again after gathering, so the check loop starts from empty models.
            appModel.CheckData = new Dictionary<CheckId, CheckDataModel>();
            appModel.CommonCheckData = new CommonCheckDataModel();

            foreach (var checkType in checkTypes)
            {
                var checkResult = await CheckRunHelper.RunCheckAsync(document, checkType, gatherData, sectionsData, gatherInfo, licenseData);

                checkResult.Match(
                    Right: data =>
                    {
                        var (first, second, testData) = data;
                        jsonWriter.AddServerTestResult(testData);
                        // Add throws if checkTypes repeats a type, and that exception escapes the
                        // await before the document is closed.
                        issuesByCheck.Add(checkType, TestDataExtensions.TransformToTextResultCollection(testData));
                        // Stored swapped as (second, first). CompareResults relies on this order
                        // when it writes Item1 beside the actual second snapshot and Item2 beside
                        // the actual first.
                        gatherByCheck.Add(checkType, (second, first));
                    },
                    Left: logFailure);
            }

            return Unit.Default;
        });

        try
        {
            // Close the document
            document.Close(Word.WdSaveOptions.wdDoNotSaveChanges, Type.Missing, Type.Missing);
        }
        catch (Exception)
        {
            // The document may already have been closed.
        }
        document = null;

        // Both files are written after the document is closed and hold only this pass's results
        // and errors, because the writer is created fresh per call.
        jsonWriter.Save(fileBaseName, styleName, checkKey + StringResources.GetString(564418527), outputDirectory);
        jsonWriter.SaveError(fileBaseName, styleName, checkKey + StringResources.GetString(564418527), outputDirectory);
    }

    private static async Task<FileCheckResult> CompareResults(AppModel appModel,
                                                            Word.Application wordApp,
                                                            string filePath,
                                                            IEnumerable<CheckType> checkTypes,
                                                            Action<Word.Document> onOpen,
                                                            string checkKey,
                                                            MarkupWriter progressLog,
                                                            string outputDirectory,
                                                            MultiDocJsonWriter jsonWriter,
                                                            string fileBaseName,
                                                            FileCheckResult fileResult,
                                                            string styleName,
                                                            Dictionary<CheckType, List<Issue>> issuesByCheck,
                                                            Dictionary<CheckType, (GatherData, GatherData)> gatherByCheck,
                                                            LicenseDataModel licenseData)
    {
        Action<Failure> recordFailure = failure => jsonWriter.AddError(failure.Message);

        // Clears check state before the second pass, so nothing from the first pass's checks
        // carries over.
        appModel.CheckData = new Dictionary<CheckId, CheckDataModel>();
        appModel.CommonCheckData = new CommonCheckDataModel();

        Word.Document document = wordApp.Documents.Open(filePath);
        var gatherInfo = CreateGatherInfo(wordApp, document);

        // Gathering happens before the edit in this pass, the reverse of the first pass.
        // gatherData therefore reflects the file as stored on disk, while the document itself
        // carries the edit.
        var getDocInfoResult = gatherInfo.getDocumentInfo(string.Empty, StyleDefinition.Empty);

        onOpen(document);

        await EitherExtensions.MapAsync<Failure, (GatherData, SectionsData), Unit>(getDocInfoResult, async models =>
        {
            var (gatherData, sectionsData) = models;
            var jsonString = JsonConvert.SerializeObject(GatherDataConverters.ToDocumentModel(gatherData), Formatting.Indented);
            File.WriteAllText(Path.Combine(outputDirectory,
                                           fileBaseName + StringResources.GetString(564418303) + checkKey + StringResources.GetString(564418263)), jsonString);

            // Compares the gathered text with the whole document's current text, which now
            // includes the edit. Only a Complex verdict skips the checks; every other status runs
            // them.
            ModificationStatus status = DiffAssessor.AssessChanges(gatherData.VSTODocumentText, document.Range().Text);

            if (status != ModificationStatusCon.Complex())
            {
                foreach (var checkType in checkTypes)
                {
                    // Checks run against the edited document but with gather data taken before the
                    // edit.
                    var checkResult = await CheckRunHelper.RunCheckAsync(document, checkType, gatherData, sectionsData, gatherInfo, licenseData);

                    // A Left only logs to this writer's errors and does not mark the check failed
                    // in fileResult. Assignments to fileResult inside this lambda change the
                    // captured parameter, so they are what the method returns.
                    checkResult.Match(
                        Right: data =>
                        {
                            var (first, second, testData) = data;
                            jsonWriter.AddServerTestResult(testData);

                            // When the expected pass stored no Right result for this check type,
                            // the check is marked as failed. The same checkTypes sequence must be
                            // passed to both passes.
                            if (!issuesByCheck.TryGetValue(checkType, out List<Issue> expectedIssues))
                            {
                                fileResult = fileResult.WithFailedCheck(checkType.ToString());
                                progressLog.WriteStart(checkType.ToString());
                                return;
                            }
                            // Issues are compared as sequences, so order matters: the same issues
                            // found in a different order count as a mismatch.
                            Seq<Issue> actualIssues = ListExtensions.ToSeq(TestDataExtensions.TransformToTextResultCollection(testData));
                            Seq<Issue> actualReset = actualIssues.Select(ResetGroupNumber);

                            if (!actualReset.Equals(ListExtensions.ToSeq(expectedIssues).Select(ResetGroupNumber)))
                            {
                                fileResult = fileResult.WithFailedCheck(checkType.ToString());
                                progressLog.WriteStart(checkType.ToString());

                                // A mismatch writes four dumps: the actual second and first
                                // snapshots, then the expected ones from gatherByCheck. There
                                // Item1 and Item2 hold the first pass's second and first
                                // snapshots, so the files pair up by snapshot.
                                WriteDocumentInformation(outputDirectory,
                                                         string.Format(StringResources.GetString(564418223), fileBaseName, checkKey, checkType),
                                                         second);
                                WriteDocumentInformation(outputDirectory,
                                                         string.Format(StringResources.GetString(564418429), fileBaseName, checkKey, checkType),
                                                         first);
                                WriteDocumentInformation(outputDirectory,
                                                         string.Format(StringResources.GetString(564418376), fileBaseName, checkKey, checkType),
                                                         gatherByCheck[checkType].Item1);
                                WriteDocumentInformation(outputDirectory,
                                                         string.Format(StringResources.GetString(564418328), fileBaseName, checkKey, checkType),
                                                         gatherByCheck[checkType].Item2);
                            }
                        },
                        Left: recordFailure);
                }
            }
            else
            {
                // The check loop is skipped entirely, so fileResult records one error for the file
                // and no per-check failures.
                fileResult = fileResult.WithError(StringResources.GetString(564418232));
                progressLog.WriteEnd(StringResources.GetString(564418232));
            }

            return Unit.Default;
        });

        try
        {
            // Close the document
            document.Close(Word.WdSaveOptions.wdDoNotSaveChanges, Type.Missing, Type.Missing);
        }
        catch (Exception)
        {
            // The document may already have been closed.
        }

        // Saved under this pass's own suffix after closing. The files are written even when
        // gathering failed, in which case the writer holds no results.
        jsonWriter.Save(fileBaseName, styleName, checkKey + StringResources.GetString(564418537), outputDirectory);
        jsonWriter.SaveError(fileBaseName, styleName, checkKey + StringResources.GetString(564418537), outputDirectory);

        return fileResult;
    }

    /// <summary>
    /// Serializes gather data through the same document model the passes use for their main dumps,
    /// and overwrites any existing file with that name.
    /// </summary>
    private static void WriteDocumentInformation(string directory, string fileName, GatherData gatherData)
    {
        var jsonString = JsonConvert.SerializeObject(GatherDataConverters.ToDocumentModel(gatherData), Formatting.Indented);
        File.WriteAllText(Path.Combine(directory, fileName), jsonString);
    }
}
