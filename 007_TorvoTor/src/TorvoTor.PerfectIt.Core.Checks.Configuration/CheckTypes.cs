using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;

namespace TorvoTor.PerfectIt.Core.Checks.Configuration;

/// <summary>
/// The checks the add-in knows, with their ids, names and run order. Ids 1 to
/// <see cref="CheckId.MIS"/> are the document checks; the jobs with ids from 60 (Cleanup,
/// AutoFix, the finalisation tasks, the reports and the table of abbreviations) are listed too so
/// the pane can treat them as the current "check". A check's id is the number the code of
/// Ranges and the task pane compares it with (e.g. 14 style points, 20 italics, 21 to 33 the
/// abbreviation checks, 35 capitalisation, 39 the serial comma, 41 open brackets); a check those
/// comparisons do not name has a number none of them uses.
/// </summary>
public static class CheckTypes
{
    public static CheckType HyphenationSpaces { get; } = New(1, "HyphenationSpaces", "Hyphens with spaces", "hyphen with spaces", "hyphens with spaces");
    public static CheckType HyphenationWords { get; } = New(2, "HyphenationWords", "Hyphenation", "inconsistently hyphenated word", "inconsistently hyphenated words");
    public static CheckType EnDashHyphens { get; } = New(3, "EnDashHyphens", "En dashes between numbers", "hyphen that should be an en dash", "hyphens that should be en dashes");
    public static CheckType EnDashSpaces { get; } = New(4, "EnDashSpaces", "Spaces around dashes", "inconsistently spaced dash", "inconsistently spaced dashes");
    public static CheckType ConfusedWords { get; } = New(5, "ConfusedWords", "Confused words", "word often confused", "words often confused");
    public static CheckType Wildcards { get; } = New(6, "Wildcards", "Find and replace", "match of the style's own terms", "matches of the style's own terms", isBespoke: true);
    public static CheckType PreferredSpelling { get; } = New(7, "PreferredSpelling", "Preferred spellings", "spelling variant", "spelling variants");
    public static CheckType IntlSpelling { get; } = New(9, "IntlSpelling", "International spelling", "spelling of another region", "spellings of another region");
    public static CheckType Accents { get; } = New(11, "Accents", "Accents", "word with and without accents", "words with and without accents");
    public static CheckType NumCharacters { get; } = New(10, "NumCharacters", "Numbers", "number written two ways", "numbers written two ways");
    public static CheckType StylePoints { get; } = New(14, "StylePoints", "Style points", "style point", "style points");
    public static CheckType CommonTypos { get; } = New(12, "CommonTypos", "Common typos", "possible typo", "possible typos");
    public static CheckType WarningWords { get; } = New(13, "WarningWords", "Phrases to avoid", "phrase to avoid", "phrases to avoid", isBespoke: true);
    public static CheckType Contractions { get; } = New(18, "Contractions", "Contractions", "contraction", "contractions");
    public static CheckType CompoundWords { get; } = New(19, "CompoundWords", "Compound words", "compound word written two ways", "compound words written two ways");
    public static CheckType Italics { get; } = New(20, "Italics", "Italics", "term italicised inconsistently", "terms italicised inconsistently");
    public static CheckType AbbrevInTwoForms { get; } = New(21, "AbbrevInTwoForms", "Abbreviations in two forms", "abbreviation in two forms", "abbreviations in two forms");
    public static CheckType AbbrevWithTwoDefinitions { get; } = New(23, "AbbrevWithTwoDefinitions", "Abbreviations with two definitions", "abbreviation with two definitions", "abbreviations with two definitions");
    public static CheckType AbbrevUsedBeforeDefinition { get; } = New(25, "AbbrevUsedBeforeDefinition", "Abbreviations used before definition", "abbreviation used before its definition", "abbreviations used before their definitions");
    public static CheckType AbbrevDefinedTwice { get; } = New(27, "AbbrevDefinedTwice", "Abbreviations defined twice", "abbreviation defined twice", "abbreviations defined twice");
    public static CheckType AbbrevWithoutDefinitions { get; } = New(31, "AbbrevWithoutDefinitions", "Abbreviations without definitions", "abbreviation without a definition", "abbreviations without definitions", canFixAll: false);
    public static CheckType AbbrevNotUsed { get; } = New(29, "AbbrevNotUsed", "Abbreviations defined but not used", "abbreviation defined but not used", "abbreviations defined but not used", canFixAll: false);
    public static CheckType AbbrevUsedOnlyOnce { get; } = New(33, "AbbrevUsedOnlyOnce", "Abbreviations used only once", "abbreviation used only once", "abbreviations used only once", canFixAll: false);
    public static CheckType CapOfPhrases { get; } = New(35, "CapOfPhrases", "Capitalisation of phrases", "phrase capitalised two ways", "phrases capitalised two ways");
    public static CheckType CapOfHeadings { get; } = New(36, "CapOfHeadings", "Capitalisation of headings", "heading capitalised differently", "headings capitalised differently");
    public static CheckType OxfordComma { get; } = New(39, "OxfordComma", "Comma before and/or", "list with a different serial comma", "lists with a different serial comma");
    public static CheckType OpenBrackets { get; } = New(41, "OpenBrackets", "Brackets and quotes left open", "bracket or quote left open", "brackets or quotes left open", canFixAll: false);
    public static CheckType Superscript { get; } = New(42, "Superscript", "Superscript and subscript digits", "term with digits scripted differently", "terms with digits scripted differently");
    public static CheckType BulletPuncWithinAList { get; } = New(44, "BulletPuncWithinAList", "Bullet punctuation within a list", "list item punctuated differently", "list items punctuated differently");
    public static CheckType PuncWithinANoList { get; } = New(45, "PuncWithinANoList", "Punctuation within a numbered list", "numbered item punctuated differently", "numbered items punctuated differently");
    public static CheckType BulletCapWithinAList { get; } = New(46, "BulletCapWithinAList", "Bullet capitalisation within a list", "list item capitalised differently", "list items capitalised differently");
    public static CheckType CapWithinANoList { get; } = New(47, "CapWithinANoList", "Capitalisation within a numbered list", "numbered item capitalised differently", "numbered items capitalised differently");
    public static CheckType TablePunc { get; } = New(48, "TablePunc", "Punctuation in tables", "table cell punctuated differently", "table cells punctuated differently");
    public static CheckType CapInTbls { get; } = New(49, "CapInTbls", "Capitalisation in tables", "table cell capitalised differently", "table cells capitalised differently");
    public static CheckType TableTitlesConsistency { get; } = New(37, "TableTitlesConsistency", "Table and figure titles", "title written differently", "titles written differently");
    public static CheckType TableBoxFigureOrder { get; } = New(38, "TableBoxFigureOrder", "Table and figure numbering", "title out of order", "titles out of order", canFixAll: false);
    public static CheckType TableTitlesMissing { get; } = New(50, "TableTitlesMissing", "Missing table and figure titles", "missing title", "missing titles", canFixAll: false);
    public static CheckType EditorialComments { get; } = New(51, "EditorialComments", "Editorial comments", "editorial comment", "editorial comments", canFixAll: false);
    public static CheckType LongSentences { get; } = New(53, "LongSentences", "Long sentences", "long sentence", "long sentences", canFixAll: false);
    public static CheckType LongQuotes { get; } = New(55, "LongQuotes", "Long quotations", "long quotation", "long quotations", canFixAll: false);
    public static CheckType Cleanup { get; } = New(60, "Cleanup", "Cleanup", "formatting fix", "formatting fixes", canFixAll: false);
    public static CheckType AutoFix { get; } = New(61, "AutoFix", "AutoFix", "automatic fix", "automatic fixes", canFixAll: false);
    public static CheckType AdditionalTasks { get; } = New(62, "AdditionalTasks", "Finalisation tasks", "task", "tasks", canFixAll: false);
    public static CheckType Reports { get; } = New(63, "Reports", "Reports", "report", "reports", canFixAll: false);
    public static CheckType GenerateAbbrevTable { get; } = New(CheckId.GenerateAbbrevTable, "GenerateAbbrevTable", "Table of abbreviations", "abbreviation", "abbreviations", canFixAll: false);

    /// <summary>
    /// How many checks are made so far: a check's place in a run (<see cref="CheckType.Order"/>) is
    /// the place it is declared in above, the order of the pane's list of available checks.
    /// </summary>
    private static int declared;

    private static CheckType New(int id, string name, string displayName, string singular, string plural,
        bool isBespoke = false, bool canFixAll = true) =>
        New(CheckId.New(id), name, displayName, singular, plural, isBespoke, canFixAll);

    private static CheckType New(CheckId id, string name, string displayName, string singular, string plural,
        bool isBespoke = false, bool canFixAll = true) =>
        new CheckType(id, name, displayName, CheckDescription.New(singular, plural), ++declared,
            displayName, default, canFixAll, null, isBespoke, TermModeOf(name), CategoryOf(name));

    /// <summary>The group a check is listed under in the checks menu.</summary>
    private static string CategoryOf(string name)
    {
        if (name.StartsWith("Abbrev")) return "Abbreviations";
        if (name.StartsWith("Hyphenation") || name.StartsWith("EnDash") || name == "CompoundWords") return "Hyphens and dashes";
        if (name == "ConfusedWords" || name.EndsWith("Spelling") || name == "Accents" || name == "CommonTypos" || name == "Contractions") return "Spelling";
        if (name.Contains("List")) return "Lists";
        if (name.StartsWith("Table") || name == "CapInTbls") return "Tables and figures";
        if (name.StartsWith("CapOf")) return "Capitalisation";
        return string.Empty;
    }

    // Properties, not fields: the check properties above are made first, before any field
    // initializer below them would run.
    private static string[] PairChecks => new[]
    {
        "HyphenationWords", "CompoundWords", "PreferredSpelling", "IntlSpelling", "Accents", "NumCharacters", "CapOfPhrases", "AbbrevInTwoForms", "Superscript", "Italics",
    };

    private static string[] PatternChecks => new[]
    {
        "Wildcards", "StylePoints", "EditorialComments", "CapOfHeadings", "OxfordComma", "EnDashHyphens", "EnDashSpaces", "HyphenationSpaces",
    };

    /// <summary>How a check's own style terms are written (see <see cref="CheckType.TermMode"/>).</summary>
    private static EditorMode TermModeOf(string name) =>
        PairChecks.Contains(name) ? EditorMode.MatchReverse : PatternChecks.Contains(name) ? EditorMode.MatchWildcards : EditorMode.MatchOnly;

    /// <summary>The document checks, in run order.</summary>
    public static List<CheckType> All => new List<CheckType> { HyphenationSpaces, HyphenationWords, EnDashHyphens, EnDashSpaces, ConfusedWords, Wildcards, PreferredSpelling, IntlSpelling, Accents, NumCharacters, StylePoints, CommonTypos, WarningWords, Contractions, CompoundWords, Italics, AbbrevInTwoForms, AbbrevWithTwoDefinitions, AbbrevUsedBeforeDefinition, AbbrevDefinedTwice, AbbrevWithoutDefinitions, AbbrevNotUsed, AbbrevUsedOnlyOnce, CapOfPhrases, CapOfHeadings, OxfordComma, OpenBrackets, Superscript, BulletPuncWithinAList, PuncWithinANoList, BulletCapWithinAList, CapWithinANoList, TablePunc, CapInTbls, TableTitlesConsistency, TableBoxFigureOrder, TableTitlesMissing, EditorialComments, LongSentences, LongQuotes };

    /// <summary>The jobs that are not document checks.</summary>
    public static List<CheckType> OtherJobs => new List<CheckType> { Cleanup, AutoFix, AdditionalTasks, Reports, GenerateAbbrevTable };

    /// <summary>The check with <paramref name="id"/>, if there is one.</summary>
    public static Option<CheckType> GetById(CheckId id) =>
        id is null ? Option<CheckType>.None : All.Concat(OtherJobs).Where(c => c.Id == id).HeadOrNone();

    /// <summary>
    /// The check whose name or display name is <paramref name="name"/> (letter case and spaces
    /// ignored, so legacy style files that name checks either way are read alike).
    /// </summary>
    public static Option<CheckType> GetByDisplayName(string name)
    {
        if (string.IsNullOrWhiteSpace(name)) return Option<CheckType>.None;
        string Key(string s) => new string((s ?? string.Empty).Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
        var key = Key(name);
        return All.Concat(OtherJobs).Where(c => Key(c.Name.Value) == key || Key(c.DisplayName.Value) == key).HeadOrNone();
    }

    /// <summary>
    /// The checks selected when the user has chosen none: every document check except the ones
    /// that list whole sentences (long sentences and quotations).
    /// </summary>
    public static List<CheckType> GetDefaultChecks() =>
        All.Where(c => c != LongSentences && c != LongQuotes).ToList();

    /// <summary>Whether the style skips the reference list.</summary>
    public static bool GetIgnoreReferences(StyleGlobalSettings settings) => settings?.GetIgnoreReferences() ?? false;

    /// <summary>Whether the style skips text in tables.</summary>
    public static bool GetIgnoreTables(StyleGlobalSettings settings) => settings?.GetBool("IgnoreTables") ?? false;

    /// <summary>Whether the style skips the titles of tables, boxes and figures.</summary>
    public static bool GetIgnoreTableBoxFigureTitles(StyleGlobalSettings settings) => settings?.GetBool("IgnoreTableBoxFigureTitles") ?? false;

    /// <summary>Whether the style skips abstracts.</summary>
    public static bool GetIgnoreAbstracts(StyleGlobalSettings settings) => settings?.GetBool("IgnoreAbstracts") ?? false;
}
