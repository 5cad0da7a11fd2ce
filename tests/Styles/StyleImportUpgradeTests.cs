/*
 * Covers style files in both directions. A service built here reads version 5, 4 and 3 style
 * files, writes version 5, and runs a zero-id transform and then a duplicate-id transform on every
 * import. One test round-trips a shipped style and imports a version 3 file and a CSV file. The
 * other upgrades a version 4 SQLite database and a version 2 XML file into the library. Every file
 * goes in a temporary folder that is deleted on Dispose.
 */
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using System;
using System.IO;
using System.Linq;
using LanguageExt;
using Mono.Data.Sqlite;
using PerfectIt.Styles;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Serialization.Csv;
using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt3;
using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt4;
using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5;
using TorvoTor.PerfectIt.Styles.Transforms;
using Xunit;
using static LanguageExt.Prelude;
using Failure = TorvoTor.DataTypes.Failure;

namespace Tests.Styles
{
    /// <summary>Style files: export and import, and the upgrade of the styles of earlier versions.</summary>
    public class StyleImportUpgradeTests : IDisposable
    {
        private readonly StyleTestFolder temp = new StyleTestFolder();

        public void Dispose() => temp.Dispose();

        /// <summary>
        /// Import tries the serializers in the order listed; only the version 3 reader gets an
        /// extra step, HeaderSettingsTransforms, run on the converted definition. Every serializer
        /// is rooted at the temporary folder, so files such as
        /// Configuration-Files/ImportOptions.xml are looked up there.
        /// </summary>
        private StyleImportExportService PftService() => new StyleImportExportService(
            List<IStyleSerializer>(
                new PerfectIt5StyleSerializer(temp.Folder, Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>>.Empty),
                new PerfectIt4StyleSerializer(temp.Folder, Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>>.Empty),
                new PerfectIt3StyleSerializer(temp.Folder, Lst<Func<TorvoTor.PerfectIt.Styles.Legacy.DataTypes.Style, Either<Failure, TorvoTor.PerfectIt.Styles.Legacy.DataTypes.Style>>>.Empty,
                    List<Func<StyleDefinition, Either<Failure, StyleDefinition>>>(HeaderSettingsTransforms.Transform))),
            new PerfectIt5StyleSerializer(temp.Folder, Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>>.Empty),
            List<StyleImportExportService.StyleTransform>(ZeroUniqueIdTransform.Transform, DuplicateUniqueIdTransform.Transform));

        [Fact]
        public void ExportedStyleImportsUnchanged()
        {
            var service = temp.NewService();
            var pft = PftService();
            var uk = service.GetStyle(StyleId.New("UK English")).IfNone(() => throw new Exception("missing"));
            var file = temp.PathOf("uk.pft");

            // Export followed by Import should give back a single style whose XML text equals the
            // original's, so the version 5 writer and reader lose nothing.
            Assert.True(pft.Export(uk, file).IsRight);
            var imported = pft.Import(file).IfLeft(f => throw new Exception(f.Message)).Single();
            Assert.Equal(StyleXmlConverter.ToXmlText(uk), StyleXmlConverter.ToXmlText(imported));

            // A version 3 file goes to the version 3 reader, with ImportOptions.xml renaming its settings.
            Directory.CreateDirectory(temp.PathOf("Configuration-Files"));
            // The options map the global key IgnoreFootnote to IgnoreFootnotes and check code 99
            // to 7; the old file below uses both old names.
            File.WriteAllText(temp.PathOf("Configuration-Files/ImportOptions.xml"), "<ImportOptions><Global from=\"IgnoreFootnote\" to=\"IgnoreFootnotes\"/><Check from=\"99\" to=\"7\"/></ImportOptions>");
            File.WriteAllText(temp.PathOf("old.pft"), "<PerfectItStyles><Style name=\"Three\" checksum=\"\"><Setting key=\"IgnoreFootnote\" value=\"true\"/><Check code=\"99\"><Term find=\"a\" replace=\"b\"/></Check></Style></PerfectItStyles>");
            // ImportAndAdd also stores the imported style in the service, which is why
            // GetStyle("Three") finds it afterwards.
            var three = pft.ImportAndAdd(service, temp.PathOf("old.pft")).IfLeft(f => throw new Exception(f.Message)).Single();
            Assert.True(three.GlobalSettings.GetBool("IgnoreFootnotes"));
            // The term has no unique id, and none is set anywhere else in the style, so the
            // zero-id transform gives it 1.
            Assert.Equal(1, three.Rules[CheckId.New(7)].Choices.Single().UniqueId);
            Assert.True(service.GetStyle(StyleId.New("Three")).IsSome);

            // CSV import: one custom style per style named in the file.
            File.WriteAllText(temp.PathOf("terms.csv"), CsvStyleSerializer.Header + "\nTerms,13,\"in order to, so\",to,false,true\n");
            // The quoted field keeps its inner comma, so the find text of check 13 stays "in order
            // to, so" rather than being split.
            var csv = new CsvStyleSerializer().Deserialize(temp.PathOf("terms.csv")).IfLeft(f => throw new Exception(f.Message)).Single();
            Assert.Equal("in order to, so", csv.Rules[CheckId.New(13)].Choices.Single().Find.Value);
            // The service has no CSV serializer among its readers, so importing the same file
            // through it gives Left.
            Assert.True(pft.Import(temp.PathOf("terms.csv")).IsLeft);
        }

        [Fact]
        public void LegacyStylesAreUpgraded()
        {
            var service = temp.NewService();

            // Version 4: the custom style database.
            var v4 = temp.PathOf("Custom.ini");
            // Builds a version 4 custom style database in a file named Custom.ini: one style,
            // House, with a parent checksum, a global setting, two options for check 39 and one
            // term for check 7.
            using (var connection = new SqliteConnection($"Data Source={v4};Version=3;"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText =
                        "CREATE TABLE Styles(Id INTEGER, Name TEXT, Edition INTEGER, ParentChecksum TEXT);" +
                        "CREATE TABLE Globals(StyleId INTEGER, Key TEXT, Value TEXT);" +
                        "CREATE TABLE Settings(StyleId INTEGER, CheckId INTEGER, Kind TEXT, Key TEXT, Value TEXT, UniqueId INTEGER);" +
                        "CREATE TABLE Terms(StyleId INTEGER, CheckId INTEGER, Find TEXT, Replace TEXT, MatchCase INTEGER, NeverFind INTEGER, UniqueId INTEGER);" +
                        "INSERT INTO Styles VALUES (1, 'House', 0, 'UKENGLISH');" +
                        "INSERT INTO Globals VALUES (1, 'IgnoreFootnotes', 'true');" +
                        "INSERT INTO Settings VALUES (1, 39, 'Option', 'Consistency', 'Off', 1), (1, 39, 'Option', '1', 'Serial comma', 2);" +
                        "INSERT INTO Terms VALUES (1, 7, 'grey', 'gray', 0, 0, 3);";
                    command.ExecuteNonQuery();
                }
            }
            // Pooled connections can keep the database file open, so they are cleared before the
            // upgrader reads the file and moves it to the backup folder.
            SqliteConnection.ClearAllPools();

            var backup = temp.PathOf("backup");
            // The parent checksum resolves to UK English edition 1, and the Consistency option set
            // to Off becomes the Never inclusion for check 39. The upgraded style is added to the
            // service, and its backup is written as House.xml.
            var upgraded = PerfectIt4StyleUpgrader.Upgrade(service, v4, backup).IfLeft(f => throw new Exception(f.Message)).Single();
            Assert.Equal(StyleId.New("UK English", 1), upgraded.ParentId.IfNone(StyleId.Empty));
            Assert.Equal(CheckResultsInclusion.Never, upgraded.Rules[CheckId.New(39)].Inclusion);
            Assert.Equal("gray", service.GetStyle(StyleId.New("House")).Map(s => s.Rules[CheckId.New(7)].Choices.Single().Replace.Value).IfNone(""));
            Assert.True(File.Exists(Path.Combine(backup, "House.xml")));

            // Version 2: checks named, the version in the style's name.
            var v2 = temp.PathOf("PerfectIt.pfl");
            File.WriteAllText(v2, "<PerfectItStyles><Style name=\"Old House 2.1\" checksum=\"USENGLISH\"><Setting key=\"Heading1\" value=\"true\"/>" +
                "<Check code=\"Preferred spellings\"><Term find=\"colour\" replace=\"color\"/></Check><Check code=\"No such check\"/></Style></PerfectItStyles>");
            // The trailing "2.1" in the style name becomes edition 2 of "Old House". The check
            // named "Preferred spellings" becomes check 7, and the Heading1 setting becomes
            // HeaderStyles "Heading 1". The backup keeps the full old name with a .legacy.xml
            // suffix.
            var old = PerfectIt2StyleUpgrader.Upgrade(service, v2, backup).IfLeft(f => throw new Exception(f.Message)).Single();
            Assert.Equal(StyleId.New("Old House", 2), old.Id);
            Assert.Equal(StyleId.New("US English", 1), old.ParentId.IfNone(StyleId.Empty));
            Assert.Equal("color", old.Rules[CheckId.New(7)].Choices.Single().Replace.Value);
            // The keys are compared as strings, so the order is "19" before "7".
            Assert.Equal(new[] { "19", "7" }, old.Rules.Select(r => r.Key.Value).OrderBy(v => v).ToArray());
            Assert.Equal("Heading 1", old.GlobalSettings.Get("HeaderStyles").IfNone(""));
            Assert.True(File.Exists(Path.Combine(backup, "Old House 2.1.legacy.xml")));
        }
    }
}
