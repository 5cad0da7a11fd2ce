using System;

namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// What the gather read from a document, one slot per paragraph: its text, first words, type
/// (see <c>SectionParagraphTypes</c>), and the list, table and layout facts the checks need.
/// Slot 0 stands for no paragraph, so paragraph n of the document is at index n.
/// </summary>
public class GatherData
{
    public GatherData()
    {
    }

    /// <summary>A shallow copy of <paramref name="other"/>: the arrays are shared.</summary>
    public GatherData(GatherData other)
    {
        if (other == null) return;
        foreach (var property in typeof(GatherData).GetProperties())
        {
            if (property.CanRead && property.CanWrite) property.SetValue(this, property.GetValue(other));
        }
    }

    /// <summary>The text of the whole document, paragraphs joined by carriage returns.</summary>
    public string DocumentText { get; set; }

    /// <summary>The document text as the Word host gives it (before reference removal).</summary>
    public string VSTODocumentText { get; set; }

    /// <summary>The reference-list entries, each between two '|' delimiters.</summary>
    public string DelimitedTextOfRefs { get; set; }

    /// <summary>The text of the footnotes and endnotes, one per line.</summary>
    public string FootnoteAndEndnoteText { get; set; }

    public string[] arrParagraphStrings { get; set; }
    public string[] arrStrFirstWordsSplit { get; set; }
    public string[] arrStrUcaseFirstWordsSplit { get; set; }
    public string[] arrStrFirstForBullets { get; set; }
    public string[] arrStringFontName { get; set; }
    public int[] arrExpectedParaTypes { get; set; }
    public int[] arrExpectedParaTypesTestSpecific { get; set; }
    public int[] WordCountInEachParaFromSplit { get; set; }
    public int[] arrIntRangeCountWords { get; set; }
    public int[] arrIntSignsOfReference { get; set; }
    public bool[] arrIsAbstract { get; set; }
    public int[] arrFigurePoints { get; set; }
    public int[] arrSimpleHeadingCase { get; set; }
    public int[] arrHeaderNumbers { get; set; }
    public int[,] arrTableNoAndHeading { get; set; }
    public bool[] arrOutsideBorder { get; set; }
    public int[] arrLngInABorder { get; set; }
    public bool[] arrBorderColour { get; set; }
    public int[] arrLngParaStop { get; set; }
    public int[] arrLngParaTableCell { get; set; }
    public bool[] arrBlnBoldBullet { get; set; }
    /// <summary>The italic text of each paragraph, its runs between '|' delimiters (the italics check).</summary>
    public string[] arrItalicRuns { get; set; }
    /// <summary>
    /// The terms of each paragraph that hold a superscript or subscript digit, each followed by
    /// '^' (superscript) or '_' (subscript), between '|' delimiters (check 42).
    /// </summary>
    public string[] arrScriptedTerms { get; set; }
    public int[] arrParaPunctuationCode { get; set; }
    public int[] arrLngTypeOfCharacter { get; set; }
    public bool[] arrBlnNumbersInTable { get; set; }
    public int[] arrColumnNumber { get; set; }
    public int[] arrRowNumber { get; set; }
    public int[] arrPlaceInTable { get; set; }
    public bool[] arrBlnColouredCell { get; set; }
    public int[] arrTrackGraphics { get; set; }
    public int[] arrLngRangeEnd { get; set; }
    public int intNumberOfTablesInDoc { get; set; }
}
