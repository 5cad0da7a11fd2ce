namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The paragraph type codes the gather writes into <c>arrExpectedParaTypes</c>.
/// </summary>
public static class SectionParagraphTypes
{
    /// <summary>No paragraph (the unused slot 0 and the slot after the last paragraph).</summary>
    public const int None = 0;
    /// <summary>Headings of levels 1 to 6 have codes 1 to 6.</summary>
    public const int Heading1 = 1;
    public const int Heading6 = 6;
    /// <summary>A table, box or figure title.</summary>
    public const int Caption = 7;
    /// <summary>A bulleted list item.</summary>
    public const int Bullet = 10;
    /// <summary>A numbered list item.</summary>
    public const int NumberedList = 11;
    /// <summary>An entry of a reference list or bibliography.</summary>
    public const int Reference = 12;
    /// <summary>Ordinary body text.</summary>
    public const int Body = 14;
    /// <summary>A paragraph inside a table cell.</summary>
    public const int TableCell = 16;
    /// <summary>An empty paragraph.</summary>
    public const int Blank = 17;

    public static bool IsHeading(int type) => type >= Heading1 && type <= Heading6;

    public static bool IsList(int type) => type == Bullet || type == NumberedList;
}
