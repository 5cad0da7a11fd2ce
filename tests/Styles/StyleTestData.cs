/*
 * Gives each test its own style library: a folder in the system temp directory with a new GUID in
 * its name, holding one SQLite database file. Helpers build bare style definitions, choices and
 * rules for transform tests.
 */
using System;
using System.IO;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Database.PerfectIt5;
using TorvoTor.PerfectIt.Styles.DataTypes;
using static LanguageExt.Prelude;

namespace Tests.Styles
{
    /// <summary>A style library in a temporary folder, made from the shipped styles.</summary>
    public class StyleTestFolder : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "styles-" + Guid.NewGuid().ToString("N"));

        public string DbPath => Path.Combine(Folder, "PerfectItStyles.database.sqlite");

        public StyleTestFolder() => Directory.CreateDirectory(Folder);

        /// <summary>
        /// Every call opens a new service on the same DbPath, so a second call sees what the first
        /// one stored.
        /// </summary>
        public StyleService NewService() => new StyleService(new StyleEventSqlLiteRepository(DbPath));

        public string PathOf(string name) => Path.Combine(Folder, name);

        public void Dispose()
        {
            // Pooled connections can keep the database file open, which would make the recursive
            // delete fail, so the pools are cleared first.
            Mono.Data.Sqlite.SqliteConnection.ClearAllPools();
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        }

        /// <summary>
        /// A style with no parent and empty global settings; only the name and rules vary.
        /// </summary>
        public static StyleDefinition Style(string name, params StyleRules[] rules) =>
            new StyleDefinition(StyleId.New(name), None, false, false, string.Empty, StyleGlobalSettings.Empty, StyleRuleSet.New(rules));

        public static StyleChoice Choice(string find, string replace, int uid) =>
            new StyleChoice(StyleChoiceGroup.Empty, SearchTerm.New(find), ReplaceTerm.New(replace), StyleInstructions.Empty, false, false, false, StyleAnnotations.Empty, uid);

        public static StyleRules Rules(int check, Lst<StyleOption> options = default, Lst<StyleChoice> choices = default, Lst<StyleFineTuning> fineTunings = default) =>
            new StyleRules(CheckId.New(check), options: options, choices: choices, fineTunings: fineTunings);
    }
}
