/*
 * Fills the StyleResults tables for one check from a StyleDefinition. The style's global settings
 * always fill the text-section preferences. Only when the style has rules for the check are the
 * tables filled: options, custom options and fine tunings go into one settings table, and choices
 * into a find/replace table.
 */
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Helpers
{
    /// <summary>
    /// Turns a style's rules for one check into the <see cref="StyleResults"/> tables the checks read.
    /// </summary>
    public static class StyleResultsConverter
    {
        /// <summary>
        /// The style's rules for the check as <see cref="StyleResults"/>; a check the style says
        /// nothing about gives empty tables. None only when no check is given.
        /// </summary>
        public static Option<StyleResults> ToStyleResults(this StyleDefinition style, CheckType checkType)
        {
            // A null style, check or check Id each give None.
            if (style == null || checkType == null || checkType.Id == null)
                return None;

            var results = new StyleResults
            {
                Name = style.Id.Name,
                TextSectionPreferences = new TextSectionPreferences
                {
                    IgnoreFootnotes = style.GlobalSettings.GetIgnoreFootnotes(),
                    IgnoreItalics = style.GlobalSettings.GetIgnoreItalics(),
                    IgnoreReferences = style.GlobalSettings.GetIgnoreReferences(),
                    IgnoreSectionsWithDoNotCheckSpelling = style.GlobalSettings.GetIgnoreSectionsWithDoNotCheckSpelling(),
                    StyleToIgnore = style.GlobalSettings.GetStyleToIgnore()
                }
            };

            // When the style has no rules for this check, Settings, FindReplace, BespokeExists and
            // Instructions are not assigned here.
            style.Rules.Find(checkType.Id).IfSome(rules =>
            {
                // Rows run options first, then custom options, then fine tunings, each in list
                // order. For example, two options and one fine tuning give a three-row table. A
                // fine tuning's value is unwrapped through its own Value.
                var settings = rules.Options.Map(o => (o.Key.Value, o.Value, o.Instructions.Value))
                    .Concat(rules.CustomOptions.Map(o => (o.Key.Value, o.Value, o.Instructions.Value)))
                    .Concat(rules.FineTuning.Map(o => (o.Key.Value, o.Value.Value, o.Instructions.Value)))
                    .ToList();
                // Each row gets key, value and instructions in its first three columns; any
                // further columns stay null.
                results.Settings = new string[settings.Count, StyleResults.SettingsColumns];
                for (var i = 0; i < settings.Count; i++)
                {
                    results.Settings[i, 0] = settings[i].Item1;
                    results.Settings[i, 1] = settings[i].Item2;
                    results.Settings[i, 2] = settings[i].Item3;
                }

                var choices = rules.Choices.ToList();
                results.FindReplace = new string[choices.Count, StyleResults.FindReplaceColumns];
                for (var i = 0; i < choices.Count; i++)
                {
                    results.FindReplace[i, 0] = choices[i].Find.Value;
                    results.FindReplace[i, 1] = choices[i].Replace.Value;
                    results.FindReplace[i, 2] = choices[i].Instructions.Value;
                    // Flags are written as the strings "1" and "0".
                    results.FindReplace[i, 3] = choices[i].MatchCase ? "1" : "0";
                    results.FindReplace[i, 4] = choices[i].NeverFind ? "1" : "0";
                }

                // BespokeExists is true only when the check has at least one choice.
                results.BespokeExists = choices.Count > 0;
                results.Instructions = rules.Instructions.Value;
            });

            return results;
        }
    }
}
