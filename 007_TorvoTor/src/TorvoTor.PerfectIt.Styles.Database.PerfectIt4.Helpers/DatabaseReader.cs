/*
 * Loads every style in an SQLite version 4 database into StyleDefinitions. Each of the four tables
 * is read whole into memory as rows of objects, with database NULLs turned into null. Each style
 * row then filters its own globals, settings and terms by StyleId. Its checks are the distinct
 * CheckIds found in those settings and terms. A missing file and any exception while reading both
 * come back as user-error failures instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanguageExt;
using Mono.Data.Sqlite;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Database.PerfectIt4.Helpers
{
    /// <summary>
    /// Reads the custom styles of version 4, kept in an SQLite database (Custom.ini, or an
    /// exported version 4 style file) with the tables
    /// Styles(Id, Name, Edition, ParentChecksum),
    /// Globals(StyleId, Key, Value),
    /// Settings(StyleId, CheckId, Kind ('Option', 'CustomOption' or 'FineTuning'), Key, Value, UniqueId) and
    /// Terms(StyleId, CheckId, Find, Replace, MatchCase, NeverFind, UniqueId).
    /// </summary>
    public static class DatabaseReader
    {
        public static Either<Failure, Lst<StyleDefinition>> Read(string path)
        {
            // Checked first, so that a wrong path is reported as missing rather than as a bad
            // database.
            if (!File.Exists(path))
                return Failure.New($"The style database '{path}' does not exist.", FailureType.UserError);
            try
            {
                // The connection is read-only, so reading never writes to the style file.
                using (var connection = new SqliteConnection($"Data Source={path};Version=3;Read Only=True;"))
                {
                    connection.Open();
                    var styles = Rows(connection, "SELECT Id, Name, Edition, ParentChecksum FROM Styles ORDER BY Id");
                    // ORDER BY rowid keeps rows in insertion order, which fixes the order of
                    // globals, options, fine tunings and choices in the result.
                    var globals = Rows(connection, "SELECT StyleId, Key, Value FROM Globals ORDER BY rowid");
                    var settings = Rows(connection, "SELECT StyleId, CheckId, Kind, Key, Value, UniqueId FROM Settings ORDER BY rowid");
                    var terms = Rows(connection, "SELECT StyleId, CheckId, Find, Replace, MatchCase, NeverFind, UniqueId FROM Terms ORDER BY rowid");

                    return styles.Select(s =>
                    {
                        var id = Convert.ToInt64(s[0]);
                        // Ids are compared as Int64, whatever integer type the driver returns for
                        // the column.
                        var mySettings = settings.Where(r => Convert.ToInt64(r[0]) == id).ToList();
                        var myTerms = terms.Where(r => Convert.ToInt64(r[0]) == id).ToList();
                        // A check with both settings and terms appears once, in order of first
                        // appearance, settings before terms. For example, settings for checks 12
                        // and 5 plus terms for 5 and 30 give 12, 5, 30.
                        var checks = mySettings.Select(r => Convert.ToInt32(r[1])).Concat(myTerms.Select(r => Convert.ToInt32(r[1]))).Distinct();
                        // A NULL Edition gives 0, and a NULL ParentChecksum gives an empty string
                        // through Text.
                        return new StyleDefinition(
                            StyleId.New(Text(s[1]), Convert.ToInt32(s[2] ?? 0)),
                            None,
                            false,
                            false,
                            Text(s[3]),
                            StyleGlobalSettings.New(globals.Where(r => Convert.ToInt64(r[0]) == id).Select(r => (Text(r[1]), Text(r[2])))),
                            StyleRuleSet.New(checks.Select(check =>
                            {
                                // Kind picks this style's settings rows for the current check
                                // whose Kind column matches exactly, with case counting; rows of
                                // any other kind are never read.
                                IEnumerable<object[]> Kind(string kind) => mySettings.Where(r => Convert.ToInt32(r[1]) == check && Text(r[2]) == kind);
                                return new StyleRules(
                                    CheckId.New(check),
                                    options: Kind("Option").Select(r => new StyleOption(Text(r[3]), Text(r[4]), uniqueId: Convert.ToInt32(r[5] ?? 0))).Freeze(),
                                    customOptions: Kind("CustomOption").Select(r => new StyleCustomOption(Text(r[3]), Text(r[4]), uniqueId: Convert.ToInt32(r[5] ?? 0))).Freeze(),
                                    fineTunings: Kind("FineTuning").Select(r => new StyleFineTuning(Text(r[3]), r[4] as string, uniqueId: Convert.ToInt32(r[5] ?? 0))).Freeze(),
                                    choices: myTerms.Where(r => Convert.ToInt32(r[1]) == check).Select(r => new StyleChoice(StyleChoiceGroup.Empty,
                                        SearchTerm.New(Text(r[2])), ReplaceTerm.New(Text(r[3])), StyleInstructions.Empty,
                                        Convert.ToInt32(r[4] ?? 0) != 0, false, Convert.ToInt32(r[5] ?? 0) != 0, StyleAnnotations.Empty,
                                        Convert.ToInt32(r[6] ?? 0))).Freeze());
                            })));
                    }).Freeze();
                }
            }
            catch (Exception ex)
            {
                // Only the file name goes into the message, together with the driver's own
                // message.
                return Failure.New($"'{Path.GetFileName(path)}' is not a version 4 style database: {ex.Message}", FailureType.UserError);
            }
        }

        /// <summary>
        /// Runs one query and returns all its rows as object arrays, with columns in SELECT order.
        /// </summary>
        private static List<object[]> Rows(SqliteConnection connection, string sql)
        {
            var rows = new List<object[]>();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        // DBNull becomes null, so the ?? 0 defaults and Text see missing values as
                        // null.
                        rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                    }
            }

            return rows;
        }

        /// <summary>
        /// Null gives an empty string; other values go through Convert.ToString, for example 42
        /// becomes "42".
        /// </summary>
        private static string Text(object value) => value == null ? string.Empty : Convert.ToString(value);
    }
}
