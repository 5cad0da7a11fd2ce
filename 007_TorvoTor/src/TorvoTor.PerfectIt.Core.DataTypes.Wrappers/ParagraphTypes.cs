using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.DataTypes.Wrappers;

/// <summary>
/// Paragraph kinds of a draft.
/// </summary>
public static class ParagraphTypes
{
    /// <summary>
    /// The kind the gather expects a paragraph to be: the codes of <see cref="SectionParagraphTypes"/>
    /// (other codes keep their number).
    /// </summary>
    public enum ExpectedType
    {
        None = SectionParagraphTypes.None,
        Heading1 = SectionParagraphTypes.Heading1,
        Heading2,
        Heading3,
        Heading4,
        Heading5,
        Heading6 = SectionParagraphTypes.Heading6,
        Caption = SectionParagraphTypes.Caption,
        Bullet = SectionParagraphTypes.Bullet,
        NumberedList = SectionParagraphTypes.NumberedList,
        Reference = SectionParagraphTypes.Reference,
        Body = SectionParagraphTypes.Body,
        TableCell = SectionParagraphTypes.TableCell,
        Blank = SectionParagraphTypes.Blank,
    }
}
