using System;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.Checks.Abbreviations;

/// <summary>
/// The abbreviations of a text: every abbreviation used and the definitions given for them,
/// for the abbreviation checks and the table of abbreviations.
/// </summary>
public class AbbreviationsBase : PerfectItTest
{
    private static readonly Regex Capitals = new Regex(@"(?<![\p{L}\p{N}.])\p{Lu}[\p{Lu}\p{N}&]*\p{Lu}s?(?![\p{L}\p{N}])", RegexOptions.Compiled);

    public AbbreviationsBase(CheckType checkType) : base(checkType)
    {
    }

    /// <summary>Every abbreviation of the text, each between '|'.</summary>
    public string ListOfAllAcronyms { get; private set; } = string.Empty;

    /// <summary>The defined abbreviations: column 0 the abbreviation, column 1 its definition.</summary>
    public string[,] arrAcronymMatches { get; private set; } = new string[0, 2];

    /// <summary>
    /// Lists every abbreviation of the text (two or more capitals, not a Roman numeral) in
    /// <paramref name="acronymList"/> (column 0 the abbreviation, column 1 its first definition
    /// or empty), with its uses (column 0) and definitions (column 1) in
    /// <paramref name="counts"/>, in the order first used.
    /// </summary>
    public void GetInitialList(ref string[,] acronymList, ref int[,] counts, CheckId purpose)
    {
        var scanner = ScanInputText();
        var definitions = AbbreviationChecks.Definitions(scanner);
        var uses = scanner.Find(Capitals)
            .Where(m => !Helpers.StringExtensions.AllRomanNumerals(m.Match.Value))
            .Select(m => m.Match.Value)
            .ToList();
        var names = uses.Concat(definitions.Select(d => d.Abbreviation)).Distinct().ToList();
        acronymList = new string[names.Count, 2];
        counts = new int[names.Count, 2];
        for (int i = 0; i < names.Count; i++)
        {
            var own = definitions.Where(d => d.Abbreviation == names[i]).ToList();
            acronymList[i, 0] = names[i];
            acronymList[i, 1] = own.Select(d => d.Definition).FirstOrDefault() ?? string.Empty;
            counts[i, 0] = uses.Count(u => u == names[i]) - own.Count;
            counts[i, 1] = own.Count;
        }
        ListOfAllAcronyms = names.Count == 0 ? string.Empty : "|" + string.Join("|", names) + "|";
    }

    /// <summary>Finds the definitions in the text's sentences into <see cref="arrAcronymMatches"/>.</summary>
    public void AcronymsSentenceMethod()
    {
        var definitions = AbbreviationChecks.Definitions(ScanInputText())
            .GroupBy(d => (d.Abbreviation, d.Definition)).Select(g => g.First()).ToList();
        var matches = new string[definitions.Count, 2];
        for (int i = 0; i < definitions.Count; i++)
        {
            matches[i, 0] = definitions[i].Abbreviation;
            matches[i, 1] = definitions[i].Definition;
        }
        arrAcronymMatches = matches;
    }

    /// <summary>
    /// Whether a found definition can be fixed to the bare abbreviation: the found text holds
    /// the definition and the abbreviation in brackets after it.
    /// </summary>
    public bool CanAcroBeFixed(string rangeText, string abbreviation, string definition)
    {
        if (string.IsNullOrEmpty(rangeText) || string.IsNullOrEmpty(abbreviation)) return false;
        bool hasAbbreviation = rangeText.IndexOf("(" + abbreviation + ")", StringComparison.Ordinal) >= 0
                               || rangeText.IndexOf(abbreviation, StringComparison.Ordinal) >= 0;
        return hasAbbreviation && (string.IsNullOrEmpty(definition) || rangeText.IndexOf(definition, StringComparison.OrdinalIgnoreCase) >= 0
                                   || rangeText.Trim() == abbreviation);
    }
}
