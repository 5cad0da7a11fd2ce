/*
 * Tests saving and loading the multi-document settings and the writers that record per-document
 * results. The constructor backs up and deletes the per-user MultiDocSettings.json so each test
 * starts without one, and Dispose deletes what the test wrote and restores the backup. Writer
 * output is read back from the folder + "\\" paths that Dispose also deletes.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using PerfectIt.Helpers;
using PerfectIt.MultiDoc;
using PerfectIt.MultiDoc.Results;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes.Wrappers;
using Xunit;

namespace Tests.Data
{
    public sealed class MultiDocTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string settingsFile = FileHelper.FullFilePath("MultiDocSettings.json");
        /// <summary>
        /// Null means no settings file existed, and Dispose then leaves none behind.
        /// </summary>
        private readonly string saved;

        public MultiDocTests()
        {
            Directory.CreateDirectory(folder);
            // the per-user settings file is put back as it was after the test
            saved = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;
            // File.Delete does not throw when the file is missing, so this also holds on a first
            // run.
            File.Delete(settingsFile);
        }

        public void Dispose()
        {
            File.Delete(settingsFile);
            if (saved != null)
            {
                File.WriteAllText(settingsFile, saved);
            }

            // without MONO_IOMAP the writer's "folder\\name" paths are files beside the folder
            File.Delete(folder + "\\doc.UK English.v5.json");
            File.Delete(folder + "\\doc.UK English.v5.txt");
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SettingsAreSavedAndLoaded()
        {
            // Four files: TestFiles must return only a.doc and b.docx, ordered by name though b
            // was written first, skipping the "~$" file and the .txt file.
            File.WriteAllText(Path.Combine(folder, "b.docx"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "a.doc"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "~$a.doc"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), string.Empty);
            var model = new MultiDocSettingsModel { TestType = MultiDocTestType.Fix };
            model.FolderList.Add(folder);
            // SaveSettings writes the model to the settings file, and a controller over an empty
            // model then reads it back through LoadSettings.
            new MultiDocController(model).SaveSettings();

            var loaded = new MultiDocSettingsModel();
            new MultiDocController(loaded).LoadSettings();
            Assert.Equal(MultiDocTestType.Fix, loaded.TestType);
            Assert.Equal(new[] { folder }, loaded.FolderList);
            Assert.Equal(new[] { Path.Combine(folder, "a.doc"), Path.Combine(folder, "b.docx") }, loaded.TestFiles());
        }

        [Fact]
        public void JsonWriterWritesTheCollectedResults()
        {
            var check = CheckTypes.HyphenationSpaces;
            // Each Add call returns the writer, so results and the error are collected in one
            // chain before anything is written.
            var writer = new MultiDocJsonWriter()
                .AddClientTestResult(check, new DefinitionTestResult { MainTextFound = "pre - war", MainLocationsCount = 2 })
                .AddFixResult(check, 1, LocationTypes.Reverse, new DefinitionFixResultItem { Original = "pre - war", Fixed = "pre-war" })
                .AddError("no table found");
            // Save writes the .json file and SaveError the .txt file, both named from the
            // document, style and version joined with dots.
            writer.Save("doc", "UK English", "v5", folder).SaveError("doc", "UK English", "v5", folder);

            var json = JObject.Parse(File.ReadAllText(folder + "\\doc.UK English.v5.json"));
            Assert.Equal("doc", (string)json["document"]);
            // JSON keys come out in camel case, including the check name hyphenationSpaces.
            Assert.Equal("pre - war", (string)json["clientTestResults"]["hyphenationSpaces"][0]["mainTextFound"]);
            var fixes = (JArray)json["fixResults"]["hyphenationSpaces"];
            Assert.Equal(2, fixes.Count);
            Assert.Equal("pre-war", (string)fixes[1]["reverseLocations"][0]["fixed"]);
            Assert.Equal("no table found", File.ReadAllText(folder + "\\doc.UK English.v5.txt").Trim());
        }

        [Fact]
        public void WriterCollectionWritesEachDocumentOnceThroughEveryWriter()
        {
            // A writer added twice gets each result once; Clear between documents keeps the writers.
            var json = new MultiDocJsonWriter();
            // The same writer is added twice, yet the error file holds a single line.
            var writers = new MultiDocWriterCollection().Add(json).Add(json);
            writers.AddError("first").SaveError("doc", "UK English", "v5", folder);
            Assert.Equal(new[] { "first" }, File.ReadAllLines(folder + "\\doc.UK English.v5.txt"));

            // Clear drops the pending results but keeps the writers, so the second save overwrites
            // the file with "second" alone.
            writers.Clear().AddError("second").SaveError("doc", "UK English", "v5", folder);
            Assert.Equal(new[] { "second" }, File.ReadAllLines(folder + "\\doc.UK English.v5.txt"));
        }
    }
}
