/*
 * Builds a test document from lines. The text is written without style prefixes to a temporary
 * .txt file and opened in the interop Word application, and each prefixed paragraph gets its
 * style. The application and document are then wrapped in the add-in's Word types, with a
 * GatherInfo over them. Check gathers afresh with the same style it checks with (the rule-less
 * default when none is given) before running CheckRunnerService, and Found flattens Check's result
 * into strings.
 */
using System;
using System.IO;
using System.Linq;
using LanguageExt;
using PerfectIt;
using PerfectIt.MultiDoc;
using PerfectIt.Services;
using TorvoTor.Logging.NLog;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.Spelling.NetSpell;
using static LanguageExt.Prelude;
using W = Microsoft.Office.Interop.Word;
using Word = TorvoTor.PerfectIt.Interop.Word;

namespace Tests.Core
{
    /// <summary>
    /// A document opened in the Word stand-in from lines of text ("Heading 1|text" sets a
    /// paragraph style), gathered by the add-in's GatherInfo and checked by CheckRunnerService.
    /// </summary>
    public sealed class CoreTestDocument : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each document's temporary file distinct.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".txt");

        public CoreTestDocument(params string[] lines)
        {
            // A line is split at its first "|". Each line becomes one paragraph, so line i is
            // paragraph i + 1, since Word counts paragraphs from 1.
            File.WriteAllLines(path, lines.Select(l => l.Contains("|") ? l.Substring(l.IndexOf('|') + 1) : l));
            HostApp = new W.Application();
            var document = HostApp.Documents.Open(path);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("|")) document.Paragraphs[i + 1].Range.Style = lines[i].Substring(0, lines[i].IndexOf('|'));
            }
            App = new Word.Application(HostApp);
            Document = new Word.Document(document);
            // Logger and Spelling are property initialisers, which run before this constructor
            // body, so both already exist here.
            Gather = new GatherInfo(Document, Spelling, Logger) { WordApp = App };
        }

        public W.Application HostApp { get; }
        public Word.Application App { get; }
        public Word.Document Document { get; }
        public GatherInfo Gather { get; }
        public MemoryLoggerService Logger { get; } = new MemoryLoggerService();
        public SpellingService Spelling { get; } = new SpellingService(Path.Combine(AppContext.BaseDirectory, "Configuration-Files", "Dictionary-Files"));

        public static StyleDefinition Style(params StyleRules[] rules) =>
            new StyleDefinition(StyleId.New("Test style"), None, false, false, string.Empty, StyleGlobalSettings.Empty, StyleRuleSet.New(rules));

        /// <summary>The gathered data and sections of the document.</summary>
        public (GatherData, SectionsData) Gathered(StyleDefinition style = null) =>
            Gather.getDocumentInfo(string.Empty, style ?? Style(), false, false, false)
                .Match(r => r, f => throw new Exception(f.ToString()));

        /// <summary>Gathers the document and runs one check through CheckRunnerService.</summary>
        public TestData Check(CheckType check, StyleDefinition style = null)
        {
            // Gathering and checking receive the same style object.
            style ??= Style();
            var (gatherData, sections) = Gathered(style);
            var testData = new TestData { TestType = check, docTextForRegex = gatherData.DocumentText };
            // The callbacks are no-ops and the whole document is the checked range. Result blocks
            // on the task, and Item3 holds the TestData; a failure throws with its text.
            return CheckRunnerService.RunCheck(s => s, _ => { }, (a, b, c, d) => { }, Logger, Spelling, Gather, gatherData, sections,
                    testData, style, Document, Document.Range(), 16, false, string.Empty, new MultiDocSettingsModel(), _ => { }, null)
                .Result.Match(r => r.Item3, f => throw new Exception(f.ToString()));
        }

        /// <summary>The main and reverse forms of each result group of a check.</summary>
        public string[] Found(CheckType check, StyleDefinition style = null)
        {
            var result = Check(check, style);
            // With no result groups the array is null, which becomes an empty array.
            if (result.arrResultsString == null) return new string[0];
            // Row g holds the main form in column 0 and the reverse in column 1, joined with " /
            // ".
            return Enumerable.Range(0, result.arrResultsString.GetLength(0))
                .Select(g => result.arrResultsString[g, 0] + " / " + result.arrResultsString[g, 1]).ToArray();
        }

        public void Dispose()
        {
            // Only the temporary file is removed.
            if (File.Exists(path)) File.Delete(path);
        }
    }
}
