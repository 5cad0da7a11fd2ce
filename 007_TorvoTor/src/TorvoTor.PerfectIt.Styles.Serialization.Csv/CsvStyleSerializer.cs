/*
 * Reads and writes style choices as CSV. Deserialize checks the header, splits each line with a
 * quote-aware splitter and rejects the file at the first bad row. It then groups rows by style
 * name and, within each style, by check id, giving one StyleDefinition per name with choices in
 * file order. Serialize writes one style's choices back in the same columns, quoting fields that
 * hold commas or quotes. Errors are returned as failures, never thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Serialization.Csv
{
    /// <summary>
    /// Style choices as CSV: a header line "Style,CheckId,Find,Replace,MatchCase,NeverFind", then
    /// one line per choice. Each style named in the file becomes a custom style holding its choices.
    /// </summary>
    public class CsvStyleSerializer : IStyleSerializer
    {
        public const string Header = "Style,CheckId,Find,Replace,MatchCase,NeverFind";

        public Either<Failure, Lst<StyleDefinition>> Deserialize(string path)
        {
            try
            {
                // Blank lines are dropped before numbering, so a reported line number counts only
                // non-blank lines.
                var lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToList();
                if (lines.Count == 0 || !string.Equals(lines[0].Trim(), Header, StringComparison.OrdinalIgnoreCase))
                    return Failure.New($"'{Path.GetFileName(path)}' is not a style CSV file (its first line must be {Header}).", FailureType.UserError);
                var rows = lines.Skip(1).Select(Split).ToList();
                var bad = rows.FindIndex(r => r.Count < 6 || !int.TryParse(r[1], out _));
                if (bad >= 0)
                    return Failure.New($"Line {bad + 2} of '{Path.GetFileName(path)}' is not a style choice.", FailureType.UserError);

                // GroupBy keeps the order in which style names and check ids first appear and
                // matches names exactly, with case counting.
                return rows.GroupBy(r => r[0]).Select(style => new StyleDefinition(
                    StyleId.New(style.Key), None, false, false, string.Empty, StyleGlobalSettings.Empty,
                    StyleRuleSet.New(style.GroupBy(r => r[1]).Select(check => new StyleRules(
                        CheckId.New(check.Key),
                        choices: check.Select((r, i) => new StyleChoice(StyleChoiceGroup.Empty, SearchTerm.New(r[2]), ReplaceTerm.New(r[3]),
                            StyleInstructions.Empty, Flag(r[4]), false, Flag(r[5]), StyleAnnotations.Empty)).Freeze()))))).Freeze();
            }
            catch (Exception ex)
            {
                return Failure.New(ex);
            }
        }

        public Either<Failure, Unit> Serialize(StyleDefinition style, string path)
        {
            try
            {
                var csv = new StringBuilder().AppendLine(Header);
                foreach (var rules in style.Rules.Values)
                    foreach (var c in rules.Choices)
                        csv.AppendLine(string.Join(",", Quote(style.Id.Name), rules.CheckId.Value, Quote(c.Find.Value), Quote(c.Replace.Value), c.MatchCase, c.NeverFind));
                File.WriteAllText(path, csv.ToString());
                return unit;
            }
            catch (Exception ex)
            {
                return Failure.New(ex);
            }
        }

        /// <summary>
        /// Flag accepts "true" or "false" in any case, and otherwise treats only "1" (after
        /// trimming) as true; for example "yes" gives false.
        /// </summary>
        private static bool Flag(string value) =>
            bool.TryParse(value, out var b) ? b : value.Trim() == "1";

        /// <summary>
        /// A field is wrapped only if it holds a comma or a quote, and inner quotes are doubled.
        /// For example, a"b,c becomes "a""b,c".
        /// </summary>
        private static string Quote(string value) =>
            value.IndexOfAny(new[] { ',', '"' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;

        /// <summary>The fields of a CSV line (quoted fields may hold commas and doubled quotes).</summary>
        private static List<string> Split(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                // Inside quotes a doubled quote adds one literal quote and skips the second
                // character; elsewhere a quote only switches quoting on or off. For example,
                // "a,""b""",c splits into a,"b" and c.
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                else if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Clear(); }
                else field.Append(c);
            }
            // The last field is added after the loop, so a trailing comma gives an empty final
            // field and an empty line gives one empty field.
            fields.Add(field.ToString());
            return fields;
        }
    }
}
